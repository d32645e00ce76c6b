/*
 * Places a widget in one corner of its parent, and sizes the widget and its margin with a
 * coefficient chosen by ScaleMode. It then enlarges the widget's BoxCollider according to
 * ColliderExtensionMode. Start lays the widget out once, and Update repeats this every frame only
 * when RunOnlyOnce is false. The parent size comes from ParentWidget, else ParentPanel, else the
 * screen. The object needs both a UIWidget and a BoxCollider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using ScaleMode = Assets.CyneTec.Unity3D.NGUI.Layout.ScaleMode;

[ExecuteInEditMode]
public class UICornerLayout : MonoBehaviour
{
    public UIPanel ParentPanel;
    public UIWidget ParentWidget;
    public UIWidget BaseWidget;

    public Vector2 StandardScreenSizes = new Vector2(648, 388);
    public Vector2 DefaultSize = new Vector2(46, 46);
    public Vector2 DefaultMarginSize = new Vector2(10, 10);

    public Position PositionLayout = Position.LeftBottom;
    public ScaleMode ScaleMode = ScaleMode.MinOfWidthAndHeight;

    public BoxColliderExtension ColliderExtensionMode;

    /// <summary>
    /// In Equally mode this fraction is added on each side: 0.1 makes the collider 1.2 times the
    /// widget size.
    /// </summary>
    public float BoxColliderExtensionPart = 0.1f;
    public bool RunOnlyOnce = true;

    float _scaleCoeff;

    UIWidget _widget;

    private void Awake()
    {
        _widget = GetComponent<UIWidget>();
        if (_widget == null)
            Debug.LogError("UICornerLayout: I can not find widget");
    }

    protected void Start()
    {
        Redraw();
    }

    protected void Update()
    {
        if (!RunOnlyOnce)
            Redraw();
    }

    void Redraw()
    {
        // Any ScaleMode not listed here leaves _scaleCoeff at its previous value, which is 0 on
        // the first run.
        switch (ScaleMode)
        {
            case ScaleMode.ScreenHeight:
                _scaleCoeff = Screen.height / StandardScreenSizes.y;
                break;
            case ScaleMode.ScreenWidth:
                _scaleCoeff = Screen.width / StandardScreenSizes.x;
                break;
            case ScaleMode.MinOfWidthAndHeight:
                _scaleCoeff = Mathf.Min(Screen.width / StandardScreenSizes.x, Screen.height / StandardScreenSizes.y);
                break;
            case ScaleMode.MaxOfWidthAndHeight:
                _scaleCoeff = Mathf.Max(Screen.width / StandardScreenSizes.x, Screen.height / StandardScreenSizes.y);
                break;
            case ScaleMode.BasedOnOtherWidgetKeepingRatio:
                // Ties the scale to BaseWidget's width compared with the standard screen width.
                _scaleCoeff = BaseWidget.width / StandardScreenSizes.x;
                break;
        }

        var widgetSize = DefaultSize * _scaleCoeff;
        var widgetMargin = DefaultMarginSize * _scaleCoeff;
        // Gives the widget centre measured from the corner. On a 1296×776 screen in
        // MinOfWidthAndHeight mode, the coefficient is 2, the size 92, the margin 20, and pos (66,
        // 66).
        var pos = widgetMargin + widgetSize * 0.5f;
        
        Vector3 parentSize = new Vector3(Screen.width, Screen.height);
        if (ParentWidget != null)
            parentSize = new Vector3(ParentWidget.width, ParentWidget.height);
        else if (ParentPanel != null)
            parentSize = new Vector3(ParentPanel.width, ParentPanel.height);

        Dictionary<Position, Func<Vector3, Vector3>> posFuncMap = new Dictionary<Position, Func<Vector3, Vector3>>()
        {
            { Position.LeftBottom, (position) => position },
            { Position.LeftTop, (position) => new Vector3(position.x, parentSize.y - position.y) },
            { Position.RightBottom, (position) => new Vector3(parentSize.x - position.x, position.y) },
            { Position.RightTop, (position) => new Vector3(parentSize.x - position.x, parentSize.y - position.y) },
        };
        
        // The map gives the centre with the origin at the bottom-left; subtracting half the parent
        // size converts it to centred local coordinates. LeftBottom in a 1296×776 parent gives
        // (66, 66) − (648, 388) = (−582, −322).
        transform.localPosition = posFuncMap[PositionLayout](pos) - parentSize * 0.5f;
        // Casting truncates: a width of 92.6 becomes 92.
        _widget.width = (int)widgetSize.x;
        _widget.height = (int)widgetSize.y;

        ExtendCollider(widgetMargin);
    }

    void ExtendCollider(Vector3 marginVector)
    {
        // Shifts the collider centre by half the margin toward the chosen corner, so that the
        // enlarged collider also covers the gap to the parent's edges.
        Dictionary<Position, Func<Vector3, Vector3>> posFuncMap = new Dictionary<Position, Func<Vector3, Vector3>>()
        {
            { Position.LeftBottom, (marginSize) => marginSize / (-2)},
            { Position.LeftTop, (marginSize) => new Vector3(-marginSize.x/2, marginSize.y/2)},
            { Position.RightBottom, (marginSize) => new Vector3(marginSize.x/2, - marginSize.y/2)},
            { Position.RightTop, (marginSize) => marginSize/2},
        };

        var widgetSize = new Vector3(_widget.width, _widget.height);
        var collider = gameObject.GetComponent<BoxCollider>();
        switch (ColliderExtensionMode)
        {
            case BoxColliderExtension.Equally:
                collider.size = widgetSize * (1 + 2 * BoxColliderExtensionPart);
                collider.center = new Vector3(0, 0);
                break;
            case BoxColliderExtension.FillCorner:
                // Adds one margin in each direction and moves the collider toward the corner, so
                // it reaches the parent's edges there.
                collider.size = widgetSize + marginVector;
                collider.center = posFuncMap[PositionLayout](marginVector);
                break;
            case BoxColliderExtension.EquallyAndFillCorner:
                // Adds the margin on every side and keeps the collider centred on the widget.
                collider.size = widgetSize + 2 * marginVector;
                collider.center = new Vector3(0, 0);
                break;
            default:
                // With no extension, the collider matches the widget, and its centre is left as it
                // was.
                collider.size = widgetSize;
                break;
        }
    }
}

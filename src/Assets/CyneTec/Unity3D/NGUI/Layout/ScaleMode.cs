/*
 * Five scaling modes: by screen width, height, their min or max, or another widget.
 */
namespace Assets.CyneTec.Unity3D.NGUI.Layout
{
    public enum ScaleMode
    {
        ScreenWidth,
        ScreenHeight,
        MinOfWidthAndHeight,
        MaxOfWidthAndHeight,
        BasedOnOtherWidgetKeepingRatio
    }
}

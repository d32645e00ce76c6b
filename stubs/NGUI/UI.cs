// Stand-in for the NGUI library's widgets (namespace NGUI.Scripts.UI): they keep their size, depth, colour,
// pivot, texture, sprite and text; nothing is drawn (the host's `screen` command lists the visible widgets).
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UIWidget : MonoBehaviour
    {
        public enum Pivot
        {
            TopLeft,
            Top,
            TopRight,
            Left,
            Center,
            Right,
            BottomLeft,
            Bottom,
            BottomRight
        }

        [SerializeField] private int _width = 100;
        [SerializeField] private int _height = 100;
        [SerializeField] private int _depth;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private Pivot _pivot = Pivot.Center;

        public int width { get { return _width; } set { _width = value; } }
        public int height { get { return _height; } set { _height = value; } }
        public int depth { get { return _depth; } set { _depth = value; } }
        public Color color { get { return _color; } set { _color = value; } }
        public Pivot pivot { get { return _pivot; } set { _pivot = value; } }

        public float alpha
        {
            get { return _color.a; }
            set { _color.a = value; }
        }

        /// <summary>Bottom-left, top-left, top-right and bottom-right, in world space.</summary>
        public Vector3[] worldCorners
        {
            get
            {
                // NGUI transforms the local corners through the full transform, but this stub only
                // offsets and scales them, so rotation is ignored and z is always zero.
                float px = (int) _pivot % 3 * 0.5f;
                float py = 1 - (int) _pivot / 3 * 0.5f;
                float x0 = -px * _width, y0 = -py * _height, x1 = x0 + _width, y1 = y0 + _height;
                var position = transform.position;
                var scale = transform.lossyScale;
                return new[]
                {
                    new Vector3(position.x + x0 * scale.x, position.y + y0 * scale.y),
                    new Vector3(position.x + x0 * scale.x, position.y + y1 * scale.y),
                    new Vector3(position.x + x1 * scale.x, position.y + y1 * scale.y),
                    new Vector3(position.x + x1 * scale.x, position.y + y0 * scale.y)
                };
            }
        }
    }

    public class UISprite : UIWidget
    {
        public UIAtlas atlas;
        public string spriteName;
    }

    public class UITexture : UIWidget
    {
        public Texture mainTexture;
        public Shader shader;
        public Material material;
    }

    public class UILabel : UIWidget
    {
        public string text = "";
        public UIFont bitmapFont;
        public Font trueTypeFont;
        public int fontSize = 16;
    }

    public class UIAtlas : MonoBehaviour { }

    public class UIFont : MonoBehaviour { }

    /// <summary>A panel draws its widgets; without a clip size its view is the screen.</summary>
    public class UIPanel : MonoBehaviour
    {
        private static int _lastDepth;

        [SerializeField] private float _alpha = 1;
        [SerializeField] private int _depth;
        public Vector2 clipSize;

        public static int nextUnusedDepth { get { return ++_lastDepth; } }
        /// <summary>
        /// NGUI's panel alpha setter clamps to the range 0 to 1; this stub stores any value.
        /// </summary>
        public float alpha { get { return _alpha; } set { _alpha = value; } }
        public int depth { get { return _depth; } set { _depth = value; } }
        public float width { get { return GetViewSize().x; } }
        public float height { get { return GetViewSize().y; } }

        public Vector2 GetViewSize()
        {
            return clipSize.x > 0 ? clipSize : new Vector2(Screen.width, Screen.height);
        }
    }

    /// <summary>Sizes its widget to the container's size (the screen without one) times relativeSize, each frame.</summary>
    public class UIStretch : MonoBehaviour
    {
        public enum Style
        {
            None,
            Horizontal,
            Vertical,
            Both
        }

        public Style style;
        public Vector2 relativeSize = Vector2.one;
        public UIWidget container;

        private void Update()
        {
            var widget = GetComponent<UIWidget>();
            if (widget == null || style == Style.None)
            {
                return;
            }
            var size = container != null ? new Vector2(container.width, container.height) : new Vector2(Screen.width, Screen.height);
            if (style != Style.Vertical)
            {
                widget.width = (int) (size.x * relativeSize.x);
            }
            if (style != Style.Horizontal)
            {
                widget.height = (int) (size.y * relativeSize.y);
            }
        }
    }

    /// <summary>Keeps its object on the container's position (the screen's centre without one), each frame.</summary>
    public class UIAnchor : MonoBehaviour
    {
        public GameObject container;

        private void Update()
        {
            // NGUI's UIAnchor places the object at a side of its container or camera view plus an
            // offset; this stub copies the container's position, or the world origin when none is
            // set.
            transform.position = container != null ? container.transform.position : Vector3.zero;
        }
    }
}

// Stand-in for the NGUI library's helpers (namespace NGUI.Scripts.Internal): NGUITools, NGUIDebug and
// UIEventListener, which turns the OnClick/OnPress/OnDrag messages of NGUI's input into its delegates.
using NGUI.Scripts.UI;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    public static class NGUITools
    {
        /// <summary>Instantiates the prefab under the parent, at the parent's origin and scale one.</summary>
        public static GameObject AddChild(this GameObject parent, GameObject prefab)
        {
            // Unlike NGUI's AddChild, this stub neither copies the parent's layer to the child nor
            // resets its local rotation; only position and scale are set.
            var child = Object.Instantiate(prefab);
            child.transform.parent = parent.transform;
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            return child;
        }

        public static void SetActive(GameObject go, bool state)
        {
            go.SetActive(state);
        }

        public static int CalculateNextDepth(GameObject go)
        {
            int depth = -1;
            foreach (var widget in go.GetComponentsInChildren<UIWidget>(false))
            {
                if (widget.depth > depth) depth = widget.depth;
            }
            return depth + 1;
        }

        public static GameObject GetRoot(GameObject go)
        {
            var root = go.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            return root.gameObject;
        }
    }

    public class NGUIDebug : MonoBehaviour
    {
        public static void Log(string text)
        {
            Debug.Log(text);
        }
    }

    public class UIEventListener : MonoBehaviour
    {
        public delegate void VoidDelegate(GameObject go);

        public delegate void BoolDelegate(GameObject go, bool state);

        public delegate void VectorDelegate(GameObject go, Vector2 delta);

        public VoidDelegate onClick;
        public BoolDelegate onPress;
        public VectorDelegate onDrag;

        public static UIEventListener Get(GameObject go)
        {
            return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
        }

        private void OnClick()
        {
            if (onClick != null) onClick(gameObject);
        }

        private void OnPress(bool isPressed)
        {
            if (onPress != null) onPress(gameObject, isPressed);
        }

        private void OnDrag(Vector2 delta)
        {
            if (onDrag != null) onDrag(gameObject, delta);
        }
    }
}

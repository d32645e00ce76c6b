using System.Collections.Generic;
using Assets.CyneTec.Unity3D.NGUI.Strip;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Strip
{
    /// <summary>
    /// A horizontal strip of items that the player drags sideways between its springs while manipulations are enabled.
    /// </summary>
    public class StripManager : MonoBehaviour
    {
        /// <summary>
        /// The moving object that holds the items.
        /// </summary>
        public GameObject Strip;
        public GameObject LeftSpring;
        public GameObject RightSpring;
        public float ScaleCoeffForDrag = 1;
        /// <summary>
        /// Distance between the centres of neighbouring items.
        /// </summary>
        public float Spacing = 200;
        private readonly List<StripItem> _items = new List<StripItem>();

        public bool IsManipulationsEnabled { get; set; }

        public void AddNewItem(StripItem item)
        {
            item.transform.parent = Strip.transform;
            _items.Add(item);
        }

        /// <summary>
        /// Puts the items in a row from the strip's origin to the right, in the order added.
        /// </summary>
        public void Redraw()
        {
            for (var i = 0; i < _items.Count; i++)
            {
                _items[i].transform.localPosition = new Vector3(i * Spacing, 0);
            }
        }

        /// <summary>
        /// The strip follows the drag, but the first item goes no further right than LeftSpring and the last
        /// no further left than RightSpring.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if (IsManipulationsEnabled)
            {
                var position = Strip.transform.localPosition + new Vector3(delta.x * ScaleCoeffForDrag, 0);
                if (delta.x > 0)
                {
                    position.x = Mathf.Min(position.x, LeftSpring.transform.localPosition.x);
                }
                else if (_items.Count > 0)
                {
                    float lastItemX = _items[_items.Count - 1].transform.localPosition.x * Strip.transform.localScale.x;
                    position.x = Mathf.Max(position.x, RightSpring.transform.localPosition.x - lastItemX);
                }
                Strip.transform.localPosition = position;
            }
        }
    }
}

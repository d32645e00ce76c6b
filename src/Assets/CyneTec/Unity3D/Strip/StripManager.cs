using System.Collections.Generic;
using Assets.CyneTec.Unity3D.NGUI.Strip;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Strip
{
    /// <summary>
    /// A horizontal strip of items that the player drags sideways while manipulations are enabled.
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

        private void OnDrag(Vector2 delta)
        {
            if (IsManipulationsEnabled)
            {
                Strip.transform.localPosition += new Vector3(delta.x * ScaleCoeffForDrag, 0);
            }
        }
    }
}

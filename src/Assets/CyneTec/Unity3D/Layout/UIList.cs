using UnityEngine;

namespace Assets.CyneTec.Unity3D.Layout
{
    /// <summary>
    /// Lays its children out left to right, then top to bottom when Columns is set, on every frame
    /// until RunOnlyOnce is set; then once more and no longer.
    /// </summary>
    public class UIList : MonoBehaviour
    {
        public bool RunOnlyOnce;
        /// <summary>
        /// Distance between the centres of neighbouring children.
        /// </summary>
        public Vector2 Spacing = new Vector2(200, 200);
        /// <summary>
        /// Children per row; 0 puts them all in one row.
        /// </summary>
        public int Columns;
        private bool _isDone;

        private void Update()
        {
            if (_isDone)
            {
                return;
            }
            var columns = Columns > 0 ? Columns : transform.childCount;
            for (var i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localPosition = new Vector3(i % columns * Spacing.x, -(i / columns) * Spacing.y);
            }
            _isDone = RunOnlyOnce;
        }
    }
}

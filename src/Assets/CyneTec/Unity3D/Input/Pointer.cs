using UnityEngine;

namespace Assets.CyneTec.Unity3D.Input
{
    /// <summary>
    /// One touch in one update: its finger id, screen position in pixels (origin bottom-left) and
    /// phase.
    /// </summary>
    public class Pointer
    {
        public int Id { get; set; }
        public Vector3 Position { get; set; }
        public PointerActionEnum Action { get; set; }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Input
{
    /// <summary>
    /// Reports the touches of every frame that has some, as new Pointer objects, and once more
    /// with an empty list on the frame after the last one lifts.
    /// </summary>
    public class PointerManipulationReporter : MonoBehaviour
    {
        private bool _hadPointers;

        public event ManipulatedEventHandler Manipulated;

        private void Update()
        {
            var pointers = new List<Pointer>();
            foreach (var touch in UnityEngine.Input.touches)
            {
                pointers.Add(new Pointer { Id = touch.fingerId, Position = touch.position, Action = ToAction(touch.phase) });
            }
            if (pointers.Count == 0 && !_hadPointers)
            {
                return;
            }
            _hadPointers = pointers.Count > 0;
            if (Manipulated != null)
            {
                Manipulated(this, pointers);
            }
        }

        private static PointerActionEnum ToAction(TouchPhase phase)
        {
            switch (phase)
            {
                case TouchPhase.Began:
                    return PointerActionEnum.Down;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    return PointerActionEnum.Up;
                default:
                    return PointerActionEnum.Move;
            }
        }
    }
}

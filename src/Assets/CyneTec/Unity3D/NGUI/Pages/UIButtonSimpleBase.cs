using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    /// <summary>
    /// Turns NGUI's OnClick message into the Click event.
    /// </summary>
    public class UIButtonSimpleBase : MonoBehaviour
    {
        public event EventHandler Click;

        protected virtual void OnClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }
}

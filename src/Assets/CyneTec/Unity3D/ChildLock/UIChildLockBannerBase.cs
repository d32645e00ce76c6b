using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ChildLock
{
    /// <summary>
    /// The notice a UIButtonLockable shows while it is held.
    /// </summary>
    public abstract class UIChildLockBannerBase : MonoBehaviour
    {
        /// <summary>
        /// First show of a new banner for the button.
        /// </summary>
        public abstract void Show(UIButtonLockable button);

        /// <summary>
        /// The banner, shown for another button, moves to this one.
        /// </summary>
        public abstract void Reattach(UIButtonLockable button);

        /// <summary>
        /// The same button is pressed again while its banner is still alive.
        /// </summary>
        public abstract void Restart(UIButtonLockable button);

        /// <summary>
        /// The button is released: the banner hides itself.
        /// </summary>
        public abstract void Finish();
    }
}

using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.FullVersionHelper
{
    /// <summary>
    /// The full-version offer's purchase: the store answers, then the offer page closes.
    /// </summary>
    public class FullVersionHelperComponentBase : MonoBehaviour
    {
        /// <summary>
        /// The page shown once the store has answered.
        /// </summary>
        public enum PageForAioPopup
        {
            PreviousPage
        }

        /// <summary>
        /// Asks the store for the full version; with closeOffer, then goes to the given page.
        /// </summary>
        public void Buy(bool closeOffer, PageForAioPopup page)
        {
            new NativePluginFactory().GetNativePlugin().BuyFullVersion();
            if (closeOffer && page == PageForAioPopup.PreviousPage)
            {
                ApplicationBase.NavigationController.GoBack();
            }
        }

        public void Cancel()
        {
            ApplicationBase.NavigationController.GoBack();
        }
    }
}

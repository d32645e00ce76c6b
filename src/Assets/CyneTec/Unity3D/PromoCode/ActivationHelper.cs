using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.PromoCode
{
    /// <summary>
    /// Full builds sold with codes: asks for a promo code until the device reports this copy activated.
    /// </summary>
    public class ActivationHelper : NotifyBase
    {
        public override bool CanShow()
        {
            return !new NativePluginFactory().GetNativePlugin().IsActivatedByPromoCode();
        }

        public override void Show()
        {
            Debug.Log("Activation: enter the promo code of this copy");
            new NativePluginFactory().GetNativePlugin().ShowPromoCodeActivationDialog();
        }
    }
}

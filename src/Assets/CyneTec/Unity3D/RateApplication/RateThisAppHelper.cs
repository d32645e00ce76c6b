using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.RateApplication
{
    /// <summary>
    /// Asks once, on the given launch, for a rating in the store.
    /// </summary>
    public class RateThisAppHelper : NotifyBase
    {
        public int LaunchesBeforeRate = 5;

        public override bool CanShow()
        {
            return ApplicationBase.Options.LaunchCount == LaunchesBeforeRate;
        }

        public override void Show()
        {
            Debug.Log("Rate this app: do you like it? Rate it in the store");
            new NativePluginFactory().GetNativePlugin().RateThisApp();
        }
    }
}

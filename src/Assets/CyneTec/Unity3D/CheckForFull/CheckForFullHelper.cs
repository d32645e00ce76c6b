using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.CheckForFull
{
    /// <summary>
    /// Free builds: tells the user when the full version is installed on the device.
    /// </summary>
    public class CheckForFullHelper : NotifyBase
    {
        public override bool CanShow()
        {
            return new NativePluginFactory().GetNativePlugin().IsAppInstalled(AppData.GetFullVersionId());
        }

        public override void Show()
        {
            Debug.Log("The full version is installed: play it instead of this free one (" + AppData.GetFullVersionId() + ")");
        }
    }
}

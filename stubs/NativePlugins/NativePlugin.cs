// Stand-in for the device's native plug-in (Android/iOS): store and app calls print the market:// URL the device
// would open; no other app is installed, no purchase is paid and no promo code is accepted.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.CyneTec.Unity3D.MoreGames;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public class NativePlugin : INativePlugin
    {
        private const string Publisher = "Fenvilor";

        /// <summary>
        /// Set only by tests: the store has sold the full version, so it counts as installed. Nothing else sets it.
        /// </summary>
        public static bool FullVersionBought;

        public void Vibrate(long milliseconds)
        {
            Debug.Log("Vibrate " + milliseconds + " ms");
        }

        public void RateThisApp()
        {
            ShowOtherApp(AppData.GetAppId());
        }

        /// <summary>
        /// No other app is installed, so the device opens its store page instead.
        /// </summary>
        public void RunOtherApp(string appId)
        {
            ShowOtherApp(appId);
        }

        public void ShowOtherApp(string appId)
        {
            UnityEngine.Application.OpenURL("market://details?id=" + appId);
        }

        public void ShowPublisherApps()
        {
            ShowPublisherApps(Publisher);
        }

        public void ShowPublisherApps(string publisherName)
        {
            UnityEngine.Application.OpenURL("market://search?q=pub:" + publisherName);
        }

        public uint CountInstalledApps(IEnumerable<string> appIds)
        {
            return (uint) appIds.Count(IsAppInstalled);
        }

        public bool IsAppInstalled(string appId)
        {
            return FullVersionBought && appId == AppData.GetFullVersionId();
        }

        /// <summary>
        /// Empty when the culture names no region (e.g. the invariant culture).
        /// </summary>
        public string Country()
        {
            var culture = CultureInfo.CurrentCulture;
            return culture.Name.Length == 0 || culture.IsNeutralCulture ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName;
        }

        public string Language()
        {
            return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        public void CheckSubscriptionStatus()
        {
            Debug.Log("Subscription: none");
        }

        public bool IsActivatedByPromoCode()
        {
            return false;
        }

        public void ShowPromoCodeActivationDialog()
        {
            Debug.Log("Promo code: refused");
        }

        public void BuyFullVersion()
        {
            Debug.Log("Buy full version: " + (FullVersionBought ? "paid" : "unpaid"));
        }
    }
}

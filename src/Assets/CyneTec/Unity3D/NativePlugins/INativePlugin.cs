/*
 * Platform services the app calls: vibration, store pages for this app, another app or a
 * publisher, counting and checking installed apps by id, country and language strings,
 * subscription and promo-code status, and buying the full version.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public interface INativePlugin
    {
        void Vibrate(long milliseconds);

        void RateThisApp();

        void RunOtherApp(string appId);

        void ShowOtherApp(string appId);

        void ShowPublisherApps();
        
        void ShowPublisherApps(string publisherName);

        uint CountInstalledApps(IEnumerable<string> appIds);

        bool IsAppInstalled(string appId);

        string Country();

        string Language();

        void CheckSubscriptionStatus();

        bool IsActivatedByPromoCode();

        void ShowPromoCodeActivationDialog();

        void BuyFullVersion();
    }
}

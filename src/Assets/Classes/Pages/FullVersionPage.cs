/*
 * Shows the full-version offer. The Yes button asks the platform's native plugin to open another
 * app's page. In the Russian version, the page swaps in Russian button atlases and a Russian
 * background when navigated to.
 */
using Assets.Classes.Application;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.NativePlugins;
using UnityEngine;

namespace Assets.Classes.Pages
{
    public class FullVersionPage : PageBase
    {
        public UIButtonLockable ButtonYes;
        public UISprite ButtonNo;

        public UIAtlas RussianAtlas;
        public Texture2D RussianBackground;

        public UITexture Background; 
        protected override void Start()
        {
            base.Start();

            ButtonYes.Click += (sender, args) =>
            {
                INativePlugin nativePlugin = new NativePluginFactory().GetNativePlugin();

                // The Russian version uses a fixed app id; other versions take the id from
                // AppData.
                var appId = Assets.Classes.Application.Application.IsRussionVersion() ? "com.fenvilor.android.shapes.ru" 
                    : CyneTec.Unity3D.MoreGames.AppData.GetFullVersionId();

                nativePlugin.ShowOtherApp(appId);
            };
        }

        public override void OnNavigatedTo(object arg)
        {
            // The swap happens before base.OnNavigatedTo, so the new art is in place when the base
            // navigation runs.
            if (Assets.Classes.Application.Application.IsRussionVersion())
            {
                ButtonYes.GetComponent<UISprite>().atlas = RussianAtlas;
                ButtonNo.atlas = RussianAtlas;
                Background.mainTexture = RussianBackground;
            }

            base.OnNavigatedTo(arg);
        }
    }
}

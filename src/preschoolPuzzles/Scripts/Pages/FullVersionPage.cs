/*
 * Offers the full version with yes and no buttons, and both handlers branch on
 * Application.IsRussionVersion(). On yes, one branch asks the native plugin to show another app by
 * its package id and the other starts a purchase through FullVersionHelper. On no, one branch
 * navigates back and the other cancels through the same helper. The button atlases are reassigned
 * on every navigation to this page.
 */
using System;

using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;

using NGUI.Scripts.UI;

using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages
{
    public class FullVersionPage : PageBase
    {
        public UIButtonLockable ButtonYes;
        public UIButtonSimpleBase ButtonNo;
        public UIAtlas ButtonsAtlas;

        protected override void Start()
        {
            base.Start();
            ButtonYes.Click += OnButtonYesClick;
            ButtonNo.Click += (sender, args) => OnButtonNoClick();
        }

        public override void OnNavigatedTo(object arg)
        {
            // Runs on every navigation to this page, before the base handling.
            ButtonYes.GetComponent<UISprite>().atlas = ButtonsAtlas;
            ButtonNo.GetComponent<UISprite>().atlas = ButtonsAtlas;
            base.OnNavigatedTo(arg);
        }

        private void OnButtonYesClick(object sender, EventArgs eventArgs)
        {
            if (Application.IsRussionVersion())
            {
                var plugin = new NativePluginFactory().GetNativePlugin();
                plugin.ShowOtherApp("com.example.android.shapes.ru");
            }
            else
            {
                EntryPointBase.FullVersionHelper.Buy(true, Assets.CyneTec.Unity3D.FullVersionHelper.FullVersionHelperComponentBase.PageForAioPopup.PreviousPage);
            }
        }

        private void OnButtonNoClick()
        {
            if (Application.IsRussionVersion())
            {
                // In this branch the page leaves through the navigation controller directly. The
                // other branch leaves that to the helper's Cancel.
                EntryPointBase.NavigationController.GoBack();
            }
            else
            {
                EntryPointBase.FullVersionHelper.Cancel();
            }
        }
    }
}

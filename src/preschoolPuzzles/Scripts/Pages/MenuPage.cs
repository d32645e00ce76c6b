/*
 * Runs the main menu page. Start wires the buttons: play buttons log the current level, more-games
 * buttons open either an external store search or MoreGamesPage, full-version buttons open
 * FullVersionPage, and difficulty buttons open a LevelPopup. Start also activates the layout that
 * matches the full/free and external-links flags. Picking a level in the popup starts a 500 ms
 * one-shot timer. When the timer fires, ClosePopUp saves the popup's Value to
 * AppOptions.DifficultyLevel, refreshes the difficulty button sprites and navigates back.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using preschoolPuzzles.Scripts.Pages.Menu;
using UnityEngine;
using Application = preschoolPuzzles.Scripts.Application;

namespace preschoolPuzzles.Scripts.Pages
{
    public class MenuPage : PageBase
    {
        public UITexture Title;
        public Texture2D TitleImage;
        public List<UIImageButtonSimple> DifficultyLevelButtons;
        public List<UIImageButtonSimple> FullVersionButtons;
        public GameObject FullVersionLayout;
        public GameObject FreeVersionLayout;
        public GameObject FullWithoutExternalLinksLayout;
        public GameObject FreeWithoutExternalLinksLayout;
        public PageBase FullVersionPage;
        public List<UIImageButtonSimple> Buttons = new List<UIImageButtonSimple>();
        public UIAtlas ButtonsAtlas;
        public PageBase MoreGamesPage;
        /// <summary>
        /// Passed to LevelPopup.Init, which sets every view to this x.
        /// </summary>
        public float PinXPosition = 183f;
        public List<UIButtonLockable> MoreGamesButtons = new List<UIButtonLockable>();
        /// <summary>
        /// UpdateLevelButtons looks up the saved level here and in _difficultyNamesNormal, so both
        /// maps must hold every level that AppOptions.DifficultyLevel can contain.
        /// </summary>
        private readonly Dictionary<DifficultyLevel, string> _difficultyNamesPressed = new Dictionary<DifficultyLevel, string>()
        {
            {DifficultyLevel.easy, "button_easy_pressed"},
            {DifficultyLevel.normal, "button_normal_pressed"},
            {DifficultyLevel.hard, "button_hard_pressed"},
            {DifficultyLevel.hardest, "button_hardest_pressed"}, 
        };

        private readonly Dictionary<DifficultyLevel, string> _difficultyNamesNormal = new Dictionary<DifficultyLevel, string>()
        {
            {DifficultyLevel.easy, "button_easy_normal"},
            {DifficultyLevel.normal, "button_normal_normal"},
            {DifficultyLevel.hard, "button_hard_normal"},
            {DifficultyLevel.hardest, "button_hardest_normal"}, 
        };

        /// <summary>
        /// This is a prefab, not the live popup; CreateLevelPopup clones it under this page for
        /// each difficulty click.
        /// </summary>
        public GameObject LevelPopup;
        /// <summary>
        /// Holds at most one pending close; each level change replaces it.
        /// </summary>
        private DispatcherTimer _closePopupTimer;
        public List<UIButtonSimpleBase> PlayButtons = new List<UIButtonSimpleBase>();

        protected override void Start()
        {
            base.Start();

            foreach (var button in PlayButtons)
                button.Click += (sender, args) =>
                                    {
                                        // Casting the stored int to the enum puts the level name
                                        // in the event, e.g. DifficultyLevel.hard gives
                                        // "level_hard".
                                        string evt = "level_" + (DifficultyLevel) Application.AppOptions.DifficultyLevel;
                                        FlurryAgent.Instance.logEvent(evt);
                                    };

            // Only Russian builds other than the two excluded build names send more-games clicks
            // to an external store search; all other builds navigate to MoreGamesPage in the app.
            if (Application.IsRussionVersion() &&
                EntryPointBase.Current.BuildName != "melritoFull" &&
                EntryPointBase.Current.BuildName != "melritoFree")
            {
                foreach (var b in MoreGamesButtons)
                {
                    b.Click += (sender, args) =>
                    {
                        UnityEngine.Application.OpenURL("market://search?q=pub:Fenvilor Educational Games for Kids");
                    };
                }
            }
            else
            {
                foreach (var b in MoreGamesButtons)
                {
                    b.Click += (sender, args) =>
                    {
                        EntryPointBase.NavigationController.NavitageTo(MoreGamesPage);
                    };
                }
            }


            // Makes the difficulty buttons show the saved level before the user can interact.
            UpdateLevelButtons();
            // The four conditions cover every combination of IsFullVersion and ShowExternalLinks,
            // so exactly one layout is active; e.g. a full build with links shows only
            // FullVersionLayout.
            FullVersionLayout.SetActive(EntryPointBase.Current.IsFullVersion && EntryPointBase.Current.ShowExternalLinks);
            FreeVersionLayout.SetActive(!EntryPointBase.Current.IsFullVersion && EntryPointBase.Current.ShowExternalLinks);
            FullWithoutExternalLinksLayout.SetActive(EntryPointBase.Current.IsFullVersion && !EntryPointBase.Current.ShowExternalLinks);
            FreeWithoutExternalLinksLayout.SetActive(!EntryPointBase.Current.IsFullVersion && !EntryPointBase.Current.ShowExternalLinks);

            foreach (var btn in FullVersionButtons)
            {
                UIEventListener.Get(btn.gameObject).onClick += go =>
                {
                    EntryPointBase.NavigationController.NavitageTo(FullVersionPage);
                };
            }
            foreach (UIImageButtonSimple btn in DifficultyLevelButtons)
            {
                UIEventListener.Get(btn.gameObject).onClick += (go) =>
                {
                    // Each click clones a new popup instance.
                    LevelPopup levelPopup = CreateLevelPopup();
                    levelPopup.ButtonsAtlas = ButtonsAtlas;
                    // Init runs before OnChange is attached, so the initial selection does not
                    // start the close timer.
                    levelPopup.Init((DifficultyLevel)Application.AppOptions.DifficultyLevel, PinXPosition);
                    levelPopup.OnClickBackground = () => ClosePopUp(levelPopup);
                    levelPopup.OnChange += () =>
                                           {
                                               // Destroying the previous timer restarts the
                                               // countdown, so several quick picks lead to a single
                                               // close 500 ms after the last one.
                                               if (_closePopupTimer != null)
                                                   Destroy(_closePopupTimer);
                                               _closePopupTimer = gameObject.AddComponent<DispatcherTimer>();
                                               _closePopupTimer.Interval = TimeSpan.FromMilliseconds(500);
                                               _closePopupTimer.DestroyOnDisable = true;
                                               _closePopupTimer.IsLooped = false;
                                               // The handler captures this click's popup, so the
                                               // timer closes and saves that instance.
                                               _closePopupTimer.Tick += (sender, args) => ClosePopUp(levelPopup);
                                               _closePopupTimer.Begin();
                                           };
                };
            }
            foreach (UIImageButtonSimple btn in Buttons)
                btn.TargetUiSprite.atlas = ButtonsAtlas;
            Title.mainTexture = TitleImage;
        }

        private void ClosePopUp(LevelPopup levelPopup)
        {
            // Stops any pending timer, so closing by a background tap is not followed by a second
            // close from the timer.
            if (_closePopupTimer != null)
                Destroy(_closePopupTimer);
            Application.AppOptions.DifficultyLevel = (int) levelPopup.Value;
            // The buttons are refreshed after the save so they show the level just picked.
            UpdateLevelButtons();
            EntryPointBase.NavigationController.GoBack();
        }

        private void UpdateLevelButtons()
        {
            var level = (DifficultyLevel) Application.AppOptions.DifficultyLevel;
            var spriteNormal = _difficultyNamesNormal[level];
            var spritePressed = _difficultyNamesPressed[level];

            // All difficulty buttons get the same level's sprites; setting spriteName directly
            // makes the change visible at once, not only on the next press.
            foreach (var btn in DifficultyLevelButtons)
            {
                btn.TargetUiSprite.spriteName = spriteNormal;
                btn.NormalSpriteName = spriteNormal;
                btn.PressedSpriteName = spritePressed;
            }
        }

        private LevelPopup CreateLevelPopup()
        {
            // Sets the container on the prefab before cloning, so the new copy uses this page's
            // UIPanel as its layout container.
            LevelPopup.GetComponent<LevelPopup>().Layout.Container = gameObject.GetComponent<UIPanel>();
            var obj = NGUITools.AddChild(gameObject, LevelPopup);
            // Resets scale and position so the popup sits at the page origin at unit scale.
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            LevelPopup levelPopup = obj.GetComponent<LevelPopup>();
            // Registers the popup in the page's PopUps list.
            PopUps.Add(levelPopup);
            return levelPopup;
        }
    }
}

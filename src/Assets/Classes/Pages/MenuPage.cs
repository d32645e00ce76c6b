/*
 * Drives the main menu: it wires the play, more-games, full-version and difficulty buttons, picks
 * which of four layouts is visible, and keeps the difficulty sprites and display options in step
 * with the stored level. The level is stored in AppOptions.DifficultyLevel as an int and is cast
 * to DifficultyLevel wherever it is read. A difficulty button opens a LevelPopup. A change in the
 * popup starts a half-second one-shot timer, and either that timer or a background click calls
 * ClosePopUp, which saves the chosen value, reapplies it through UpdateLevelButtons and navigates
 * back. All popups share the single _closePopupTimer field.
 */
using System;
using System.Collections.Generic;
using Assets.Classes.Application;
using preschoolPuzzles.Scripts;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;

namespace Assets.Classes.Pages
{
    public class MenuPage : PageBase
    {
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
        public List<UIButtonLockable> MoreGamesButtons = new List<UIButtonLockable>(); 
        public List<UIButtonSimple> PlayButtons = new List<UIButtonSimple>();
        public UITexture Background;
        public GameObject LevelPopup;

        /// <summary>
        /// UpdateLevelButtons indexes this map and the next one directly by the current level, so
        /// every DifficultyLevel value needs an entry in both, or a KeyNotFoundException is thrown.
        /// </summary>
        private Dictionary<DifficultyLevel, string> _difficultyNamesPressed = new Dictionary<DifficultyLevel, string>
        {
            {DifficultyLevel.easy, "button_easy_pressed"},
            {DifficultyLevel.normal, "button_normal_pressed"},
            {DifficultyLevel.hard, "button_hard_pressed"},
            {DifficultyLevel.hardest, "button_hardest_pressed"}
        };
        private Dictionary<DifficultyLevel, string> _difficultyNamesNormal = new Dictionary<DifficultyLevel, string>
        {
            {DifficultyLevel.easy, "button_easy_normal"},
            {DifficultyLevel.normal, "button_normal_normal"},
            {DifficultyLevel.hard, "button_hard_normal"},
            {DifficultyLevel.hardest, "button_hardest_normal"}
        };
        /// <summary>
        /// The handlers are static because a field initializer cannot refer to instance methods.
        /// Each handler sets the same three display options for its level.
        /// </summary>
        private Dictionary<DifficultyLevel, Action> _levelActionMap = new Dictionary<DifficultyLevel, Action>
        {
            {DifficultyLevel.easy, OnEasyMode}, 
            {DifficultyLevel.normal, OnNormalMode}, 
            {DifficultyLevel.hard, OnHardMode}, 
            {DifficultyLevel.hardest, OnHardestMode}
        };

        private DispatcherTimer _closePopupTimer;

        /// <summary>
        /// Across the four levels, easy turns every aid on, and each harder level turns one more
        /// off. True color goes off at normal, inner borders at hard, and the background is hidden
        /// at hardest.
        /// </summary>
        private static void OnHardMode()
        {
            Application.Application.AppOptions.TruecolorMode = false;
            Application.Application.AppOptions.DisplayInnerBordes = false;
            Application.Application.AppOptions.HideBackground = false;
        }

        private static void OnHardestMode()
        {
            Application.Application.AppOptions.TruecolorMode = false;
            Application.Application.AppOptions.DisplayInnerBordes = false;
            Application.Application.AppOptions.HideBackground = true;
        }

        private static void OnNormalMode()
        {
            Application.Application.AppOptions.TruecolorMode = false;
            Application.Application.AppOptions.DisplayInnerBordes = true;
            Application.Application.AppOptions.HideBackground = false;
        }

        private static void OnEasyMode()
        {
            Application.Application.AppOptions.TruecolorMode = true;
            Application.Application.AppOptions.DisplayInnerBordes = true;
            Application.Application.AppOptions.HideBackground = false;
        }

        protected override void Start()
        {
            base.Start();
            foreach (var button in PlayButtons)
            {
                button.Click += (sender, args) =>
                {
                    // The event name is built at click time, so it records the level current when
                    // play starts, e.g. "level_hard".
                    var eventName = "level_" + (DifficultyLevel)Application.Application.AppOptions.DifficultyLevel;
                    FlurryAgent.Instance.logEvent(eventName);
                };
            }

            // A Russian version whose build name is neither of the two listed names sends the
            // more-games buttons to a store search. Every other build navigates to MoreGamesPage.
            if (Application.Application.IsRussionVersion() && CyneTec.Unity3D.Application.ApplicationBase.Current.BuildName != "melritoFull" && CyneTec.Unity3D.Application.ApplicationBase.Current.BuildName != "melritoFree")
            {
                foreach (var button in MoreGamesButtons)
                {
                    button.Click += (sender, args) =>
                    {
                        UnityEngine.Application.OpenURL("market://search?q=pub:Fenvilor");
                    };
                }
            }
            else
            {
                foreach (var button in MoreGamesButtons)
                {
                    button.Click += (sender, args) =>
                    {
                        CyneTec.Unity3D.Application.ApplicationBase.NavigationController.NavitageTo(MoreGamesPage);
                    };
                }
            }

            // This runs before any play button can be pressed, so the options and sprites already
            // match the level saved from an earlier session.
            UpdateLevelButtons();

            // The four conditions cover the four combinations of IsFullVersion and
            // ShowExternalLinks, so exactly one layout is active.
            FullVersionLayout.SetActive(CyneTec.Unity3D.Application.ApplicationBase.Current.IsFullVersion && CyneTec.Unity3D.Application.ApplicationBase.Current.ShowExternalLinks);
            FreeVersionLayout.SetActive(!CyneTec.Unity3D.Application.ApplicationBase.Current.IsFullVersion && CyneTec.Unity3D.Application.ApplicationBase.Current.ShowExternalLinks);
            FullWithoutExternalLinksLayout.SetActive(CyneTec.Unity3D.Application.ApplicationBase.Current.IsFullVersion && !CyneTec.Unity3D.Application.ApplicationBase.Current.ShowExternalLinks);
            FreeWithoutExternalLinksLayout.SetActive(!CyneTec.Unity3D.Application.ApplicationBase.Current.IsFullVersion && !CyneTec.Unity3D.Application.ApplicationBase.Current.ShowExternalLinks);

            foreach (var button in FullVersionButtons)
            {
                // These buttons are hooked through NGUI's UIEventListener rather than a Click
                // event like the play and more-games buttons.
                UIEventListener.Get(button.gameObject).onClick += go =>
                {
                    CyneTec.Unity3D.Application.ApplicationBase.NavigationController.NavitageTo(FullVersionPage);
                };
            }

            foreach (var button in DifficultyLevelButtons)
            {
                UIEventListener.Get(button.gameObject).onClick += go =>
                {
                    // Each click creates a new popup instance. It is initialized with the level
                    // saved now, not with the one shown on the button sprites.
                    var popUp = CreateLevelPopup();

                    popUp.ButtonsAtlas = this.ButtonsAtlas;
                    popUp.Init((DifficultyLevel) Application.Application.AppOptions.DifficultyLevel);
                    // Setting the container to this page's UIPanel places the popup's layout in
                    // the menu's panel.
                    popUp.Layout.Container = gameObject.GetComponent<UIPanel>();
                    popUp.OnClickBackground = () => ClosePopUp(popUp);
                    // Each change replaces any pending timer, so quick repeated changes restart
                    // the 500 ms delay, and only the last one closes the popup.
                    popUp.OnChange += () =>
                    {
                        if (_closePopupTimer != null)
                        {
                            Destroy(_closePopupTimer);
                        }
                        _closePopupTimer = gameObject.AddComponent<DispatcherTimer>();
                        _closePopupTimer.Interval = TimeSpan.FromMilliseconds(500);
                        // With DestroyOnDisable set, the timer goes away if the page is disabled
                        // before it fires. IsLooped false makes it tick only once.
                        _closePopupTimer.DestroyOnDisable = true;
                        _closePopupTimer.IsLooped = false;
                        _closePopupTimer.Tick += (sender, args) =>
                        {
                            ClosePopUp(popUp);
                        };
                        _closePopupTimer.Begin();
                    };
                };
            }

            // Every listed button draws from the same ButtonsAtlas, and the popups get that atlas
            // too.
            foreach (var button in Buttons)
            {
                button.TargetUiSprite.atlas = ButtonsAtlas;
            }
        }

        /// <summary>
        /// This is reached both from a background click and from the timer tick. The timer is
        /// destroyed first so a pending tick cannot close the same popup again. Whatever
        /// popUp.Value holds at that moment becomes the saved level.
        /// </summary>
        private void ClosePopUp(LevelPopup popUp)
        {
            if (_closePopupTimer != null)
            {
                Destroy(_closePopupTimer);
            }
            Application.Application.AppOptions.DifficultyLevel = (int) popUp.Value;
            UpdateLevelButtons();
            CyneTec.Unity3D.Application.ApplicationBase.NavigationController.GoBack();
        }

        /// <summary>
        /// For example, with the level stored as hard, this runs OnHardMode and then gives every
        /// difficulty button the sprites "button_hard_normal" and "button_hard_pressed". spriteName
        /// is set directly so the new image shows at once, without waiting for a press.
        /// </summary>
        private void UpdateLevelButtons()
        {
            var level = (DifficultyLevel) Application.Application.AppOptions.DifficultyLevel;
            _levelActionMap[level]();
            Debug.Log(@"UpdateLevelButtons:" + level);
            var normal = _difficultyNamesNormal[level];
            var pressed = _difficultyNamesPressed[level];
            foreach (var button in DifficultyLevelButtons)
            {
                button.TargetUiSprite.spriteName = normal;
                button.NormalSpriteName = normal;
                button.PressedSpriteName = pressed;
            }
        }

        /// <summary>
        /// The prefab is added as a child of this page. Scale and position are reset so the popup
        /// sits at the page origin at unit size. It is then added to the page's PopUps list.
        /// </summary>
        private LevelPopup CreateLevelPopup()
        {
            var go = NGUITools.AddChild(gameObject, LevelPopup);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            var popUp = go.GetComponent<LevelPopup>();
            PopUps.Add(popUp);
            return popUp;
        }
    }
}

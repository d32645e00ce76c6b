/*
 * Shows a popup for picking one of four difficulty levels. Start wires each entry in Buttons to
 * select the level at the same list index, and background clicks to OnClickBackground. SetValue
 * hides every view except the chosen one, stores the matching level in Value and raises OnChange.
 * Init selects the starting level and can first move all views to one x position.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.NGUI.Layout;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages.Menu
{
    public class LevelPopup : SimpleImagePopUp
    {
        public UIPanel RootLayout;
        public List<BoxCollider> Buttons;
        public List<UISprite> Views;
        public Action OnClickBackground;
        public Action OnChange;
        public Scaler Layout;
        public UIAtlas ButtonsAtlas;
        /// <summary>
        /// Set only by SetValue, which takes it from _levels at the selected index.
        /// </summary>
        public DifficultyLevel Value { get; private set; }

        protected override Transform ObjectForOpenCloseAnimation
        {
            get { return null; }
        }

        /// <summary>
        /// The list order maps index to level (0 easy to 3 hardest); Buttons and Views are indexed
        /// in this same order.
        /// </summary>
        private readonly List<DifficultyLevel> _levels = new List<DifficultyLevel>()
        {
            DifficultyLevel.easy,
            DifficultyLevel.normal,
            DifficultyLevel.hard,
            DifficultyLevel.hardest,
        }; 


        /// <summary>
        /// value must be a boxed float, or the cast throws; with no RootLayout assigned the tick
        /// does nothing.
        /// </summary>
        protected override void OnTick(object value)
        {
            if (RootLayout != null)
                RootLayout.alpha = (float) value;
        }

        protected override void Start()
        {
            base.Start();
            for (int i = 0; i < Buttons.Count; i++)
            {
                var button = Buttons[i];
                // Copies the loop variable so each handler keeps its own index; otherwise every
                // click would see the final value, Buttons.Count.
                int immutableIndex = i;
                UIEventListener.Get(button.gameObject).onClick += go =>
                {
                    SetValue(immutableIndex);
                };
                button.GetComponent<UISprite>().atlas = ButtonsAtlas;
            }
            foreach (var v in Views)
                v.atlas = ButtonsAtlas;

            UIEventListener.Get(Background.gameObject).onClick += go =>
            {
                OnClickBackground();
            };
        }

        public void Init(DifficultyLevel startLevel, float pinX)
        {
            foreach (var v in Views)
            {
                var pos = v.transform.localPosition;
                pos.x = pinX;
                v.transform.localPosition = pos;
            }
            Init(startLevel);
        }

        public void Init(DifficultyLevel startLevel)
        {
            // The cast relies on the enum values matching the _levels positions, so hard selects
            // Views[2] and _levels[2].
            int index = (int) startLevel;
            SetValue(index);
        }

        private void SetValue(int index)
        {
            Debug.Log("SetValue:" + index);

            // Fires before Value changes; handlers that need the new level must read Value later,
            // as MenuPage's close timer does.
            if(OnChange!=null)
            OnChange();

            // Hiding all views before showing the chosen one leaves exactly one view visible.
            foreach (var v in Views)
            {
                v.gameObject.SetActive(false);
            }
            Views[index].gameObject.SetActive(true);
            Value = _levels[index];
        }
    }
}

/*
 * Shows a difficulty choice as a popup. The button at index i selects _levels[i] and shows only
 * Views[i]. OnChange fires before the views and Value change.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.Popup;
using preschoolPuzzles.Scripts;
using UnityEngine;

namespace Assets.Classes.Pages
{
	public class LevelPopup : PopUpBase
	{
		private readonly List<DifficultyLevel> _levels = new List<DifficultyLevel>{DifficultyLevel.easy, DifficultyLevel.normal, DifficultyLevel.hard, DifficultyLevel.hardest};
		public List<BoxCollider> Buttons;
		public List<UISprite> Views;
		public Action OnClickBackground;
		public Action OnChange;
		public Scaler Layout;
		public UIAtlas ButtonsAtlas;

		public DifficultyLevel Value
		{
			get;
			private set;
		}

		void Start()
		{
			for (var i = 0; i < Buttons.Count; i++)
			{
				var button = Buttons[i];
				// A per-iteration copy, because the for variable is shared, so each click handler
				// keeps its own index.
				var immutableIndex = i;
				UIEventListener.Get(button.gameObject).onClick += (go => SetValue(immutableIndex));
				button.GetComponent<UISprite>().atlas = ButtonsAtlas;
			}
			UIEventListener.Get(Background.gameObject).onClick += (go => OnClickBackground());
		}

		public void Init(DifficultyLevel startLevel)
		{
			// The enum's integer value indexes both Views and _levels, so it must be in range of
			// both.
			var index = (int)startLevel;
			SetValue(index);
		}

		private void SetValue(int index)
		{
			Debug.Log("SetValue:" + index);
			if (OnChange != null)
			{
				OnChange();
			}
			foreach (var view in Views)
			{
				view.gameObject.SetActive(false);
			}

			Views[index].gameObject.SetActive(true);
			Value = _levels[index];
		}
	}
}

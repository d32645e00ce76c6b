/*
 * Shows a balloon banner over a lockable button, scaling the banner and the button together,
 * turning the balloon to point left or right, and fading it out. Show and Restart size the balloon
 * from the screen height, start a 0.1 s zoom-in, and rebuild a 0.7 s fade that is not yet started.
 * Finish zooms back down and starts the hide timer. After MillisecondsBeforeHide the timer starts
 * the fade, and when the fade completes it stops the scaling and destroys the balloon. All of
 * these rely on the panel and timer that Awake sets up.
 */
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Timer;
using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ChildLock
{
	public class UIChildLockBannerBalloon : UIChildLockBannerBase
	{
		/// <summary>
		/// Read only in Awake to set the timer interval, so changing it later does not affect the
		/// existing timer.
		/// </summary>
		public int MillisecondsBeforeHide = 2000;
		/// <summary>
		/// Only the y components of this and LocalScaleInStdScreen are used: with a 1080-pixel-high
		/// screen, the scale is 1080 / 540 * 0.7 = 1.4.
		/// </summary>
		public Vector2 StandardScreenSize = new Vector2(960, 540);
		public Vector2 LocalScaleInStdScreen = new Vector2(0.7f, 0.7f);
		public Transform Background;
		public Transform Text;
		private UIPanel _panel;
		private DispatcherTimer _timerForHide;
		private Storyboard _scalingStoryboard;
		private Storyboard _hideStoryboard;
		
		private UIButtonLockable _currentButton;
		
		private void Awake()
		{
			_panel = GetComponent<UIPanel>();

			if (_panel == null)
			{
				UnityEngine.Debug.LogError("UIChildLockBannerBalloon.Awake() - No panel attached");
				return;
			}

			_panel.alpha = 1;

			// Reuses a DispatcherTimer already on the object, or adds one.
			_timerForHide = gameObject.GetComponent<DispatcherTimer>() ?? gameObject.AddComponent<DispatcherTimer>();
		 	_timerForHide.Interval = new TimeSpan(0, 0, 0, 0, MillisecondsBeforeHide);
			_timerForHide.DestroyOnDisable = false;
		    // Stops itself after starting the fade, so each Finish triggers the fade once.
		    _timerForHide.Tick += (sender, e) =>
		    {
		        _hideStoryboard.Begin();
                _timerForHide.Stop();
		    };
		}
		
		public override void Show(UIButtonLockable button)
		{
			_currentButton = button;
			// Sizing comes first because AnimateScaling uses the current localScale as its
			// starting value.
			SetSizeAndVisible();

			AnimateScaling(button.gameObject.transform, true);

			// This thing updates position
			UpdatePosition(button.GetComponent<UIWidget>());

			if (button.LeftBanner)
			{
				MakeLeft();
			}
			else
			{
				MakeRight();
			}

			ReNewHideAnimation();
		}

		public override void Reattach(UIButtonLockable button)
		{
			Show(button);
			ReNewHideAnimation();
		}
	    
		public override void Restart(UIButtonLockable button)
		{
			// Unlike Show, this reactivates the object and does not reposition the balloon before
			// the zoom starts.
			_currentButton = button;
			SetSizeAndVisible();
    			
			NGUITools.SetActive(this.gameObject, true);
			
			if (button.LeftBanner)
			{
				MakeLeft();
			}
			else
			{
				MakeRight();
			}
    		
			AnimateScaling(button.gameObject.transform, true);
    		
			ReNewHideAnimation();
		}
	    
		public override void Finish()
		{
			// Needs an earlier Show or Restart to set _currentButton. This reverses the zoom: the
			// button goes from 1.15 to 1, and the balloon scale is divided by 1.15.
			AnimateScaling(_currentButton.transform, false);
				
			_timerForHide.Begin();
		}

		private void AnimateScaling(Transform ownerButton, bool zoomIn)
		{
			var timeSpan = TimeSpan.FromSeconds(0.1);

			// Turns off the button's UIStretch, if present, so it no longer adjusts the button
			// while the animation sets its scale.
			if (ownerButton.GetComponent<UIStretch>() != null)
			{
				ownerButton.GetComponent<UIStretch>().enabled = false;
			}
    		
			// Moves the button's widget to the next free depth under this object's root, so the
			// enlarged button draws above its neighbours.
			ownerButton.gameObject.GetComponent<UIWidget>().depth = NGUITools.CalculateNextDepth(NGUITools.GetRoot(gameObject));
			var bannerScaleAnimation = new DoubleAnimation
	        {
				From = gameObject.transform.localScale.x,
				To = zoomIn ? (gameObject.transform.localScale.x*1.15f) : (gameObject.transform.localScale.x * (1.0f/1.15f)),
				Duration = timeSpan
	        };
	        // Zooming in from a balloon scale of 0.7 animates it to 0.805.
	        bannerScaleAnimation.Tick += value =>
	        {
	            gameObject.transform.localScale = new Vector3((float)value, (float)value);
	        };
    				
			var buttonScaleAnimation = new DoubleAnimation
			{
				From = zoomIn ? 1 : 1.15f,
				To = zoomIn ? 1.15f : 1,
				Duration = timeSpan
			};
			var buttonWidget = ownerButton.transform.GetComponent<UIWidget>();
	        // Repositions the balloon on every tick, so it stays on top of the button as the
	        // button grows or shrinks.
	        buttonScaleAnimation.Tick += value =>
	        {
	            ownerButton.localScale = new Vector3((float)value, (float)value);
	            UpdatePosition(buttonWidget);
	        };
    
	        // Each call replaces the previous Storyboard component with a new one.
	        if (_scalingStoryboard)     Destroy(_scalingStoryboard);
	        _scalingStoryboard = gameObject.AddComponent<Storyboard>();
				
			_scalingStoryboard.Children.Add(bannerScaleAnimation);
			_scalingStoryboard.Children.Add(buttonScaleAnimation);
			_scalingStoryboard.Begin();
		}

		private void UpdatePosition(UIWidget buttonWidget)
		{
			// Takes the x midway between widget corners 0 and 3, and places the balloon 0.1 world
			// units above the y of corner 1. The local z is then forced to -5.
			var xpos = (Math.Abs(buttonWidget.worldCorners[3].x - buttonWidget.worldCorners[0].x) / 2) + buttonWidget.worldCorners[0].x;
			var ypos = buttonWidget.worldCorners[1].y + 0.1f;
            
			transform.position = new Vector3(xpos, ypos);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5);
		}
    
		private void MakeLeft()
		{
			// Rotates the whole balloon 180° about z. The text gets another 180° on top of that,
			// so it turns a full circle and stays upright, while the background keeps the parent's
			// flip.
			gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
			Background.localEulerAngles = new Vector3(0, 0, 0);
			Text.localEulerAngles = new Vector3(0, 0, 180);
		}

		private void MakeRight()
		{
			// The next line overrides this rotation on the same transform, so the result is a 180°
			// flip about x. The text is flipped the same way to cancel it.
			gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
			transform.localEulerAngles = new Vector3(180, 0, 0);
			Text.localEulerAngles = new Vector3(180, 0, 0);
		}
    
		private void SetSizeAndVisible()
		{
			var scale = (Screen.height/StandardScreenSize.y) * LocalScaleInStdScreen.y;
    
			gameObject.transform.localScale = new Vector3(scale, scale);
			// Puts this panel at the next unused depth so the balloon draws over panels created
			// earlier.
			_panel.depth = UIPanel.nextUnusedDepth;
			_panel.alpha = 1;
		}

		private void Kill()
		{
			if (_scalingStoryboard)     _scalingStoryboard.Stop();
            Destroy(_scalingStoryboard);

			Destroy(gameObject);
		}

		/// <summary>
		/// Builds the fade but does not start it; only the hide timer's tick starts it. Any earlier
		/// fade is stopped and destroyed first, so only the newest one stays pending.
		/// </summary>
		private void ReNewHideAnimation()
		{
			if (_hideStoryboard)
			{
				_hideStoryboard.Stop();
				Destroy(_hideStoryboard);
			}

			_panel.alpha = 1;
	        var hideAnimation = new DoubleAnimation
	        {
	            From = 1,
	            Duration = TimeSpan.FromSeconds(0.7)
	        };
	        hideAnimation.Tick += value =>
	        {
	            _panel.alpha = (float) value;
	        };
	        _hideStoryboard = gameObject.AddComponent<Storyboard>();
	        _hideStoryboard.Children.Add(hideAnimation);
	        // When the fade ends, the balloon's scaling is stopped and the balloon is destroyed.
	        _hideStoryboard.Completed += (sender, e) =>
	        {
				_scalingStoryboard.Stop();
	            Kill();
	        };
		}
	}
}

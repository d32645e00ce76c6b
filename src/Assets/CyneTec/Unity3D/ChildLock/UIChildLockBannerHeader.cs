/*
 * Shows a header banner anchored to a button's child-lock panel, then fades out both its own panel
 * and a content panel. Awake sets up the hide timer, stretches the background, and builds a 1 s
 * fade. Start keeps both panels invisible for 100 ms before revealing them. Each frame, Update
 * scales the content to fit the background at the 800×72 proportions. Finish starts the timer,
 * which starts the fade. When the fade completes, the object is deactivated and destroyed.
 */
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;
using System;

namespace Assets.CyneTec.Unity3D.ChildLock
{
    public class UIChildLockBannerHeader : UIChildLockBannerBase
    {
        public UIPanel ContentPanel;
        public UIWidget BackgroundWidget;
        public int MillisecondsBeforeHide = 500;
        public Vector2 BackgroundWidgetSizeInStdScreen = new Vector2(800, 72);

        private Storyboard _storyboard;
        private DispatcherTimer _timerForHide;
        private UIPanel _myPanel;

        private void Awake()
        {
            _myPanel = gameObject.GetComponent<UIPanel>();
            if (_myPanel == null)
            {
                Debug.LogError("UIChildLockBanner: UIPanel must be on the prefab!");
                return;
            }

            _timerForHide = gameObject.GetComponent<DispatcherTimer>() ?? gameObject.AddComponent<DispatcherTimer>();
            // Read only here, so later changes to MillisecondsBeforeHide do not reach the timer.
            _timerForHide.Interval = new TimeSpan(0, 0, 0, 0, MillisecondsBeforeHide);
            _timerForHide.Tick += (sender, e) =>
            {
                _storyboard.Begin();
                _timerForHide.Stop();
            };

            var backgroundStretch = BackgroundWidget.GetComponent<UIStretch>() ?? BackgroundWidget.gameObject.AddComponent<UIStretch>();
            backgroundStretch.style = UIStretch.Style.Both;
            // The background gets full width, and 0.15 of the height in landscape or 0.25 in
            // portrait.
            backgroundStretch.relativeSize = new Vector2(1, Screen.width > Screen.height ? 0.15f : (1/4.0f));
            
            ReNewHideAnimation();
        }

        void Start()
        {
            _myPanel.alpha = ContentPanel.alpha = 0;
            // A one-shot timer: after its first tick it stops and removes itself.
            var showTimer = gameObject.AddComponent<DispatcherTimer>();
            showTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            showTimer.Tick += (sender, args) =>
            {
                _myPanel.alpha = ContentPanel.alpha = 1;
                showTimer.Stop();
                Destroy(showTimer);
            };
            showTimer.Begin();
        }

        void Update()
        {
            // Setting up widget size
            float stdScreenSizeRatio = BackgroundWidgetSizeInStdScreen.x/BackgroundWidgetSizeInStdScreen.y;
            float curSizeRatio = (float)BackgroundWidget.width / (float)BackgroundWidget.height;
            float scaleFactor;

            // Fits the content inside the background. A 1600×72 background has ratio 22.2 > 11.1,
            // so it scales by height (72 / 72 = 1). A 400×72 background scales by width (400 / 800
            // = 0.5).
            if (curSizeRatio > stdScreenSizeRatio)
            {
                scaleFactor = BackgroundWidget.height / BackgroundWidgetSizeInStdScreen.y;
            }
            else
                scaleFactor = BackgroundWidget.width / BackgroundWidgetSizeInStdScreen.x;

            ContentPanel.transform.localScale = new Vector3(scaleFactor, scaleFactor);
        }
        
        public override void Show(UIButtonLockable button)
        {
            SetSizeAndVisible();
            // Anchors the banner to the button's child-lock panel. Reattach and Restart leave the
            // current container unchanged.
            GetComponent<UIAnchor>().container = button.ChildLockParentPanel.gameObject;

            Restart(button);
        }
        
        public override void Reattach(UIButtonLockable button)
        {
            Restart(button);
        }

        public override void Restart(UIButtonLockable button)
        {
            SetSizeAndVisible();
            // Reactivates the object in case it was hidden, then replaces any pending fade.
            NGUITools.SetActive(gameObject, true);   
            ReNewHideAnimation();
        }
        
        public override void Finish()
        {
            // Only starts the delay; the timer's tick begins the fade and then stops the timer.
            _timerForHide.Begin();
        }
        
        private void SetSizeAndVisible()
        {
            _myPanel.depth = UIPanel.nextUnusedDepth;
            ContentPanel.depth = UIPanel.nextUnusedDepth;

            _myPanel.alpha = 1;
            ContentPanel.alpha = 1;
        }

        private void ReNewHideAnimation()
        {
            if (_storyboard)
            {
                _storyboard.Stop();
                Destroy(_storyboard);
            }

            _myPanel.alpha = 1;
            ContentPanel.alpha = 1;
            var hideAnimation = new DoubleAnimation
            {
                From = 1,
                Duration = TimeSpan.FromSeconds(1)
            };
            // One tick sets the same alpha on both panels, so they fade together.
            hideAnimation.Tick += value => ContentPanel.alpha = _myPanel.alpha = (float) value;
            
            _storyboard = gameObject.AddComponent<Storyboard>();
            _storyboard.Children.Add(hideAnimation);
            _storyboard.Completed += (sender, e) =>
            {
                _storyboard.Stop();

                // Deactivates the object before destroying it, so it disappears at once rather
                // than at the deferred destroy.
                NGUITools.SetActive(gameObject, false);

                Destroy(gameObject);
            };
        }
    }
}

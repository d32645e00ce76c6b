using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.ChildLock;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// Child lock: Click is raised only when the press was held for SecondsToUnlock. While pressed,
    /// the banner from ApplicationBase.Current.ChildLockPrefab tells the parent to hold.
    /// </summary>
    public class UIButtonLockable : UIButtonSimpleBase
    {
        public UIPanel ChildLockParentPanel;
        public bool LeftBanner;
        public float SecondsToUnlock = 2;

        /// <summary>
        /// One banner at a time, shared by every lockable button; it destroys itself after hiding.
        /// </summary>
        private static UIChildLockBannerBase _banner;
        private static UIButtonLockable _bannerOwner;
        private float _pressTime;
        private float _heldSeconds;

        private void OnPress(bool isPressed)
        {
            if (!isPressed)
            {
                _heldSeconds = Time.time - _pressTime;
                if (_banner)
                {
                    _banner.Finish();
                }
                return;
            }
            _pressTime = Time.time;
            _heldSeconds = 0;
            if (!_banner)
            {
                var root = NGUITools.GetRoot(gameObject);
                _banner = NGUITools.AddChild(root, ApplicationBase.Current.ChildLockPrefab).GetComponent<UIChildLockBannerBase>();
                _banner.Show(this);
            }
            else if (_bannerOwner == this)
            {
                _banner.Restart(this);
            }
            else
            {
                _banner.Reattach(this);
            }
            _bannerOwner = this;
        }

        /// <summary>
        /// NGUI sends OnClick after the release, so the held time is known here.
        /// </summary>
        protected override void OnClick()
        {
            if (_heldSeconds >= SecondsToUnlock)
            {
                _heldSeconds = 0;
                base.OnClick();
            }
        }
    }
}

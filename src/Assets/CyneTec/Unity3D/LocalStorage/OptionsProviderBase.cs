using UnityEngine;

namespace Assets.CyneTec.Unity3D.LocalStorage
{
    /// <summary>
    /// App options kept in PlayerPrefs; subclasses add their own through the helpers.
    /// </summary>
    public abstract class OptionsProviderBase
    {
        public int LaunchCount
        {
            get { return GetInt("LaunchCount"); }
            set { SetInt("LaunchCount", value); }
        }

        /// <summary>
        /// Set when a promo code has activated this copy.
        /// </summary>
        public bool IsActivated
        {
            get { return GetBool("IsActivated"); }
        }

        protected int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        protected void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        protected bool GetBool(string key, bool defaultValue = false)
        {
            return GetInt(key, defaultValue ? 1 : 0) != 0;
        }
    }
}

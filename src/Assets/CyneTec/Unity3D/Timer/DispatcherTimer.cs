using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Timer
{
    /// <summary>
    /// Raises Tick every Interval of frame time after Begin (once when not looped) until Stop.
    /// </summary>
    public class DispatcherTimer : MonoBehaviour
    {
        private bool _isRunning;
        private double _elapsed;
        private bool _isLooped = true;

        public TimeSpan Interval { get; set; }
        public bool IsLooped { get { return _isLooped; } set { _isLooped = value; } }
        /// <summary>
        /// Removes the component when it is disabled, e.g. when its page is hidden.
        /// </summary>
        public bool DestroyOnDisable { get; set; }

        public event EventHandler Tick;

        public void Begin()
        {
            _elapsed = 0;
            _isRunning = true;
        }

        public void Stop()
        {
            _isRunning = false;
        }

        private void Update()
        {
            if (!_isRunning)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            if (_elapsed < Interval.TotalSeconds)
            {
                return;
            }
            _elapsed -= Interval.TotalSeconds;
            _isRunning = IsLooped;
            if (Tick != null)
            {
                Tick(this, EventArgs.Empty);
            }
        }

        private void OnDisable()
        {
            if (DestroyOnDisable)
            {
                Destroy(this);
            }
        }
    }
}

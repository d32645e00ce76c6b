using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// Runs its animations together on frame time after Begin. A child that ends early keeps
    /// ticking its To value until the longest one ends; Completed is then raised once.
    /// </summary>
    public class Storyboard : MonoBehaviour
    {
        private bool _isRunning;
        private double _elapsed;
        private readonly List<DoubleAnimation> _children = new List<DoubleAnimation>();

        public List<DoubleAnimation> Children { get { return _children; } }

        public event EventHandler Completed;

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
            foreach (var child in Children.ToList())
            {
                var duration = child.Duration.TotalSeconds;
                var progress = _elapsed >= duration ? 1 : _elapsed / duration;
                child.RaiseTick(child.From + (child.To - child.From) * progress);
            }
            if (_isRunning && Children.All(c => _elapsed >= c.Duration.TotalSeconds))
            {
                _isRunning = false;
                if (Completed != null)
                {
                    Completed(this, EventArgs.Empty);
                }
            }
        }
    }
}

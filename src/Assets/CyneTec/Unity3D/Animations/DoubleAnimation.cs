using System;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// A value moving linearly from From to To over Duration; a Storyboard drives it.
    /// </summary>
    public class DoubleAnimation
    {
        public double From { get; set; }
        public double To { get; set; }
        public TimeSpan Duration { get; set; }

        public event Action<double> Tick;

        internal void RaiseTick(double value)
        {
            if (Tick != null)
            {
                Tick(value);
            }
        }
    }
}

/*
 * Runs a splash screen's exit. StartHide adds a one-shot DispatcherTimer that calls Hide after
 * DisplaySeconds. Hide raises StartHideEvent, then uses a Storyboard to animate every widget's
 * alpha under the object from 1 to 0 over HideSeconds. The object is destroyed when the storyboard
 * completes; nothing happens until StartHide is called.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.SplashScreen
{
    /// <summary>
    /// Shows for DisplaySeconds after StartHide, then fades its widgets out over HideSeconds and
    /// destroys itself. StartHideEvent is raised when the fade begins.
    /// </summary>
    public class SplashScreenPage : MonoBehaviour
    {
        public float DisplaySeconds = 2;
        public float HideSeconds = 0.5f;

        public event Action StartHideEvent;

        public void StartHide()
        {
            var timer = gameObject.AddComponent<DispatcherTimer>();
            timer.IsLooped = false;
            timer.Interval = TimeSpan.FromSeconds(DisplaySeconds);
            timer.Tick += (sender, args) => Hide();
            timer.Begin();
        }

        private void Hide()
        {
            if (StartHideEvent != null)
            {
                StartHideEvent();
            }
            var fade = new DoubleAnimation { From = 1, To = 0, Duration = TimeSpan.FromSeconds(HideSeconds) };
            fade.Tick += value =>
            {
                // Passing true includes inactive widgets, so those are faded as well.
                foreach (var widget in gameObject.GetComponentsInChildren<UIWidget>(true))
                {
                    widget.alpha = (float) value;
                }
            };
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(fade);
            storyboard.Completed += (sender, args) => Destroy(gameObject);
            storyboard.Begin();
        }
    }
}

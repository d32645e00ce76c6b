using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>
    /// A popup that fades in when it starts: OnTick receives a float from 0 to 1 over 300 ms.
    /// </summary>
    public abstract class SimpleImagePopUp : PopUpBase
    {
        protected abstract Transform ObjectForOpenCloseAnimation { get; }

        protected virtual void OnTick(object value)
        {
        }

        protected virtual void Start()
        {
            var openAnimation = new DoubleAnimation { From = 0, To = 1, Duration = TimeSpan.FromMilliseconds(300) };
            // Boxed as float: subclasses unbox it with (float) value.
            openAnimation.Tick += value => OnTick((float) value);
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(openAnimation);
            storyboard.Begin();
        }
    }
}

using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// A screen shown by the NavigationController. Only the shown page is active, so only it
    /// takes Escape as a step back.
    /// </summary>
    public abstract class PageBase : MonoBehaviour
    {
        /// <summary>
        /// Popups open on this page, newest last; GoBack closes the newest first.
        /// </summary>
        protected internal List<PopUpBase> PopUps = new List<PopUpBase>();

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && ApplicationBase.Current.BackNavigationByEscape)
            {
                ApplicationBase.NavigationController.GoBack();
            }
        }

        public virtual void OnNavigatedTo(object arg)
        {
        }

        /// <summary>
        /// Called on the frame after OnNavigatedTo, once the page has started.
        /// </summary>
        public virtual void OnNavigatedToCompleted()
        {
        }

        public virtual void OnNavigatedFrom()
        {
        }

        /// <summary>
        /// Called once the page has been hidden.
        /// </summary>
        public virtual void OnNavigatedFromCompleted()
        {
        }
    }
}

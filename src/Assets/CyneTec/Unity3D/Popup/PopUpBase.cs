using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    /// <summary>
    /// A popup over a page, listed in the page's PopUps so that going back closes it.
    /// </summary>
    public class PopUpBase : MonoBehaviour
    {
        /// <summary>
        /// The area behind the popup's content; the popup closes itself when it is clicked.
        /// </summary>
        public UIWidget Background;
    }
}

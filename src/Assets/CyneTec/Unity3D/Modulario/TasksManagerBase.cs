using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Modulario
{
    /// <summary>
    /// Decides a module's tasks and what happens when its game is finished.
    /// </summary>
    public abstract class TasksManagerBase : ScriptableObject
    {
        private PageBase _page;

        public abstract void OnGameFinish();

        public void SetPageBase(PageBase page)
        {
            _page = page;
        }

        /// <summary>
        /// There is no rewards screen here: the rewards are announced in the log.
        /// </summary>
        protected void ShowRewards()
        {
            Debug.Log("Task done on " + _page.gameObject.name + ": rewards shown");
        }
    }
}

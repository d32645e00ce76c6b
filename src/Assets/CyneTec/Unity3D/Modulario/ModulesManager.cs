using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Modulario
{
    /// <summary>
    /// Opens the running app's module page with ModuleTasksManager, which the app sets at start.
    /// </summary>
    public class ModulesManager
    {
        private static readonly ModulesManager _instance = new ModulesManager();

        public static ModulesManager Instance { get { return _instance; } }

        public TasksManagerBase ModuleTasksManager;

        /// <summary>
        /// onLoaded sets the tasks manager up for the exercise; the exercise name is the page's
        /// navigation argument.
        /// </summary>
        public void LoadModule(string appName, string exerciseName, Func<TasksManagerBase, TasksManagerBase> onLoaded)
        {
            Debug.Log("Module " + appName + ": " + exerciseName);
            var module = ApplicationBase.Current.gameObject.GetComponentsInChildren<IModule>(true)[0];
            module.SetTasksManager(onLoaded(ModuleTasksManager));
            ApplicationBase.NavigationController.NavitageTo((PageBase) module, exerciseName);
        }
    }
}

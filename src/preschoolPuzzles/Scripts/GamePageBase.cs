using Assets.CyneTec.Unity3D.Modulario;
using Assets.CyneTec.Unity3D.Pages;
using preschoolPuzzles.Scripts.Pages;
using UnityEngine;

namespace preschoolPuzzles.Scripts {
    /// <summary>
    /// Game page of both programs: the task buttons call NextTask/PrevTask, and a module loader
    /// hands over its tasks manager; without one the page uses the plain PreschoolPuzzlesTasksManager.
    /// </summary>
    public abstract class GamePageBase : PageBase, IModule {
        public PreschoolPuzzlesTasksManager PreschoolPuzzlesTasksManager;

        protected override void Awake() {
            base.Awake();
            if (PreschoolPuzzlesTasksManager == null) {
                PreschoolPuzzlesTasksManager = ScriptableObject.CreateInstance<PreschoolPuzzlesTasksManager>();
            }
        }

        public abstract void NextTask();

        public abstract void PrevTask();

        public void SetTasksManager(TasksManagerBase tasksManager) {
            PreschoolPuzzlesTasksManager = (PreschoolPuzzlesTasksManager) tasksManager;
        }
    }
}

/*
 * Default task manager for the puzzle page: finishing a game does nothing, the category is the
 * navigation argument's text, and the puzzle name is empty.
 */
using Assets.CyneTec.Unity3D.Modulario;
using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages {
    [CreateAssetMenu(fileName = "TasksManager", menuName = "Modulario/Create PreschoolPuzzlesTasksManager", order = 1)]
    public class PreschoolPuzzlesTasksManager : TasksManagerBase {

        public override void OnGameFinish() {
        }

        public virtual string GetCategory(object arg) {
            return arg.ToString();
        }

        public virtual string GetPuzzle(string category) {
            return string.Empty;
        }
    }
}

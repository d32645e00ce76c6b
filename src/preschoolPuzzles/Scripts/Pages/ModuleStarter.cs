using Assets.CyneTec.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages {
    [CreateAssetMenu(fileName = "ModuleStarter", menuName = "Modulario/Create ModuleStarter", order = 0)]
    public class ModuleStarter : ModuleStarterBase {
        /// <summary>
        /// The cast requires the loaded module's tasks manager to be a ModularioTasksManager.
        /// </summary>
        public override void StartModule(string appName, string exerciseName, JSONObject parameters) {
            ModulesManager.Instance.LoadModule(appName, exerciseName,
                tasksManagerBase => {
                    var concretTaskManager = (ModularioTasksManager) tasksManagerBase;
                    // Enum.Parse throws if "difficulty" is not an exact DifficultyLevel name such
                    // as "easy", or if exerciseName is not a PuzzleCategory name.
                    concretTaskManager.DifficultyLevel = (DifficultyLevel) (System.Enum.Parse(typeof (DifficultyLevel),
                        parameters.GetString("difficulty")));
                    concretTaskManager.Category = (PuzzleCategory) (System.Enum.Parse(typeof (PuzzleCategory),
                        exerciseName));
                    concretTaskManager.PuzzleName = (parameters.GetString("puzzle"));
                    return concretTaskManager;
                });
        }
    }
}

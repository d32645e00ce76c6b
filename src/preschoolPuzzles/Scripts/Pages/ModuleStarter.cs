/*
 * Starts a puzzle module through ModulesManager, passing a callback that casts the loaded tasks
 * manager to ModularioTasksManager and fills it from the exercise name and the JSON parameters.
 */
using Assets.CyneTec.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages {
    [CreateAssetMenu(fileName = "ModuleStarter", menuName = "Modulario/Create ModuleStarter", order = 0)]
    public class ModuleStarter : ModuleStarterBase {
        public override void StartModule(string appName, string exerciseName, JSONObject parameters) {
            ModulesManager.Instance.LoadModule(appName, exerciseName,
                tasksManagerBase => {
                    var tasksManager = (ModularioTasksManager) tasksManagerBase;
                    // Case-sensitive parse: "difficulty" must equal a DifficultyLevel name such as
                    // "hard", or Enum.Parse throws.
                    tasksManager.DifficultyLevel = (DifficultyLevel) (System.Enum.Parse(typeof (DifficultyLevel),
                        parameters.GetString("difficulty")));
                    // Likewise exerciseName must be a PuzzleCategory name such as "animals".
                    tasksManager.Category = (PuzzleCategory) (System.Enum.Parse(typeof (PuzzleCategory),
                        exerciseName));
                    tasksManager.PuzzleName = parameters.GetString("puzzle");
                    return tasksManager;
                });
        }
    }
}

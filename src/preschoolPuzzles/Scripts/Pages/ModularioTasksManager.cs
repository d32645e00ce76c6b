/*
 * Task manager asset for one fixed puzzle whose difficulty, category and name ModuleStarter fills
 * in; finishing a game shows rewards, and GetPuzzle ignores its argument and returns the stored
 * name.
 */
using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages {
    [CreateAssetMenu(fileName = "ModularioTasksManager", menuName = "Modulario/Create ModularioTasksManager", order = 2)]
    public class ModularioTasksManager : PreschoolPuzzlesTasksManager {
        public DifficultyLevel DifficultyLevel;
        public PuzzleCategory Category;
        public string PuzzleName;

        public override void OnGameFinish() {
            ShowRewards();
        }

        public override string GetCategory(object arg) {
            // Side effect of asking for the category: the difficulty reaches app options as an
            // int, e.g. hard becomes 2.
            Application.AppOptions.DifficultyLevel = (int) DifficultyLevel;
            return Category.ToString();
        }

        public override string GetPuzzle(string category) {
            return PuzzleName;
        }
    }
}

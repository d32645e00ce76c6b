using Assets.CyneTec.Unity3D.LocalStorage;

namespace preschoolPuzzles.Scripts {
    /// <summary>
    /// Stored options of the newer program. The display flags follow from the difficulty as the
    /// menu's four levels set them: easy shows true colours and inner borders, normal inner borders
    /// only, hard neither, hardest also hides the background after the first snap.
    /// </summary>
    public class AppOptions : OptionsProviderBase {
        public int DifficultyLevel {
            get { return GetInt("DifficultyLevel"); }
            set { SetInt("DifficultyLevel", value); }
        }

        public bool TruecolorMode {
            get { return DifficultyLevel == (int) Scripts.DifficultyLevel.easy; }
        }

        public bool DisplayInnerBordes {
            get { return DifficultyLevel <= (int) Scripts.DifficultyLevel.normal; }
        }

        public bool HideBackground {
            get { return DifficultyLevel == (int) Scripts.DifficultyLevel.hardest; }
        }

        public int GetLastPuzzleIndex(string category) {
            return GetInt("LastPuzzleIndex_" + category);
        }

        public void SetLastPuzzleIndex(string category, int puzzleIndex) {
            SetInt("LastPuzzleIndex_" + category, puzzleIndex);
        }
    }
}

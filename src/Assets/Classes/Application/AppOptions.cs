using Assets.CyneTec.Unity3D.LocalStorage;

namespace Assets.Classes.Application
{
    /// <summary>
    /// Options of the older program: the stored difficulty, and the display flags that the menu sets
    /// from it.
    /// </summary>
    public class AppOptions : OptionsProviderBase
    {
        public int DifficultyLevel
        {
            get { return GetInt("DifficultyLevel"); }
            set { SetInt("DifficultyLevel", value); }
        }

        public bool TruecolorMode { get; set; }
        public bool DisplayInnerBordes { get; set; }
        public bool HideBackground { get; set; }
    }
}

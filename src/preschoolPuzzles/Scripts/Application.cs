using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.FullVersionHelper;
using Assets.CyneTec.Unity3D.Media;
using Assets.CyneTec.Unity3D.Modulario;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using preschoolPuzzles.Scripts.Pages;
using UnityEngine;

namespace preschoolPuzzles.Scripts {
    /// <summary>
    /// Start of the newer program: sets up the app's services before ApplicationBase.Awake, which
    /// already uses Options and Current.
    /// </summary>
    public class Application : EntryPointBase {
        /// <summary>
        /// Set for the Russian builds.
        /// </summary>
        public bool RussianVersion;

        public static AppOptions AppOptions {
            get { return (AppOptions) Options; }
        }

        public static MediaPlayerBase AppMediaPlayer {
            get { return MediaPlayer; }
        }

        public static bool IsRussionVersion() {
            return ((Application) Current).RussianVersion;
        }

        protected override void Awake() {
            Current = this;
            Options = new AppOptions();
            MediaPlayer = new MediaPlayerBase();
            ResourcesLoader = new ResourcesLoader();
            FullVersionHelper = gameObject.AddComponent<FullVersionHelperComponentBase>();
            ModulesManager.Instance.ModuleTasksManager = ScriptableObject.CreateInstance<ModularioTasksManager>();
            base.Awake();
        }
    }
}

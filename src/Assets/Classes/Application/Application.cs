using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Media;

namespace Assets.Classes.Application
{
    /// <summary>
    /// Start of the older program: sets the options and the media player before ApplicationBase.Awake,
    /// which already uses Options and Current.
    /// </summary>
    public class Application : ApplicationBase
    {
        /// <summary>
        /// Set for the Russian builds.
        /// </summary>
        public bool RussianVersion;

        public static AppOptions AppOptions
        {
            get { return (AppOptions)Options; }
        }

        public static bool IsRussionVersion()
        {
            return ((Application)Current).RussianVersion;
        }

        protected override void Awake()
        {
            Current = this;
            Options = new AppOptions();
            MediaPlayer = new MediaPlayerBase();
            base.Awake();
        }
    }
}

using Assets.CyneTec.Unity3D.FullVersionHelper;
using Assets.CyneTec.Unity3D.ResourcesHelpers;

namespace Assets.CyneTec.Unity3D.Application
{
    /// <summary>
    /// App root of the newer apps: ApplicationBase plus the services their pages reach statically.
    /// </summary>
    public abstract class EntryPointBase : ApplicationBase
    {
        public static ResourcesLoader ResourcesLoader;
        public static FullVersionHelperComponentBase FullVersionHelper;
    }
}

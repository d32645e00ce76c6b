using Assets.CyneTec.Unity3D.Application;

namespace Assets.CyneTec.Unity3D.MoreGames
{
    /// <summary>
    /// Ids of the running app, by one rule from its names: the store id is "com.example." + BuildName
    /// (ShortName + "Free" or "Full"), the full version's is "com.example." + ShortName + "Full", and the
    /// analytics key is the BuildName (placeholders for the real ids).
    /// </summary>
    public static class AppData
    {
        private const string StorePrefix = "com.example.";

        public static string GetAppId()
        {
            return StorePrefix + ApplicationBase.Current.BuildName;
        }

        public static string GetFullVersionId()
        {
            return StorePrefix + ApplicationBase.Current.ShortName + "Full";
        }

        public static string GetAnalyticsId()
        {
            return ApplicationBase.Current.BuildName;
        }
    }
}

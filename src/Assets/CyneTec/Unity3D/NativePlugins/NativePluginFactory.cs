namespace Assets.CyneTec.Unity3D.NativePlugins
{
    /// <summary>
    /// Gives the plug-in of the device the app runs on.
    /// </summary>
    public class NativePluginFactory
    {
        public INativePlugin GetNativePlugin()
        {
            return new NativePlugin();
        }
    }
}

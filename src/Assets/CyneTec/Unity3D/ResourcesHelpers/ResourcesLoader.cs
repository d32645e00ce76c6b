using UnityEngine;

namespace Assets.CyneTec.Unity3D.ResourcesHelpers
{
    /// <summary>
    /// Loads and releases assets of the Resources folder.
    /// </summary>
    public class ResourcesLoader
    {
        public T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }

        public void Unload(Object asset)
        {
            Resources.UnloadAsset(asset);
        }
    }
}

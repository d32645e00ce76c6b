using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.ResourcesHelpers
{
    /// <summary>
    /// Loads a picture from Resources into the UITexture on the same object.
    /// </summary>
    public class ResourcesLoaderDeprecated : MonoBehaviour
    {
        /// <summary>
        /// Path inside Resources, without extension.
        /// </summary>
        public string PathForLoading;

        /// <summary>
        /// The file's path in the project, for the editor; not used at run time.
        /// </summary>
        public string FullPath;

        public void Load()
        {
            GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>(PathForLoading);
        }
    }
}

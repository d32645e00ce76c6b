using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Modulario
{
    /// <summary>
    /// Starts one exercise of an app's module with the given parameters.
    /// </summary>
    public abstract class ModuleStarterBase : ScriptableObject
    {
        public abstract void StartModule(string appName, string exerciseName, JSONObject parameters);
    }
}

using System.IO;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ResourcesHelpers
{
    /// <summary>
    /// Size of the art for the screen, from a rules file {"rules":[{"minHeight":..., "coefficient":...}]}
    /// in ascending minHeight: the last rule the screen height reaches gives the coefficient.
    /// </summary>
    public static class GraphicCoefficient
    {
        public const string DefaultScalingRulesPath = "./Assets/Resources/PuzzlesScalingRules.json";

        public static float GetCoefficient()
        {
            return GetCoefficient(DefaultScalingRulesPath);
        }

        /// <summary>
        /// A relative path is taken from the project folder that holds Assets, the game's working folder.
        /// </summary>
        public static float GetCoefficient(string scalingRulesPath)
        {
            var rules = JSONObject.Parse(File.ReadAllText(scalingRulesPath)).GetArray("rules");
            float coefficient = 1;
            foreach (var rule in rules)
            {
                if (Screen.height >= rule.Obj["minHeight"].Number)
                {
                    coefficient = (float) rule.Obj["coefficient"].Number;
                }
            }
            return coefficient;
        }
    }
}

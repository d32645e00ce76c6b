using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.StandardClassesExtended
{
    /// <summary>
    /// Helpers on GameObject and lists.
    /// </summary>
    public static class StandardClassesExtensions
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>
        /// Destroys every child of the object, leaving the object itself.
        /// </summary>
        public static void RemoveAllChild(this GameObject gameObject)
        {
            for (var i = gameObject.transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Fisher-Yates shuffle in place.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = _random.Next(i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}

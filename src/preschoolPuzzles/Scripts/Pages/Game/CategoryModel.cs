using System;
using System.Collections.Generic;
using System.Linq;

using Assets.CyneTec.Unity3D.Application;

namespace preschoolPuzzles.Scripts.Pages.Game
{
    /// <summary>
    /// One puzzle category, named as in PuzzleCategory (also its resource folder name).
    /// </summary>
    public class CategoryModel
    {
        public string InternalName { get; private set; }
        public bool IsEnable { get; private set; }

        public static List<CategoryModel> GetCategories()
        {
            // The free build opens only the first two categories.
            return Enum.GetNames(typeof(PuzzleCategory))
                .Select((name, index) => new CategoryModel { InternalName = name, IsEnable = EntryPointBase.Current.IsFullVersion || index < 2 })
                .ToList();
        }
    }
}

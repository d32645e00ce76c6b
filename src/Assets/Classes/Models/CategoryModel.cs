using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;

namespace Assets.Classes.Models
{
	/// <summary>
	/// One puzzle category, as the puzzle data names it (also its resource folder name).
	/// </summary>
	public class CategoryModel
	{
		public string InternalName { get; private set; }
		public bool IsEnable { get; private set; }

		/// <summary>
		/// Lists the categories of the data PuzzleTaskFactory.ReadJson has read.
		/// </summary>
		public static List<CategoryModel> GetCategories()
		{
			// The free build opens only the first two categories.
			return PuzzleTaskFactory.Categories
				.Select((name, index) => new CategoryModel { InternalName = name, IsEnable = ApplicationBase.Current.IsFullVersion || index < 2 })
				.ToList();
		}
	}
}

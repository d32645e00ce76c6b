using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.Classes.Models
{
	/// <summary>
	/// Serves the puzzles of one category, from the puzzle data that ReadJson reads once for all.
	/// </summary>
	public class PuzzleTaskFactory
	{
		private static List<PuzzleTask> _tasks = new List<PuzzleTask>();

		private readonly List<PuzzleTask> _categoryTasks;
		private int _currentTaskIndex;

		public PuzzleTaskFactory(string category)
		{
			_categoryTasks = _tasks.Where(t => t.Category == category).ToList();
		}

		/// <summary>
		/// Wraps at both ends: past the last puzzle comes the first, before the first the last.
		/// </summary>
		public int CurrentTaskIndex
		{
			get { return _currentTaskIndex; }
			set { _currentTaskIndex = value >= _categoryTasks.Count ? 0 : value < 0 ? _categoryTasks.Count - 1 : value; }
		}

		/// <summary>
		/// The categories in the order the data first names them.
		/// </summary>
		internal static IEnumerable<string> Categories
		{
			get { return _tasks.Select(t => t.Category).Distinct(); }
		}

		public PuzzleTask GetCurrentPuzzleTask()
		{
			return _categoryTasks[_currentTaskIndex];
		}

		/// <summary>
		/// Reads Resources/JSON/puzzles, the data file of the newer program too.
		/// </summary>
		public static void ReadJson()
		{
			var root = JSONObject.Parse(Resources.Load<TextAsset>("JSON/puzzles").text);
			_tasks = new List<PuzzleTask>();
			foreach (JSONValue puzzle in root.GetArray("puzzles"))
			{
				var json = puzzle.Obj;
				var offset = json["offset"].Array;
				var pieces = json.GetArray("pieces").Select((p, i) => new PuzzlePiece(i, new Vector2((float)p.Array[0].Number, (float)p.Array[1].Number))).ToList();
				var title = json[Application.Application.IsRussionVersion() ? "titleRu" : "title"].Str;
				_tasks.Add(new PuzzleTask(json["category"].Str, json["name"].Str, title, new Vector2((float)offset[0].Number, (float)offset[1].Number), pieces));
			}
		}
	}
}

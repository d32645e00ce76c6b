using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Input;
using UnityEngine;

namespace Assets.Classes.Models
{
	/// <summary>
	/// One piece of a puzzle: its place in the layout, its texture while the puzzle is shown and the
	/// pointers that hold it.
	/// </summary>
	public class PuzzlePiece
	{
		public static Vector2 PuzzleLayoutSize = new Vector2(1250, 750);
		public static float PuzzleDestanationEpsilon = 55;

		private readonly Dictionary<int, Pointer> _directPointsDictionary = new Dictionary<int, Pointer>();

		public PuzzlePiece(int order, Vector2 point)
		{
			Order = order;
			Point = point;
		}

		/// <summary>
		/// Index of the piece in the puzzle's data; its texture is numbered Order + 1.
		/// </summary>
		public int Order { get; private set; }

		/// <summary>
		/// Top-left corner of the piece in layout pixels.
		/// </summary>
		public Vector2 Point { get; private set; }

		/// <summary>
		/// Where the piece snaps, in the centre-origin coordinates of its texture's position.
		/// </summary>
		public Vector2 DestinationPoint { get; set; }

		public UITexture ImageTexture { get; set; }

		public bool IsPieceSnapped { get; set; }

		public Dictionary<int, Pointer> DirectPointsDictionary
		{
			get { return _directPointsDictionary; }
		}

		public static int ComparePuzzlesByOrder(PuzzlePiece a, PuzzlePiece b)
		{
			return a.Order.CompareTo(b.Order);
		}

		/// <summary>
		/// The topmost piece comes first, so hit tests that walk the list find it before the pieces
		/// under it.
		/// </summary>
		public static int ComparePuzzlesByLayer(PuzzlePiece a, PuzzlePiece b)
		{
			return b.ImageTexture.depth.CompareTo(a.ImageTexture.depth);
		}

		public Pointer FindPointerById(int id)
		{
			Pointer pointer;
			_directPointsDictionary.TryGetValue(id, out pointer);
			return pointer;
		}

		public void ReplacePointer(Pointer pointer)
		{
			_directPointsDictionary[pointer.Id] = pointer;
		}

		public void RemoveById(int id)
		{
			_directPointsDictionary.Remove(id);
		}

		public float FindDistanceToDestanationPoint()
		{
			return ((Vector2)ImageTexture.transform.localPosition - DestinationPoint).magnitude;
		}

		/// <summary>
		/// A snapped piece lies below every loose piece.
		/// </summary>
		public void SnapPiece()
		{
			ImageTexture.transform.localPosition = DestinationPoint;
			ImageTexture.depth = PuzzleTask.PieceMinDepth - 1;
			IsPieceSnapped = true;
		}
	}
}

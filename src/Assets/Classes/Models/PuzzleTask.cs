using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Input;
using Assets.CyneTec.Unity3D.Layout;
using UnityEngine;

namespace Assets.Classes.Models
{
	/// <summary>
	/// One puzzle: its picture is "Images/Puzzles/" + Name and its sound "Puzzles/" + Name, where Name
	/// is "category/name".
	/// </summary>
	public class PuzzleTask
	{
		public const int PieceMinDepth = 10;

		private readonly Vector2 _offset;

		/// <summary>
		/// The answer picture's top-left corner lies at offset in the layout.
		/// </summary>
		public PuzzleTask(string category, string name, string title, Vector2 offset, List<PuzzlePiece> pieces)
		{
			Category = category;
			Name = category + "/" + name;
			Title = title;
			_offset = offset;
			Pieces = pieces;
		}

		public string Category { get; private set; }
		public string Name { get; private set; }
		public string Title { get; private set; }
		public List<PuzzlePiece> Pieces { get; private set; }

		/// <summary>
		/// Single colour: the piece shows its own texture.
		/// </summary>
		public void AttachPuzzleTextureTo(GameObject container, int index, Vector2 offset)
		{
			var texture = CreatePieceTexture(container, index, offset);
			texture.shader = Shader.Find("Unlit/Transparent Colored");
			texture.SetScale(texture.mainTexture.GetScale() * Stretch.FindLayoutScaleCoefficient(PuzzlePiece.PuzzleLayoutSize));
		}

		/// <summary>
		/// True colour: the piece's texture masks the part of the answer picture under the piece, drawn
		/// two pixels larger than the texture.
		/// </summary>
		public void AttachPuzzleTextureTo(UITexture answer, GameObject container, int index, Vector2 offset, bool isTruecolor)
		{
			if (!isTruecolor)
			{
				AttachPuzzleTextureTo(container, index, offset);
				return;
			}
			var texture = CreatePieceTexture(container, index, offset);
			var piece = texture.mainTexture;
			var answerTexture = answer.mainTexture;
			var inAnswer = Pieces[index].Point - _offset;
			var material = new Material(Shader.Find("Unlit/Transparent Colored Pieces"));
			material.SetTexture("_ColoredTex", answerTexture);
			material.SetTextureScale("_ColoredTex", new Vector2((float)piece.width / answerTexture.width, (float)piece.height / answerTexture.height));
			material.SetTextureOffset("_ColoredTex", new Vector2(inAnswer.x / answerTexture.width, (answerTexture.height - piece.height - inAnswer.y) / answerTexture.height));
			texture.material = material;
			texture.SetScale(new Vector2(piece.width + 2, piece.height + 2) * Stretch.FindLayoutScaleCoefficient(PuzzlePiece.PuzzleLayoutSize));
		}

		/// <summary>
		/// Two columns from the top of the screen, each row step pixels below the last: the first
		/// leftColumnCount pieces start inward of the top-left corner by start, the rest as far inward of
		/// the top-right corner. Positions are the pieces' top-left corners from the screen's centre.
		/// </summary>
		public List<Vector2> GeneratePositions(Vector2 start, int step, int leftColumnCount)
		{
			var positions = new List<Vector2>();
			for (var i = 0; i < Pieces.Count; i++)
			{
				var isLeft = i < leftColumnCount;
				var x = isLeft ? start.x - Screen.width * 0.5f : Screen.width * 0.5f - start.x - Pieces[i].ImageTexture.width;
				var row = isLeft ? i : i - leftColumnCount;
				positions.Add(new Vector2(x, Screen.height * 0.5f - start.y - row * step));
			}
			return positions;
		}

		/// <summary>
		/// Draws the piece above all others and moves it to the front of Pieces, so the list stays
		/// topmost first.
		/// </summary>
		public void ForwardPiceByIndex(int index)
		{
			var piece = Pieces[index];
			piece.ImageTexture.depth = Pieces.Max(p => p.ImageTexture.depth) + 1;
			Pieces.RemoveAt(index);
			Pieces.Insert(0, piece);
		}

		public bool IsPuzzleSolved()
		{
			return Pieces.All(p => p.IsPieceSnapped);
		}

		/// <summary>
		/// Earlier pieces are drawn on top. The destination is the piece's layout point (moved by
		/// offset) on the screen, with the layout centred and scaled to fit.
		/// </summary>
		private UITexture CreatePieceTexture(GameObject container, int index, Vector2 offset)
		{
			var piece = Pieces[index];
			var go = new GameObject("Piece " + (piece.Order + 1));
			go.transform.parent = container.transform;
			go.transform.localScale = Vector3.one;
			var texture = go.AddComponent<UITexture>();
			texture.LoadTexture("Images/Puzzles/" + Name + "_part_" + (piece.Order + 1));
			texture.pivot = UIWidget.Pivot.TopLeft;
			texture.depth = PieceMinDepth + Pieces.Count - index - 1;
			var destination = (piece.Point + offset - PuzzlePiece.PuzzleLayoutSize * 0.5f) * Stretch.FindLayoutScaleCoefficient(PuzzlePiece.PuzzleLayoutSize);
			piece.DestinationPoint = new Vector2(destination.x, -destination.y);
			piece.ImageTexture = texture;
			return texture;
		}
	}
}

/*
 * Result of PuzzleFactory.CreateTask: the puzzle's identity, answer texture and offset, plus its
 * live pieces. It counts as solved once every piece has IsSnapped set, which is also true for an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages.Game
{
    public class PuzzleTask
    {
        public string Name { get; set; }
        public string Category { get; set; }
        public string Title { get; set; }
        public Texture AnswerTexture { get; set; }
        public List<PuzzlePiece> Pieces { get; set; }
        public Vector2 Offset { get; set; }

        public bool IsPuzzleSolved()
        {
            int count = Pieces.Count(p => !p.IsSnapped);

            return count == 0;
        }
    }
}

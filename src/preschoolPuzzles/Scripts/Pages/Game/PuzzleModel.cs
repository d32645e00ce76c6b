/*
 * Plain data for one puzzle as read from JSON: its category, name, title, unscaled piece origins
 * and answer offset.
 */
using System.Collections.Generic;

using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages.Game
{
    public class PuzzleModel
    {
        public string Category { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public List<Vector2> Pieces { get; set; }
        public Vector2 Offset { get; set; }
    }
}

/*
 * Loads puzzle definitions from a JSON text asset once in Awake and scales layout sizes by a
 * coefficient read from a rules file. After that it serves one category at a time. Init filters
 * the puzzles by category and picks a current index, either from saved options or by name.
 * IncreaseIndex and DecreaseIndex wrap that index and save it. CreateTask instantiates a
 * PuzzlePiece for each piece of the current puzzle, computes its snap destination, loads its
 * texture in one of two modes, and scatters the pieces over a grid. Init must run first, since
 * _currentPuzzles starts empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using Assets.CyneTec.Unity3D.StandardClassesExtended;

using Boomlagoon.JSON;

using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages.Game
{
    public class PuzzleFactory : MonoBehaviour
    {
        public GameObject PuzzlePiecePrefab;
        /// <summary>
        /// ReadJson overwrites this with the graphic coefficient. It multiplies the piece origins
        /// and the puzzle offset read from JSON.
        /// </summary>
        public float ResourcesResizingCoeff;
        public int PieceMinDepth = 10;
        public GameObject PiecesContainer;
        public int CountColumns = 2;
        public string JsonFilename = "JSON/puzzles";
        public string PuzzlesScalingRules = "./Assets/Resources/PuzzlesScalingRules.json";
        public string PieceFileNameTemplate = "{0}_part_{1}";
        public string PieceFolder = "Images/Puzzles/";
        public string AnswersFolder = "Images/Puzzles/";
        /// <summary>
        /// Static, so ReadJson in any instance rescales it for all of them. It is always recomputed
        /// from DefaultPuzzleLayoutSize, so repeated loads do not compound.
        /// </summary>
        public static Vector2 PuzzleLayoutSize = new Vector2(1250, 750);
        public static Vector2 DefaultPuzzleLayoutSize = new Vector2(1250, 750);
        public string CurrentCategory;

        private readonly List<PuzzleModel> _puzzles = new List<PuzzleModel>();

        private List<PuzzleModel> _currentPuzzles = new List<PuzzleModel>();

        /// <summary>
        /// An index into _currentPuzzles, not into _puzzles.
        /// </summary>
        private int _puzzleIndex;

        public Shader ColoredPiecesShader;

        private List<CategoryModel> _allCategories = new List<CategoryModel>();

        private void Awake()
        {
            ReadJson();
            _allCategories = CategoryModel.GetCategories();
        }

        public void Init(string category, string puzzleName)
        {
            CurrentCategory = category;
            // For an unknown category, an error is logged and _currentPuzzles and _puzzleIndex
            // keep their earlier values.
            if (_allCategories.Count(c => c.InternalName == CurrentCategory) > 0)
            {
                _currentPuzzles = _puzzles.Where(p => p.Category == CurrentCategory).ToList();
                if (string.IsNullOrEmpty(puzzleName))
                {
                    // The saved index may be out of range; NormalizePuzzleIndex below wraps it.
                    _puzzleIndex = Application.AppOptions.GetLastPuzzleIndex(category);
                }
                else
                {
                    //ищем по переданному имени
                    for (int i = 0; i < _currentPuzzles.Count; i++)
                    {
                        // If several puzzles share the name, the last match wins. With no match,
                        // _puzzleIndex keeps its previous value.
                        if (_currentPuzzles[i].Name == puzzleName)
                        {
                            _puzzleIndex = i;
                        }
                    }
                }
                NormalizePuzzleIndex();
            }
            else
            {
                Debug.LogError(string.Format("PuzzleFactory.CurrentCategory: incorrect category - {0}", CurrentCategory));
            }
        }

        /// <summary>
        /// Wraps by one step only. With 4 puzzles, 4 becomes 0 and -1 becomes 3, and a saved 7 also
        /// becomes 0.
        /// </summary>
        private void NormalizePuzzleIndex()
        {
            if (_puzzleIndex >= _currentPuzzles.Count)
            {
                _puzzleIndex = 0;
            }
            else if (_puzzleIndex < 0)
            {
                _puzzleIndex = _currentPuzzles.Count - 1;
            }
        }

        public void IncreaseIndex()
        {
            _puzzleIndex++;
            NormalizePuzzleIndex();

            // Saves the wrapped index, so the next Init without a puzzle name resumes from here.
            SaveLastPuzzleIndex(CurrentCategory, _puzzleIndex);
        }

        public void DecreaseIndex()
        {
            _puzzleIndex--;
            NormalizePuzzleIndex();

            SaveLastPuzzleIndex(CurrentCategory, _puzzleIndex);
        }

        public PuzzleTask CreateTask(bool isTruecolorMode, string answerPath)
        {
            PuzzleModel puzzle = _currentPuzzles[_puzzleIndex];
            // For example, an answerPath of "Images/Answers" and a puzzle named "cat" give
            // "Images/Answers/cat".
            answerPath = answerPath + '/' + puzzle.Name;
            var answer = EntryPointBase.ResourcesLoader.Load<Texture2D>(answerPath);

            var pieces = new List<PuzzlePiece>();
            var currentScaleCoeff = Assets.CyneTec.Unity3D.Layout.Stretch.FindLayoutScaleCoefficient(PuzzleLayoutSize);

            for (int index = 0; index < puzzle.Pieces.Count; index++)
            {
                Vector2 pieceOrigin = puzzle.Pieces[index];
                // Piece files are numbered from 1: index 0 of "cat" gives "cat_part_1".
                var fileName = string.Format(PieceFileNameTemplate, puzzle.Name, index + 1);


                // The JSON origin is a top-left, y-down point in the unscaled layout; here it is
                // scaled by the resource coefficient.
                var initialPoint = pieceOrigin * ResourcesResizingCoeff;

                Vector2 size = PuzzleLayoutSize * currentScaleCoeff;
                Vector2 offsetFromScreenEdge = (Assets.CyneTec.Unity3D.Layout.Stretch.ScreenSize - size) / 2;
                // Scales the point to the screen and centers the layout. With a 2000x1000 screen,
                // a 1250x750 layout and a scale of 1, the offset is (375,125), so (100,50) becomes
                // (475,175).
                Vector2 scaledInitialDestinationPoint = currentScaleCoeff * initialPoint + offsetFromScreenEdge;

                // Converts to center-origin, y-up coordinates: (475,175) becomes (-525,325) on
                // that screen.
                var destinationPoint = new Vector2(scaledInitialDestinationPoint.x - Assets.CyneTec.Unity3D.Layout.Stretch.ScreenSize.x / 2,
                                                   Assets.CyneTec.Unity3D.Layout.Stretch.ScreenSize.y / 2 - scaledInitialDestinationPoint.y);

                GameObject containerForPiece = Instantiate(PuzzlePiecePrefab);
                containerForPiece.transform.parent = PiecesContainer.transform;
                containerForPiece.transform.localScale = Vector2.one;
                // Placed at the container origin for now; the final positions are set after every
                // piece has been loaded.
                containerForPiece.transform.localPosition = Vector2.zero;

                var uiPiece = containerForPiece.GetComponent<PuzzlePiece>();
                // Earlier pieces get a higher depth: with 3 pieces and a minimum of 10, the depths
                // are 12, 11 and 10.
                uiPiece.View.depth = PieceMinDepth + puzzle.Pieces.Count - index - 1;
                uiPiece.DestinationPoint = destinationPoint;
                uiPiece.InitialPoint = initialPoint;
                uiPiece.IsSnapped = false;
                uiPiece.ImageName = fileName;
                uiPiece.PieceFolder = PieceFolder + CurrentCategory + '/';
                uiPiece.ScaleCoefficient = currentScaleCoeff;
                if (isTruecolorMode)
                {
                    uiPiece.LoadTruecolorTexture(answer, puzzle.Offset * ResourcesResizingCoeff, ColoredPiecesShader);
                }
                else
                {
                    uiPiece.LoadSinglecolorTexture();
                }

                pieces.Add(uiPiece);
            }

            //raspiske dlya kartinok
            int count = pieces.Count;
            // Rounds the rows up so every piece has a place; with 5 pieces and 2 columns that
            // gives 3 rows. pieces[0] below needs at least one piece.
            int rowsCount = (count + CountColumns - 1) / CountColumns;
            int maxHeight = pieces[0].View.height;

            // Finds the tallest piece; its height raises the lower grid bound below.
            for (int i = 1; i < pieces.Count; i++)
            {
                if (pieces[i].View.height > maxHeight)
                {
                    maxHeight = pieces[i].View.height;
                }
            }

            var minPosition = new Vector2(-Screen.width * 0.48f, Screen.height * 0.35f);
            // Adding maxHeight keeps a top-left-pivoted piece in the lowest row above -0.45 of the
            // screen height.
            var maxPosition = new Vector2(-Screen.width * 0.15f, -Screen.height * 0.45f + maxHeight);

            List<Vector2> positions = GeneratePositions(minPosition, maxPosition, rowsCount, CountColumns);
            for (int i = 0; i < pieces.Count; i++)
            {
                PuzzlePiece piece = pieces[i];
                // There are rowsCount * CountColumns slots, which is at least count, so each piece
                // gets its own slot and any extra slots stay unused.
                piece.View.transform.localPosition = positions[i];
            }

            return new PuzzleTask
                   {
                       Category = puzzle.Category,
                       Name = puzzle.Name,
                       Title = puzzle.Title,
                       AnswerTexture = answer,
                       Pieces = pieces,
                       Offset = puzzle.Offset
                   };
        }

        /// <summary>
        /// Builds columnsCount by rowsCount cells, each starting at min and stepping by
        /// range/count, so the last row and column sit one step short of max. For x from -960 to
        /// -300 with 2 columns, the step is 330 and x is -960 or -630.
        /// </summary>
        private static List<Vector2> GeneratePositions(Vector2 minPosition, Vector2 maxPosition, int rowsCount, int columnsCount)
        {
            var positions = new List<Vector2>();
            float step_x = (maxPosition.x - minPosition.x) / columnsCount;
            float step_y = (maxPosition.y - minPosition.y) / rowsCount;
            for (int x = 0; x < columnsCount; x++)
            {
                for (int y = 0; y < rowsCount; y++)
                {
                    float new_x = minPosition.x + step_x * x;
                    float new_y = minPosition.y + step_y * y;
                    positions.Add(new Vector2(new_x, new_y));
                }
            }

            // Shuffle reorders the slots, so the piece order no longer maps to a fixed cell.
            positions.Shuffle();

            return positions;
        }

        private void ReadJson()
        {
            // The coefficient is set before the asset loads, so the layout size is scaled even
            // when the JSON is missing.
            var graphicCoefficient = GraphicCoefficient.GetCoefficient(PuzzlesScalingRules);
            PuzzleLayoutSize = DefaultPuzzleLayoutSize * graphicCoefficient;
            ResourcesResizingCoeff = graphicCoefficient;

            TextAsset jsonFile = Assets.CyneTec.Unity3D.Application.EntryPointBase.ResourcesLoader.Load<TextAsset>(JsonFilename);

            if (jsonFile == null)
            {
                Debug.LogError("Can not find tasks on " + JsonFilename);
                // Returns with _puzzles empty, so Init later finds no puzzles for any category.
                return;
            }
            var root = JSONObject.Parse(jsonFile.text);
            var puzzles = root.GetArray("puzzles");

            foreach (JSONValue puzzleJson in puzzles)
            {
                // Each entry needs name, category, offset, title or titleRu, and pieces.
                _puzzles.Add(JsonToPuzzleTask(puzzleJson.Obj));
            }
        }

        private static PuzzleModel JsonToPuzzleTask(JSONObject json)
        {
            string name = json["name"].Str;
            string category = json["category"].Str;
            JSONArray offsetJson = json["offset"].Array;
            // offset is a two-number array [x, y], kept unscaled here.
            var offset = new Vector2((float)offsetJson[0].Number, (float)offsetJson[1].Number);
            // The title language is fixed once, at load time.
            string title = Application.IsRussionVersion()
                               ? json["titleRu"].Str
                               : json["title"].Str;
            List<Vector2> pieces = JsonToPuzzlePieceArraList(json.GetArray("pieces"));

            var puzzle = new PuzzleModel
                         {
                             Category = category,
                             Name = name,
                             Title = title,
                             Pieces = pieces,
                             Offset = offset
                         };

            return puzzle;
        }

        private static List<Vector2> JsonToPuzzlePieceArraList(JSONArray json)
        {
            var positions = new List<Vector2>();
            int positionCount = json.Count();

            for (int i = 0; i < positionCount; i++)
            {
                // Each piece entry is an [x, y] array of its origin in the unscaled layout.
                double x = json[i].Array[0].Number;
                double y = json[i].Array[1].Number;
                positions.Add(new Vector2((float)x, (float)y));
            }

            return positions;
        }

        private void SaveLastPuzzleIndex(string category, int puzzleIndex)
        {
            Application.AppOptions.SetLastPuzzleIndex(category, puzzleIndex);
        }
    }
}

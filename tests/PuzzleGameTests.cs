/*
 * Plays the puzzle page with synthetic touches: pieces are picked up, moved and released through
 * touch commands. The tests then check snapping, depth order, screen clamping, navigation,
 * materials and fades. Open loads the scene and stores the difficulty before the play click, so
 * the page starts at that level, then waits 0.1 s. Touch turns a page-local position into screen
 * pixels, and Drag chains a down, a move and a release on the next frame, returning everything
 * logged. ModuleTests also uses Pieces and Drag.
 */
using System.Globalization;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Host;
using preschoolPuzzles.Scripts;
using preschoolPuzzles.Scripts.Pages;
using preschoolPuzzles.Scripts.Pages.Game;
using UnityEngine;
using Application = preschoolPuzzles.Scripts.Application;

namespace Tests
{
    public class PuzzleGameTests
    {
        private static PuzzleGamePage Open(DifficultyLevel level = DifficultyLevel.normal)
        {
            Scenes.Load("preschoolPuzzles");
            Application.AppOptions.DifficultyLevel = (int) level;
            Run.Commands("click PlayButton", "wait 0.1");
            return (PuzzleGamePage) ApplicationBase.NavigationController.CurrentPage;
        }

        internal static PuzzlePiece[] Pieces(PuzzleGamePage game)
        {
            // Only active pieces are returned, in hierarchy order, which the tests rely on when
            // taking the first and second piece.
            return game.PiecesContainer.GetComponentsInChildren<PuzzlePiece>(false);
        }

        /// <summary>A touch command a little inside a piece's top-left corner at the given local position.</summary>
        private static string Touch(string phase, Vector2 local)
        {
            // Local coordinates are centred, so half the screen is added; at 1024×768, local (0,
            // 0) becomes touch (517, 379). Screen.width / 2 is integer division.
            return string.Format(CultureInfo.InvariantCulture, "touch 1 {0} {1} {2}", phase, local.x + Screen.width / 2 + 5, local.y + Screen.height / 2 - 5);
        }

        /// <summary>Picks the piece up where it lies, moves it to the target and lifts the finger there on the very next frame.</summary>
        internal static string Drag(PuzzlePiece piece, Vector2 target)
        {
            // Down and move go through command text. The release is set straight on the input at
            // the first touch's current position, so the finger lifts where the move left it, and
            // then one frame of Commands.FrameTime is stepped.
            return Run.Commands(Touch("down", piece.View.transform.localPosition), Touch("move", target)) + Run.Output(() =>
            {
                Input.SetTouch(1, TouchPhase.Ended, Input.touches[0].position);
                PlayerLoop.Update(Commands.FrameTime);
            });
        }

        [Fact]
        public void PiecesDraggedToTheirPlacesSnapAndShowTheAnswerWithItsTitleAndName()
        {
            var game = Open();
            // The output of every drag is kept so the snap sound can be found in it.
            string output = string.Join("", Pieces(game).Select(piece => Drag(piece, piece.DestinationPoint)));

            Assert.All(Pieces(game), piece => Assert.True(piece.IsSnapped));
            Assert.Contains("Play sound: snap", output);
            // 2.1 s after the last snap, the answer has faded in fully and the outline has faded
            // out; the title and the sound come from the solved puzzle.
            output += Run.Commands("wait 2.1");
            Assert.Equal(1, game.AnswerLayoutTexture.alpha);
            Assert.Equal(0, game.PuzzleLayoutTexture.alpha);
            Assert.Equal("Cat", game.AnswerLabel.text);
            Assert.Contains("Play sound: cat", output);

            // A click right after the answer shows plays nothing; after 0.5 s a click plays the
            // sound again.
            Assert.DoesNotContain("Play sound: cat", Run.Commands("click AnswerTexture"));
            Assert.Contains("Play sound: cat", Run.Commands("wait 0.5", "click AnswerTexture"));
        }

        [Fact]
        public void PieceSnapsOnlyWithinTheScaledSnapDistance()
        {
            var game = Open();
            var first = Pieces(game)[0];
            var second = Pieces(game)[1];
            // The snap distance grows with screen width as SnapEpsilonDefault × width / 1250, so
            // at 1024 pixels it is 0.8192 of the default.
            float distance = game.SnapEpsilonDefault * Screen.width / 1250f;

            // 2 units past the distance on x misses. 2 units inside it on y snaps and puts the
            // piece exactly on its destination.
            Drag(first, first.DestinationPoint + new Vector2(distance + 2, 0));
            Drag(second, second.DestinationPoint + new Vector2(0, distance - 2));

            Assert.False(first.IsSnapped);
            Assert.True(second.IsSnapped);
            Assert.Equal((Vector3) second.DestinationPoint, second.View.transform.localPosition);
        }

        [Fact]
        public void TopmostPieceIsPickedUpAndDraggedPiecesStayOnScreen()
        {
            var game = Open();
            var pieces = Pieces(game);
            var place = new Vector2(-300, 200);
            // All pieces are stacked on one spot, so the touch hits every piece and only depth can
            // decide which one is picked.
            foreach (var piece in pieces)
            {
                piece.View.transform.localPosition = place;
            }
            var top = pieces.OrderByDescending(p => p.View.depth).First();

            // Moving far past the top-left edge clamps the picked piece so its top-left corner
            // stays at the screen's top-left; the other pieces stay put and the picked one ends
            // with the largest depth.
            Run.Commands(Touch("down", place), Touch("move", new Vector2(-2000, 2000)));

            Assert.Equal(pieces.Max(p => p.View.depth), top.View.depth);
            Assert.Equal(new Vector3(-Screen.width / 2, Screen.height / 2), top.View.transform.localPosition);
            Assert.All(pieces.Where(p => p != top), p => Assert.Equal((Vector3) place, p.View.transform.localPosition));
            Run.Commands(Touch("move", new Vector2(2000, -2000)));
            // Going far past the bottom-right clamps the corner at one width and one height in
            // from that edge, keeping the whole piece on screen; the page buttons are hidden
            // during the drag.
            Assert.Equal(new Vector3(Screen.width / 2 - top.View.width, -Screen.height / 2 + top.View.height), top.View.transform.localPosition);
            Assert.False(game.Buttons.activeSelf);
        }

        [Fact]
        public void NextAndPreviousWrapAndTheCategoryKeepsItsLastPuzzle()
        {
            var game = Open();

            // The category starts on cat. Next gives dog, next again gives cat, and previous goes
            // back to dog. Leaving and replaying keeps dog, stored as index 1 for animals.
            Run.Commands("click NextButton");
            Assert.Equal("dog", game.AnswerLayoutTexture.mainTexture.name);
            Run.Commands("click NextButton");
            Assert.Equal("cat", game.AnswerLayoutTexture.mainTexture.name);
            Run.Commands("click PrevButton");
            Assert.Equal("dog", game.AnswerLayoutTexture.mainTexture.name);

            Run.Commands("key escape", "click PlayButton");
            Assert.Equal("dog", game.AnswerLayoutTexture.mainTexture.name);
            Assert.Equal(1, Application.AppOptions.GetLastPuzzleIndex("animals"));
        }

        [Fact]
        public void TruecolorPiecesShowTheAnswerThroughTheirMaterialAndSingleColourOnesDoNot()
        {
            var easy = Open(DifficultyLevel.easy);
            // On easy, each piece's material samples the answer texture as _ColoredTex and the
            // board shows the layout image. On hard, pieces have no material and the board shows
            // the outline.
            Assert.All(Pieces(easy), p => Assert.Same(easy.AnswerLayoutTexture.mainTexture, p.View.material.GetTexture("_ColoredTex")));
            Assert.Equal("cat_layout", easy.PuzzleLayoutTexture.mainTexture.name);

            var hard = Open(DifficultyLevel.hard);
            Assert.All(Pieces(hard), p => Assert.Null(p.View.material));
            Assert.Equal("cat_outline", hard.PuzzleLayoutTexture.mainTexture.name);
        }

        [Fact]
        public void HardestLevelFadesTheOutlineFromTheFirstSnap()
        {
            var game = Open(DifficultyLevel.hardest);
            var piece = Pieces(game)[0];

            // On the hardest level the outline is still nearly opaque just after the first snap
            // and fully transparent 3.1 s later.
            Drag(piece, piece.DestinationPoint);
            Assert.True(game.PuzzleLayoutTexture.color.a > 0.9f);
            Run.Commands("wait 3.1");

            Assert.Equal(0, game.PuzzleLayoutTexture.color.a);
        }

        [Fact]
        public void LeavingTheGameDropsThePointers()
        {
            var game = Open();
            var piece = Pieces(game)[0];
            // A held touch on a piece adds one entry to the pointer map, and escape is expected to
            // clear it as the page closes.
            Run.Commands(Touch("down", piece.View.transform.localPosition));
            Assert.Single(game.ActivePointersPiecesMap);

            Run.Commands("key escape");

            Assert.Empty(game.ActivePointersPiecesMap);
            Assert.Equal("MenuPage", ApplicationBase.NavigationController.CurrentPage.name);
        }
    }
}

/*
 * Drives the Classes scene through text commands and asserts on page names, stored options, puzzle
 * state and the output lines the commands return (sounds played, analytics events, opened URLs).
 * Each test loads or builds the scene first, so the static navigation controller and app options
 * reflect only that test's own steps. Helpers turn puzzle-local positions into touch commands and
 * read the game page's private current task by reflection. This lets tests drag every piece to its
 * destination and then inspect snapping and the solved state.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.Classes.Models;
using Assets.Classes.Pages;
using Assets.CyneTec.Unity3D.Application;
using Host;
using preschoolPuzzles.Scripts;
using UnityEngine;
using Application = Assets.Classes.Application.Application;

namespace Tests
{
    /// <summary>The older program, Classes: its menu, categories, game and full-version pages.</summary>
    public class ClassesTests
    {
        /// <summary>
        /// Name of the page the static navigation controller currently shows, compared against page
        /// names such as "GamePage" or "FullVersionPage".
        /// </summary>
        private static string Page
        {
            get { return ApplicationBase.NavigationController.CurrentPage.name; }
        }

        /// <summary>
        /// Loads the scene, opens the categories and clicks the tile at the given index; the short
        /// wait lets the game page finish opening before it is cast, and the cast throws if a
        /// locked tile led to another page.
        /// </summary>
        private static GamePage OpenGame(int category = 0)
        {
            Scenes.Load("Classes");
            Run.Commands("click PlayButton", "click CategoryTile(Clone)#" + category, "wait 0.1");
            return (GamePage) ApplicationBase.NavigationController.CurrentPage;
        }

        /// <summary>
        /// Reads the private current puzzle by field name; if that field is renamed, GetField
        /// returns null and the call throws a NullReferenceException.
        /// </summary>
        private static PuzzleTask Task(GamePage game)
        {
            return (PuzzleTask) typeof(GamePage).GetField("_currentPuzzleTask", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
        }

        /// <summary>
        /// Shifts a position relative to the screen centre into screen coordinates by adding half
        /// the screen size, then offsets it by +5 in x and -5 in y. For example, on a 1024x768
        /// screen, local (0, 0) gives "touch 1 down 517 379", since 1024/2 + 5 = 517 and 768/2 - 5
        /// = 379. InvariantCulture keeps the decimal point in fractional values whatever the
        /// machine's culture.
        /// </summary>
        private static string Touch(string phase, Vector2 local)
        {
            return string.Format(CultureInfo.InvariantCulture, "touch 1 {0} {1} {2}", phase, local.x + Screen.width / 2 + 5, local.y + Screen.height / 2 - 5);
        }

        /// <summary>
        /// Presses on the piece's current local position, moves to the target and releases there,
        /// returning the combined output of the three touches.
        /// </summary>
        private static string Drag(PuzzlePiece piece, Vector2 target)
        {
            return Run.Commands(Touch("down", piece.ImageTexture.transform.localPosition), Touch("move", target), Touch("up", target));
        }

        [Fact]
        public void MenuPopupStoresTheLevelWithItsOptionsAndCloses()
        {
            Scenes.Load("Classes");

            // Choosing the hardest level is expected to also turn the background off and leave
            // truecolor mode and inner borders off, and the level button's sprite is expected to
            // switch to the hardest one.
            Run.Commands("click LevelButton", "click hardestButton", "wait 0.6");

            Assert.False(Run.Shown("PopupBackground"));
            Assert.Equal((int) DifficultyLevel.hardest, Application.AppOptions.DifficultyLevel);
            Assert.True(Application.AppOptions.HideBackground);
            Assert.False(Application.AppOptions.TruecolorMode || Application.AppOptions.DisplayInnerBordes);
            Assert.Equal("button_hardest_normal", Commands.Find("LevelButton").GetComponent<UISprite>().spriteName);
            // A tap on the popup background alone is expected to dismiss the popup.
            Run.Commands("click LevelButton", "click PopupBackground");
            Assert.False(Run.Shown("PopupBackground"));
        }

        [Fact]
        public void PlayLeadsThroughTheCategoryTilesToTheGameAndLockedTilesToTheFullVersionPage()
        {
            Scenes.Load("Classes");

            // The click's output is expected to include the analytics event line for the easy
            // level.
            Assert.Contains("Flurry: event level_easy", Run.Commands("click PlayButton"));
            Assert.Equal("CategoriesPage", Page);
            Assert.Equal("sports", Commands.Find("CategoryTile(Clone)#1").GetComponent<Category>().Title.mainTexture.name);
            // Tile 2 is expected to be locked and open the full-version page; its No button
            // returns to the categories, where tile 1 opens the game.
            Run.Commands("click CategoryTile(Clone)#2");
            Assert.Equal("FullVersionPage", Page);
            Run.Commands("click NoButton", "click CategoryTile(Clone)#1", "wait 0.1");

            Assert.Equal("GamePage", Page);
            Assert.Equal("ball", ((GamePage) ApplicationBase.NavigationController.CurrentPage).AnswerLayoutTexture.mainTexture.name);
        }

        [Fact]
        public void PuzzlePlayedToTheEndShowsTheAnswerAndATapReplaysItsName()
        {
            var game = OpenGame();
            var task = Task(game);
            // The pieces are copied to a list before dragging, and every drag's output is joined,
            // so a snap sound from any piece can be found.
            string output = string.Concat(task.Pieces.ToList().Select(p => Drag(p, p.DestinationPoint)));

            Assert.True(task.IsPuzzleSolved());
            Assert.Contains("Play sound: snap", output);
            // The wait gives the answer its time to appear; the test then expects the label, a
            // fully opaque answer texture and the answer's sound.
            output += Run.Commands("wait 2.1");
            Assert.Equal("Cat", game.AnswerLabel.text);
            Assert.Equal(1, game.AnswerLayoutTexture.alpha);
            Assert.Contains("Play sound: cat", output);
            // A tap at this screen point after the answer shows is expected to play the answer's
            // sound again.
            Assert.Contains("Play sound: cat", Run.Commands("wait 0.5", "touch 1 down 500 300", "touch 1 up 500 300"));
        }

        [Fact]
        public void EasyLevelsPiecesShowTheAnswerThroughTheColouredPiecesShader()
        {
            Scenes.Load("Classes");
            Run.Commands("click LevelButton", "click easyButton", "wait 0.6", "click PlayButton", "click CategoryTile(Clone)#0", "wait 0.1");
            var game = (GamePage) ApplicationBase.NavigationController.CurrentPage;

            Assert.All(Task(game).Pieces, p => Assert.Equal("Unlit/Transparent Colored Pieces", p.ImageTexture.material.shader.name));
            Assert.All(Task(game).Pieces, p => Assert.Same(game.AnswerLayoutTexture.mainTexture, p.ImageTexture.material.GetTexture("_ColoredTex")));
        }

        [Fact]
        public void PiecesStartInTwoColumnsAndSnapOnlyWithinTheSnapDistance()
        {
            var task = Task(OpenGame());
            var pieces = task.Pieces.OrderBy(p => p.Order).ToList();

            // The left column starts at 10% of the screen width from the left edge and the right
            // column mirrors it, less the piece's width. On a 1024-wide screen, the left x is
            // 102.4 - 512 = -409.6 and the right x is 512 - 102.4 - width.
            Assert.Equal(new[] { 0.1f * Screen.width - Screen.width / 2, Screen.width / 2 - 0.1f * Screen.width - pieces[3].ImageTexture.width },
                new[] { pieces[0].ImageTexture.transform.localPosition.x, pieces[3].ImageTexture.transform.localPosition.x });
            // Pieces in a column are expected to sit one tallest-piece height plus 1 apart.
            Assert.Equal(pieces[0].ImageTexture.transform.localPosition.y - pieces[1].ImageTexture.transform.localPosition.y,
                pieces.Max(p => p.ImageTexture.height) + 1);
            // Dropping 2 units beyond the snap distance must not snap, while dropping 2 units
            // inside it must.
            Drag(pieces[0], pieces[0].DestinationPoint + new Vector2(PuzzlePiece.PuzzleDestanationEpsilon + 2, 0));
            Drag(pieces[1], pieces[1].DestinationPoint + new Vector2(0, PuzzlePiece.PuzzleDestanationEpsilon - 2));

            Assert.False(pieces[0].IsPieceSnapped);
            Assert.True(pieces[1].IsPieceSnapped);
        }

        [Fact]
        public void NextAndPreviousGoThroughTheCategorysPuzzlesWrappingAndStopTheAnswersFade()
        {
            var game = OpenGame();
            Task(game).Pieces.ToList().ForEach(p => Drag(p, p.DestinationPoint));
            Run.Commands("wait 2.1");

            Run.Commands("click NextButton");
            Assert.Equal("dog", game.AnswerLayoutTexture.mainTexture.name);
            Task(game).Pieces.ToList().ForEach(p => Drag(p, p.DestinationPoint));
            // Leaving the solved puzzle after only 1 second must cut its answer fade short, so
            // after the next wait the answer is still transparent and its label still empty.
            Run.Commands("wait 1", "click NextButton", "wait 1.1");
            // Two Next clicks bring the first category back from "dog" to "cat", so the list wraps
            // forward; Prev from the first puzzle then wraps back to "dog".
            Assert.Equal("cat", game.AnswerLayoutTexture.mainTexture.name);
            Assert.Equal(0, game.AnswerLayoutTexture.alpha);
            Assert.Equal("", game.AnswerLabel.text);
            Run.Commands("click PrevButton");
            Assert.Equal("dog", game.AnswerLayoutTexture.mainTexture.name);
        }

        [Fact]
        public void RibbonOpensByDragSwitchesCategoryAndSendsLockedOnesToTheFullVersionPage()
        {
            var game = OpenGame();
            var panel = game.CategoriesPanel;

            // An 80-unit upward drag alone is expected to leave the ribbon closed; a further 20
            // units plus holding and releasing opens it.
            Run.Commands("press Ribbon", "drag Ribbon 0 -80");
            Assert.False(panel.IsOpened);
            Run.Commands("drag Ribbon 0 -20", "wait 0.6", "release Ribbon", "wait 0.6");
            Assert.True(panel.IsOpened);
            Run.Commands("click Category(Clone)#1");
            Assert.Equal("ball", game.AnswerLayoutTexture.mainTexture.name);
            // Dragging the open ribbon down by 100 is expected to close it again, while a locked
            // category in it still leads to the full-version page.
            Run.Commands("drag Ribbon 0 100", "wait 0.6");
            Assert.False(panel.IsOpened);

            Run.Commands("click Category(Clone)#2");
            Assert.Equal("FullVersionPage", Page);
        }

        [Theory]
        [InlineData(false, "com.example.puzzlesFull", "")]
        [InlineData(true, "com.fenvilor.android.shapes.ru", "background_ru")]
        public void FullVersionYesOpensTheFullVersionsStorePage(bool russian, string storeId, string background)
        {
            // Build creates the application without starting the scene, so the language flag is
            // set before anything reads it at start.
            var app = (Application) Scenes.Build("Classes");
            app.RussianVersion = russian;
            Scenes.Start();
            Run.Commands("click PlayButton", "click CategoryTile(Clone)#2");

            // A plain click on Yes must open nothing; only pressing and holding it for 2 seconds
            // opens the store page for the version's id.
            Assert.DoesNotContain("Open URL", Run.Commands("click YesButton"));
            Assert.Contains("Open URL: market://details?id=" + storeId, Run.Commands("press YesButton", "wait 2", "release YesButton"));
            var page = (FullVersionPage) ApplicationBase.NavigationController.CurrentPage;
            // A page with no background texture is compared as an empty string, which is what the
            // non-Russian case expects.
            Assert.Equal(background, page.Background.mainTexture == null ? "" : page.Background.mainTexture.name);
        }
    }
}

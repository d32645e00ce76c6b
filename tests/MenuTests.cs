/*
 * Drives the menu page of the preschoolPuzzles scene: the difficulty popup, the navigation
 * buttons, the store links and the four version layouts. Commands go through the host as clicks,
 * key presses and waits. Results are read from the navigation controller's current page, the
 * stored options and the host's logged output. Tests that change build flags call Scenes.Build,
 * set the flags and then call Scenes.Start, so the flags are in place before startup reads them.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Host;
using preschoolPuzzles.Scripts;
using Application = preschoolPuzzles.Scripts.Application;

namespace Tests
{
    public class MenuTests
    {
        private static string Page
        {
            // Pages are told apart by their GameObject name.
            get { return ApplicationBase.NavigationController.CurrentPage.name; }
        }

        [Fact]
        public void PickedLevelIsStoredShownOnTheButtonsAndThePopupClosesHalfASecondAfterTheLastPick()
        {
            Scenes.Load("preschoolPuzzles");

            // Each pick restarts the popup's close timer: 0.3 s after the last pick the popup is
            // still shown, and 0.6 s after it the popup is gone.
            Run.Commands("click LevelButton", "click hardButton", "wait 0.3", "click hardestButton", "wait 0.3");
            Assert.True(Run.Shown("PopupBackground"));
            Run.Commands("wait 0.3");

            Assert.False(Run.Shown("PopupBackground"));
            // The last pick wins, both in the stored option and in the level button's normal and
            // pressed sprites.
            Assert.Equal((int) DifficultyLevel.hardest, Application.AppOptions.DifficultyLevel);
            var button = Commands.Find("LevelButton").GetComponent<UIImageButtonSimple>();
            Assert.Equal("button_hardest_normal", button.TargetUiSprite.spriteName);
            Assert.Equal("button_hardest_pressed", button.PressedSpriteName);
            Assert.Equal("MenuPage", Page);
        }

        [Fact]
        public void PopupBackgroundClosesAtOnceKeepingTheShownLevel()
        {
            Scenes.Load("preschoolPuzzles");
            // The stored level is set before the popup opens, so the checks show that closing via
            // the background leaves it unchanged.
            Application.AppOptions.DifficultyLevel = (int) DifficultyLevel.normal;

            Run.Commands("click LevelButton", "click PopupBackground");

            Assert.False(Run.Shown("PopupBackground"));
            Assert.Equal((int) DifficultyLevel.normal, Application.AppOptions.DifficultyLevel);
            Assert.Equal("MenuPage", Page);
        }

        [Fact]
        public void MenuButtonsOpenTheGameTheMoreGamesAndTheFullVersionPages()
        {
            Scenes.Load("preschoolPuzzles");

            // Run.Commands returns the logged output, so the analytics event for the easy level
            // can be checked from the play click.
            Assert.Contains("Flurry: event level_easy", Run.Commands("click PlayButton"));
            Assert.Equal("PuzzleGamePage", Page);
            Assert.Equal("animals", Commands.Find("Category(Clone)").GetComponent<preschoolPuzzles.Scripts.Pages.Category>().View.spriteName);

            // A short click on More Games only shows the child-lock balloon and stays on the menu;
            // holding the button for 2 s opens the page.
            Run.Commands("key escape", "click MoreGamesButton", "wait 0.1");
            Assert.Equal("MenuPage", Page);
            Assert.True(Run.Shown("BalloonText"));
            Run.Commands("press MoreGamesButton", "wait 2", "release MoreGamesButton");
            Assert.Equal("MoreGamesPage", Page);
            Assert.True(Run.Shown("com.example.puzzles.animals"));

            Run.Commands("key escape", "click FullVersionButton");
            Assert.Equal("FullVersionPage", Page);
        }

        [Fact]
        public void RussianBuildSearchesTheStoreForMoreGames()
        {
            var app = (Application) Scenes.Build("preschoolPuzzles");
            app.RussianVersion = true;
            Scenes.Start();

            // In this build the held button opens a store search instead of changing page, so the
            // menu stays current.
            var output = Run.Commands("press MoreGamesButton", "wait 2", "release MoreGamesButton");

            Assert.Contains("Open URL: market://search?q=pub:", output);
            Assert.Equal("MenuPage", Page);
        }

        [Theory]
        [InlineData(true, true, "FullVersionLayout")]
        [InlineData(false, true, "FreeVersionLayout")]
        [InlineData(true, false, "FullWithoutExternalLinksLayout")]
        [InlineData(false, false, "FreeWithoutExternalLinksLayout")]
        public void ExactlyOneLayoutIsActive(bool full, bool externalLinks, string layout)
        {
            var app = Scenes.Build("preschoolPuzzles");
            app.IsFullVersion = full;
            app.ShowExternalLinks = externalLinks;
            Scenes.Start();

            var layouts = new[] { "FullVersionLayout", "FreeVersionLayout", "FullWithoutExternalLinksLayout", "FreeWithoutExternalLinksLayout" };
            // FindAll with Run.Shown as the predicate returns every shown layout, so the test
            // fails if none or more than one is active.
            Assert.Equal(new[] { layout }, System.Array.FindAll(layouts, Run.Shown));
        }
    }
}

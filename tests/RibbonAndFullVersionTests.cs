/*
 * Exercises the pull-down categories ribbon on the game page, and the full-version purchase flow
 * behind locked categories and the child-lock button guard. OpenGame loads the scene and enters
 * the game page. Categories are found by the host's "#index" name suffix: Background reads a
 * category's background sprite name and X reads its world x. The ribbon is given 0.6 s to animate
 * before it is checked. Guarded buttons act only when held for 2 s (press, wait, release), while a
 * plain click shows the child-lock banner.
 */
using Assets.CyneTec.Unity3D.Application;
using Host;
using preschoolPuzzles.Scripts.Pages;
using preschoolPuzzles.Scripts.Pages.Game;
using UnityEngine;
using Application = preschoolPuzzles.Scripts.Application;

namespace Tests
{
    public class RibbonAndFullVersionTests
    {
        private static PuzzleGamePage OpenGame()
        {
            Scenes.Load("preschoolPuzzles");
            Run.Commands("click PlayButton", "wait 0.1");
            return (PuzzleGamePage) ApplicationBase.NavigationController.CurrentPage;
        }

        private static string Page
        {
            get { return ApplicationBase.NavigationController.CurrentPage.name; }
        }

        private static string Background(int category)
        {
            return Commands.Find("Category(Clone)#" + category).GetComponent<Category>().Background.spriteName;
        }

        private static float X(int category)
        {
            return Commands.Find("Category(Clone)#" + category).transform.position.x;
        }

        [Fact]
        public void ClickedRibbonOpensAndAnOpenCategoryLoadsItsPuzzle()
        {
            var game = OpenGame();
            // The panel's starting y is the closed position that every later position is measured
            // from.
            float closedY = game.CategoriesPanel.transform.localPosition.y;

            Run.Commands("click Ribbon", "wait 0.6");
            Assert.True(game.CategoriesPanel.IsOpened);
            // Clicking a category in the opened panel loads its puzzle and marks only that
            // category selected.
            Run.Commands("click Category(Clone)#1");

            Assert.Equal("ball", game.AnswerLayoutTexture.mainTexture.name);
            Assert.Equal("selected_background", Background(1));
            Assert.Equal("normal_background", Background(0));
            // A touch elsewhere closes the open panel within 0.6 s. While that finger stays down,
            // a ribbon drag leaves the panel at the closed y; once the finger is lifted, the same
            // drag moves the panel 80 down.
            Run.Commands("touch 1 down 500 300", "wait 0.6", "drag Ribbon 0 -80");
            Assert.False(game.CategoriesPanel.IsOpened);
            Assert.Equal(closedY, game.CategoriesPanel.transform.localPosition.y);
            Run.Commands("touch 1 up 500 300", "drag Ribbon 0 -80");
            Assert.Equal(closedY - 80, game.CategoriesPanel.transform.localPosition.y);
        }

        [Fact]
        public void RibbonOpensPastAThirdOfItsTravelClosesBelowTwoThirdsAndIgnoresInputWhileMoving()
        {
            var panel = OpenGame().CategoriesPanel;
            float closedY = panel.transform.localPosition.y;

            // A partial drag moves the panel by exactly the drag distance.
            Run.Commands("drag Ribbon 0 -80");
            Assert.Equal(closedY - 80, panel.transform.localPosition.y);
            // After 100 down in total, a click and 0.6 s leave the panel open.
            Run.Commands("drag Ribbon 0 -20", "click Ribbon", "wait 0.6");
            Assert.True(panel.IsOpened);

            // Dragging 80 up does not close an open panel; 100 up plus 0.6 s closes it back at the
            // closed y.
            Run.Commands("drag Ribbon 0 80");
            Assert.True(panel.IsOpened);
            Run.Commands("drag Ribbon 0 100", "wait 0.6");
            Assert.False(panel.IsOpened);
            Assert.Equal(closedY, panel.transform.localPosition.y);
        }

        [Fact]
        public void CategoriesStripFollowsADragAndStopsAtItsSprings()
        {
            var list = OpenGame().CategoriesPanel.CategoriesList;
            // The ribbon is opened first so the strip can be dragged.
            Run.Commands("drag Ribbon 0 -100", "wait 0.6");
            float first = X(0);

            // Within its bounds the strip moves one to one. Past them, category 7 stops at the
            // right spring and category 0 at the left spring.
            Run.Commands("drag CategoriesList -100 0");
            Assert.Equal(first - 100, X(0), 3);
            Run.Commands("drag CategoriesList -3000 0");
            Assert.Equal(list.RightSpring.transform.position.x, X(7), 3);
            Run.Commands("drag CategoriesList 6000 0");
            Assert.Equal(list.LeftSpring.transform.position.x, X(0), 3);
        }

        [Fact]
        public void LockedCategoryLeadsToTheFullVersionPageWhosePurchaseAnswersUnpaid()
        {
            OpenGame();

            // Category 2 is locked here and leads to the full-version page. A plain click on Yes
            // starts no purchase. A 2 s hold does, logs an unpaid result, returns to the game and
            // leaves the category disabled.
            Run.Commands("click Category(Clone)#2");
            Assert.Equal("FullVersionPage", Page);
            Assert.DoesNotContain("Buy full version", Run.Commands("click YesButton"));
            Assert.Equal("FullVersionPage", Page);
            var output = Run.Commands("press YesButton", "wait 2", "release YesButton");

            Assert.Contains("Buy full version: unpaid", output);
            Assert.Equal("PuzzleGamePage", Page);
            Assert.False(CategoryModel.GetCategories()[2].IsEnable);
            // No also returns to the game page.
            Run.Commands("click Category(Clone)#2", "click NoButton");
            Assert.Equal("PuzzleGamePage", Page);
        }

        [Fact]
        public void RussianBuildOpensItsOwnStorePage()
        {
            var app = (Application) Scenes.Build("preschoolPuzzles");
            app.RussianVersion = true;
            Scenes.Start();
            // When Yes is held, this build opens its own store page instead of starting a
            // purchase, and No returns to the menu.
            Run.Commands("click FullVersionButton");

            var output = Run.Commands("press YesButton", "wait 2", "release YesButton");

            Assert.Contains("Open URL: market://details?id=com.example.android.shapes.ru", output);
            Assert.DoesNotContain("Buy full version", output);
            Run.Commands("click NoButton");
            Assert.Equal("MenuPage", Page);
        }

        [Theory]
        [InlineData("preschoolPuzzles", "BalloonText")]
        [InlineData("Classes", "HeaderText")]
        public void ChildLockBannerShowsOnAShortPressRestartsOnTheNextAndFadesAway(string program, string bannerText)
        {
            Scenes.Load(program);
            var button = Commands.Find("MoreGamesButton").transform;

            // The banner appears 0.2 s into a press. A new click 0.5 s later restarts it, so it is
            // still shown 1.3 s after that and gone 2 s later, with the button back at scale 1;
            // both programs are checked with their own banner text.
            Run.Commands("press MoreGamesButton", "wait 0.2");
            Assert.True(Run.Shown(bannerText));
            Run.Commands("release MoreGamesButton", "wait 0.3", "click MoreGamesButton", "wait 1.3");
            Assert.True(Run.Shown(bannerText));
            Run.Commands("wait 2");

            Assert.False(Run.Shown(bannerText));
            Assert.Equal("MenuPage", Page);
            Assert.Equal(1, button.localScale.x, 3);
        }

        [Fact]
        public void BalloonGrowsItsButtonWhilePressedAndMovesToAnotherLockedButton()
        {
            Scenes.Load("preschoolPuzzles");
            Run.Commands("press MoreGamesButton", "wait 0.2");
            // While held, the button is scaled to 1.15.
            Assert.Equal(1.15f, Commands.Find("MoreGamesButton").transform.localScale.x, 3);
            Run.Commands("release MoreGamesButton", "click FullVersionButton", "press YesButton", "wait 0.2");

            // The same balloon moves over the Yes button, and only one banner exists in the scene,
            // counting inactive ones.
            var balloon = Commands.Find("ChildLockBalloon(Clone)").transform;
            Assert.Equal(Commands.Find("YesButton").transform.position.x, balloon.position.x, 1);
            Assert.Single(Scenes.Root.GetComponentsInChildren<Assets.CyneTec.Unity3D.ChildLock.UIChildLockBannerBase>(true));
        }
    }
}

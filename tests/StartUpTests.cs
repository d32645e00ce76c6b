/*
 * Covers startup: splash and loading, launch counting, one-off news, the startup notice chosen by
 * build flags and launch count, analytics sessions across pause and quit, and back navigation from
 * the more-games page. Tests either load the scene whole or build it, change flags and then start
 * it. They read the host's logged output.
 */
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;
using Host;
using UnityEngine;

namespace Tests
{
    public class StartUpTests
    {
        [Fact]
        public void SplashHidesIntoTheMenuAndTheNewsFromTheNewsFolderIsShownOnce()
        {
            // The scene is built at 800 pixels wide and its root is activated by hand, so the
            // splash state can be seen before navigation exists. The width goes back to 1024 after
            // the first 0.1 s.
            Screen.width = 800;
            int quality = QualitySettings.GetQualityLevel();
            Scenes.Build("preschoolPuzzles");
            Scenes.Root.SetActive(true);
            string output = Run.Commands("wait 0.1");
            Screen.width = 1024;

            Assert.Null(ApplicationBase.NavigationController);
            Assert.True(Run.Shown("SplashImage"));
            Assert.False(Run.Shown("MenuPage"));
            Assert.True(Run.Shown("Loading Page"));
            Assert.Equal(1, ApplicationBase.Options.LaunchCount);
            // After startup at this width, the quality level is one below the level read before
            // the build.
            Assert.Equal(quality - 1, QualitySettings.GetQualityLevel());
            output += Run.Commands("wait 2.6");

            Assert.Equal("MenuPage", ApplicationBase.NavigationController.CurrentPage.name);
            Assert.False(Run.Shown("SplashImage"));
            // The news item from the news folder is logged once; loading the scene again logs no
            // news and counts a second launch.
            Assert.Contains("News: New puzzles are out: try the vehicles! [image 64x32]", output);
            Assert.DoesNotContain("News:", Run.Output(() => Scenes.Load("preschoolPuzzles")));
            Assert.Equal(2, ApplicationBase.Options.LaunchCount);
        }

        [Theory]
        [InlineData(false, false, false, 1, null)]
        [InlineData(true, true, false, 1, "Activation: enter the promo code")]
        [InlineData(true, false, false, 1, null)]
        [InlineData(true, false, false, 5, "Rate this app")]
        [InlineData(false, false, true, 5, "The full version is installed")]
        public void OnlyTheFirstNoticeWhoseConditionHoldsIsShown(bool fullBuild, bool activationCodes, bool fullVersionInstalled, int launches, string shown)
        {
            var app = Scenes.Build("preschoolPuzzles");
            app.IsFullVersion = fullBuild;
            app.UseActivationCode = activationCodes;
            app.NewsNotify = false;
            // FullVersionBought is static, so it is reset in finally for the tests that follow,
            // even if startup throws.
            NativePlugin.FullVersionBought = fullVersionInstalled;
            // Startup counts one launch, so storing launches − 1 makes this run the given launch.
            PlayerPrefs.SetInt("LaunchCount", launches - 1);
            string output;
            try
            {
                output = Run.Output(Scenes.Start);
            }
            finally
            {
                NativePlugin.FullVersionBought = false;
            }

            var notices = new[] { "The full version is installed", "Activation: enter the promo code", "Rate this app" };
            // Both sides filter the same notice list, one by the expected notice and one by what
            // was logged. So exactly the expected notice must appear, or none when shown is null.
            Assert.Equal(notices.Where(n => n == shown), notices.Where(output.Contains));
            if (shown == "Activation: enter the promo code")
            {
                Assert.Contains("Promo code: refused", output);
            }
            // Only the rate notice opens the free edition's store page.
            Assert.Equal(shown == "Rate this app", output.Contains("Open URL: market://details?id=com.example.puzzlesFree"));
        }

        [Fact]
        public void AnalyticsSessionEndsOnPauseAndQuitAndRestartsOnResume()
        {
            // Pausing ends the session. A custom id set before resuming is used for the new
            // session, and quit ends it again.
            Assert.Contains("Flurry: start session puzzlesFree", Run.Output(() => Scenes.Load("preschoolPuzzles")));

            Assert.Contains("Flurry: end session", Run.Output(() => PlayerLoop.SendApplicationMessage("OnApplicationPause", true)));
            Scenes.Root.GetComponent<ApplicationBase>().CustomAnalyticsId = "custom";
            Assert.Contains("Flurry: start session custom", Run.Output(() => PlayerLoop.SendApplicationMessage("OnApplicationPause", false)));
            Assert.Contains("Flurry: end session", Run.Commands("quit"));
        }

        [Fact]
        public void MoreGamesItemOpensItsStorePageAndEscapeGoesBackClosingAPopupFirst()
        {
            Scenes.Load("preschoolPuzzles");
            Run.Commands("press MoreGamesButton", "wait 2", "release MoreGamesButton");

            // Escape after the store link returns from the more-games page to the menu.
            Assert.Contains("Open URL: market://details?id=com.example.puzzles.vehicles", Run.Commands("click com.example.puzzles.vehicles"));
            // With the level popup open, escape closes the popup first and leaves the menu
            // current.
            Run.Commands("key escape", "click LevelButton", "key escape");
            Assert.False(Run.Shown("PopupBackground"));
            Assert.Equal("MenuPage", ApplicationBase.NavigationController.CurrentPage.name);
        }
    }
}

/*
 * Starts puzzles through the host's module command, which names a category, a difficulty and a
 * puzzle. The command is expected to open the game page with that puzzle and store the difficulty.
 * It keeps the current puzzle for an unknown name and throws for an unknown difficulty. Solving
 * reuses the piece helpers from PuzzleGameTests.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Host;
using preschoolPuzzles.Scripts;
using preschoolPuzzles.Scripts.Pages;
using Application = preschoolPuzzles.Scripts.Application;

namespace Tests
{
    public class ModuleTests
    {
        private static PuzzleGamePage Game
        {
            get { return (PuzzleGamePage) ApplicationBase.NavigationController.CurrentPage; }
        }

        [Fact]
        public void ModuleStartShowsThatPuzzleAtThatDifficultyAndSolvingItShowsTheRewards()
        {
            Scenes.Load("preschoolPuzzles");

            Run.Commands("module animals hard dog", "wait 0.1");
            Assert.Equal("dog", Game.AnswerLayoutTexture.mainTexture.name);
            Assert.Equal("dog_outline", Game.PuzzleLayoutTexture.mainTexture.name);
            Assert.Equal((int) DifficultyLevel.hard, Application.AppOptions.DifficultyLevel);
            var game = Game;
            // Every active piece is dragged onto its destination, then 2.1 s pass so the reward
            // step can log.
            string output = string.Concat(PuzzleGameTests.Pieces(game).Select(p => PuzzleGameTests.Drag(p, p.DestinationPoint))) + Run.Commands("wait 2.1");

            Assert.Contains("Task done on PuzzleGamePage: rewards shown", output);
        }

        [Fact]
        public void UnknownPuzzleNameKeepsTheFactorysPuzzle()
        {
            Scenes.Load("preschoolPuzzles");
            // Next moves the category to dog before leaving, so the unknown name must keep dog
            // rather than the first puzzle.
            Run.Commands("click PlayButton", "click NextButton", "key escape");

            Run.Commands("module animals easy giraffe", "wait 0.1");

            Assert.Equal("dog", Game.AnswerLayoutTexture.mainTexture.name);
        }

        [Fact]
        public void WrongDifficultyNameThrows()
        {
            Scenes.Load("preschoolPuzzles");

            // Commands.Execute runs the single command inside the lambda given to Assert.Throws.
            Assert.Throws<ArgumentException>(() => Commands.Execute("module animals impossible cat"));
        }
    }
}

/*
 * Checks that each program's scene starts on its menu page.
 */
using Assets.CyneTec.Unity3D.Application;
using Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData("preschoolPuzzles")]
        [InlineData("Classes")]
        public void EachProgramStartsOnItsMenuPage(string program)
        {
            Scenes.Load(program);

            Assert.Equal("MenuPage", ApplicationBase.NavigationController.CurrentPage.name);
        }
    }
}

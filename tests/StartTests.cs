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

            Assert.NotNull(ApplicationBase.NavigationController);
            Assert.Equal("MenuPage", ApplicationBase.NavigationController.CurrentPage.name);
            Assert.StartsWith("page: MenuPage", Commands.Screen());
            Assert.True(Commands.Find("PlayButton").activeInHierarchy);
        }
    }
}

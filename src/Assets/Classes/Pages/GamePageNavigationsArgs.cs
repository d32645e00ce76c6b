/*
 * Carries the category name handed to the game page on navigation.
 */
namespace Assets.Classes.Pages
{
    public class GamePageNavigationsArgs
    {
        public string Category { get; private set; }
        public GamePageNavigationsArgs(string category)
        {
            Category = category;
        }
    }
}

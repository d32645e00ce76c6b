/*
 * Four difficulty levels, easy to hardest, stored in app options as 0 to 3.
 */
namespace preschoolPuzzles.Scripts {
    public enum DifficultyLevel {
        easy,
        normal,
        hard,
        hardest
    }
}

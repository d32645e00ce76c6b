/*
 * Eight puzzle categories; each name becomes a resource folder, such as Images/Puzzles/animals.
 */
namespace preschoolPuzzles.Scripts.Pages {
    public enum PuzzleCategory {
        animals,
        sports,
        occupations,
        numbers,
        letters,
        transport,
        food,
        figures
    }
}

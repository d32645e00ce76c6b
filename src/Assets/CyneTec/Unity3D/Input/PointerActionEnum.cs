/*
 * Pointer actions Down, Up and Move, which the puzzle page uses to filter pointers.
 */
namespace Assets.CyneTec.Unity3D.Input
{
    public enum PointerActionEnum
    {
        Down,
        Up,
        Move
    }
}

/*
 * Where a progress bar is placed: top or bottom of the screen.
 */
namespace Assets.CyneTec.Unity3D.ProgressTools
{
    public enum ProgressBarLayout
    {
        TopOfScreen,
        BottomOfScreen
    }
}

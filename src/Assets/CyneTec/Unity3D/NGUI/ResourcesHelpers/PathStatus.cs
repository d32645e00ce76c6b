/*
 * Results of checking a resource path: empty, correct, missing file, or outside Resources.
 */
namespace Assets.CyneTec.Unity3D.NGUI.ResourcesHelpers
{
    public enum PathStatus
    {
        EmptyPath,
        CorrectPath,
        FileDoesNotExist,
        OutsideOfResources
    }
}

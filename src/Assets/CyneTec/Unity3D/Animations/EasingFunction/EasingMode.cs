/*
 * Four easing modes: in, out, in then out, and out then in.
 */
namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut,
        EaseOutIn
    }
}

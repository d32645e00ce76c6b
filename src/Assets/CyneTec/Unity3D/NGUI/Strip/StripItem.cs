using Assets.CyneTec.Unity3D.Input;

namespace Assets.CyneTec.Unity3D.NGUI.Strip
{
    /// <summary>
    /// An item of a StripManager's strip.
    /// </summary>
    public class StripItem : PlayableMonoBehaviour
    {
    }
}

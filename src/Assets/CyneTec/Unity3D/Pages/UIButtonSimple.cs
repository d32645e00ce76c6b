using Assets.CyneTec.Unity3D.NGUI.Pages;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// A plain button: every click raises Click.
    /// </summary>
    public class UIButtonSimple : UIButtonSimpleBase
    {
    }
}

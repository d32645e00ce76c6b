/*
 * Two text popup layouts: full screen or centered.
 */
namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    public enum TextPopupType
    {
        FullScreenPopup,
        CenteredPopup,
    }
}

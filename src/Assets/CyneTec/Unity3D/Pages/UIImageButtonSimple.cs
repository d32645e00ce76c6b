using Assets.CyneTec.Unity3D.NGUI.Pages;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// Shows PressedSpriteName on TargetUiSprite while pressed and NormalSpriteName otherwise.
    /// </summary>
    public class UIImageButtonSimple : UIButtonSimpleBase
    {
        public UISprite TargetUiSprite;
        public string NormalSpriteName;
        public string PressedSpriteName;

        private void OnPress(bool isPressed)
        {
            TargetUiSprite.spriteName = isPressed ? PressedSpriteName : NormalSpriteName;
        }
    }
}

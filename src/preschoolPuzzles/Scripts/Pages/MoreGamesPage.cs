/*
 * On start, clones the more-games prefab supplied by the current entry point as a child of this
 * page and calls Init(true) on its UIMoreGames component.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.NGUI.MoreGames;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using NGUI.Scripts.Internal;

namespace preschoolPuzzles.Scripts.Pages
{
    public class MoreGamesPage : PageBase
    {
        protected override void Start()
        {
            base.Start();

            UIMoreGames moreGames =
                NGUITools.AddChild(gameObject, EntryPointBase.Current.MoreGamesPrefab).GetComponent<UIMoreGames>();
            moreGames.Init(true);
        }
    }
}

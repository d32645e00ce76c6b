/*
 * When the page starts, it adds the current application's more-games prefab as a child and
 * initializes its UIMoreGames component with true.
 */
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NGUI.MoreGames;
using Assets.CyneTec.Unity3D.Pages;

namespace Assets.Classes.Pages
{
    public class MoreGamesPage : PageBase
    {
        protected override void Start()
        {
            base.Start();
            var go = NGUITools.AddChild(gameObject, CyneTec.Unity3D.Application.ApplicationBase.Current.MoreGamesPrefab);
            var moreGames = go.GetComponent<UIMoreGames>();
            moreGames.Init(true);
        }
    }
}

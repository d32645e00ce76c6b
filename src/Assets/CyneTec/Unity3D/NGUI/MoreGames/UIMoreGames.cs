using Assets.CyneTec.Unity3D.NativePlugins;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.MoreGames
{
    /// <summary>
    /// The maker's other games as a column of labels; a click opens the game's store page.
    /// </summary>
    public class UIMoreGames : MonoBehaviour
    {
        /// <summary>
        /// Store id and title of each game (placeholders).
        /// </summary>
        public static readonly string[,] Games =
        {
            { "com.example.puzzles.animals", "Animal Puzzles" },
            { "com.example.puzzles.vehicles", "Vehicle Puzzles" },
            { "com.example.coloring", "Coloring Book" }
        };

        public int ItemWidth = 600;
        public int ItemHeight = 100;

        /// <summary>
        /// Builds the entries; with hideInstalled, games already on the device are left out.
        /// </summary>
        public void Init(bool hideInstalled)
        {
            var plugin = new NativePluginFactory().GetNativePlugin();
            int depth = NGUITools.CalculateNextDepth(NGUITools.GetRoot(gameObject));
            int row = 0;
            for (int i = 0; i < Games.GetLength(0); i++)
            {
                string id = Games[i, 0];
                if (hideInstalled && plugin.IsAppInstalled(id))
                {
                    continue;
                }
                var item = new GameObject(id);
                item.transform.parent = transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(0, -ItemHeight * row++);
                var label = item.AddComponent<UILabel>();
                label.text = Games[i, 1];
                label.width = ItemWidth;
                label.height = ItemHeight;
                label.depth = depth;
                item.AddComponent<BoxCollider>().size = new Vector3(ItemWidth, ItemHeight);
                UIEventListener.Get(item).onClick += go => plugin.ShowOtherApp(id);
            }
        }
    }
}

/*
 * Builds the category list page. In Start it loads puzzle data and adds one tile per category
 * model under ListCategories. Each tile gets its title and picture textures from Resources, and a
 * click that opens GamePage with the category's internal name, or FullVersionPage when the
 * category is not enabled. Unused assets are released after each navigation finishes.
 */
using Assets.Classes.Models;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.Classes.Pages
{
    public class CategoriesPage : PageBase
    {
        #region variables
        
        public GameObject CategoryPrefab;
        public Assets.CyneTec.Unity3D.Layout.UIList ListCategories;
        public PageBase GamePage;
        public PageBase FullVersionPage;
        
        public string TitlesFolder = "Images/Categories/";

        #endregion

        #region override

        protected override void Start()
        {
            base.Start();
            
            PuzzleTaskFactory.ReadJson();

            var categories = CategoryModel.GetCategories();
            
            foreach (var categoryModel in categories)
            {
                // The internal name is both the resource file name and the game page argument;
                // each click lambda captures its own copy along with isLock.
                var immutableName = categoryModel.InternalName;
                var obj = NGUITools.AddChild(ListCategories.gameObject, CategoryPrefab);
                var categoryObj = obj.GetComponent<Category>();

                // Resources.Load returns null when no texture exists at the path, so the tile then
                // shows no texture.
                var title = Resources.Load<Texture2D>(TitlesFolder + immutableName);
                var image = Resources.Load<Texture2D>("Images/Categories/" + immutableName + "_pic");

                var isLock = !categoryModel.IsEnable;

                categoryObj.Init(title, image, isLock);
                categoryObj.OnClick = () =>
                {
                    if (isLock)
                    {
                        ApplicationBase.NavigationController.NavitageTo(
                            FullVersionPage);
                        return;
                    }

                    ApplicationBase.NavigationController.NavitageTo(GamePage, new GamePageNavigationsArgs(immutableName));
                };
            }
        }
        
        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            ListCategories.RunOnlyOnce = true;
            Destroy(ListCategories.GetComponent<UIWidget>());
            Resources.UnloadUnusedAssets();
        }

        public override void OnNavigatedFromCompleted()
        {
            base.OnNavigatedFromCompleted();

            Resources.UnloadUnusedAssets();
        }

        #endregion
    }
}

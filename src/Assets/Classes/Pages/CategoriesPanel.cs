/*
 * Drives a pull-down category panel. Start builds one selectable tile per category, indexed by
 * internal name, sizes the ribbon, list and background to the current screen, and hooks drag and
 * press on the ribbon. Dragging moves the panel down from its closed height,
 * NormalPanelPosition.y, toward the open height _minY. Passing a threshold starts a 500 ms
 * Storyboard that finishes the move and sets IsOpened. While that animation runs, _ranAnimation
 * makes drags, releases and further animation requests do nothing. Tile clicks report the category
 * name through OnChangeCategory, and SelectCategory highlights one tile.
 */
using System;
using System.Collections.Generic;
using Assets.Classes.Models;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.Classes.Pages
{
    public class CategoriesPanel : MonoBehaviour
    {
        public GameObject CategoryPrefab;
        public UISprite Ribbon;
        public UIPanel ScrollView;
        public UIList CategoriesList;
        public UITexture Backgroud;
        public float DefaultScreenHeight;
        public float HeightPart = 0.35f;
        public Vector2 RibbonPosition = new Vector2(0.33f, 0.05f);

        public Vector2 NormalPanelPosition;
        public Category SelectedCategory;

        /// <summary>
        /// Invoked with the internal name of a clicked, enabled tile; locked tiles navigate to
        /// FullVersionPage instead.
        /// </summary>
        public Action<string> OnChangeCategory = null;

        private float _minY;
        private Storyboard _animation = null;
        private bool _ranAnimation = false;
        public bool IsOpened;

        public PageBase FullVersionPage;
        public Action OnOpenAction = null;
        private Dictionary<string, Category> _categories = new Dictionary<string, Category>();
        
        private void Start()
        {
            _categories = new Dictionary<string, Category>();
            
            var categories = CategoryModel.GetCategories();

            foreach (var categoryModel in categories)
            {
                var obj = NGUITools.AddChild(CategoriesList.gameObject, CategoryPrefab);
                var category = obj.GetComponent<Category>();

                var isLock = !categoryModel.IsEnable;

                var immutableName = categoryModel.InternalName;
                category.Init(immutableName, isLock, false);
                // Dictionary.Add throws if two category models share an InternalName.
                _categories.Add(immutableName, category);
                
                category.OnClick += () =>
                {
                    if (isLock)
                    {
                        ApplicationBase.NavigationController.NavitageTo(
                            FullVersionPage);
                        return;
                    }
                    
                    if (OnChangeCategory != null)
                        OnChangeCategory(immutableName);
                };
            }
            
            // Scale relative to the design height, e.g. 1280 / 640 = 2, and the list gets 1.3
            // times that, 2.6. DefaultScreenHeight must be non-zero, since float division by zero
            // gives infinity.
            var scale = Screen.height / DefaultScreenHeight;
            
            Ribbon.transform.localScale = Vector2.one * scale;
            Ribbon.transform.localPosition = new Vector2(
                RibbonPosition.x * Screen.width, 
                RibbonPosition.y * Screen.height);
            
            CategoriesList.transform.localScale = Vector2.one * scale * 1.3f;
            
            NormalPanelPosition = new Vector2(0, Screen.height * 0.5f);
            
            // Stretches the background to the screen width: a 1024-wide texture on a 2048-pixel
            // screen is scaled by 2.
            Backgroud.transform.localScale = Vector2.one * Screen.width / Backgroud.width;

            transform.localPosition = NormalPanelPosition;
            
            // With Screen.height 800 and HeightPart 0.35, the closed y is 400 and the open y is
            // 400 - 280 = 120.
            _minY = NormalPanelPosition.y - Screen.height * HeightPart;
            
            var listener = UIEventListener.Get(Ribbon.gameObject);
            listener.onDrag += MoveCategoriesPanel;
            listener.onPress += PressCategoriesPanel;
            
            var listPosition = ScrollView.transform.localPosition;
            listPosition.y = Screen.height * 0.3f;
            ScrollView.transform.localPosition = listPosition;
        }

        /// <summary>
        /// Acts on release only, so the drag that follows a press is taken; the release snaps the
        /// panel to the state it is in: opened calls OpenAnimation, closed calls CloseAnimation.
        /// </summary>
        private void PressCategoriesPanel(GameObject go, bool state)
        {
            if (_ranAnimation || state)
                return;
            
            if (IsOpened)
                OpenAnimation();
            else
                CloseAnimation();
        }

        private void MoveCategoriesPanel(GameObject go, Vector2 delta)
        {
            if (_ranAnimation)
                return;
            
            var newPosition = transform.localPosition;
            newPosition += delta.y * Vector3.up;
            
            // A step that would go above the closed position or below the open one is dropped
            // whole, not clamped.
            if (NormalPanelPosition.y < newPosition.y)
                return;
            if (newPosition.y < _minY)
                return;
            
            var fullLength = NormalPanelPosition.y - _minY;
            var currentLength = NormalPanelPosition.y - newPosition.y;
            
            // In the 800-pixel example fullLength is 280: a closed panel opens once dragged more
            // than 92.4 down (y below 307.6), and an open panel closes once pulled back above y
            // 212.4, under 187.6 of travel.
            if (!IsOpened && currentLength > fullLength * 0.33)
            {
                OpenAnimation();
                return;
            }
            
            if (IsOpened && currentLength < fullLength * 0.67)
            {
                CloseAnimation();
                return;
            }

            transform.localPosition = newPosition;
        }

        private void PanelAnimation(float targetY, Action callback)
        {
            if (_ranAnimation)
                return;
            
            // Only one Storyboard component is kept; the previous one is stopped and removed
            // before a new one is added.
            if (_animation != null)
            {
                _animation.Stop();
                Destroy(_animation);   
            }
            
            _animation = gameObject.AddComponent<Storyboard>();
            
            var moveAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(500),
                From = transform.localPosition.y,
                To = targetY
            };
            
            // Each tick rewrites only y, keeping the panel's x and z.
            moveAnimation.Tick += y =>
            {
                var position = transform.localPosition;
                position.y = (float)y;
                transform.localPosition = position;
            };
            
            _animation.Children.Add(moveAnimation);
            
            // The busy flag is cleared before the callback runs, so the callback may start another
            // animation.
            _animation.Completed += (sender, args) =>
            {
                _ranAnimation = false;
                if(callback != null)
                    callback();
            };
            
            _animation.Begin();
            
            // Set after Begin, so drags, releases and new requests are ignored until Completed
            // fires.
            _ranAnimation = true;
        }

        public void CloseAnimation()
        {
            PanelAnimation(NormalPanelPosition.y, () => { IsOpened = false; });
        }   

        private void OpenAnimation()
        {
            PanelAnimation(_minY, () =>
            {
                IsOpened = true;
                if(OnOpenAction != null)
                    OnOpenAction();
            });
        }

        /// <summary>
        /// The current tile loses its highlight first, so an unknown name leaves no tile
        /// highlighted while SelectedCategory still refers to the old one.
        /// </summary>
        public void SelectCategory(string categoryName, bool firstRan)
        {
            if(SelectedCategory != null)
                SelectedCategory.ChangeSelection(false);
            
            if (!_categories.ContainsKey(categoryName))
                return;

            var category = _categories[categoryName];
            
            category.ChangeSelection(true);
                    
            SelectedCategory = category;                        
                
            var listPosition = ScrollView.transform.localPosition;
                
            // On the first selection the list is placed half a scaled tile right of the screen's
            // left edge: width 1280, tile 200 and scale 2.6 give -640 + 260 = -380. Otherwise the
            // list keeps its x.
            if (firstRan)
                listPosition.x = -Screen.width * 0.5f + category.Background.width * CategoriesList.transform.localScale.x * 0.5f;
                
                
            ScrollView.transform.localPosition = listPosition;
                        
            CategoriesList.RunOnlyOnce = true;
        }
    }
}

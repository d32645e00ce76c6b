/*
 * Builds the category strip once from CategoryModel.GetCategories() and runs a panel that slides
 * vertically between a closed position, NormalPanelPosition.y, and an open one, _minY. Dragging
 * the ribbon moves the panel by hand or starts a 500 ms Storyboard tween; releasing it starts a
 * tween. _ranAnimation blocks new input until the tween completes, and the completion callbacks
 * set IsOpened and toggle strip manipulation. A tap on an unlocked tile reports its internal name
 * through OnChangeCategory, while a locked tile navigates to FullVersionPage. SelectCategory
 * highlights one tile by name; on first run it also aligns the strip and its springs to the left
 * edge.
 */
using System;

using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Strip;

using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;

using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages.Game
{
    public class CategoriesPanel : MonoBehaviour
    {
        public GameObject CategoryPrefab;
        public UISprite Ribbon;
        public StripManager CategoriesList;
        public UITexture Background;
        /// <summary>
        /// Must be non-zero, because InitPanel divides Screen.height by it to get the scale for the
        /// ribbon and the strip.
        /// </summary>
        public float DefaultScreenHeight;

        public Vector2 NormalPanelPosition;
        /// <summary>
        /// Fraction of the screen height the panel travels when it opens. For example, a screen
        /// height of 1000 gives a closed y of 500 and an open y of 500 - 350 = 150.
        /// </summary>
        public float HeightPart = 0.35f;

        /// <summary>
        /// Given as fractions of screen width and height; InitPanel multiplies them out into
        /// pixels.
        /// </summary>
        public Vector2 RibbonPosition = new Vector2(0.33f, 0.05f);

        public Category SelectedCategory;
        /// <summary>
        /// While false, ribbon presses and drags are ignored. OnDisable sets it back to true.
        /// </summary>
        public bool Enable = true;

        public Action<string> OnChangeCategory;

        public bool IsOpened;

        /// <summary>
        /// Y position of the open panel, set in InitPanel as NormalPanelPosition.y - Screen.height
        /// * HeightPart.
        /// </summary>
        private float _minY;

        private Storyboard _animation;
        /// <summary>
        /// True while a tween runs. PanelAnimation refuses to start another one, and the press and
        /// drag handlers return early.
        /// </summary>
        private bool _ranAnimation;

        /// <summary>
        ///     [Category Name/ Category]
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Category> _categories =
            new System.Collections.Generic.Dictionary<string, Category>();

        public PageBase FullVersionPage;
        public Action OnOpenAction;

        /// <summary>
        /// Makes sure the strip is built only once per component, even though OnDisable resets the
        /// other state.
        /// </summary>
        private bool _isInited;

        /// <summary>
        /// Puts the panel back into the closed state: any Storyboard is destroyed, the flags are
        /// cleared, and the panel jumps to NormalPanelPosition.
        /// </summary>
        private void OnDisable()
        {
            Enable = true;
            IsOpened = _ranAnimation = false;
            if (_animation != null)
            {
                Destroy(_animation);
            }
            transform.localPosition = NormalPanelPosition;
        }

        private UIEventListener _ribbonEventListener;

        public void InitPanel()
        {
            if (_isInited)
            {
                return;
            }
            _isInited = true;

            _categories = new System.Collections.Generic.Dictionary<string, Category>();

            System.Collections.Generic.List<CategoryModel> allCategories = CategoryModel.GetCategories();

            foreach (CategoryModel categoryModel in allCategories)
            {
                //Создаем объект класса Category
                GameObject categoryContainer = CategoriesList.Strip.AddChild(CategoryPrefab);
                // Each prefab instance is parented into the strip and registered with the
                // StripManager before it is filled.
                var category = categoryContainer.GetComponent<Category>();
                CategoriesList.AddNewItem(category);

                // These locals are declared inside the loop, so each tile's click lambda captures
                // its own lock state and name.
                var isLock = !categoryModel.IsEnable;

                string immutableName = categoryModel.InternalName;

                category.Init(immutableName, isLock, false);
                // Dictionary.Add throws an ArgumentException if two categories share an
                // InternalName.
                _categories.Add(immutableName, category);

                category.OnClick += () =>
                                       {
                                           if (isLock)
                                           {
                                               EntryPointBase.NavigationController.NavitageTo(FullVersionPage);
                                           }
                                           else if (OnChangeCategory != null)
                                           {
                                               OnChangeCategory(immutableName);
                                           }
                                       };
            }
            CategoriesList.ScaleCoeffForDrag = 1f;
            // Called once, after all tiles have been added.
            CategoriesList.Redraw();

            // For example, a Screen.height of 1536 and a DefaultScreenHeight of 768 give 2. The
            // ribbon is then doubled, and the strip is scaled by 2 * 1.3 = 2.6.
            var graphicCoefficient = Screen.height / DefaultScreenHeight;

            Ribbon.transform.localScale = new Vector3(graphicCoefficient, graphicCoefficient, 1);

            Ribbon.transform.localPosition = new Vector2(RibbonPosition.x * Screen.width, RibbonPosition.y * Screen.height);

            CategoriesList.Strip.transform.localScale = Vector2.one * graphicCoefficient* 1.3f;

            // Overwrites the inspector value. The closed panel sits half a screen height above its
            // parent's origin.
            NormalPanelPosition = new Vector2(0, Screen.height * 0.5f);

            // Scales uniformly so that the background's width matches the screen width.
            Background.transform.localScale = Vector2.one * Screen.width / Background.width;

            transform.localPosition = NormalPanelPosition;

            #region Initializing animation

            _minY = NormalPanelPosition.y - Screen.height * HeightPart;

            _ribbonEventListener = UIEventListener.Get(Ribbon.gameObject);
            // A drag moves the panel by hand; a release, reported by onPress with false, toggles
            // it.
            _ribbonEventListener.onDrag += MoveCategoriesPanel;
            _ribbonEventListener.onPress += PressCategoriesPanel;
            #endregion

            //Смещение
            float shift = (NormalPanelPosition.y - _minY) * 0.5f;
            // The strip is placed at 1.1 times half the panel's travel. With a screen height of
            // 1000 and a HeightPart of 0.35, the travel is 350 and the shift is 175, so y becomes
            // 192.5.
            Vector3 position = CategoriesList.transform.localPosition;
            position.y = shift * 1.1f;
            CategoriesList.transform.localPosition = position;
        }

        private void PressCategoriesPanel(GameObject go, bool isPressed)
        {
            // Acts only on release, and not while a tween runs or while Enable is false. A plain
            // tap therefore opens a closed panel or closes an open one.
            if (_ranAnimation || isPressed || !Enable)
            {
                return;
            }

            if (!IsOpened)
            {
                OpenAnimation();
            }
            else
            {
                CloseAnimation();
            }
        }

        private void MoveCategoriesPanel(GameObject go, Vector2 delta)
        {
            if (_ranAnimation || !Enable)
            {
                return;
            }

            Vector3 newPosition = transform.localPosition;
            // A positive delta.y moves the panel up.
            newPosition += delta.y * Vector3.up;
            // A step that would go above the closed position, or below _minY, is dropped rather
            // than clamped, so the panel stays where it was.
            if (NormalPanelPosition.y < newPosition.y)
            {
                return;
            }
            if (newPosition.y < _minY)
            {
                return;
            }
            //Панель между state=0 и state=1
            float hRange = NormalPanelPosition.y - _minY;
            // hDelta is how far below the closed position the panel is. With a travel of 350, a
            // closed panel starts opening once it is dragged more than 115.5 down. An open panel
            // starts closing once it is dragged up until hDelta falls below 234.5.
            float hDelta = NormalPanelPosition.y - newPosition.y;

            if (!IsOpened && hDelta > hRange * 0.33)
            {
                OpenAnimation();
                return;
            }
            if (IsOpened && hDelta < hRange * 0.67)
            {
                CloseAnimation();
                return;
            }
            // Reached only while the panel is between the two thresholds, so it follows the
            // finger.
            transform.localPosition = newPosition;
        }

        #region Animation

        private void PanelAnimation(float targetY, Action callback)
        {
            // A request made while a tween is running is dropped, callback included.
            if (_ranAnimation)
            {
                return;
            }
            _ranAnimation = true;
            if (_animation != null)
            {
                _animation.Stop();
                Destroy(_animation);
            }
            // A new Storyboard component is added for each tween. It runs from the current y to
            // targetY over 500 ms.
            _animation = gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
                            {
                                Duration = TimeSpan.FromMilliseconds(500),
                                From = transform.localPosition.y,
                                To = targetY
                            };
            // Each tick writes only y, keeping x and z as they are.
            animation.Tick += y =>
                              {
                                  Vector3 position = transform.localPosition;
                                  position.y = (float)y;
                                  transform.localPosition = position;
                              };
            _animation.Children.Add(animation);
            _animation.Completed += (sender, args) =>
                                   {
                                       // The flag is cleared before the callback, so the callback
                                       // is free to start another tween.
                                       _ranAnimation = false;
                                       if (callback != null)
                                       {
                                           callback();
                                       }
                                   };
            _animation.Begin();
        }

        public void CloseAnimation()
        {
            // Strip manipulation is turned off at once, while OpenAnimation turns it back on only
            // after its tween completes.
            CategoriesList.IsManipulationsEnabled = false;

            PanelAnimation(
                NormalPanelPosition.y,
                () =>
                {
                    IsOpened = false;
                });
        }

        private void OpenAnimation()
        {
            PanelAnimation(
                _minY,
                () =>
                {
                    IsOpened = true;
                    CategoriesList.IsManipulationsEnabled = true;

                    if (OnOpenAction != null)
                    {
                        OnOpenAction();
                    }
                });
        }

        #endregion

        /// <summary>
        /// The previous tile is un-highlighted first. For an unknown name the method returns after
        /// that, with no tile highlighted while SelectedCategory still refers to the old one.
        /// </summary>
        public void SelectCategory(string categoryName, bool firstRan)
        {
            if (SelectedCategory != null)
            {
                SelectedCategory.ChangeSelection(false);
            }
            if (!_categories.ContainsKey(categoryName))
            {
                return;
            }
            Category newSelectedCategory = _categories[categoryName];
            newSelectedCategory.ChangeSelection(true);
            SelectedCategory = newSelectedCategory;

            var position = CategoriesList.Strip.transform.localPosition;

            if (firstRan)
            {
                // Puts the selected tile's left edge at the screen's left edge. With a screen
                // width of 1024, a background width of 200 and a scale of 1: x = -512 + 100 =
                // -412, so the springs go to -412 and 412.
                position.x = -Screen.width * 0.5f + newSelectedCategory.Background.width * CategoriesList.transform.localScale.x * 0.5f;
                CategoriesList.LeftSpring.transform.localPosition = new Vector3(position.x, 0);
                CategoriesList.RightSpring.transform.localPosition = new Vector3(-position.x, 0);
            }

            // Without firstRan, the position read above is written back unchanged.
            CategoriesList.Strip.transform.localPosition = position;
        }
    }
}

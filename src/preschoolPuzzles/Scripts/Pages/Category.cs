/*
 * Shows one tile in a scrollable category strip: a lock overlay, an image, and a background sprite
 * that marks selection. Taps on its collider go to the OnClick delegate. One Init overload fills
 * the tile from a title texture plus an image loaded through path templates; the other sets sprite
 * names directly. ChangeSelection later swaps only the background.
 */
using System;

using Assets.CyneTec.Unity3D.NGUI.ResourcesHelpers;
using Assets.CyneTec.Unity3D.NGUI.Strip;

using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;

using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages
{
    public class Category : StripItem
    {
        public GameObject Lock;
        public UITexture Title;
        public ResourcesLoaderDeprecated ImageLoader;
        public string ImageFileNameTemplate = "Images/Categories/{0}_pic";
        public string FullPathTemplate = "Assets/Resources/Images/Categories/{0}_pic.png";
        public UISprite View;
        public UISprite Background;

        public Action OnClick;

        // Use this for initialization
        private void Start()
        {
            // The subscription is made in Start, so taps that arrive before Start runs are not
            // forwarded. The null check lets a tile exist with no handler assigned.
            UIEventListener.Get(BoxCollider.gameObject).onClick += delegate
                                                                      {
                                                                          if (OnClick != null)
                                                                          {
                                                                              OnClick();
                                                                          }
                                                                      };
        }

        public void Init(Texture2D title, string categoryName, bool isLock)
        {
            Lock.SetActive(isLock);
            Title.mainTexture = title;
            // With the default template and a categoryName of "animals", the load path becomes
            // "Images/Categories/animals_pic" and the full path
            // "Assets/Resources/Images/Categories/animals_pic.png".
            ImageLoader.PathForLoading = string.Format(ImageFileNameTemplate, categoryName);
            ImageLoader.FullPath = string.Format(FullPathTemplate, categoryName);
            ImageLoader.Load();
        }

        /// <summary>
        /// CategoriesPanel calls this overload with the category's internal name as the sprite name
        /// and false for selection.
        /// </summary>
        public void Init(string imageName, bool isLock, bool isSelected)
        {
            Lock.SetActive(isLock);
            View.spriteName = imageName;
            if (isSelected)
            {
                Background.spriteName = "selected_background";
            }
            else
            {
                Background.spriteName = "normal_background";
            }
        }

        /// <summary>
        /// Uses the same two sprite names as Init and leaves the lock and image as they are.
        /// </summary>
        public void ChangeSelection(bool isSelected)
        {
            Background.spriteName = isSelected
                                        ? "selected_background"
                                        : "normal_background";
        }
    }
}

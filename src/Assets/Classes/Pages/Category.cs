/*
 * Represents one category tile. A click on its collider is forwarded to OnClick. An Init overload
 * sets either title and picture textures or a sprite name, together with the lock overlay and the
 * background sprite that marks selection.
 */
using System;
using UnityEngine;

namespace Assets.Classes.Pages
{
    public class Category : MonoBehaviour
    {
        public GameObject Lock;
        public UITexture Title;
        public UITexture Image;
        public UISprite View;
        public UISprite Background;
        public BoxCollider BoxCollider;

        public Action OnClick;

        private void Start()
        {
            // OnClick is read when the click happens, so it may be set or replaced after Start.
            UIEventListener.Get(BoxCollider.gameObject).onClick += go =>
            {
                if (OnClick != null)
                    OnClick();
            };
            
        }

        public void Init(Texture2D title, Texture2D image, bool isLock)
        {
            Lock.SetActive(isLock);
            Title.mainTexture = title;
            Image.mainTexture = image;
        }

        /// <summary>
        /// isSelected picks the background sprite the same way ChangeSelection does.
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

        public void ChangeSelection(bool isSelected)
        {
            if (isSelected)
            {
                Background.spriteName = "selected_background";
            }
            else
            {
                Background.spriteName = "normal_background";
            }
        }
    }
}

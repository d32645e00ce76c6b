using UnityEngine;

namespace Assets.CyneTec.Unity3D.Input
{
    /// <summary>
    /// Size ("scale") and position helpers for NGUI textures; sizes are in pixels.
    /// </summary>
    public static class UITextureExtensions
    {
        /// <summary>
        /// Loads the Texture2D at the Resources path and sizes the widget to it.
        /// </summary>
        public static void LoadTexture(this UITexture texture, string resourcesPath)
        {
            texture.mainTexture = Resources.Load<Texture2D>(resourcesPath);
            texture.SetScale(texture.mainTexture.GetScale());
        }

        public static void SetScale(this UITexture texture, Vector2 scale)
        {
            texture.width = (int) scale.x;
            texture.height = (int) scale.y;
        }

        public static Vector2 GetScale(this UITexture texture)
        {
            return new Vector2(texture.width, texture.height);
        }

        public static Vector2 GetScale(this Texture texture)
        {
            return new Vector2(texture.width, texture.height);
        }

        public static void SetPosition(this UITexture texture, Vector2 position)
        {
            texture.transform.localPosition = position;
        }

        public static Vector3 GetPosition(this UITexture texture)
        {
            return texture.transform.localPosition;
        }
    }
}

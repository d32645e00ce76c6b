using UnityEngine;

namespace Assets.CyneTec.Unity3D.Layout
{
    /// <summary>
    /// Scale coefficients that bring a source size to a target size (both in pixels).
    /// </summary>
    public static class Stretch
    {
        public static Vector2 ScreenSize
        {
            get { return new Vector2(Screen.width, Screen.height); }
        }

        /// <summary>
        /// The smaller ratio: the whole source fits inside the size, e.g. 1000x500 in 2000x2000 gives 2.
        /// </summary>
        public static float FindScaleCoefficientUniform(Vector2 size, Vector2 sourceSize)
        {
            return Mathf.Min(size.x / sourceSize.x, size.y / sourceSize.y);
        }

        /// <summary>
        /// The larger ratio: the source covers the whole size, e.g. 1000x500 in 2000x2000 gives 4.
        /// </summary>
        public static float FindScaleCoefficientUniformToFill(Vector2 size, Vector2 sourceSize)
        {
            return Mathf.Max(size.x / sourceSize.x, size.y / sourceSize.y);
        }

        /// <summary>
        /// The scale at which a layout of this size fits the screen.
        /// </summary>
        public static float FindLayoutScaleCoefficient(Vector2 layoutSize)
        {
            return FindScaleCoefficientUniform(ScreenSize, layoutSize);
        }
    }
}

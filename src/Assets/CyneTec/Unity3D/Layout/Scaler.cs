/*
 * Sets the object's uniform local scale so that content designed at SourceSize fits the Container
 * panel's view. Awake reads the graphic coefficient and scales once, also in edit mode. Scale can
 * be called again after the screen or the settings change.
 */
using UnityEngine;
using Assets.CyneTec.Unity3D.ResourcesHelpers;

namespace Assets.CyneTec.Unity3D.Layout
{
	[ExecuteInEditMode]
	public class Scaler : MonoBehaviour 
	{
        public UIPanel Container;
        public bool IsSmartScaler;

        [HideInInspector]
        public bool IsUniform;

        [HideInInspector]
        public Vector2 SourceSize;
        [HideInInspector]
        public Vector2 WorkareaSize;

        private float _graphicScaleCoefficient;

        void Awake()
        {
            _graphicScaleCoefficient = GraphicCoefficient.GetCoefficient();
            
            Scale();   
        }

        public Vector3 ScaledSize()
        {
            // Every branch below overwrites this starting value.
            float coefficient = 0;
            if (!IsSmartScaler)
            {
                coefficient = GetSimpleScaleCoefficient();
            }
            else
            {
                var templateSizes = SourceSize * _graphicScaleCoefficient;
                var workAreaSizes = WorkareaSize * _graphicScaleCoefficient;
                var currentSizes = new Vector2(Screen.width, Screen.height);
                // Uses the graphic coefficient directly when the screen is smaller than the scaled
                // template but at least the scaled work area. With a coefficient of 1, SourceSize
                // 1024×768 and WorkareaSize 800×600, a 960×640 screen gives 1. Any other screen
                // falls back to the simple coefficient.
                if (
                    currentSizes.x < templateSizes.x && currentSizes.y < templateSizes.y &&
                    currentSizes.x >= workAreaSizes.x && currentSizes.y >= workAreaSizes.y
                    )
                {
                    coefficient = _graphicScaleCoefficient;
                }
                else
                {
                    coefficient = GetSimpleScaleCoefficient();
                }
            }

            return Vector3.one*coefficient;
        }

        float GetSimpleScaleCoefficient()
        {
            // IsUniform picks which of the two Stretch helpers computes the coefficient from the
            // panel view size and SourceSize.
            if (IsUniform) return Stretch.FindScaleCoefficientUniform(Container.GetViewSize(), SourceSize);
            else return Stretch.FindScaleCoefficientUniformToFill(Container.GetViewSize(), SourceSize);
            
        }

	    public void Scale()
	    {
	        transform.localScale = ScaledSize();
	    }

	}
}

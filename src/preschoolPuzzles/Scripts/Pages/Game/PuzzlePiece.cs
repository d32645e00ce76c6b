/*
 * One draggable puzzle piece. It holds its snap destination and its layout origin, and loads its
 * texture either as a plain image or as a shape filled with a region of the answer image. It also
 * answers the geometry questions input handling needs: whether a pointer is over it, whether it is
 * close enough to snap, and where a clamped move ends. Positions are the top-left pivot in
 * screen-centered, y-up coordinates.
 */
using Assets.CyneTec.Unity3D.Input;
using Assets.CyneTec.Unity3D.NGUI.Layout;

using NGUI.Scripts.Internal;

using UnityEngine;

namespace preschoolPuzzles.Scripts.Pages.Game
{
    public class PuzzlePiece : MonoBehaviour
    {
        public bool IsSnapped;
        public NGUI.Scripts.UI.UITexture View;
        public Vector2 DestinationPoint;
        public Vector2 InitialPoint;
        public string ImageName;
        public string PieceFolder;
        public float ScaleCoefficient;
        public Vector3 HookDelta;

        public void LoadSinglecolorTexture()
        {
            string fileName = PieceFolder + ImageName;
            View.mainTexture = Assets.CyneTec.Unity3D.Application.EntryPointBase.ResourcesLoader.Load<Texture>(fileName);
            View.shader = Shader.Find("Unlit/Transparent Colored");
            View.pivot = UIWidget.Pivot.TopLeft;
            View.SetScale(View.mainTexture.GetScale() * ScaleCoefficient);
            View.name = ImageName;
        }

        public void LoadTruecolorTexture(Texture2D answer, Vector2 answerOffset, Shader shader)
        {
            string fileName = PieceFolder + ImageName;
            var piece = Assets.CyneTec.Unity3D.Application.EntryPointBase.ResourcesLoader.Load<Texture2D>(fileName);
            float xInAnswer = InitialPoint.x - answerOffset.x;
            // Converts to a y-from-bottom texture position. With an answer height of 600, a piece
            // height of 100, an InitialPoint.y of 50 and an offset y of 20, the result is 600 -
            // 100 - 50 + 20 = 470.
            float yInAnswer = answer.height - piece.height - InitialPoint.y + answerOffset.y;
            // The view is two pixels larger than the piece texture in each dimension.
            int viewWidth = piece.width + 2;
            int viewHeight = piece.height + 2;
            var material = new Material(shader);
            material.SetTexture("_ColoredTex", answer);
            // The scale and offset are fractions of the answer size. They map _ColoredTex onto the
            // piece's rectangle within the answer.
            material.SetTextureScale("_ColoredTex", new Vector2((float)piece.width / answer.width, (float)piece.height / answer.height));
            material.SetTextureOffset("_ColoredTex", new Vector2(xInAnswer / answer.width, yInAnswer / answer.height));
            View.material = material;
            View.mainTexture = piece;
            View.pivot = UIWidget.Pivot.TopLeft;
            View.SetScale(new Vector2(viewWidth, viewHeight) * ScaleCoefficient);
            View.name = ImageName;
        }

        public bool IsPointerNearly(Pointer pointer)
        {
            Vector3 position = View.transform.localPosition;
            float x1 = position.x;
            // With the pivot at the top-left, the rectangle spans from y down by the height.
            float y1 = position.y - View.height;
            float x2 = x1 + View.width;
            float y2 = position.y;


            // Subtracting half the screen size moves the pointer into the view's center-origin
            // coordinates.
            float x = pointer.Position.x - Screen.width * 0.5f;
            float y = pointer.Position.y - Screen.height * 0.5f;

            // The left and bottom edges are exclusive; the right and top edges are inclusive.
            return x1 < x && x <= x2 && y1 < y && y <= y2;
        }

        public bool IsNearlyDestinationPosition(float snapEpsilond)
        {
            var position = (Vector2)View.transform.localPosition;
            float distance = (DestinationPoint - position).magnitude;
            // The comparison is strict, so a piece exactly snapEpsilond away does not snap.
            return distance < snapEpsilond;
        }

        public void Snap()
        {
            View.transform.localPosition = DestinationPoint;
            IsSnapped = true;
            // Depth 9 is below the default PieceMinDepth of 10, so a snapped piece draws under the
            // loose ones.
            View.depth = 9;
        }

        public Vector3 GetDelta(Vector3 position)
        {
            // The piece's position minus the given point.
            return View.transform.localPosition - position;
        }

        public void MoveTo(Vector3 newPosition)
        {
            float x = newPosition.x;
            float y = newPosition.y;

            float halfCanvasWidth = Screen.width * 0.5f;
            float halfCanvasHeight = Screen.height * 0.5f;
            int imageWidth = View.width;
            int imageHeight = View.height;

            // Clamps the move so the whole image stays on screen. The right check runs after the
            // left one, so an image wider than the screen ends up aligned to the right edge. For
            // example, with a screen width of 1000 and an image width of 200, x = 450 becomes 300.
            if (x < -halfCanvasWidth)
            {
                x = -halfCanvasWidth;
            }
            if (x + imageWidth > halfCanvasWidth)
            {
                x = halfCanvasWidth - imageWidth;
            }
            if (y - imageHeight < -halfCanvasHeight)
            {
                y = -halfCanvasHeight + imageHeight;
            }
            if (y > halfCanvasHeight)
            {
                y = halfCanvasHeight;
            }

            View.transform.localPosition = new Vector3(x, y);
        }
    }
}

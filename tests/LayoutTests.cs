/*
 * Checks how UICornerLayout places, sizes and pads a widget, and how Scaler scales a panel,
 * against a faked Screen size. Corner builds an inactive object with a sprite, a collider and a
 * layout, so every setting is in place before the layout first runs. Laid then activates it and
 * steps one 0.02 s frame. Screen and the player loop are shared static state, so each test sets
 * its own screen size and puts 1024×768 back at the end for the next test.
 */
using Assets.CyneTec.Unity3D.Layout;
using Host;
using UnityEngine;
using ScaleMode = Assets.CyneTec.Unity3D.NGUI.Layout.ScaleMode;

namespace Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// Clearing the player loop first drops objects left from earlier tests, so only this
        /// layout runs in the next frame; the object stays inactive until Laid.
        /// </summary>
        private static UICornerLayout Corner(Position corner, ScaleMode mode, BoxColliderExtension collider = BoxColliderExtension.None)
        {
            PlayerLoop.Clear();
            var go = new GameObject("Corner");
            go.SetActive(false);
            go.AddComponent<UISprite>();
            go.AddComponent<BoxCollider>();
            var layout = go.AddComponent<UICornerLayout>();
            layout.PositionLayout = corner;
            layout.ScaleMode = mode;
            layout.ColliderExtensionMode = collider;
            return layout;
        }

        private static UICornerLayout Laid(UICornerLayout layout)
        {
            layout.gameObject.SetActive(true);
            PlayerLoop.Update(0.02f);
            return layout;
        }

        private static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        [Fact]
        public void GamePagesNextButtonSitsInTheRightBottomCornerOfItsPanelWithItsCollider()
        {
            SetScreen(1024, 768);
            Scenes.Load("preschoolPuzzles");
            Run.Commands("click PlayButton");

            var next = Commands.Find("NextButton");
            var sprite = next.GetComponent<UISprite>();
            // The expected point is a corner inset measured from the bottom-left of a 1024×768
            // screen, shifted by half the screen (512, 384) into centred local coordinates; the
            // comparer tolerates float error.
            Assert.Equal(new Vector3(1024 - 52.15f, 52.15f) - new Vector3(512, 384), next.transform.localPosition, new VectorComparer());
            Assert.Equal(72, sprite.width);
            Assert.Equal(new Vector3(72, 72), next.GetComponent<BoxCollider>().size);
        }

        [Theory]
        [InlineData(Position.LeftBottom, -291, -161)]
        [InlineData(Position.LeftTop, -291, 161)]
        [InlineData(Position.RightBottom, 291, -161)]
        [InlineData(Position.RightTop, 291, 161)]
        public void EachCornerOfTheScreen(Position corner, float x, float y)
        {
            // At 648×388 the half-sizes are 324 and 194, so ±291 and ±161 put the widget 33 units
            // in from both edges of each corner.
            SetScreen(648, 388);
            Assert.Equal(new Vector3(x, y), Laid(Corner(corner, ScaleMode.ScreenWidth)).transform.localPosition);
            SetScreen(1024, 768);
        }

        [Theory]
        [InlineData(ScaleMode.ScreenWidth, 1296, 388, 92)]
        [InlineData(ScaleMode.ScreenHeight, 1296, 388, 46)]
        [InlineData(ScaleMode.MinOfWidthAndHeight, 1296, 388, 46)]
        [InlineData(ScaleMode.MaxOfWidthAndHeight, 648, 776, 92)]
        [InlineData(ScaleMode.BasedOnOtherWidgetKeepingRatio, 1296, 388, 138)]
        public void EachScaleMode(ScaleMode mode, int screenWidth, int screenHeight, int size)
        {
            // The sprite is 46 at the reference 648×388 and scales linearly. A width of 1296
            // doubles width mode to 92. A height of 388 keeps height and min modes at 46. A height
            // of 776 doubles max mode to 92. A base widget 648 × 3 wide triples it to 138.
            SetScreen(screenWidth, screenHeight);
            var layout = Corner(Position.LeftBottom, mode);
            layout.BaseWidget = new GameObject("Base").AddComponent<UISprite>();
            layout.BaseWidget.width = 648 * 3;
            Assert.Equal(size, Laid(layout).GetComponent<UISprite>().width);
            SetScreen(1024, 768);
        }

        [Theory]
        [InlineData(BoxColliderExtension.None, 46, 0, 0)]
        [InlineData(BoxColliderExtension.Equally, 55.2f, 0, 0)]
        [InlineData(BoxColliderExtension.FillCorner, 56, 5, -5)]
        [InlineData(BoxColliderExtension.EquallyAndFillCorner, 66, 0, 0)]
        public void EachColliderMode(BoxColliderExtension mode, float size, float centerX, float centerY)
        {
            // At the 46-unit size, Equally gives 46 × 1.2 = 55.2. FillCorner adds 10 and moves the
            // centre 5 right and 5 down, toward the right-bottom corner the widget sits in.
            SetScreen(648, 388);
            var collider = Laid(Corner(Position.RightBottom, ScaleMode.MinOfWidthAndHeight, mode)).GetComponent<BoxCollider>();

            Assert.Equal(size, collider.size.x, 3);
            Assert.Equal(new Vector3(centerX, centerY), collider.center);
            SetScreen(1024, 768);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ParentWidgetComesBeforeThePanelAndLayoutFollowsTheScreenUnlessRunOnce(bool runOnlyOnce)
        {
            SetScreen(648, 388);
            var layout = Corner(Position.RightTop, ScaleMode.MinOfWidthAndHeight);
            layout.ParentPanel = new GameObject("Panel").AddComponent<UIPanel>();
            layout.ParentPanel.clipSize = new Vector2(200, 100);
            layout.ParentWidget = new GameObject("Parent").AddComponent<UISprite>();
            layout.ParentWidget.width = 400;
            layout.ParentWidget.height = 300;
            layout.RunOnlyOnce = runOnlyOnce;
            Laid(layout);
            // With a parent widget, the inset is measured inside its 400×300 box, giving 200 − 33
            // and 150 − 33, and the panel's clip size is not used.
            Assert.Equal(new Vector3(200 - 33, 150 - 33), layout.transform.localPosition);

            // Dropping the parent widget and doubling the screen makes the next frame lay out in
            // the 200×100 panel clip with a doubled inset of 66, unless RunOnlyOnce kept the first
            // result.
            layout.ParentWidget = null;
            SetScreen(1296, 776);
            PlayerLoop.Update(0.02f);
            Assert.Equal(runOnlyOnce ? new Vector3(200 - 33, 150 - 33) : new Vector3(100 - 66, 50 - 66), layout.transform.localPosition);
            SetScreen(1024, 768);
        }

        [Fact]
        public void LevelPopupIsScaledOnTheMenusPanel()
        {
            // 2048×1536 is twice 1024×768 in both directions, so the popup layout is expected at
            // scale 2.
            SetScreen(2048, 1536);
            Scenes.Load("preschoolPuzzles");

            Run.Commands("click LevelButton");

            Assert.Equal(2, Commands.Find("Layout").transform.localScale.x);
            SetScreen(1024, 768);
        }

        [Theory]
        [InlineData(false, false, 1000f / 1024)]
        [InlineData(false, true, 700f / 768)]
        [InlineData(true, false, 1)]
        public void SmartScalerUsesTheGraphicCoefficientInsideTheWorkArea(bool smart, bool uniform, float scale)
        {
            // The loop is cleared and the Scaler is set up while inactive, so every setting is in
            // place when activation runs it; the scale is checked right after activation with no
            // frame stepped.
            PlayerLoop.Clear();
            SetScreen(1000, 700);
            var go = new GameObject("Scaled");
            go.SetActive(false);
            var scaler = go.AddComponent<Scaler>();
            scaler.Container = go.AddComponent<UIPanel>();
            scaler.IsSmartScaler = smart;
            scaler.IsUniform = uniform;
            scaler.SourceSize = new Vector2(1024, 768);
            scaler.WorkareaSize = new Vector2(960, 640);
            go.SetActive(true);

            // Plain scaling follows the width, 1000/1024. Uniform scaling takes the smaller ratio,
            // 700/768 rather than 1000/1024. With the smart scaler the expected scale is 1 on this
            // screen, which is larger than the 960×640 work area both ways.
            Assert.Equal(scale, go.transform.localScale.x, 4);
            SetScreen(1024, 768);
        }

        private class VectorComparer : System.Collections.Generic.IEqualityComparer<Vector3>
        {
            /// <summary>
            /// Only x and y are compared, and they match when the squared distance is under 0.01,
            /// that is within 0.1 units.
            /// </summary>
            public bool Equals(Vector3 a, Vector3 b) { return (a - b).x * (a - b).x + (a - b).y * (a - b).y < 0.01f; }
            /// <summary>
            /// A constant hash leaves every comparison to Equals.
            /// </summary>
            public int GetHashCode(Vector3 v) { return 0; }
        }
    }
}

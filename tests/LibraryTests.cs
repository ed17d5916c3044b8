/*
 * Checks the game's helper classes one at a time: reward and old-score data, transform helpers and
 * wide-screen fitting, UI coroutines, a vertex gradient, the slider star, sprite-packing info and
 * star colours. Coroutine tests run on an empty Runner component and advance time with Frames,
 * which steps the player loop in tenths of a second. Tests that change shared state, the data
 * folder or private statics, put it back in finally blocks so later tests start from the same
 * values.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.SoltaRix.game;
using com.SoltaRix.gang;
using SimpleSpritePacker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LibraryTests : SceneTest
    {
        /// <summary>
        /// An empty behaviour, there only to host coroutines.
        /// </summary>
        private class Runner : MonoBehaviour
        {
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.Frame(0.1f);
            }
        }

        [Fact]
        public void DataReadsRewardsAndTheOldHighestScoreFile()
        {
            string dataPath = Application.dataPath;
            // The Resources files are copied to a temp folder and dataPath pointed there, so
            // saving the old score writes into the copy; finally restores the path and deletes the
            // copy.
            string copy = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(copy, "Resources"));
            foreach (string file in Directory.GetFiles(Path.Combine(dataPath, "Resources")))
            {
                File.Copy(file, Path.Combine(copy, "Resources", Path.GetFileName(file)));
            }
            Application.dataPath = copy;
            try
            {
                DataManager data = DataManager.Instance;
                Assert.Equal(2000, data.GetRewardScore(0));
                Assert.Equal(1020, data.GetRewardScore(7));
                // Index 10 is past the reward table and is expected to give 0.
                Assert.Equal(0, data.GetRewardScore(10));

                // The fresh copy has no old score file yet, so reading it gives 0.
                Assert.Equal(0, data.ReadHighestScore_Old());
                data.HistoryHighestScore = 4321;
                data.SaveHighestScore_Old();
                Assert.Equal(4321, data.ReadHighestScore_Old());
            }
            finally
            {
                Application.dataPath = dataPath;
                Directory.Delete(copy, true);
            }
        }

        [Fact]
        public void TransformExtensionSetsTransformsAndFitsWideScreens()
        {
            Transform parent = new GameObject("parent").transform;
            parent.position = new Vector3(1, 1, 0);
            Transform t = new GameObject("child").transform;
            t.SetLocalTrans(parent, new Vector3(2, 0, 0), Quaternion.identity, new Vector3(3, 3, 3));
            Assert.Same(parent, t.parent);
            // Parent at x 1 plus local x 2 gives world x 3.
            Assert.Equal(3, t.position.x);
            Assert.Equal(3, t.localScale.x);
            t.SetTrans(new Vector3(5, 6, 0), Quaternion.identity, Vector3.one);
            // World x 5 under a parent at x 1 leaves local x 4.
            Assert.Equal(4, t.localPosition.x);
            Assert.Equal(6, t.position.y);
            // With no arguments the local position goes back to zero, so world y is the parent's
            // 1.
            t.SetLocalTrans();
            Assert.Equal(0, t.localPosition.x);
            Assert.Equal(1, t.position.y);

            FieldInfo ratio = typeof(TransformExtension).GetField("screenRatio", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo offset = typeof(TransformExtension).GetField("offset", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // A 2436 by 1125 screen, about 2.17 wide to 1 high, is expected to shift the
                // transform by the 132 held in offset; FitScreen(false) puts it back at 0.
                Screen.width = 2436;
                Screen.height = 1125;
                t.FitScreen();
                Assert.Equal(132, t.localPosition.x);
                t.FitScreen(false);
                Assert.Equal(0, t.localPosition.x);

                // The private screenRatio and offset statics are set back to 0 and 132 so values
                // left by the wide-screen calls do not carry into the 1920 by 1080 case, which is
                // expected to stay at 0.
                ratio.SetValue(null, 0f);
                offset.SetValue(null, 132f);
                Screen.width = 1920;
                Screen.height = 1080;
                t.FitScreen();
                Assert.Equal(0, t.localPosition.x);
            }
            finally
            {
                ratio.SetValue(null, 0f);
                offset.SetValue(null, 132f);
            }
        }

        [Fact]
        public void UIExtensionFadesAndSlidesThenCallsBack()
        {
            var go = new GameObject("ui", typeof(CanvasGroup), typeof(Slider));
            Runner runner = go.AddComponent<Runner>();
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            Slider slider = go.GetComponent<Slider>();
            bool done = false;
            runner.StartCoroutine(group.FadeToAlpha(0, 1));
            runner.StartCoroutine(slider.SmoothValue(0.8f, 0.5f, () => done = true));

            Frames(3);
            // Three 0.1 s steps into a one-second fade from 1 to 0 leave about 0.7.
            Assert.InRange(group.alpha, 0.65f, 0.75f);
            Assert.False(done);
            // By 0.6 s the half-second slide has reached 0.8 and run its callback.
            Frames(3);
            Assert.Equal(0.8f, slider.value);
            Assert.True(done);
            // After 1.1 s in all the fade has finished.
            Frames(5);
            Assert.Equal(0, group.alpha);
        }

        [Fact]
        public void GradientColoursAMeshFromBottomToTop()
        {
            var go = new GameObject("label");
            global::Gradient gradient = go.AddComponent<global::Gradient>();
            var vertices = new List<UIVertex>();
            foreach (float y in new[] { 0f, 100f, 25f })
            {
                vertices.Add(new UIVertex { position = new Vector3(0, y, 0) });
            }
            var mesh = new VertexHelper();
            mesh.AddUIVertexTriangleStream(vertices);

            // Heights 0, 100 and 25 take black, white and a quarter grey: 255 × 0.25 = 63.75,
            // stored as 63.
            gradient.ModifyMesh(mesh);
            mesh.GetUIVertexStream(vertices);
            Assert.Equal(new Color32(0, 0, 0, 255), vertices[0].color);
            Assert.Equal(new Color32(255, 255, 255, 255), vertices[1].color);
            Assert.Equal(new Color32(63, 63, 63, 255), vertices[2].color);

            var untouched = new VertexHelper();
            untouched.AddUIVertexTriangleStream(new List<UIVertex> { new UIVertex { position = Vector3.one } });
            // With the object inactive the mesh is expected to keep its default clear colour.
            go.SetActive(false);
            gradient.ModifyMesh(untouched);
            untouched.GetUIVertexStream(vertices);
            Assert.Equal(new Color32(0, 0, 0, 0), vertices[0].color);
        }

        [Fact]
        public void SliderStarLightsAtItsRatio()
        {
            var go = new GameObject("star", typeof(Toggle));
            SliderStar star = go.AddComponent<SliderStar>();
            star.xAxisRatio = 0.5f;
            // One frame lets the star's start-up run before CheckToggle is called.
            Frames(1);
            // A value equal to xAxisRatio turns the toggle on; one below it turns it off.
            star.CheckToggle(0.5f);
            Assert.True(go.GetComponent<Toggle>().isOn);
            star.CheckToggle(0.4f);
            Assert.False(go.GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void SpriteInfoNamesSizesAndSorts()
        {
            Sprite packed = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 16, 32), Vector2.zero);
            packed.name = "b";
            var texture = new Texture2D(64, 48) { name = "a" };
            var info = new SPSpriteInfo { source = texture, targetSprite = packed };
            // The name comes from the packed sprite, while the size comes from the source texture
            // when there is one.
            Assert.Equal("b", info.name);
            Assert.Equal(64, info.sizeForComparison.x);

            var fromSprite = new SPSpriteInfo { targetSprite = packed };
            // Without a source the size falls back to the sprite's rect, 16 by 32.
            Assert.Equal(32, fromSprite.sizeForComparison.y);
            var empty = new SPSpriteInfo();
            Assert.Equal(string.Empty, empty.name);
            Assert.Equal(0, empty.sizeForComparison.x);

            var list = new List<SPSpriteInfo> { info, new SPSpriteInfo { source = texture } };
            list.Sort();
            Assert.Equal("a", list[0].name);
        }

        [Fact]
        public void StarGivesEachColourIndexItsColour()
        {
            Star star = new GameObject("star").AddComponent<Star>();
            Color[] colours = { Color.blue, Color.green, Color.yellow, new Color32(138, 43, 226, 255), Color.red, Color.white };
            for (int i = 0; i < colours.Length; i++)
            {
                star.SetColor(i);
                Assert.Equal(colours[i], star.GetColor());
            }
        }
    }
}

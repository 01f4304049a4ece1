/*
 * Exercises the PaintMode and PhotoMode scenes through scripted clicks, slides, drags, paint
 * strokes, orientation changes and direct mouse frames. In PaintMode the tests check that a chosen
 * drawing wires each layer's camera, render texture, mask, canvas and model material. They also
 * check that brushes are stamped at the brush spacing under the stroke's layer and flattened into
 * that layer's canvas texture, and that the model view opens and closes. In PhotoMode they check
 * sticker pages, placing stickers, taking a photo, orientation and the AR character. The AR key is
 * refused, so tracking is started by calling the target's handler directly. Helpers look objects
 * up fresh on each use, so they keep working after a scene reload.
 */
using System.IO;
using System.Linq;
using GamesPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GamesTests
{
    public class ModesTests : PlayerTest
    {
        /// <summary>
        /// Looked up on every read rather than cached, so after Back reloads PaintMode it returns
        /// the new painter; the reload test relies on that to compare instances.
        /// </summary>
        static TexturePainterNew Painter { get { return Get<TexturePainterNew>("TexturePainter"); } }

        static PaintLayer Layer(string name) { return Get<PaintLayer>(name); }

        /// <summary>
        /// Sets the position and the left button, then runs exactly one frame, so each call is one
        /// input sample the painter sees.
        /// </summary>
        static void Mouse(float x, float y, bool pressed)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.SetMouseButton(0, pressed);
            Player.Frame();
        }

        /// <summary>
        /// Tolerance of ±0.01 for values produced by sliders, tweens and float sums.
        /// </summary>
        static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.01f, expected + 0.01f); }

        /// <summary>
        /// Opens PaintMode and chooses a drawing, waiting 0.5 s so painting is ready before the
        /// test goes on.
        /// </summary>
        static void StartPainting(string drawing = "ButtonDinosaur")
        {
            Player.Start("PaintMode");
            Run("click " + drawing, "wait 0.5");
        }

        // ---- PaintMode jobs ----

        [Fact]
        public void ChoosingADrawingShowsItAndInitialisesItsLayers()
        {
            Player.Start("PaintMode");
            Assert.True(Get<DrawingSelection>("DrawingSelection").IsOpen);
            Assert.False(Painter.ReadyToPaint);
            Run("click ButtonDinosaur", "wait 0.5");
            Assert.False(Player.Find("DrawingSelection").activeSelf);
            Assert.True(Player.Find("DrawingDinosaur").activeSelf);
            Assert.False(Player.Find("DrawingHouse").activeSelf);
            Assert.True(Painter.ReadyToPaint);
            var canvas = Painter.Canvas.material;
            var drawing = Painter.Drawings[0];
            Assert.Same(drawing.Outline, canvas.GetTexture("_Outline"));
            var modelMaterials = drawing.Model.GetComponent<Renderer>().sharedMaterials;
            // For each of the two dinosaur layers, one RenderTexture is the layer camera's target,
            // the canvas's _Layer i and the model's material i. One mask feeds both the camera's
            // MaskImageEffect and the canvas's _Mask i.
            for (int i = 0; i < 2; i++)
            {
                var layer = drawing.Layers[i];
                Assert.Same(layer.RenderTexture, layer.Camera.targetTexture);
                Assert.Same(layer.Mask, layer.Camera.GetComponent<MaskImageEffect>().Mask);
                Assert.Same(layer.RenderTexture, canvas.GetTexture("_Layer" + i));
                Assert.Same(layer.Mask, canvas.GetTexture("_Mask" + i));
                Assert.Same(layer.RenderTexture, modelMaterials[i].mainTexture);
            }
        }

        [Fact]
        public void ColourPopupSetsTheBrushAndSizeSliderSetsPencilAndSpacing()
        {
            StartPainting();
            Run("click ButtonWarmColors");
            Assert.True(Player.Find("WarmColorsPopup").activeSelf);
            Run("click SwatchRed");
            var red = Get<Image>("SwatchRed").color;
            Assert.Equal(red, Painter.BrushColor);
            Assert.Equal(red, Painter.Pencil.color);
            Assert.Equal(red, Painter.PencilSize.color);
            Assert.False(ColorOptionsPopupManager.Instance.IsAnyOpen);

            // With the slider at 1 the pencil preview is scaled to 10 and the spacing between
            // stamps becomes 0.03.
            Run("slide BrushSizeSlider 1");
            Near(10, Painter.PencilSize.transform.localScale.x);
            Near(0.03f, Painter.BrushSpacing);
        }

        [Fact]
        public void PaintStrokeOnALayerIsFlattenedIntoItsCanvasOnRelease()
        {
            StartPainting();
            Run("paint 0.2 0.3 0.6 0.3");
            var body = Layer("DinosaurBody");
            // On release the stroke becomes a 1024-wide Texture2D on the layer's canvas and the
            // brush container is emptied. The belly layer, which the stroke never touched, keeps
            // no texture.
            var flat = Assert.IsType<Texture2D>(body.CanvasBase.material.mainTexture);
            Assert.Equal(1024, flat.width);
            Assert.Equal(0, body.BrushContainer.childCount);
            Assert.Null(Layer("DinosaurBelly").CanvasBase.material.mainTexture);
        }

        [Fact]
        public void ModelButtonFliesToTheModelWhoseSliderTurnsItAndBack()
        {
            StartPainting();
            var camera = Player.Find("MainCamera").transform;
            var model = Player.Find("DinosaurModel");
            // Opening the model view stops painting at once and shows the background. After 1.2 s
            // the model is active, the camera has reached y -1.433 and the rotation slider has
            // grown to scale 1.
            Run("click ModelButton");
            Assert.False(Painter.ReadyToPaint);
            Assert.True(Player.Find("ModelBackground").activeSelf);
            Run("wait 1.2");
            Assert.True(model.activeSelf);
            Near(-1.433f, camera.position.y);
            Near(1, Player.Find("RotationSlider").transform.localScale.x);
            Run("slide RotationSlider 90");
            Near(90, model.transform.localEulerAngles.y);

            // A second click reverses all of it: model hidden, camera back at (-100, 0, 0),
            // painting ready again.
            Run("click ModelButton", "wait 1.2");
            Assert.False(model.activeSelf);
            Assert.Equal(new Vector3(-100, 0, 0), camera.position);
            Assert.True(Painter.ReadyToPaint);
            Assert.False(Player.Find("ModelBackground").activeSelf);
        }

        [Fact]
        public void BackLeavesTheModelViewThenReloadsThenOpensMainMenu()
        {
            StartPainting();
            // Back works in three steps. It leaves the model view, then reloads PaintMode with a
            // new painter and the selection open, then opens MainMenu.
            Run("click ModelButton", "wait 1.2", "click ButtonBack", "wait 1.2");
            Assert.False(Player.Find("DinosaurModel").activeSelf);
            Assert.True(Painter.ReadyToPaint);

            var before = Painter;
            Run("click ButtonBack", "wait 1");
            Assert.NotSame(before, Painter);
            Assert.Equal("PaintMode", EngineLoop.ActiveScene);
            Assert.True(Get<DrawingSelection>("DrawingSelection").IsOpen);

            Run("click ButtonBack", "wait 1");
            Assert.Equal("MainMenu", EngineLoop.ActiveScene);
        }

        // ---- PaintMode rules ----

        [Fact]
        public void BrushesAreStampedAtTheSpacingUnderTheStrokesLayer()
        {
            StartPainting();
            Mouse(0.2f, 0.3f, true);
            // Worked case: the move covers 0.2 to 0.25 at spacing 0.015, stamping 0.2, 0.215, 0.23
            // and 0.245. The next stamp, 0.26, would pass the end, so five brushes exist with the
            // down stamp.
            Mouse(0.25f, 0.3f, true);
            var brushes = Layer("DinosaurBody").BrushContainer.Cast<Transform>().ToList();
            // Down stamps at the start; the move stamps from the start every 0.015 short of the end,
            // in the layer camera's space (x + 100, z = -y).
            Assert.Equal(new[] { 100.2f, 100.2f, 100.215f, 100.23f, 100.245f }, brushes.Select(b => (float)System.Math.Round(b.position.x, 3)));
            Assert.All(brushes, b => Near(-0.3f, b.position.z));
            Assert.All(brushes, b => Assert.Equal(Color.black, b.GetComponent<SpriteRenderer>().color));
            Assert.All(brushes, b => Near(0.5f, b.localScale.x));
            Assert.Equal(0, Layer("DinosaurBelly").BrushContainer.childCount);
        }

        [Fact]
        public void OnlyTheStrokesLayerIsFlattenedAndFiveHundredBrushesFlattenMidStroke()
        {
            StartPainting();
            // A stroke at y -0.4 falls on the belly, so only that layer gets a canvas texture and
            // the body stays empty.
            Run("paint 0.1 -0.4 0.3 -0.4");
            Assert.NotNull(Layer("DinosaurBelly").CanvasBase.material.mainTexture);
            Assert.Null(Layer("DinosaurBody").CanvasBase.material.mainTexture);

            // A 0.1 slider makes the spacing small, so one 1.5-unit move stamps enough brushes to
            // flatten before release. Only a handful of brushes are left in the container.
            Run("slide BrushSizeSlider 0.1");
            var body = Layer("DinosaurBody");
            Mouse(-0.75f, 0.3f, true);
            Mouse(0.75f, 0.3f, true);
            Assert.NotNull(body.CanvasBase.material.mainTexture);
            Assert.InRange(body.BrushContainer.childCount, 0, 5);
            // Releases the button so the stroke ends.
            Mouse(0.75f, 0.3f, false);
        }

        [Fact]
        public void AStrokeEndsAtASpacingOfZero()
        {
            StartPainting();
            // Lowering minValue lets the slide step set the size to 0 instead of stopping at the
            // slider's minimum.
            Painter.BrushSize.minValue = 0;
            Run("slide BrushSizeSlider 0");
            // The paint runs on a task with a 30 000 ms limit. Wait returns false if the stroke
            // hasn't ended by then, so the test fails rather than hanging when the spacing is 0.
            Assert.True(System.Threading.Tasks.Task.Run(() => Run("paint 0.2 0.3 0.6 0.3")).Wait(30000));
        }

        [Fact]
        public void NoStrokeWhileAColourPopupIsOpen()
        {
            StartPainting();
            // The cool-colours popup stays open during the stroke, and the body layer gets no
            // canvas texture.
            Run("click ButtonCoolColors", "paint 0.2 0.3 0.6 0.3");
            Assert.Null(Layer("DinosaurBody").CanvasBase.material.mainTexture);
        }

        [Fact]
        public void ModelButtonDoesNothingForADrawingWithoutModel()
        {
            StartPainting("ButtonHouse");
            // The house has no model, so the click and wait change nothing, and Back goes straight
            // to the drawing selection.
            Run("click ModelButton", "wait 1.2");
            Assert.True(Painter.ReadyToPaint);
            Assert.False(Player.Find("ModelBackground").activeSelf);
            Run("click ButtonBack", "wait 1");
            Assert.True(Get<DrawingSelection>("DrawingSelection").IsOpen);
        }

        // ---- PhotoMode jobs ----

        static global::PhotoMode Photo { get { return Get<global::PhotoMode>("PhotoMode"); } }

        [Fact]
        public void StickerPagesTurnBothWays()
        {
            Player.Start("PhotoMode");
            Run("click PageUpButton");
            // One PageUp from page 0 shows page 1 of three.
            Assert.Equal(new[] { false, true, false }, Photo.ButtonsPages.Select(p => p.activeSelf));
            Run("click PageDownButton");
            Assert.Equal(0, Photo.CurrentPage);
            Assert.True(Player.Find("StickersPage0").activeSelf);
        }

        [Fact]
        public void DraggingFromAStickerPlacesItAndClearRemovesThem()
        {
            Player.Start("PhotoMode");
            // The hat is dropped on PhotoButton and lands at its position. The glasses are dropped
            // on the sticker container and are still placed. Both are clones in ObjectsContainer,
            // in drop order.
            Run("drag StickerButtonHat PhotoButton", "drag StickerButtonGlasses StickersContainer");
            var placed = Photo.ObjectsContainer.Cast<Transform>().ToList();
            Assert.Equal(new[] { "StickerHat(Clone)", "StickerGlasses(Clone)" }, placed.Select(t => t.name));
            Assert.Equal(Player.Find("PhotoButton").transform.position, placed[0].position);
            Assert.True(placed[0].gameObject.activeInHierarchy);
            Run("click ClearButton");
            Assert.Equal(0, Photo.ObjectsContainer.childCount);
        }

        [Fact]
        public void PhotoHidesTheInterfaceSavesAndFlashes()
        {
            Player.Start("PhotoMode");
            // The photo hides the interface and shows the flash in the same step, and exactly one
            // Photo_*.jpg exists in the album folder under persistentDataPath and productName.
            Run("click PhotoButton");
            Assert.False(Player.Find("PhotoInterface").activeSelf);
            Assert.True(Player.Find("PhotoFlash").activeSelf);
            var album = Path.Combine(Application.persistentDataPath, Application.productName);
            Assert.Single(Directory.GetFiles(album, "Photo_*.jpg"));
            // At 0.3 s the flash plays in reverse and the interface is back; by 0.8 s the flash
            // object is off.
            Run("wait 0.3");
            Assert.True(Photo.PhotoFlashReverse.IsPlaying && Photo.PhotoFlashReverse.IsReversed);
            Assert.True(Player.Find("PhotoInterface").activeSelf);
            Run("wait 0.5");
            Assert.False(Player.Find("PhotoFlash").activeSelf);
        }

        [Fact]
        public void OrientationFollowsTheDeviceWithAFadeAndBackRestoresLandscape()
        {
            Player.Start("PhotoMode");
            // A new device orientation is applied with the scene fader, which has cleared 1.5 s
            // later.
            Run("wait 0.5", "orient LandscapeRight");
            Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
            Assert.True(BaseInterface.Instance.SceneFader.activeSelf);
            Run("wait 1.5");
            Assert.False(BaseInterface.Instance.SceneFader.activeSelf);
            // FaceUp doesn't change the screen orientation, so the screen stays Portrait.
            Run("orient Portrait", "orient FaceUp", "wait 1");
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);

            // Back restores LandscapeLeft, turns off portrait autorotation and opens MainMenu.
            Run("click ButtonBack", "wait 1");
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.False(Screen.autorotateToPortrait);
            Assert.Equal("MainMenu", EngineLoop.ActiveScene);
        }

        /// <summary>The AR key is refused, so no tracker reports the target: a test begins behind the AR
        /// licence by calling the game's own handler, as the tracker would.</summary>
        static void TargetFound()
        {
            Get<CanvasTrackableEventHandler>("ImageTarget").OnTrackingFound();
            Player.Frame();
        }

        [Fact]
        public void ARFailsItsLicenceAndTheTargetShowsAndHidesItsCharacter()
        {
            Player.Start("PhotoMode");
            // The licence failure is logged on start, and the character stays hidden until the
            // target is found.
            Assert.True(Logged("fail to build AR"));
            var character = Player.Find("Character");
            Run("wait 1");
            Assert.False(character.activeSelf);
            TargetFound();
            Assert.True(character.activeSelf);
            Assert.True(Get<CanvasTrackableEventHandler>("ImageTarget").IsFound);
            // Losing the target hides the character, disables its renderer and disables the name
            // canvas.
            Get<CanvasTrackableEventHandler>("ImageTarget").OnTrackingLost();
            Assert.False(character.activeSelf);
            Assert.False(character.GetComponent<Renderer>().enabled);
            Assert.False(Get<Canvas>("NameCanvas").enabled);
        }

        [Fact]
        public void TappingTheCharacterAnimatesItAndItsHeadSpeaks()
        {
            Player.Start("PhotoMode");
            TargetFound();
            Run("click Character");
            var animator = Get<Animator>("Character");
            // One tap sets AnimationIndex to 1 and plays the tap sound. A tap on the head sets
            // Talk and plays its audio until Talk clears by 2.1 s.
            Assert.Equal(1, animator.Parameters["AnimationIndex"]);
            Assert.True(Get<AudioSource>("CharacterTap").isPlaying);
            Run("click Head");
            Assert.True(animator.GetBool("Talk"));
            Assert.True(Get<AudioSource>("Head").isPlaying);
            Run("wait 2.1");
            Assert.False(animator.GetBool("Talk"));
        }

        // ---- PhotoMode rules ----

        [Fact]
        public void PagesWrapAtBothEnds()
        {
            Player.Start("PhotoMode");
            Run("click PageDownButton");
            Assert.Equal(2, Photo.CurrentPage);
            Assert.Equal(new[] { false, false, true }, Photo.ButtonsPages.Select(p => p.activeSelf));
            Run("click PageUpButton");
            Assert.Equal(0, Photo.CurrentPage);
        }

        [Theory]
        [InlineData(0, 0, -10, 9, 0.6f)]    // in front, below the head: faces it, looking down
        [InlineData(100, 0, -10, 1, -30)]   // far to one side: turned to the limit
        [InlineData(-100, 0, -10, 1, 40)]   // far to the other side
        [InlineData(0, 100, -10, -50, 0.6f)] // above: raised to the limit
        [InlineData(0, -100, -10, 50, 0.6f)] // below
        public void TheHeadFollowsTheCameraWithinItsLimits(float x, float y, float z, float pitch, float yaw)
        {
            Player.Start("PhotoMode");
            // The AR camera is placed before the target is found, so the head's aim is computed
            // from this position.
            Player.Find("ARCamera").transform.position = new Vector3(x, y, z);
            TargetFound();
            var angles = Player.Find("Head").transform.localEulerAngles;
            // Maps Euler angles from 0–360 to signed values: 350 becomes -10, so limits like -30
            // can be compared.
            float Signed(float a) => a > 180 ? a - 360 : a;
            Assert.InRange(Signed(angles.x), pitch - 1, pitch + 1);
            Assert.InRange(Signed(angles.y), yaw - 1, yaw + 1);
            // The head only pitches and yaws; roll stays 0.
            Assert.InRange(Signed(angles.z), -0.01f, 0.01f);
        }

        [Fact]
        public void InteractionModesDriveTheAnimatorTheirOwnWay()
        {
            Player.Start("PhotoMode");
            TargetFound();
            var body = Get<ModelInteraction>("Character");
            var animator = body.Animator;
            int clicks = 0;
            body.OnClickEvent.AddListener(m => clicks++);
            Run("click Character", "click Character", "click Character");
            Assert.Equal(0, animator.Parameters["AnimationIndex"]);   // 1, 2, then back to 0
            // In Bool mode each tap flips the AnimationIndex flag: the first tap leaves it false,
            // the second makes it true.
            body.AnimationType = ModelInteraction.AnimationTriggerType.Bool;
            Run("click Character");
            Assert.False(animator.GetBool("AnimationIndex"));         // the flag flipped on every tap
            Run("click Character");
            Assert.True(animator.GetBool("AnimationIndex"));
            body.AnimationType = ModelInteraction.AnimationTriggerType.Trigger;
            Run("click Character");
            Assert.Equal("trigger", animator.Parameters["AnimationIndex"]);
            body.AnimationType = ModelInteraction.AnimationTriggerType.None;
            // Parameters are cleared so the None-mode tap can be shown to write nothing.
            animator.Parameters.Clear();
            Run("click Character");
            Assert.Empty(animator.Parameters);
            // The click event fires in every mode, None included: 3 + 2 + 1 + 1 = 7.
            Assert.Equal(7, clicks);

            // A second tap mid-speech stops the voice and cancels the timed close.
            var voice = Get<ModelInteraction>("Head");
            Run("click Head", "wait 0.5", "click Head");
            Assert.False(animator.GetBool("Talk"));
            Assert.False(voice.AudioSource.isPlaying);
            // IsInvoking is false, so no pending StopMouthAnimation call remains to close the
            // mouth later.
            Assert.False(voice.IsInvoking("StopMouthAnimation"));
        }
    }
}

/*
 * Drives the MainMenu and GamesGallery scenes through clicks and timed waits. It checks the
 * first-visit intro, the skipped intro on return, music that carries across scenes, the parallax
 * arrows, the mode buttons, the scene fader and the gallery carousel. Tests that don't test the
 * intro set MainMenuController.SkipInitialAnimation to true before Start, because that static is
 * read when the scene begins. The gallery tests check LeftIndex, CenterIndex and RightIndex
 * against the button positions at -570, 0 and 570.
 */
using GamesPlayer;
using UnityEngine;
using Xunit;

namespace GamesTests
{
    public class MenuTests : PlayerTest
    {
        [Fact]
        public void MainMenuPlaysTheIntroOnTheFirstVisitAndSkipsItAfter()
        {
            // False so that this visit plays the full intro, which the later checks then see
            // skipped on return.
            MainMenuController.SkipInitialAnimation = false;
            Player.Start("MainMenu");
            var camera = Get<CameraColorChanger>("Main Camera");
            Run("wait 1");
            Assert.True(Player.Find("Logo").transform.localScale.x > 0);
            Assert.Equal(camera.From, Camera.main.backgroundColor);
            // The colour change takes its 1.5 s: 0.7 s in, it is about halfway.
            while (Camera.main.backgroundColor == camera.From)
                Player.Frame();
            Run("wait 0.7");
            Assert.InRange(Camera.main.backgroundColor.r, 0.2f, 0.3f);
            // After 8 more seconds the intro has ended: logo and stars have faded to alpha 0, the
            // camera holds To, the container has settled at y 0 and the options are showing.
            Run("wait 8");
            Assert.Equal(0, Get<UnityEngine.UI.Image>("Logo").color.a);
            Assert.Equal(camera.To, Camera.main.backgroundColor);
            Assert.Equal(0, Get<UnityEngine.UI.Image>("Stars").color.a);
            Assert.Equal(0, Player.Find("Container").transform.localPosition.y);
            Assert.True(Player.Find("ButtonOptions").activeSelf);
            Assert.Equal(1, Player.Find("RightArrow").transform.localScale.x, 3);

            // MainMenu and GamesGallery share MusicMenu: it plays on after each change.
            Run("click GalleryButton", "wait 2");
            Assert.True(Get<AudioSource>("MusicMenu").isPlaying);
            // On the return visit the intro is skipped. Logo and stars are inactive, and the
            // camera, container and arrow show their end state at once.
            Run("click ButtonBack", "wait 2");
            Assert.Equal("MainMenu", EngineLoop.ActiveScene);
            Assert.True(Get<AudioSource>("MusicMenu").isPlaying);
            Assert.False(Player.Find("Logo").activeSelf);
            Assert.False(Player.Find("Stars").activeSelf);
            Assert.Equal(Get<CameraColorChanger>("Main Camera").To, Camera.main.backgroundColor);
            Assert.Equal(0, Player.Find("Container").transform.localPosition.y);
            Assert.Equal(1, Player.Find("RightArrow").transform.localScale.x, 3);
        }

        [Fact]
        public void MusicPlayedAgainDuringItsStopFadePlaysOn()
        {
            MainMenuController.SkipInitialAnimation = true;
            Player.Start("MainMenu");
            var music = Get<Music>("MusicMenu");
            // StopWithFade is interrupted 0.2 s in by PlayWithFade. Music must end up playing at
            // full volume 1 rather than finishing the stop.
            music.PlayWithFade();
            Run("wait 1.5");
            music.StopWithFade();
            Run("wait 0.2");
            music.PlayWithFade();
            Run("wait 1.5");
            Assert.True(music.Source.isPlaying);
            Assert.Equal(1, music.Source.volume);
        }

        [Fact]
        public void ParallaxArrowsMoveBetweenGamesPaintAndPhoto()
        {
            MainMenuController.SkipInitialAnimation = true;
            Player.Start("MainMenu");
            var parallax = Get<MainMenuParallax>("Container");
            // One right moves from Games to Paint. Paint is centred at x 0 and Gallery is shifted
            // one panel, 1550, to the left, and Paint is the right end, so RightArrow disables.
            Run("wait 1", "click RightArrow", "wait 1");
            Assert.Equal(Enumerators.AppMode.PaintMode, parallax.CurrentMode);
            Assert.Equal(0, Player.Find("Paint").transform.position.x);
            Assert.Equal(-1550, Player.Find("Gallery").transform.position.x);
            Assert.False(parallax.RightArrow.interactable);
            // Two lefts go back through Games to Photo, the left end. Gallery is now 1550 to the
            // right, only LeftArrow is disabled, and RightArrow works again.
            Run("click LeftArrow", "wait 1", "click LeftArrow", "wait 1");
            Assert.Equal(Enumerators.AppMode.PhotoMode, parallax.CurrentMode);
            Assert.Equal(0, Player.Find("Photo").transform.position.x);
            Assert.Equal(1550, Player.Find("Gallery").transform.position.x);
            Assert.False(parallax.LeftArrow.interactable);
            Assert.True(parallax.RightArrow.interactable);
        }

        [Theory]
        [InlineData("GalleryButton", "GamesGallery")]
        [InlineData("PaintButton", "PaintMode")]
        [InlineData("PhotoButton", "PhotoMode")]
        public void ModeButtonsOpenTheirScenes(string button, string scene)
        {
            MainMenuController.SkipInitialAnimation = true;
            Player.Start("MainMenu");
            Run("wait 1", "click " + button, "wait 2");
            Assert.Equal(scene, EngineLoop.ActiveScene);
            Assert.Equal(scene, EngineLoop.ActiveScene);
        }

        [Fact]
        public void MainMenuSceneManagerFadesInThenOpensPhotoMode()
        {
            MainMenuController.SkipInitialAnimation = true;
            Player.Start("MainMenu");
            // The fader is active while the scene fades in and is gone after 1 s. ButtonAR brings
            // it back 0.2 s later, before PhotoMode opens.
            Assert.True(Player.Find("MainMenuFader").activeSelf);
            Run("wait 1");
            Assert.False(Player.Find("MainMenuFader").activeSelf);
            Run("click ButtonAR", "wait 0.2");
            Assert.True(Player.Find("MainMenuFader").activeSelf);
            Run("wait 1");
            Assert.Equal("PhotoMode", EngineLoop.ActiveScene);
        }

        [Fact]
        public void GalleryCentreGameButtonOpensItsGame()
        {
            Player.Start("GamesGallery");
            // One right moves the carousel so Game02Button takes the centre at x 0 with its name
            // at full scale 1. Only the centre button's click opens its game.
            Run("wait 1.5", "click RightArrow", "wait 1");
            Assert.Equal(0, Player.Find("Game02Button").transform.localPosition.x);
            Assert.Equal(1, Player.Find("Game02Button/Game02Name").transform.localScale.x, 3);
            Run("click Game02Button", "wait 1");
            Assert.Equal("Game02", EngineLoop.ActiveScene);
            Assert.Equal("Game02", EngineLoop.ActiveScene);
        }

        [Fact]
        public void GalleryIndicesWrapBothWays()
        {
            Player.Start("GamesGallery");
            var gallery = Get<GamesGalleryController>("GamesGalleryCanvas");
            // A left from the start wraps below index 0 to the triple (6, 7, 0). Game08Button,
            // index 7, is centred and Game07Button, index 6, sits left at -570.
            Run("wait 1.5", "click LeftArrow", "wait 1");
            Assert.Equal((6, 7, 0), (gallery.LeftIndex, gallery.CenterIndex, gallery.RightIndex));
            Assert.Equal(0, Player.Find("Game08Button").transform.localPosition.x);
            Assert.Equal(-570, Player.Find("Game07Button").transform.localPosition.x);
            // Two rights from (6, 7, 0) pass through (7, 0, 1) and wrap 7 to 0, giving (0, 1, 2)
            // with Game03Button, index 2, on the right at 570.
            Run("click RightArrow", "wait 1", "click RightArrow", "wait 1");
            Assert.Equal((0, 1, 2), (gallery.LeftIndex, gallery.CenterIndex, gallery.RightIndex));
            Assert.Equal(570, Player.Find("Game03Button").transform.localPosition.x);
        }
    }
}

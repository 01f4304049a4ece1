/*
 * Drives the options panel over the main menu. It opens the panel, switches music and sound off,
 * checks that the profile button then makes no click sound, reopens the panel to switch music back
 * on, and closes it. The local save controller is started before the scene loads, and the test
 * ends with the profile button's scene, Profile, active.
 */
using GamesPlayer;
using UnityEngine;
using Xunit;

namespace GamesTests
{
    public class OptionsTests : PlayerTest
    {
        [Fact]
        public void OptionsPanelTurnsMusicAndSoundOffAndOnThenOpensProfile()
        {
            LocalSaveController.StartLocalSaveController();
            MainMenuController.SkipInitialAnimation = true;
            Player.Start("MainMenu");
            Run("wait 2", "click ButtonOptions", "wait 1");
            var options = OptionsController.Instance;
            Assert.True(options.PanelIsOpen);
            Assert.False(options.OptionsButton.interactable);

            // Each Options toggle is clicked once, so both settings go from on to off, and the
            // music check mark hides with them.
            Run("click OptionsMusic", "wait 1", "click OptionsSound", "wait 1");
            Assert.False(AudioController.MusicEnabled);
            Assert.False(AudioController.SoundEnabled);
            Assert.False(Player.Find("OptionsMusicCheck").activeSelf);
            Assert.False(Get<AudioSource>("MusicMenu").isPlaying);
            Run("click OptionsProfileButton");
            Assert.False(Get<AudioSource>("SFX_Click").isPlaying);

            // A second click on OptionsMusic switches music back on while sound stays off, so the
            // menu music plays again.
            Run("wait 1", "click ButtonOptions", "wait 1", "click OptionsMusic", "wait 1");
            Assert.True(Get<AudioSource>("MusicMenu").isPlaying);
            Run("click OptionsClose", "wait 1");
            Assert.False(options.PanelIsOpen);
            Assert.True(options.OptionsButton.interactable);
            Assert.Equal("Profile", EngineLoop.ActiveScene);
            Assert.Contains(GUI.Labels, l => l.EndsWith(" fps"));
        }
    }
}

// The objects that live across scenes, built once before the first scene: BaseInterface, AudioController
// with its musics and sounds, SceneController, OptionsController and FPSDisplay.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the objects shared across scenes: the base interface with its faders and corner
        /// buttons, the audio controller, the scene and options controllers, and an FPS display.
        /// </summary>
        public static void Persistent()
        {
            var ui = Obj("BaseInterface");
            var bi = ui.AddComponent<BaseInterface>();
            bi.SceneFader = Image("SceneFader", ui, "Fader").gameObject;
            bi.SceneFaderAnimation = Fade(bi.SceneFader, 0.6f);
            bi.SceneFaderAnimation.FinalState();
            bi.PopupFader = Hidden("PopupFader", ui);
            // The popup fader is a black veil at 60% opacity, hidden until needed.
            bi.PopupFader.AddComponent<Image>().color = new Color(0, 0, 0, 0.6f);
            bi.PopupFaderAnimation = Fade(bi.PopupFader, 0.3f);
            bi.ButtonExit = Button("ButtonExit", ui, -880, 460);
            // Exit and Back share the top-left corner at (-880, 460); Back starts inactive, so at
            // first only Exit shows there.
            bi.ButtonBack = Button("ButtonBack", ui, -880, 460);
            bi.ButtonOptions = Button("ButtonOptions", ui, 880, 460);
            bi.ButtonExitAnimation = Pop(bi.ButtonExit.gameObject);
            bi.ButtonBackAnimation = Pop(bi.ButtonBack.gameObject);
            bi.ButtonOptionsAnimation = Pop(bi.ButtonOptions.gameObject);
            bi.ButtonBack.gameObject.SetActive(false);
            bi.ButtonOptions.gameObject.SetActive(false);

            var audio = Obj("AudioController");
            var ac = audio.AddComponent<AudioController>();
            var musics = new List<Music>();
            // Each music pairs with the scene names it plays in; these must match the names scenes
            // are registered under, such as MainMenu or Game01.
            foreach (var (name, scenes) in new[]
            {
                ("MusicMenu", new[] { "Loader", "Voucher", "Profile", "Register", "MainMenu", "GamesGallery", "EiApiValidation" }),
                ("MusicGames", new[] { "Game01", "Game02", "Game03", "Game04", "Game05", "Game06", "Game07", "Game08" }),
                ("MusicModes", new[] { "PaintMode", "PhotoMode" }),
            })
            {
                var m = Obj(name, audio).AddComponent<Music>();
                // Music clips have length 120 and loop; Clip points at the same clip the source
                // plays.
                m.Source = Audio(m.gameObject, name, 120);
                m.Source.loop = true;
                m.Clip = m.Source.clip;
                m.OnSceneStart = true;
                m.SceneList = new List<string>(scenes);
                musics.Add(m);
            }
            ac.Musics = musics.ToArray();
            ac.SFX_Click = Sfx("SFX_Click", audio);
            // Positive and negative feedback each have two clips.
            ac.SFX_PositiveFeedback = new[] { Sfx("SFX_Positive0", audio), Sfx("SFX_Positive1", audio) };
            ac.SFX_NegativeFeedback = new[] { Sfx("SFX_Negative0", audio), Sfx("SFX_Negative1", audio) };

            Obj("SceneController").AddComponent<SceneController>();

            var options = Obj("OptionsController");
            var oc = options.AddComponent<OptionsController>();
            // The options button is the same Button the base interface holds, not a copy.
            oc.OptionsButton = bi.ButtonOptions;
            var panel = Obj("OptionsPanel", options);
            oc.OptionsPanel = Pop(panel);
            // The scale is zeroed right after Pop sets up the tween, so the panel starts hidden
            // until the tween plays.
            panel.transform.localScale = Vector3.zero;
            oc.CloseButton = Button("OptionsClose", panel, 400, 300);
            oc.ProfileName = Text("OptionsProfileName", panel);
            oc.ProfilePicture = Image("OptionsProfilePicture", panel);
            oc.ProfileButton = Button("OptionsProfileButton", panel, 0, -200);
            oc.MusicButton = Button("OptionsMusic", panel, -200, 0);
            // Each check image is a child of its button.
            oc.MusicCheck = Image("OptionsMusicCheck", oc.MusicButton.gameObject, "Check").gameObject;
            oc.SoundButton = Button("OptionsSound", panel, 200, 0);
            oc.SoundCheck = Image("OptionsSoundCheck", oc.SoundButton.gameObject, "Check").gameObject;

            var fps = Obj("FPSDisplay").AddComponent<FPSDisplay>();
            fps.EnableFpsOnBuild = true;
            // Only the FPS display is marked here to survive scene loads.
            Object.DontDestroyOnLoad(fps.gameObject);
        }

        /// <summary>
        /// Makes a named effect object with a clip of length 0.5 and points Clip at the source's
        /// clip.
        /// </summary>
        static SFX Sfx(string name, GameObject parent)
        {
            var s = Obj(name, parent).AddComponent<SFX>();
            s.Source = Audio(s.gameObject, name, 0.5f);
            s.Clip = s.Source.clip;
            return s;
        }
    }
}

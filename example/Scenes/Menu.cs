// MainMenu (the intro, the parallax between games, paint and photo, the three mode buttons) and
// GamesGallery (the carousel of the eight games).
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the main menu scene: a camera whose background colour is animated, a canvas
        /// holding MainMenuController, a container of parallax layers that slides up into view, and
        /// a scene manager with its own fader. Tweens and buttons are handed to the controller or
        /// the parallax script rather than played here.
        /// </summary>
        public static void MainMenu()
        {
            var cameraObject = Obj("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, 0, -10);
            var camera = cameraObject.AddComponent<Camera>();
            var colorChanger = cameraObject.AddComponent<CameraColorChanger>();
            colorChanger.From = new Color(0.05f, 0.05f, 0.2f);
            colorChanger.To = new Color(0.45f, 0.75f, 1f);
            colorChanger.Duration = 1.5f;
            colorChanger.Delay = 0.5f;
            // Set to the changer's From colour so the very first frame already shows the starting
            // shade.
            camera.backgroundColor = colorChanger.From;
            var scaler = cameraObject.AddComponent<CameraAspectRatioScaler>();
            // 1920 by 1080 is the frame the menu's positions are laid out in; the container below
            // starts exactly one reference height, 1080, under the screen.
            scaler.ReferenceResolution = new Vector2(1920, 1080);

            var canvas = Obj("MainMenuCanvas");
            var menu = canvas.AddComponent<MainMenuController>();
            menu.ColorChanger = colorChanger;

            var stars = Image("Stars", canvas, "Stars");
            menu.StarsAnimation = Tween(stars.gameObject, 2f).SetAlpha(1, 0);

            var logo = Image("Logo", canvas, "Logo").gameObject;
            logo.transform.localScale = Vector3.zero;
            menu.LogoAnimation = Pop(logo, 0.5f).SetEaseEquation(Ease.Equation.OutBack);
            menu.LogoAnimation.Tag = "Popup";
            // The logo carries two tweens that both keep the default Id 0, so their Tag values,
            // Popup and Fadeout, are what set them apart.
            Tween(logo, 0.4f).SetAlpha(1, 0).Tag = "Fadeout";

            var container = Obj("Container", canvas, 0, -1080);
            // Over one second the container rises from y -1080 to 0, carrying every layer, title
            // and button parented to it.
            menu.ContainerAnimation = Tween(container, 1f).SetPosition(new Vector3(0, -1080), Vector3.zero, true).SetEaseEquation(Ease.Equation.OutSine);

            var parallax = menu.Parallax = container.AddComponent<MainMenuParallax>();
            parallax.TreeLayer3Parallax = Layer("TreeLayer3", container, 0);
            parallax.TreeLayer2Parallax = Layer("TreeLayer2", container, 0);
            parallax.TreeLayer1Parallax = Layer("TreeLayer1", container, 0);
            parallax.GrassLayerParallax = Layer("GrassLayer", container, 0);
            parallax.GalleryParallax = Layer("Gallery", container, 0);
            // The paint and photo panels sit 1550 units to the right and left of the gallery,
            // which stays at x 0 with the tree and grass layers.
            parallax.PaintParallax = Layer("Paint", container, 1550);
            parallax.PhotoParallax = Layer("Photo", container, -1550);
            parallax.GalleryText = ModeTitle("GalleryText", parallax.GalleryParallax.gameObject, "Jogos");
            parallax.PaintText = ModeTitle("PaintText", parallax.PaintParallax.gameObject, "Pintar");
            parallax.PhotoText = ModeTitle("PhotoText", parallax.PhotoParallax.gameObject, "Foto");
            menu.GalleryButton = Button("GalleryButton", parallax.GalleryParallax.gameObject);
            menu.PaintButton = Button("PaintButton", parallax.PaintParallax.gameObject);
            menu.PhotoButton = Button("PhotoButton", parallax.PhotoParallax.gameObject);
            // The arrows hang on the container itself, not on a layer, so moving a layer does not
            // carry them.
            parallax.LeftArrow = Button("LeftArrow", container, -800);
            parallax.RightArrow = Button("RightArrow", container, 800);
            parallax.LeftArrowAnimation = ArrowPop(parallax.LeftArrow);
            parallax.RightArrowAnimation = ArrowPop(parallax.RightArrow);

            var sceneManager = Obj("MainMenuSceneManager", canvas).AddComponent<MainMenuSceneManager>();
            sceneManager.Fader = Fade(Image("MainMenuFader", sceneManager.gameObject, "Fader").gameObject, 0.5f);
            // The AR camera shortcut on the photo panel: its inspector event calls ChangeScene.
            Button("ButtonAR", parallax.PhotoParallax.gameObject, 300, -250).onClick.AddListener(sceneManager.ChangeScene);
        }

        /// <summary>
        /// Creates an image whose object and sprite share the given name, at x on the parent, and
        /// returns a 0.8 second OutSine tween on it with no start or end values set.
        /// </summary>
        static PotaTween Layer(string name, GameObject parent, float x)
        {
            return Tween(Image(name, parent, name, x).gameObject, 0.8f).SetEaseEquation(Ease.Equation.OutSine);
        }

        static PotaTween ModeTitle(string name, GameObject parent, string text)
        {
            // Titles sit 350 units above their layer's centre and start at zero scale, so they
            // stay invisible until the returned pop plays.
            var title = Text(name, parent, text, 0, 350).gameObject;
            title.transform.localScale = Vector3.zero;
            return Pop(title, 0.3f).SetEaseEquation(Ease.Equation.OutBack);
        }

        static PotaTween ArrowPop(Button arrow)
        {
            arrow.transform.localScale = Vector3.zero;
            return Pop(arrow.gameObject, 0.25f).SetEaseEquation(Ease.Equation.OutBack);
        }

        /// <summary>
        /// Builds the game carousel: a popping title, two arrows, and one button per game with a
        /// position tween, a name label that pops in and the scene it loads.
        /// </summary>
        public static void GamesGallery()
        {
            var canvas = Obj("GamesGalleryCanvas");
            var gallery = canvas.AddComponent<GamesGalleryController>();
            gallery.TitleAnimation = Pop(Text("GalleryTitle", canvas, "Jogos", 0, 420).gameObject, 0.3f).SetEaseEquation(Ease.Equation.OutBack);
            gallery.LeftArrow = Button("LeftArrow", canvas, -850);
            gallery.RightArrow = Button("RightArrow", canvas, 850);
            gallery.LeftArrowAnimation = ArrowPop(gallery.LeftArrow);
            gallery.RightArrowAnimation = ArrowPop(gallery.RightArrow);
            const int games = 8;
            gallery.GameButton = new GamesGalleryController.GamesGalleryButton[games];
            for (int i = 0; i < games; i++)
            {
                // Yields Game01 to Game08, the same names the audio setup lists; the fixed 0 keeps
                // two-digit names only while the count stays at 9 or below.
                string scene = "Game0" + (i + 1);
                // Game 0 starts in the centre, game 1 on the right, the last on the left, the rest off-screen.
                float x = i == 0 ? 0 : i == 1 ? 570 : i == games - 1 ? -570 : 1140;
                var button = Button(scene + "Button", canvas, x);
                // Scale follows the slot: 1 in the centre, 0.75 for the neighbours at ±570, 0.35
                // for games parked at 1140; for example i = 3 gets x 1140 and so scale 0.35.
                button.transform.localScale = Vector3.one * (i == 0 ? 1 : x == 1140 ? 0.35f : 0.75f);
                var label = Text(scene + "Name", button.gameObject, "Jogo " + (i + 1), 0, -230).gameObject;
                label.transform.localScale = Vector3.zero;
                gallery.GameButton[i] = new GamesGalleryController.GamesGalleryButton
                {
                    Button = button,
                    Transition = Tween(button.gameObject, 0.4f).SetEaseEquation(Ease.Equation.OutSine),
                    PopupAnimation = Pop(label, 0.25f),
                    SceneToLoad = scene,
                };
            }
        }
    }
}

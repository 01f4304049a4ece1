// PaintMode (the drawing chooser, the painter with its layers, colour popups and 3D models) and PhotoMode
// (sticker pages, photos with a flash, device orientation, and the AR image target with its character).
using System.Collections.Generic;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the paint scene: inactive brush and decal prefabs registered for loading, a
        /// camera and TexturePainterNew wired to a canvas material, two drawings with their layers
        /// and model, and side panels for colours, pencil, eraser, model view and the drawing
        /// chooser.
        /// </summary>
        public static void PaintMode()
        {
            // Prefabs are assets outside the scene: kept under an inactive holder so they neither run
            // nor show, while their clones (Resources.Load + Instantiate) start active.
            var prefabs = Hidden("TexturePainter-Instances");
            // Each prefab is registered under its holder's path; the brush gets sorting order 1
            // and the decal 2.
            Resources.Register("TexturePainter-Instances/BrushEntity", BrushPrefab("BrushEntity", prefabs, 1));
            Resources.Register("TexturePainter-Instances/DecalEntity", BrushPrefab("DecalEntity", prefabs, 2));

            // The camera sits at x -100, the same x as the 3D model that Drawing places at (-100,
            // -3).
            var camera = Obj("MainCamera", null, -100, 0);
            camera.tag = "MainCamera";
            var painter = Obj("TexturePainter").AddComponent<TexturePainterNew>();
            painter.SceneCamera = camera.AddComponent<Camera>();
            painter.BrushCursor = Hidden("BrushCursor", painter.gameObject);
            // Sprite() builds a new Sprite on each call, so the cursor's sprite and CursorPaint
            // below are separate objects that share a name.
            painter.BrushCursor.AddComponent<SpriteRenderer>().sprite = Sprite("CursorPaint");
            painter.CursorPaint = Sprite("CursorPaint");
            painter.CursorDecal = Sprite("CursorDecal");
            painter.BrushColor = Color.black;
            painter.Canvas = Obj("PaintCanvas").AddComponent<MeshRenderer>();
            painter.Canvas.material = new Material("PaintCanvas");
            // Five slots: the outline plus a layer and mask pair for each of two regions, matching
            // the two regions each drawing below is given.
            foreach (var slot in new[] { "_Outline", "_Layer0", "_Mask0", "_Layer1", "_Mask1" })
                painter.Canvas.material.AddProperty(slot);
            painter.ModelBackground = Hidden("ModelBackground");
            painter.ModelBackground.AddComponent<SpriteRenderer>().sprite = Sprite("ModelBackground");
            // The canvas spans x -0.8..0.8 and y -0.6..0.6; each layer's collider covers its region.
            painter.Drawings = new List<PaintDrawing>
            {
                Drawing("Dinosaur", true, ("Body", 0.2f, 0.8f), ("Belly", -0.4f, 0.4f)),
                Drawing("House", false, ("Roof", 0.3f, 0.6f), ("Walls", -0.3f, 0.6f)),
            };

            var ui = Obj("PaintInterface");
            // The colour panel sits at x -860 on the left; the pencil panel mirrors it at 860 on
            // the right.
            var colors = Obj("ColorPanel", ui, -860, 0);
            painter.ColorPanelTween = Pop(colors);
            var hide = Button("HideColorsButton", colors, 120, 0);
            hide.transform.localScale = new Vector3(1, -1, 1);
            // Id 1 sets this slide tween apart from the Pop tween with Id 0 already on the panel;
            // it moves the panel on X from -860 to -1100, 240 further left.
            hide.gameObject.AddComponent<HideInterfaceButton>().Tween = Tween(colors, 0.3f, 1).SetPosition(TweenAxis.X, -860, -1100, true);
            var popups = colors.AddComponent<ColorOptionsPopupManager>();
            popups.Painter = painter;
            // Buttons and popups pair by index and by height: warm colours at y 100, cool colours
            // at y -100.
            popups.PopupButtons = new[] { Button("ButtonWarmColors", colors, 0, 100), Button("ButtonCoolColors", colors, 0, -100) };
            popups.Popups = new[]
            {
                ColorPopup("WarmColorsPopup", colors, 100, ("Red", new Color(0.9f, 0.1f, 0.1f)), ("Orange", new Color(1, 0.5f, 0)), ("Yellow", new Color(1, 0.9f, 0.1f)), ("Pink", new Color(1, 0.5f, 0.7f))),
                ColorPopup("CoolColorsPopup", colors, -100, ("Green", new Color(0.1f, 0.7f, 0.2f)), ("Blue", new Color(0.1f, 0.3f, 0.9f)), ("Purple", new Color(0.5f, 0.2f, 0.7f)), ("Brown", new Color(0.5f, 0.3f, 0.1f))),
            };

            var pencil = Obj("PencilPanel", ui, 860, 0);
            painter.PencilTween = Pop(pencil);
            painter.Pencil = Image("Pencil", pencil, "Pencil", 0, 200);
            painter.PencilSize = Image("PencilSize", pencil, "PencilSize", 0, 50);
            painter.Pencil.color = painter.PencilSize.color = Color.black;
            painter.PencilSize.transform.localScale = Vector3.one * 6;
            painter.BrushSize = Slider("BrushSizeSlider", pencil, 0.1f, 1, 0.5f, 0, -150);
            var eraser = Button("Eraser", ui, 860, -350);
            painter.EraserTween = Pop(eraser.gameObject);
            // The eraser is only a brush colour change to white through UpdateBrushColor.
            eraser.onClick.AddListener(() => painter.UpdateBrushColor(Color.white));

            painter.ModelViewButton = Button("ModelButton", ui, 860, 400);
            var rotation = Slider("RotationSlider", ui, 0, 360, 0, 0, -450);
            // Hidden at zero scale until RotationSliderTween pops it; its range is 0 to 360,
            // starting at 0.
            rotation.transform.localScale = Vector3.zero;
            painter.RotationSliderTween = Pop(rotation.gameObject);
            // The listener ignores the passed value and hands over the whole slider instead.
            rotation.onValueChanged.AddListener(v => painter.UpdateModelRotation(rotation));

            var selection = Image("DrawingSelection", ui, "DrawingSelectionBackground").gameObject.AddComponent<DrawingSelection>();
            selection.Painter = painter;
            // The buttons are listed in the same order as painter.Drawings, Dinosaur then House.
            selection.DrawingButtons = new[] { Button("ButtonDinosaur", selection.gameObject, -300, 0), Button("ButtonHouse", selection.gameObject, 300, 0) };
            selection.CloseTween = Tween(selection.gameObject).SetScale(Vector3.one, Vector3.zero);
            painter.DrawingSelection = selection;
        }

        /// <summary>
        /// Makes a prefab under the holder whose sprite shares its name, with the given sorting
        /// order.
        /// </summary>
        static GameObject BrushPrefab(string name, GameObject holder, int order)
        {
            var go = Obj(name, holder);
            go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            go.AddComponent<SortingOrder>().SortingLayerOrder = order;
            return go;
        }

        static Texture2D BlankTexture(string name) { return new Texture2D(8, 8) { name = name }; }

        /// <summary>A drawing: its outline, a layer per region (collider on the canvas; camera, base and
        /// brush container off to the side at x 100, 110, ...), and the model its layers colour.</summary>
        static PaintDrawing Drawing(string name, bool withModel, params (string name, float y, float height)[] regions)
        {
            // The drawing root is inactive and unparented, so its layers, cameras and model
            // neither run nor show until it is activated.
            var drawing = Hidden("Drawing" + name).AddComponent<PaintDrawing>();
            drawing.Outline = BlankTexture("Outline" + name);
            drawing.Layers = new List<PaintLayer>();
            var materials = new List<Material>();
            for (int i = 0; i < regions.Length; i++)
            {
                var layer = Obj(name + regions[i].name, drawing.gameObject).AddComponent<PaintLayer>();
                layer.Mask = BlankTexture("Mask" + name + regions[i].name);
                layer.Canvas = Obj("CanvasArea", layer.gameObject, 0, regions[i].y);
                // Each collider is 1.6 wide, the canvas's full width, and centred on the region's
                // y: Body at 0.2 with height 0.8 covers -0.2 to 0.6 and Belly at -0.4 with 0.4
                // covers -0.6 to -0.2, so the two tile the canvas without overlap; Roof and Walls
                // split it at 0 the same way.
                Box(layer.Canvas, 1.6f, regions[i].height);
                // Layer i gets its own column at x 100 + 10i, so 100 then 110, with its camera one
                // unit higher at y 1 and its base and brush container at y 0.
                float x = 100 + 10 * i;
                layer.Camera = Obj("LayerCamera", layer.gameObject, x, 1).AddComponent<Camera>();
                layer.CanvasBase = Obj("CanvasBase", layer.gameObject, x).AddComponent<MeshRenderer>();
                layer.CanvasBase.material = new Material("CanvasBase");
                layer.BrushContainer = Obj("BrushContainer", layer.gameObject, x).transform;
                drawing.Layers.Add(layer);
                // One material per region, named after drawing and region, such as DinosaurBody.
                materials.Add(new Material(name + regions[i].name));
            }
            if (withModel)
            {
                // The model starts inactive in the painter camera's column at x -100, and its
                // renderer takes every region material.
                var model = Hidden(name + "Model", drawing.gameObject, -100, -3);
                model.AddComponent<Animator>();
                model.AddComponent<MeshRenderer>().sharedMaterials = materials.ToArray();
                drawing.Model = model.AddComponent<Paint3DModel>();
                // Needs at least two regions: with fewer, materials[1] throws
                // ArgumentOutOfRangeException; only the dinosaur asks for a model.
                drawing.Model.Material = materials[0];
                drawing.Model.Material2 = materials[1];
            }
            return drawing;
        }

        /// <summary>
        /// Builds an inactive popup 200 to the right of the panel at the given y, with one swatch
        /// button per colour at x 0, 100, 200 and 300, tinted through the button's Image.
        /// </summary>
        static GameObject ColorPopup(string name, GameObject parent, float y, params (string name, Color color)[] swatches)
        {
            var popup = Hidden(name, parent, 200, y);
            for (int i = 0; i < swatches.Length; i++)
                Button("Swatch" + swatches[i].name, popup, 100 * i).GetComponent<Image>().color = swatches[i].color;
            return popup;
        }

        /// <summary>
        /// Builds the photo scene: an AR camera, a sound manager, an image target whose character
        /// shows only while the target is found, and the photo interface with sticker pages, a
        /// clear button and a flash.
        /// </summary>
        public static void PhotoMode()
        {
            Obj("EasyAR_Startup").AddComponent<EasyARBehaviour>().Key = "";
            var camera = Obj("ARCamera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.localPosition = new Vector3(0, 0, -10);

            var sounds = Obj("SoundManager").AddComponent<SoundManager>();
            // The tag CharacterTap here is the key that the click listener on the character plays
            // later; both strings must match.
            sounds.Sounds = new List<SoundManager.GameSound> { new SoundManager.GameSound { Tag = "CharacterTap", Clip = Audio(Obj("CharacterTap", sounds.gameObject), "CharacterTap") } };

            // The image target and its character, shown while the camera sees the target. Tapping the
            // body plays its next animation, tapping the head makes it speak.
            var target = Obj("ImageTarget");
            target.AddComponent<ImageTargetBehaviour>();
            var handler = target.AddComponent<CanvasTrackableEventHandler>();
            var character = Hidden("Character", target);
            character.transform.localEulerAngles = new Vector3(0, 180, 0);
            var animator = character.AddComponent<Animator>();
            character.AddComponent<MeshRenderer>();
            character.AddComponent<Collider>();
            character.AddComponent<ModelInteraction>().Animator = animator;
            var head = Obj("Head", character, 0, 1.5f);
            head.AddComponent<Collider>();
            var voice = head.AddComponent<ModelInteraction>();
            voice.Animator = animator;
            voice.AnimationType = ModelInteraction.AnimationTriggerType.PlayVoice;
            voice.AnimationKeyName = "Talk";
            // A two second voice clip sits on the head, the object with its own collider and
            // PlayVoice interaction.
            voice.AudioSource = Audio(head, "CharacterVoice", 2);
            character.AddComponent<LookAtCamera>().HeadBone = head.transform;
            character.AddComponent<EventSelector>().OnClick.AddListener(() => sounds.PlaySound("CharacterTap"));
            var label = Obj("NameCanvas", character, 0, 2.2f);
            label.AddComponent<Canvas>();
            Text("CharacterName", label, "Dino");
            handler.OnFound.AddListener(() => character.SetActive(true));
            // The character starts inactive from Hidden, so none of it shows until OnFound fires.
            handler.OnLost.AddListener(() => character.SetActive(false));

            // global:: is needed because inside Scenes the name PhotoMode resolves to this static
            // method, not to the component type.
            var photo = Obj("PhotoMode").AddComponent<global::PhotoMode>();
            photo.ObjectsContainer = Obj("StickersContainer").transform;
            var ui = Obj("PhotoInterface");
            photo.ObjectsToHide = new List<GameObject> { ui };
            photo.Photo = Button("PhotoButton", ui, 860, -400);
            Button("ClearButton", ui, 860, -200).onClick.AddListener(photo.ClearObjects);
            var panel = Image("StickersPanel", ui, "StickersPanel", 0, -420).gameObject;
            var hide = Button("HideStickersButton", panel, 0, 110);
            hide.transform.localScale = new Vector3(1, -1, 1);
            // Hiding slides the sticker panel on Y from -420 to -640 over the default 0.3 seconds.
            hide.gameObject.AddComponent<HideInterfaceButton>().Tween = Tween(panel).SetPosition(TweenAxis.Y, -420, -640, true);
            Button("PageDownButton", panel, -600, 0).onClick.AddListener(photo.PageDown);
            Button("PageUpButton", panel, 600, 0).onClick.AddListener(photo.PageUp);
            // Sticker prefabs sit under an inactive holder, like PaintMode's brush prefabs, so the
            // originals never show.
            var prefabs = Hidden("StickerPrefabs");
            photo.ButtonsPages = new List<GameObject>();
            var pages = new[] { new[] { "Hat", "Glasses", "Mustache" }, new[] { "Crown", "Bow", "Star" }, new[] { "Heart", "Balloon", "Flower" } };
            for (int p = 0; p < pages.Length; p++)
            {
                var page = Obj("StickersPage" + p, panel);
                for (int i = 0; i < pages[p].Length; i++)
                {
                    var prefab = Image("Sticker" + pages[p][i], prefabs, "Sticker" + pages[p][i]).gameObject;
                    prefab.AddComponent<DragOnCanvas>();
                    // Buttons sit at x -300, 0 and 300 and use the same sprite name as the prefab
                    // they spawn.
                    var button = Image("StickerButton" + pages[p][i], page, "Sticker" + pages[p][i], -300 + 300 * i).gameObject.AddComponent<PhotoObjectButton>();
                    button.Prefab = prefab;
                    button.Container = photo.ObjectsContainer;
                }
                photo.ButtonsPages.Add(page);
            }
            var flash = Hidden("PhotoFlash");
            flash.AddComponent<Image>().color = new Color(1, 1, 1, 0);
            // The flash is white at alpha 0 and carries two fades: Id 0 at 0.1 seconds, stored as
            // PhotoFlash, and Id 1 at 0.3 seconds, kept only on the object.
            photo.PhotoFlash = Fade(flash, 0.1f);
            Fade(flash, 0.3f, 1);
        }
    }
}

// Game01 … Game04: the matching, bush, intruder-letter and spelling games, each with the header,
// points and result popup of GameCommon. Pictures and names sit in rows far enough apart that a
// drag's collider box meets only the slot it is dropped on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// Sprite names are made by prefixing these names, so every sprite array built from this
        /// list lines up index by index: in Game01, CharSprites[i] and NameSprites[i] are the same
        /// animal.
        /// </summary>
        static readonly string[] Animals = { "Gato", "Cachorro", "Vaca", "Porco", "Pato", "Galinha", "Cavalo", "Ovelha" };

        public static void Game01()
        {
            var canvas = GameCommon("Arraste cada figura até o seu nome.", 3, 6, 9, false);
            var camera = Obj("Main Camera");
            // The camera carries the MainCamera tag, so a lookup by that tag finds it.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var game = Obj("Game01").AddComponent<global::Game01>();
            game.CharSprites = Animals.Select(a => Sprite("Figura" + a)).ToArray();
            game.NameSprites = Animals.Select(a => Sprite("Nome" + a)).ToArray();
            game.CharSlots = new Game01CharSlot[3];
            game.NameSlots = new Game01NameSlot[3];
            var names = Obj("Names", canvas);
            var pictures = Obj("Pictures", canvas);
            for (int i = 0; i < 3; i++)
            {
                // The three columns sit at x -450, 0 and 450. Names are at y -250 and pictures at
                // y 200.
                float x = (i - 1) * 450;
                var name = Obj("NameSlot" + i, names, x, -250).AddComponent<Game01NameSlot>();
                name.Image = name.gameObject.AddComponent<Image>();
                // A 300-wide box in columns 450 apart leaves 150 between neighbouring name boxes,
                // so a dropped picture's 160-wide box can touch only one name.
                name.Collider = Box(name.gameObject, 300, 100);
                // This marker 110 above the name is the place a picture goes to once matched.
                name.CharSlot = Obj("PicturePlace", name.gameObject, 0, 110).transform;
                var feedback = Image("NameFeedback", name.gameObject, "NameFeedback");
                // The feedback image starts transparent, so it shows only when its tween runs.
                feedback.color = new Color(1, 1, 1, 0);
                name.FeedbackAnimation = Tween(feedback.gameObject);
                name.CorrectColor = Color.green;
                name.IncorrectColor = Color.red;
                game.NameSlots[i] = name;

                var picture = Image("Picture" + i, pictures, null, x, 200);
                var slot = picture.gameObject.AddComponent<Game01CharSlot>();
                slot.Image = picture;
                slot.Drag = picture.gameObject.AddComponent<DragOnCanvas>();
                slot.Collider = Box(picture.gameObject, 160, 160);
                slot.SlotToNameAnimation = Tween(picture.gameObject, 0.3f);
                // These marks are not hidden: they are only shrunk to zero, waiting for their pop.
                slot.CorrectMarkAnimation = Mark("CorrectMark", picture.gameObject, false);
                slot.IncorrectMarkAnimation = Mark("WrongMark", picture.gameObject, false);
                game.CharSlots[i] = slot;
            }
        }

        public static void Game02()
        {
            var canvas = GameCommon("Qual animal está escondido no arbusto?", 1, 3, 5, true);
            var game = Obj("Game02").AddComponent<global::Game02>();
            // Each animal brings an icon and two bush sprites, all named from the same list, so
            // the icon and its bush images share an index.
            game.Animals = Animals.Select(a => new global::Game02.AnimalOnBush
            {
                Icon = Sprite("Icone" + a),
                Images = new[] { Sprite("Arbusto" + a + "0"), Sprite("Arbusto" + a + "1") },
            }).ToArray();
            var bush = Obj("Bush", canvas, 0, 150);
            game.AnimalOnBushImage = Image("AnimalOnBush", bush);
            var cover = Image("BushCover", bush, "BushCover").gameObject;
            // The bush cover starts at scale zero and pops in over half a second.
            cover.transform.localScale = Vector3.zero;
            game.AnimalOnBushCover = Pop(cover, 0.5f);
            game.Icons = new Image[3];
            game.Buttons = new Button[3];
            game.ButtonsAnimation = new PotaTween[3];
            game.CorrectMarkAnimation = new PotaTween[3];
            game.WrongMarkAnimation = new PotaTween[3];
            for (int i = 0; i < 3; i++)
            {
                // Three answer buttons at x -350, 0 and 350, each shrunk to zero until its pop
                // tween brings it in.
                var button = Button("AnswerButton" + i, canvas, (i - 1) * 350, -300);
                button.transform.localScale = Vector3.zero;
                game.Buttons[i] = button;
                game.ButtonsAnimation[i] = Pop(button.gameObject);
                game.Icons[i] = Image("Icon" + i, button.gameObject);
                // Marks on the buttons are built hidden, so the game must show one before popping
                // it.
                game.CorrectMarkAnimation[i] = Mark("CorrectMark" + i, button.gameObject, true);
                game.WrongMarkAnimation[i] = Mark("WrongMark" + i, button.gameObject, true);
            }
        }

        public static void Game03()
        {
            var canvas = GameCommon("Toque nas letras intrusas: X, Y e W.", 10, 20, 30, true);
            var game = Obj("Game03").AddComponent<global::Game03>();
            game.Phrases = new List<string> { "O GATO BEBE LEITE", "A VACA COME CAPIM", "O SOL BRILHA", "A LUA BRILHA NO CEU", "O PATO NADA" };
            // The letter template is built hidden under Board, so the template itself never shows.
            // Only the letters the game makes from it do.
            var prefab = Hidden("Letter", Obj("Board", canvas));
            var letter = prefab.AddComponent<Game03Letter>();
            letter.Transform = (RectTransform)prefab.transform;
            letter.Letter = prefab.AddComponent<Text>();
            letter.Button = prefab.AddComponent<Button>();
            // The button's target graphic is the letter's Text, so the button's tint acts on the
            // letter.
            letter.Button.targetGraphic = letter.Letter;
            letter.CorrectColor = Color.green;
            letter.WrongColor = Color.red;
            game.LetterPrefab = letter;
        }

        public static void Game04()
        {
            var canvas = GameCommon("Arraste as letras até os espaços, na ordem da palavra.", 4, 8, 12, true);
            var game = Obj("Game04").AddComponent<global::Game04>();
            game.Words = new List<string> { "SOL", "LUA", "GATO", "BOLA", "PATO", "FOCA", "PEIXE" };
            // Five slots and five blocks cover the longest word, PEIXE.
            game.LetterBlocks = new Game04LetterBlock[5];
            game.LetterSlots = new Game04LetterSlot[5];
            var slots = Obj("Slots", canvas);
            var blocks = Obj("Blocks", canvas);
            for (int i = 0; i < 5; i++)
            {
                // Columns sit at x -500, -250, 0, 250 and 500. Slots are at y -250 and blocks at y
                // 250, with 100-wide boxes in columns 250 apart.
                float x = (i - 2) * 250;
                var slot = Obj("LetterSlot" + i, slots, x, -250).AddComponent<Game04LetterSlot>();
                slot.Image = slot.gameObject.AddComponent<Image>();
                slot.Image.sprite = Sprite("LetterSlot");
                slot.Collider = Box(slot.gameObject, 100, 100);
                slot.BlockTransform = slot.transform;
                // The line end sits 60 above the slot and the block's anchor 60 below the block,
                // giving the line its two ends.
                slot.LineFinalTransform = Obj("LineEnd", slot.gameObject, 0, 60).transform;
                slot.SlotFade = Tween(slot.gameObject).SetAlpha(1, 0.3f);
                game.LetterSlots[i] = slot;

                var image = Image("LetterBlock" + i, blocks, "LetterBlock", x, 250);
                var block = image.gameObject.AddComponent<Game04LetterBlock>();
                block.Image = image;
                block.Text = Text("BlockLetter", image.gameObject);
                block.Drag = image.gameObject.AddComponent<DragOnCanvasAnchorerd>();
                block.Collider = Box(image.gameObject, 100, 100);
                block.ToBlockAnimation = Tween(image.gameObject, 0.3f);
                block.Line = Obj("Line", image.gameObject).AddComponent<LineRenderer>();
                block.LineFinalAnchor = (RectTransform)Obj("LineAnchor", image.gameObject, 0, -60).transform;
                block.LineColor = new Color(1, 1, 1, 0.45f);
                game.LetterBlocks[i] = block;
            }
        }

        /// <summary>A right or wrong mark that pops in; a hidden one is shown by the game first.</summary>
        static PotaTween Mark(string name, GameObject parent, bool hidden)
        {
            // A mark built hidden needs the game to show it; either way it starts at scale zero
            // and waits for the returned pop tween.
            var mark = hidden ? Hidden(name, parent) : Obj(name, parent);
            // Trailing 0, 1 and 2 are trimmed, so "WrongMark2" uses the sprite "WrongMark" shared
            // by every index.
            mark.AddComponent<Image>().sprite = Sprite(name.TrimEnd('0', '1', '2'));
            mark.transform.localScale = Vector3.zero;
            return Pop(mark);
        }
    }
}

// Game05 … Game08: the memory pairs, the counting table, the swap puzzle and the story slot machine.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        static readonly string[] Game05Animals = { "Cachorro", "Gato", "Coelho", "Pato", "Vaca", "Cavalo" };

        /// <summary>Six animals: twelve cards, each animal once as picture and once as name, 4 by 3.</summary>
        public static void Game05()
        {
            var canvas = GameCommon("Encontre os pares: cada animal e o seu nome.", 2, 4, 6, false);
            var game = Obj("Game05", canvas).AddComponent<global::Game05>();
            game.CardsAnimals = new Sprite[Game05Animals.Length];
            game.CardsNames = new Sprite[Game05Animals.Length];
            for (int i = 0; i < Game05Animals.Length; i++)
            {
                game.CardsAnimals[i] = Sprite("Animal" + Game05Animals[i]);
                game.CardsNames[i] = Sprite("Name" + Game05Animals[i]);
            }
            game.Cards = new Game05Card[12];
            for (int i = 0; i < 12; i++)
            {
                var button = Button("Card" + i, canvas, -450 + 300 * (i % 4), 250 - 250 * (i / 4));
                var card = button.gameObject.AddComponent<Game05Card>();
                card.Button = button;
                card.Image = button.GetComponent<Image>();
                card.Image.sprite = Sprite("CardBack");
                // The turn: half of it (0.25 s) brings the card edge-on, where the face is swapped.
                card.Animation = Tween(button.gameObject, 0.5f).SetRotation(Vector3.zero, new Vector3(0, 180, 0), true);
                var outline = Image("Outline" + i, button.gameObject, "CardOutline");
                card.OutlineAnimation = Tween(outline.gameObject, 0.5f);
                card.CorrectOutlineColor = Color.green;
                card.IncorrectOutlineColor = Color.red;
                game.Cards[i] = card;
            }
        }

        /// <summary>Six pieces fall, some on the table and the rest in the box; count the table's.</summary>
        public static void Game06()
        {
            var canvas = GameCommon("Conte as peças que ficaram na mesa.", 1, 3, 5, true);
            var game = Obj("Game06", canvas).AddComponent<global::Game06>();
            var table = Image("Table", canvas, "Table", -250, 0).gameObject;
            var box = Image("Box", canvas, "Box", 500, 0).gameObject;
            game.TablePositions = new Transform[6];
            game.BoxPositions = new Transform[6];
            game.Pieces = new Game06Piece[6];
            for (int i = 0; i < 6; i++)
            {
                game.TablePositions[i] = Obj("TablePosition" + i, table, -300 + 300 * (i % 3), 100 - 200 * (i / 3)).transform;
                game.BoxPositions[i] = Obj("BoxPosition" + i, box, -80 + 160 * (i % 2), 160 - 160 * (i / 2)).transform;
                var piece = Image("Piece" + i, canvas, "Piece").gameObject.AddComponent<Game06Piece>();
                // Raised = large and transparent, as held above the table; reversed, it drops.
                piece.Animation = Tween(piece.gameObject, 0.5f).SetScale(Vector3.one, Vector3.one * 3).SetAlpha(1, 0);
                game.Pieces[i] = piece;
            }
            var panel = Obj("NumberPanel", canvas, 0, -380);
            game.MinusButton = Button("MinusButton", panel, -200);
            game.NumberButton = Button("NumberButton", panel);
            game.NumberText = Text("NumberText", game.NumberButton.gameObject, "0");
            game.PlusButton = Button("PlusButton", panel, 200);
            game.OkButton = Button("OkButton", panel, 400);
        }

        /// <summary>Three characters cut in four pieces on a 2×2 board; the reference shows the whole one.</summary>
        public static void Game07()
        {
            var canvas = GameCommon("Troque as peças de lugar até montar o personagem.", 1, 2, 3, false);
            var game = Obj("Game07", canvas).AddComponent<global::Game07>();
            string[] characters = { "Menino", "Menina", "Cachorro" };
            game.CharactersPieces = new global::Game07.CharSprites[characters.Length];
            game.CharactersReferences = new Sprite[characters.Length];
            for (int c = 0; c < characters.Length; c++)
            {
                game.CharactersPieces[c].Sprites = Sprites("Character" + characters[c] + "Piece", 4);
                game.CharactersReferences[c] = Sprite("Character" + characters[c]);
            }
            game.Reference = Image("Reference", canvas, "Character" + characters[0], 650, 0);
            // Slots 400 apart with 150-wide boxes: a piece dragged to any slot, diagonals too, touches only that slot's piece.
            var board = Obj("Board", canvas);
            game.Pieces = new Game07Piece[4];
            for (int i = 0; i < 4; i++)
            {
                var image = Image("Piece" + i, board, null, -200 + 400 * (i % 2), 200 - 400 * (i / 2));
                var piece = image.gameObject.AddComponent<Game07Piece>();
                piece.Image = image;
                piece.Drag = image.gameObject.AddComponent<DragOnCanvasAnchorerd>();
                piece.Collider = Box(image.gameObject, 150, 150);
                piece.CorrectMark = Hidden("CorrectMark" + i, image.gameObject, 60, -60);
                piece.CorrectMark.AddComponent<Image>().sprite = Sprite("CorrectMark");
                game.Pieces[i] = piece;
            }
        }

        /// <summary>The lever and three reels: characters, numbers 1 to 30 in digit sprites, situations.</summary>
        public static void Game08()
        {
            var canvas = GameCommon("Puxe a alavanca e invente uma história.", 0, 0, 0, false);
            var game = Obj("Game08", canvas).AddComponent<global::Game08>();
            game.Characters = Sprites("Character", 6);
            game.Numbers = Sprites("Number", 10);
            game.Situations = Sprites("Situation", 6);
            game.CharactersRoll = Reel("CharactersRoll", canvas, -400).AddComponent<Game08Roll>();
            game.NumbersRoll = Reel("NumbersRoll", canvas, 0).AddComponent<Game08RollNumber>();
            game.SituationsRoll = Reel("SituationsRoll", canvas, 400).AddComponent<Game08Roll>();
            game.CharactersRoll.RollAnimation = Roll(game.CharactersRoll.gameObject);
            game.NumbersRoll.RollAnimation = Roll(game.NumbersRoll.gameObject);
            game.SituationsRoll.RollAnimation = Roll(game.SituationsRoll.gameObject);
            game.CharactersRoll.Slots = ReelSlots(game.CharactersRoll.gameObject, game.Characters[0]);
            game.SituationsRoll.Slots = ReelSlots(game.SituationsRoll.gameObject, game.Situations[0]);
            var strip = game.NumbersRoll.transform.GetChild(0).gameObject;
            game.NumbersRoll.Slots = new Game08RollNumber.NumberImages[3];
            for (int i = 0; i < 3; i++)
            {
                var slot = Obj("Slot" + i, strip, 0, 200 * i - 400);
                game.NumbersRoll.Slots[i].SingleNumber = Image("SingleNumber", slot, "Number1");
                game.NumbersRoll.Slots[i].Number1 = Image("Number1", slot, null, -40);
                game.NumbersRoll.Slots[i].Number2 = Image("Number2", slot, null, 40);
                game.NumbersRoll.Slots[i].Number1.enabled = false;
                game.NumbersRoll.Slots[i].Number2.enabled = false;
            }
            game.LeverButton = Button("LeverButton", canvas, 700, 0);
            game.LeverAnimation = Obj("Lever", game.LeverButton.gameObject).AddComponent<SkeletonGraphic>();
        }

        // A reel: its window, and the strip that rolls through it (slot 0 at the top, slot 2 in the window at the end).
        static GameObject Reel(string name, GameObject canvas, float x)
        {
            var reel = Image(name, canvas, "ReelWindow", x, 0).gameObject;
            Obj("Strip", reel);
            return reel;
        }

        // Each loop the strip runs down two slots, carrying slot 0 (the last result) into the window to slot 2.
        static PotaTween Roll(GameObject reel)
        {
            var roll = Tween(reel.transform.GetChild(0).gameObject, 0.15f).SetPosition(TweenAxis.Y, 400, 0, true);
            roll.LoopsNumber = 8;
            return roll;
        }

        static Image[] ReelSlots(GameObject reel, Sprite first)
        {
            var slots = new Image[3];
            for (int i = 0; i < 3; i++)
                slots[i] = Image("Slot" + i, reel.transform.GetChild(0).gameObject, first.name, 0, 200 * i - 400);
            return slots;
        }
    }
}

/*
 * Plays Game01 to Game04 through text commands given to Run (click, drag and wait, with a #n
 * suffix where several objects share a name) and checks what each game shows afterwards. Each test
 * starts a scene with Player.Start, waits for it to set up, then acts as a user would. It reads
 * the right answer from the game's own fields (identifiers, sprites, letters, line end points), so
 * the tests follow whatever layout the game chose. The static helpers look up the game, the header
 * and the popup again on each use, so they still work after Replay reloads the scene. Stars are
 * checked either after whole matches or by calling the points controller directly.
 */
using System;
using System.Linq;
using GamesPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GamesTests
{
    public class Games01To04Tests : PlayerTest
    {
        /// <summary>
        /// The popup texts the star theory at the end expects for three and for two stars.
        /// </summary>
        const string ThreeStars = "Incrível! Você acertou tudo.", TwoStars = "Parabéns! Você foi muito bem.";

        static GameHeader Header { get { return GameHeader.Instance; } }

        static string PopupMessage { get { return Get<Text>("PopupMessage").text; } }

        /// <summary>
        /// Counts only stars whose scale is exactly 1. A star that is hidden or still scaling up
        /// counts as not shown, so callers wait for the popup before counting.
        /// </summary>
        static int StarsShown()
        {
            return new[] { "StarLeft", "StarCenter", "StarRight" }.Count(s => Player.Find(s).transform.localScale.x == 1);
        }

        /// <summary>
        /// Checks the header text and the sound at once, but the color only after a 0.4-second
        /// wait. Each test calls this right after the answer that should trigger it.
        /// </summary>
        static void AssertHeader(string[] texts, Color color, SFX sound)
        {
            Assert.Contains(Header.HeaderText.text, texts);
            Assert.True(sound.Source.isPlaying);
            Run("wait 0.4");
            Assert.Equal(color, Header.HeaderText.color);
        }

        // ---- Game01: pictures onto names ----

        static Game01 G1 { get { return UnityEngine.Object.FindObjectOfType<Game01>(); } }

        /// <summary>
        /// Finds the name slot whose Identifier matches the picture's. For example, if CharSlots[0]
        /// shares its identifier with NameSlots[2], this gives 2. With no match it gives -1, which
        /// becomes the command target "NameSlot-1".
        /// </summary>
        static int NameOf(int picture)
        {
            return Array.FindIndex(G1.NameSlots, n => n.Identifier == G1.CharSlots[picture].Identifier);
        }

        [Fact]
        public void Game01_MatchingEveryPictureGivesThreeStars_AndReplayReloads()
        {
            Player.Start("Game01");
            Run("wait 1");
            // Three rounds of three pictures each; round + i is 0 only for the first drop, so the
            // header is checked once.
            for (int round = 0; round < 3; round++)
            {
                for (int i = 0; i < 3; i++)
                {
                    int name = NameOf(i);
                    Run($"drag Picture{i} NameSlot{name}", "wait 0.7");
                    Assert.Equal(G1.NameSlots[name].CharPosition, Player.Find("Picture" + i).transform.position);
                    if (round + i == 0)
                        AssertHeader(Header.CorrectTexts, Header.CorrectColor, Header.PositiveFeedback);
                    Assert.Equal(Color.green, G1.NameSlots[name].FeedbackAnimation.GetComponent<Image>().color);
                }
                // Picture0's clone carries the correct mark once the round's three drops are done;
                // the next second lets the round change.
                Assert.Equal(1, Player.Find("Picture0(Clone)/CorrectMark").transform.localScale.x);
                Run("wait 1");
            }
            Run("wait 3");
            Assert.Equal(3, G1.NumberOfRounds);
            Assert.Equal(ThreeStars, PopupMessage);
            Assert.Equal(3, StarsShown());

            // G1 is looked up again, so NumberOfRounds 0 shows the reloaded game, not the finished
            // one.
            Run("click ReplayButton", "wait 1");
            Assert.Equal("Game01", EngineLoop.ActiveScene);
            Assert.Equal(0, G1.NumberOfRounds);
            Assert.False(Player.Find("PopupCanvas").activeSelf);
        }

        [Fact]
        public void Game01_WrongDropScoresWrong_AndReturnsThePicture()
        {
            Player.Start("Game01");
            // With no points needed for star one, the final check that the star stays locked rests
            // on the wrong drop, not on a lack of points.
            GamesPointsController.Instance.StarOnePointsToUnlock = 0;
            Run("wait 1");
            // Picks the next of the three slots after the right one, wrapping: right slot 2 gives
            // wrong slot 0. It is never the right one.
            int wrong = (NameOf(0) + 1) % 3;
            var picture = G1.CharSlots[0];
            var start = picture.transform.position;
            Run($"drag Picture0 NameSlot{wrong}", "wait 0.7");
            AssertHeader(Header.WrongTexts, Header.WrongColor, Header.NegativeFeedback);
            var feedback = G1.NameSlots[wrong].FeedbackAnimation.GetComponent<Image>();
            Assert.Equal(Color.red, feedback.color);
            Assert.Equal(1, Player.Find("Picture0(Clone)/WrongMark").transform.localScale.x);

            // After a second the wrong drop is undone: picture back at its start, draggable again,
            // red feedback faded to alpha 0, clone removed.
            Run("wait 1");
            Assert.Equal(start, picture.transform.position);
            Assert.True(picture.Drag.IsEnabled);
            Assert.Equal(0, feedback.color.a);
            Assert.Null(Player.Find("Picture0(Clone)"));

            // A drop outside every name puts the picture back without a score, also once it has
            // passed over a name on the way.
            Run("drag Picture0 Header");
            Assert.Equal(start, picture.transform.position);
            // A bare GameObject serves only as a position for the drag command to aim at, 800
            // units below the picture's start.
            new GameObject("PastTheNames").transform.position = start + new Vector3(0, -800, 0);
            Run("drag Picture0 PastTheNames");
            Assert.Equal(start, picture.transform.position);
            Assert.Null(Player.Find("Picture0(Clone)"));
            // Ends the match with only the one wrong drop scored, then reads the star state.
            GamesPointsController.Instance.OnMatchCompleted();
            Assert.False(GamesPointsController.Instance.StarOneUnlocked);
        }

        // ---- Game02: the animal in the bush ----

        static Game02 G2 { get { return UnityEngine.Object.FindObjectOfType<Game02>(); } }

        /// <summary>
        /// The index of the answer button whose icon is the hidden animal's icon, or -1 if none is.
        /// </summary>
        static int RightButton()
        {
            return Array.FindIndex(G2.Icons, i => i.sprite == G2.Animals[G2.SortedAnimalIndex].Icon);
        }

        [Fact]
        public void Game02_PickingEveryHiddenAnimalGivesThreeStars_AndBackLeaves()
        {
            Player.Start("Game02");
            Run("wait 1");
            for (int round = 0; round < 5; round++)
            {
                // The bush sprite's name must begin with "Arbusto" followed by the animal part of
                // the right icon's name.
                Assert.StartsWith("Arbusto" + AnimalOf(G2.Animals[G2.SortedAnimalIndex].Icon), G2.AnimalOnBushImage.sprite.name);
                // The three buttons must offer three different icons.
                Assert.Equal(3, G2.Icons.Select(i => i.sprite).Distinct().Count());
                int right = RightButton();
                Run($"click AnswerButton{right}");
                Assert.True(Player.Find($"CorrectMark{right}").activeSelf);
                AssertHeader(Header.CorrectTexts, Header.CorrectColor, Header.PositiveFeedback);
                Run("wait 2");
            }
            Run("wait 2");
            Assert.Equal(ThreeStars, PopupMessage);

            Run("click ButtonBack", "wait 1");
            Assert.Equal("GamesGallery", EngineLoop.ActiveScene);
            Assert.Equal("GamesGallery", EngineLoop.ActiveScene);
        }

        /// <summary>
        /// Strips the "Icone" prefix from the icon's name. A name shorter than the prefix makes
        /// Substring throw.
        /// </summary>
        static string AnimalOf(Sprite icon) { return icon.name.Substring("Icone".Length); }

        [Fact]
        public void Game02_WrongPickEndsTheRound_AndBreaksThePerfectMatch()
        {
            Player.Start("Game02");
            Run("wait 1");
            // Any of the other two buttons: right button 2 gives wrong button 0.
            int wrong = (RightButton() + 1) % 3;
            Run($"click AnswerButton{wrong}");
            Assert.True(Player.Find($"WrongMark{wrong}").activeSelf);
            // One pick locks all three buttons until the round moves on.
            Assert.All(G2.Buttons, b => Assert.False(b.interactable));
            AssertHeader(Header.WrongTexts, Header.WrongColor, Header.NegativeFeedback);

            // After two seconds the wrong round counts as played: NumberOfRounds is 1, the mark is
            // hidden and the buttons work again.
            Run("wait 2");
            Assert.Equal(1, G2.NumberOfRounds);
            Assert.False(Player.Find($"WrongMark{wrong}").activeSelf);
            Assert.All(G2.Buttons, b => Assert.True(b.interactable));
            // The other four rounds are answered right, so one wrong pick in five yields two stars
            // instead of three.
            for (int round = 1; round < 5; round++)
                Run($"click AnswerButton{RightButton()}", "wait 2");
            Run("wait 2");
            // Once the match is over, the header is back to the game description in its default
            // color.
            Assert.Equal(Header.GameDescription, Header.HeaderText.text);
            Assert.Equal(Header.DefaultColor, Header.HeaderText.color);
            Assert.Equal(TwoStars, PopupMessage);
            Assert.Equal(2, StarsShown());
        }

        // ---- Game03: intruder letters ----

        static int LetterNumber(Func<Game03Letter, bool> which)
        {
            // Collects the active "Letter(Clone)" objects in AllObjects order and gives the
            // 1-based position of the first that matches, or 0 when none does. That number goes
            // into the "#n" of the click command.
            var letters = EngineLoop.AllObjects().Where(o => o.activeInHierarchy && o.name == "Letter(Clone)").ToList();
            return letters.FindIndex(o => which(o.GetComponent<Game03Letter>())) + 1;
        }

        [Fact]
        public void Game03_TappingEveryIntruderGivesThreeStars()
        {
            Player.Start("Game03");
            Run("wait 1");
            for (int phrase = 0; phrase < 3; phrase++)
            {
                // Each tapped intruder closes and drops out of the next count, so the loop ends
                // when the phrase has no intruder left.
                for (int n; (n = LetterNumber(l => l.MarkedToRemove)) > 0;)
                    Run($"click Letter(Clone)#{n}");
                Assert.Equal(phrase + 1, UnityEngine.Object.FindObjectOfType<Game03>().NumberOfRoundsCompleted);
                AssertHeader(Header.CorrectTexts, Header.CorrectColor, Header.PositiveFeedback);
                Run("wait 3");
            }
            Run("wait 3");
            Assert.Equal(2, UnityEngine.Object.FindObjectOfType<Game03>().Phrases.Count);
            Assert.Equal(ThreeStars, PopupMessage);
        }

        [Fact]
        public void Game03_RealLetterStaysAndScoresWrong_IntruderCloses()
        {
            Player.Start("Game03");
            Run("wait 1");
            int real = LetterNumber(l => !l.MarkedToRemove);
            Run($"click Letter(Clone)#{real}");
            // Tapping a real letter leaves it in place: the first real letter is still at the same
            // position.
            Assert.Equal(real, LetterNumber(l => !l.MarkedToRemove));

            int intruder = LetterNumber(l => l.MarkedToRemove);
            var tapped = Player.Find($"Letter(Clone)#{intruder}").GetComponent<Game03Letter>();
            // The letter after the intruder in its word. The intruder must not be the word's last
            // letter, or the index is out of range.
            var next = tapped.WordParent.Letters[tapped.IndexOnWord + 1].Transform;
            float x = next.anchoredPosition.x;
            Run($"click Letter(Clone)#{intruder}");
            Assert.False(tapped.gameObject.activeSelf);
            // Closing the intruder moves the next letter 100 units left: x 250 becomes 150.
            Assert.Equal(x - 100, next.anchoredPosition.x);

            // After one tap on a real letter, ending the match must not give star three.
            GamesPointsController.Instance.OnMatchCompleted();
            Assert.False(GamesPointsController.Instance.StarThreeUnlocked);
        }

        // ---- Game04: spelling with letter blocks ----

        static Game04 G4 { get { return UnityEngine.Object.FindObjectOfType<Game04>(); } }

        /// <summary>The block whose guide line ends at the slot, as the user follows the lines.</summary>
        static Game04LetterBlock BlockFor(Game04LetterSlot slot)
        {
            // Compares the world position of each active, draggable block's last guide-line point
            // with the slot's LineFinalPosition. First throws when no block's line ends there.
            return G4.LetterBlocks.First(b => b.gameObject.activeSelf && b.Drag.IsEnabled
                && b.transform.position + b.Line.GetPosition(b.Line.positionCount - 1) == slot.LineFinalPosition);
        }

        [Fact]
        public void Game04_SpellingThreeWordsGivesThreeStars()
        {
            Player.Start("Game04");
            Run("wait 1");
            for (int word = 0; word < 3; word++)
            {
                // Only the active slots belong to the current word, so the word length can differ
                // from round to round.
                var slots = G4.LetterSlots.Where(s => s.gameObject.activeSelf).ToList();
                foreach (var slot in slots)
                {
                    var block = BlockFor(slot);
                    // Following the guide line must lead to the block with the slot's letter.
                    Assert.Equal(slot.Letter, block.Letter);
                    Run($"drag {block.name} {slot.name}", "wait 0.5");
                    if (word == 0 && slot == slots[0])
                        AssertHeader(Header.CorrectTexts, Header.CorrectColor, Header.PositiveFeedback);
                    Assert.Equal(slot.BlockPosition, block.transform.position);
                    // A filled slot turns its collider off and takes no further drops.
                    Assert.False(slot.Collider.enabled);
                }
                Run("wait 1.5");
            }
            Run("wait 3");
            Assert.Equal(ThreeStars, PopupMessage);
        }

        [Fact]
        public void Game04_WrongOrMissedDropReturnsTheBlock()
        {
            Player.Start("Game04");
            Run("wait 1");
            var slot = G4.LetterSlots[0];
            // Any active block whose letter differs from slot 0's, so the drop on LetterSlot0 is
            // wrong.
            var block = G4.LetterBlocks.First(b => b.gameObject.activeSelf && b.Letter != slot.Letter);
            var start = block.transform.position;
            Run($"drag {block.name} LetterSlot0", "wait 0.5");
            AssertHeader(Header.WrongTexts, Header.WrongColor, Header.NegativeFeedback);
            Assert.Equal(start, block.transform.position);
            Assert.True(block.Drag.IsEnabled);
            Assert.True(slot.Collider.enabled);
            Assert.Equal(0, G4.NumberOfBlocksCompleted);

            // A later drop outside every slot is judged against none.
            new GameObject("AboveTheBlock").transform.position = start + new Vector3(0, 150, 0);
            Run($"drag {block.name} AboveTheBlock");
            Assert.Equal(start, block.transform.position);
            Assert.True(block.Line.gameObject.activeSelf);
            // No clone of the block stays behind after a drop that hits nothing.
            Assert.Null(Player.Find(block.name + "(Clone)"));
        }

        // ---- Points and popup ----

        [Theory]
        [InlineData(2, 0, false, 0, "Tente melhorar na próxima.")]
        [InlineData(4, 1, false, 1, "Muito bem, você conseguiu.")]
        [InlineData(6, 0, false, 2, TwoStars)]
        [InlineData(9, 0, false, 3, ThreeStars)]
        [InlineData(1, 0, true, 3, ThreeStars)]
        [InlineData(9, 1, true, 2, TwoStars)]
        public void StarTiersAndPopupMessage(int right, int wrong, bool perfectMatch, int stars, string message)
        {
            // The rows expect these outcomes. Four right and one wrong gives one star. With the
            // perfect match rule, one right and none wrong still gives three stars, while nine
            // right and one wrong falls to two.
            Player.Start("Game01"); // stars at 3, 6 and 9 points
            var points = GamesPointsController.Instance;
            points.StarThreePerfectMatch = perfectMatch;
            for (int i = 0; i < right; i++)
                points.OnCorrectAnswer();
            for (int i = 0; i < wrong; i++)
                points.OnIncorrectAnswer();
            points.OnMatchCompleted();
            // Opens the popup directly; the three-second wait lets the stars finish before they
            // are counted.
            GamesPopupController.Instance.StartPopup();
            Run("wait 3");
            Assert.Equal(message, PopupMessage);
            Assert.Equal(stars, StarsShown());
            // The replay button is shown at every tier, zero stars included.
            Assert.Equal(1, Player.Find("ReplayButton").transform.localScale.x);
        }
    }
}

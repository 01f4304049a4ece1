/*
 * Plays Game05 to Game08 through Run commands and checks the cards, counters, puzzle pieces and
 * reels, as well as the header feedback and popup they lead to. Each test starts a scene with
 * Player.Start and waits or clicks through whole rounds, reading the right answer from the game's
 * own fields (card identifiers, piece counts, slot and piece indices). Game instances are read
 * again after each reload, so checks after Replay see the new scene. Game08's reel results are
 * random, so one test reads the chosen number from the engine log and spins up to thirty times.
 */
using System.Linq;
using GamesPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GamesTests
{
    public class Games05To08Tests : PlayerTest
    {
        const string ThreeStars = "Incrível! Você acertou tudo.";

        static GameHeader Header { get { return GameHeader.Instance; } }

        /// <summary>
        /// Unlike a plain getter, this waits three seconds and requires the popup to be shown
        /// before it returns the message.
        /// </summary>
        static string PopupMessage()
        {
            Run("wait 3");
            Assert.True(Player.Find("PopupCanvas").activeSelf);
            return Get<Text>("PopupMessage").text;
        }

        // ---- Game05: memory pairs ----

        [Fact]
        public void Game05_FindingEveryPairGivesThreeStarsAndReplayReloads()
        {
            Player.Start("Game05");
            Run("wait 7");
            var cards = global::Game05.Instance.Cards;
            // Groups cards by Identifier and clicks the first and last card of each group, so each
            // pair is matched in one go.
            foreach (var pair in cards.GroupBy(c => c.Identifier))
            {
                Run("click " + pair.First().name, "wait 0.6", "click " + pair.Last().name, "wait 0.6");
                Assert.Contains(Header.HeaderText.text, Header.CorrectTexts);
                Assert.True(Header.PositiveFeedback.Source.isPlaying);
                // A matched pair stays face-up and can't be clicked again.
                Assert.True(pair.All(c => c.CardIsMatched && !c.Button.interactable));
                Run("wait 0.6");
            }
            Assert.Equal(ThreeStars, PopupMessage());
            // The right star at full scale means the third star was awarded.
            Assert.Equal(Vector3.one, Player.Find("StarRight").transform.localScale);

            Run("click ReplayButton", "wait 1");
            Assert.Equal("Game05", EngineLoop.ActiveScene);
            Assert.False(Player.Find("PopupCanvas").activeSelf);
            // Instance is read again after the reload, and none of its cards may be matched.
            Assert.DoesNotContain(global::Game05.Instance.Cards, c => c.CardIsMatched);
        }

        [Fact]
        public void Game05_WrongPairIsMarkedAndTurnsBack()
        {
            Player.Start("Game05");
            Run("wait 7");
            var cards = global::Game05.Instance.Cards;
            var first = cards[0];
            var other = cards.First(c => c.Identifier != first.Identifier);
            Run("click " + first.name, "wait 0.6");
            // An opened card can't be clicked a second time.
            Assert.False(first.Button.interactable);
            Run("click " + other.name);
            // Right after the second click, the first card still shows its face.
            Assert.Equal(first.CardImage, first.Image.sprite);
            Run("wait 0.9");
            Assert.Contains(Header.HeaderText.text, Header.WrongTexts);
            Assert.Equal(Color.red, Header.HeaderText.color);
            Assert.True(Header.NegativeFeedback.Source.isPlaying);

            // One more second turns both cards back to CardBack, unmatched and clickable.
            Run("wait 1");
            Assert.All(new[] { first, other }, c =>
            {
                Assert.Equal("CardBack", c.Image.sprite.name);
                Assert.False(c.CardIsMatched);
                Assert.True(c.Button.interactable);
            });
        }

        // ---- Game06: counting ----

        [Fact]
        public void Game06_FiveRightCountsGiveThreeStarsAndBackGoesToGallery()
        {
            Player.Start("Game06");
            var game = Object.FindObjectOfType<global::Game06>();
            for (int round = 0; round < 5; round++)
            {
                Run("wait 2.5");
                // Clicks plus exactly as often as there are pieces, so the number reads the right
                // count before OK.
                for (int i = 0; i < game.NumberOfPiecesOnTable; i++)
                    Run("click PlusButton");
                Assert.Equal(game.NumberOfPiecesOnTable.ToString(), game.NumberText.text);
                Run("click OkButton");
                Assert.Contains(Header.HeaderText.text, Header.CorrectTexts);
                // OK locks after an answer until the next round, which the 2.5-second wait at the
                // top of the loop gives time for.
                Assert.False(game.OkButton.interactable);
            }
            Assert.Equal(ThreeStars, PopupMessage());

            Run("click ButtonBack", "wait 1");
            Assert.Equal("GamesGallery", EngineLoop.ActiveScene);
        }

        [Fact]
        public void Game06_PlusStopsAtAllPiecesAndAWrongCountIsMarked()
        {
            Player.Start("Game06");
            var game = Object.FindObjectOfType<global::Game06>();
            Run("wait 1.5");
            Assert.False(game.MinusButton.interactable);
            // Six clicks take plus to its limit; minus then plus returns to 6, so the limit holds
            // after going down and back up.
            for (int i = 0; i < 6; i++)
                Run("click PlusButton");
            Assert.False(game.PlusButton.interactable);
            Run("click MinusButton", "click PlusButton");
            Assert.Equal("6", game.NumberText.text);

            // Submitting through NumberButton at 6 must score wrong and use up one turn; 2.5
            // seconds later the count is back to 0 with OK open.
            Run("click NumberButton");
            Assert.Contains(Header.HeaderText.text, Header.WrongTexts);
            Assert.True(Header.NegativeFeedback.Source.isPlaying);
            Assert.Equal(1, game.NumberOfTurns);
            Run("wait 2.5");
            Assert.Equal("0", game.NumberText.text);
            Assert.True(game.OkButton.interactable);
        }

        // ---- Game07: swap puzzle ----

        static Game07Piece[] Pieces { get { return global::Game07.Instance.Pieces; } }

        /// <summary>
        /// First throws when no piece is at that slot.
        /// </summary>
        static Game07Piece AtSlot(int slot) { return Pieces.First(p => p.SlotIndex == slot); }

        // Moves the greedy solve takes: each swap puts the dragged piece in place.
        static int MovesToSolve()
        {
            // at[s] is the index of the piece now in slot s. For example, [1,0,3,2] takes two
            // swaps: slot 0 trades with 1, then slot 2 trades with 3. Each cycle of k pieces costs
            // k-1 moves.
            var at = Enumerable.Range(0, 4).Select(s => AtSlot(s).PieceIndex).ToArray();
            int moves = 0;
            for (int s = 0; s < 4; s++)
                while (at[s] != s)
                {
                    int p = at[s];
                    at[s] = at[p];
                    at[p] = p;
                    moves++;
                }
            return moves;
        }

        static void Solve()
        {
            Game07Piece wrong;
            // Drags the first misplaced piece onto the piece in its own slot. Each swap places the
            // dragged piece, so this takes the same number of moves as MovesToSolve, one fewer
            // than the cycle length for each cycle.
            while ((wrong = Pieces.FirstOrDefault(p => p.SlotIndex != p.PieceIndex)) != null)
                Run("drag " + wrong.name + " " + AtSlot(wrong.PieceIndex).name);
            Assert.All(Pieces, p => Assert.True(p.CorrectMark.activeSelf));
            // The 2.1-second wait lets the next turn begin.
            Run("wait 2.1");
        }

        [Fact]
        public void Game07_SwappingEachCharacterWholeGivesThreeStars()
        {
            Player.Start("Game07");
            var references = global::Game07.Instance.CharactersReferences;
            var shown = new System.Collections.Generic.List<Sprite>();
            for (int turn = 0; turn < 3; turn++)
            {
                shown.Add(global::Game07.Instance.Reference.sprite);
                var piece = AtSlot(0);
                // The piece in slot 0 must show the sprite, for its PieceIndex, from the piece set
                // of the character whose reference is shown.
                Assert.Equal(piece.Image.sprite, global::Game07.Instance.CharactersPieces[references.ToList().IndexOf(shown[turn])].Sprites[piece.PieceIndex]);
                Solve();
            }
            // Sorted by name, the three shown references must equal the whole list, so each
            // character appears once.
            Assert.Equal(references.OrderBy(s => s.name), shown.OrderBy(s => s.name));
            Assert.Equal(ThreeStars, PopupMessage());
        }

        [Fact]
        public void Game07_TenMovesEarnNoPoint()
        {
            Player.Start("Game07");
            // Pads with self-drags, which the test counts as moves, so the first solve ends at ten
            // moves. Two moves needed gives eight pads plus two swaps.
            for (int i = MovesToSolve(); i < 10; i++)
                Run("drag Piece0 Piece0");
            Solve();
            // The next two turns are solved normally, so only the first turn misses its point and
            // the popup falls to two stars.
            Solve();
            Solve();
            Assert.Equal("Parabéns! Você foi muito bem.", PopupMessage());
        }

        // ---- Game08: story slot machine ----

        [Fact]
        public void Game08_LeverSpinsTheReelsHeaderCelebratesLeverComesBack()
        {
            Player.Start("Game08");
            var game = Object.FindObjectOfType<global::Game08>();
            Run("click LeverButton");
            // The lever locks while the reels spin and opens again once the result is shown.
            Assert.False(game.LeverButton.interactable);
            Assert.Equal("animation", game.LeverAnimation.AnimationState.GetCurrent(0).AnimationName);
            Run("wait 1");
            Assert.True(game.SituationsRoll.RollAnimation.IsPlaying);

            Run("wait 2");
            Assert.Contains(Header.HeaderText.text, Header.CorrectTexts);
            Assert.True(Header.PositiveFeedback.Source.isPlaying);
            Assert.True(game.LeverButton.interactable);
            Assert.True(game.LeverAnimation.AnimationState.GetCurrent(0).IsComplete);
            // Slot 2 of each roll holds the result, which must come from the game's own sprite
            // lists.
            Assert.Contains(game.CharactersRoll.Slots[2].sprite, game.Characters);
            Assert.Contains(game.SituationsRoll.Slots[2].sprite, game.Situations);

            // Each spin starts from the result shown: slot 0 carries it.
            for (int spin = 0; spin < 3; spin++)
            {
                var shown = game.CharactersRoll.Slots[2].sprite;
                Run("click LeverButton");
                // Steps single frames until the roll starts, so slot 0 is read before the spin
                // moves it. The loop never ends if the roll never plays.
                while (!game.CharactersRoll.RollAnimation.IsPlaying)
                    Player.Frame();
                Assert.Same(shown, game.CharactersRoll.Slots[0].sprite);
                Run("wait 3");
            }

            Run("click ButtonBack", "wait 1");
            Assert.Equal("GamesGallery", EngineLoop.ActiveScene);
        }

        [Fact]
        public void Game08_NumbersShowAsOneDigitOrSplitIntoTwo()
        {
            Player.Start("Game08");
            var slot = Object.FindObjectOfType<global::Game08>().NumbersRoll.Slots[2];
            bool single = false, split = false;
            for (int spin = 0; spin < 30 && !(single && split); spin++)
            {
                Run("click LeverButton", "wait 3");
                // Takes the last word of the latest "NumbersRoll: Correct number is" log line, so
                // 12 gives "12".
                var number = EngineLoop.Logs.Last(l => l.StartsWith("NumbersRoll: Correct number is ")).Split(' ').Last();
                // One digit shows on SingleNumber ("7" gives "Number7"); two digits split over
                // Number1 and Number2 ("12" gives "Number1" and "Number2").
                if (number.Length == 1)
                {
                    single = true;
                    Assert.True(slot.SingleNumber.enabled && !slot.Number1.enabled && !slot.Number2.enabled);
                    Assert.Equal("Number" + number, slot.SingleNumber.sprite.name);
                }
                else
                {
                    split = true;
                    Assert.True(!slot.SingleNumber.enabled && slot.Number1.enabled && slot.Number2.enabled);
                    Assert.Equal("Number" + number[0], slot.Number1.sprite.name);
                    Assert.Equal("Number" + number[1], slot.Number2.sprite.name);
                }
            }
            // Fails if thirty spins never showed both a one-digit and a two-digit number.
            Assert.True(single && split);
        }
    }
}

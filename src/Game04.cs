/*
 * Runs a letter-matching game on a fixed set of letter blocks and slots. Each turn a random word
 * is taken from the list and its letters are put on shuffled blocks. Each slot, in word order, is
 * given the letter it expects, and a line is drawn from the block to its slot. Blocks report
 * placements through OnBlockCompleted. Once every letter of the word is placed, the game waits 1.5
 * seconds and either resets the board for a new word or, after three words, finishes the match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game04 : MonoBehaviour
{
    public List<string> Words;
    public Game04LetterBlock[] LetterBlocks;
    public Game04LetterSlot[] LetterSlots;

    public int NumberOfBlocksCompleted { get; set; }
    public int NumberOfWordsCompleted { get; set; }

    List<string> _words;
    List<int> _blocksIndexes;

    int _numberOfBlocksToComplete;

    void Start()
    {
        if (BaseInterface.Instance != null)
        {
            BaseInterface.Instance.SceneFadeOut();
            BaseInterface.Instance.EnableButtons(false, true, true);
            BaseInterface.Instance.SetButtonBackClick(() =>
            {
                SceneController.Instance.LoadScene("GamesGallery");
            });
        }

        // This is the same list object as Words, so drawn words are also removed from Words.
        _words = Words;

        for (int i = 0; i < LetterBlocks.Length; i++)
        {
            Game04LetterBlock letterBlock = LetterBlocks[i];
            letterBlock.OnBlockCompleted += () =>
            {
                OnBlockCompleted();
            };
        }

        SortWordOnBlocks();
    }

    void Update()
    {

    }

    void OnBlockCompleted()
    {
        NumberOfBlocksCompleted++;

        print(NumberOfBlocksCompleted + " : " + _numberOfBlocksToComplete);

        // _numberOfBlocksToComplete equals the current word's length, so the word ends once each
        // of its letters is placed.
        if (NumberOfBlocksCompleted == _numberOfBlocksToComplete)
        {
            NumberOfBlocksCompleted = 0;
            OnWordCompleted();
        }
    }

    void OnWordCompleted()
    {
        NumberOfWordsCompleted++;

        if (NumberOfWordsCompleted == 3)
        {
            NumberOfWordsCompleted = 0;
            Invoke(nameof(FinishGame), 1.5f);
        }
        else
        {
            // Reset turn
            Invoke(nameof(ResetTurn), 1.5f);
        }
    }

    void FinishGame()
    {
        GamesPointsController.Instance.OnMatchCompleted();
        GamesPopupController.Instance.StartPopup();
    }

    void ResetTurn()
    {
        for (int i = 0; i < LetterBlocks.Length; i++)
        {
            // Blocks used last turn are moved back, blocks hidden for a shorter word are shown
            // again, and every slot is reopened.
            if (LetterBlocks[i].gameObject.activeSelf)
                LetterBlocks[i].ResetSlotOnRoundFinish();
            else
                LetterBlocks[i].gameObject.SetActive(true);

            LetterSlots[i].gameObject.SetActive(true);
            LetterSlots[i].EnableSlot();
        }

        SortWordOnBlocks();
    }

    void SortWordOnBlocks()
    {
        string word = _words[UnityEngine.Random.Range(0, _words.Count)];
        _words.Remove(word);

        _numberOfBlocksToComplete = word.Length;

        _blocksIndexes = new List<int>();

        for (int i = 0; i < word.Length; i++)
        {
            _blocksIndexes.Add(i);
        }

        // One block index is used up per iteration, so the first branch runs exactly while i is
        // below the word length. Slot i expects letter i, and that letter goes on a random unused
        // block. For example, with "sol" and five blocks, slots 0 to 2 expect s, o and l, which
        // are spread over blocks 0 to 2 in random order, while blocks and slots 3 and 4 are
        // hidden.
        for (int i = 0; i < LetterBlocks.Length; i++)
        {
            if (_blocksIndexes.Count > 0)
            {
                string letter = word[i].ToString();
                int blockIndex = _blocksIndexes[UnityEngine.Random.Range(0, _blocksIndexes.Count)];
                LetterBlocks[blockIndex].Letter = letter;
                LetterBlocks[blockIndex].Text.text = letter;
                LetterSlots[i].Letter = letter;

                LetterBlocks[blockIndex].StartLineDraw(LetterSlots[i].LineFinalPosition);

                _blocksIndexes.Remove(blockIndex);
            }
            else
            {
                LetterBlocks[i].gameObject.SetActive(false);
                LetterSlots[i].gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Runs a word-cleanup game. Each round a random phrase of three or four words is laid out letter
 * by letter on board rows, with extra X, Y or W letters slipped into each word, and the player
 * taps those letters to remove them. Game03 builds the rows and hands each row's letter list to a
 * Game03Word, which marks the letters to remove and counts them. Each Game03Letter reports a
 * correct tap to its word, which closes the gap and raises OnAllLettersRemoved when its count
 * reaches zero. Game03 tallies finished words, draws a new phrase after each round and ends the
 * match after three rounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game03 : MonoBehaviour
{
    public List<string> Phrases;
    public Game03Letter LetterPrefab;

    public Game03Word FirstWord { get; set; }
    public Game03Word SecondWord { get; set; }
    public Game03Word ThirdWord { get; set; }
    public Game03Word FourthWord { get; set; }

    /// <summary>
    /// True when the current phrase splits into exactly four words. It decides whether FourthWord
    /// is built, counted and cleared; any other count is handled as three words.
    /// </summary>
    private bool _fourWordsPhrase;

    /// <summary>
    /// Anchored y positions of the four rows, 140 units apart from top to bottom.
    /// </summary>
    private float _firstLineY = 220;
    private float _secondLineY = 80;
    private float _thirdLineY = -60;
    private float _fourthLineY = -200;

    /// <summary>
    /// Letter i of a row sits at x = -485 + 100 * i. Removing a letter shifts the later letters
    /// left by the same 100.
    /// </summary>
    private float _initialPositionX = -485;
    private float _differentialX = 100;

    /// <summary>
    /// Words finished in the current phrase; it is set back to zero when the round is won.
    /// </summary>
    public int NumberOfWordsCompleted { get; set; }
    public int NumberOfRoundsCompleted { get; set; }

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

        FirstWord = new Game03Word();
        SecondWord = new Game03Word();
        ThirdWord = new Game03Word();
        FourthWord = new Game03Word();

        // All four words share one handler, so the tally counts words per phrase.
        FirstWord.OnAllLettersRemoved += () =>
        {
            OnWordCompleted();
        };

        SecondWord.OnAllLettersRemoved += () =>
        {
            OnWordCompleted();
        };

        ThirdWord.OnAllLettersRemoved += () =>
        {
            OnWordCompleted();
        };

        FourthWord.OnAllLettersRemoved += () =>
        {
            OnWordCompleted();
        };

        SortNewPhrase();
    }

    void Update()
    {
        
    }

    void SortNewPhrase()
    {
        // The int overload of Range excludes the upper bound, so the index is always inside the
        // list. The phrase is removed below, so it cannot be drawn again in this match.
        int phraseIndex = UnityEngine.Random.Range(0, Phrases.Count);
        string selectedPhrase = Phrases[phraseIndex];

        // The prefab is switched on while it is cloned, so the letters made from it start active.
        // It is switched off again at the end, so the template itself stays hidden.
        LetterPrefab.gameObject.SetActive(true);
        // The phrase is split on single spaces. It needs at least three words, because the first
        // three parts are read unconditionally.
        _fourWordsPhrase = selectedPhrase.Split(' ').Length == 4;

        string firstWord = selectedPhrase.Split(' ')[0];
        string secondWord = selectedPhrase.Split(' ')[1];
        string thirdWord = selectedPhrase.Split(' ')[2];
        string fourthWord = _fourWordsPhrase ? selectedPhrase.Split(' ')[3] : string.Empty;

        FirstWord.StartWord(BuildWordOnBoard(firstWord, _firstLineY));
        SecondWord.StartWord(BuildWordOnBoard(secondWord, _secondLineY));
        ThirdWord.StartWord(BuildWordOnBoard(thirdWord, _thirdLineY));

        if (_fourWordsPhrase)
            FourthWord.StartWord(BuildWordOnBoard(fourthWord, _fourthLineY));

        // A word can start with nothing to remove when it was already 11 or more letters long and
        // contains no X, Y or W. Its event would never fire, so it is counted as done here.
        if (FirstWord.NumberOfLettersToRemove <= 0)
            NumberOfWordsCompleted++;

        if (SecondWord.NumberOfLettersToRemove <= 0)
            NumberOfWordsCompleted++;

        if (ThirdWord.NumberOfLettersToRemove <= 0)
            NumberOfWordsCompleted++;

        if (_fourWordsPhrase && FourthWord.NumberOfLettersToRemove == 0)
            NumberOfWordsCompleted++;

        Phrases.RemoveAt(phraseIndex);

        LetterPrefab.gameObject.SetActive(false);
    }

    List<Game03Letter> BuildWordOnBoard(string word, float yPosition)
    {
        // Up to three extra letters are inserted, one per pass, but only while the word is shorter
        // than 11. For example, a 4-letter word becomes 7 letters, while a 9-letter word gets two
        // and stops at 11.
        for (int i = 0; i < 3; i++)
        {
            if (word.Length < 11)
            {
                int seletedType = UnityEngine.Random.Range(0, 3);

                string letter = seletedType == 0
                        ? "X"
                        : seletedType == 1
                            ? "Y"
                                : "W";

                // The insertion index runs from 0 to Length - 1, so an extra letter never lands
                // after the last character.
                word = word.Insert(UnityEngine.Random.Range(0, word.Length), letter);
            }
        }

        List<Game03Letter> wordLetters = new List<Game03Letter>();

        for (int i = 0; i < word.Length; i++)
        {
            Game03Letter letter = Instantiate(LetterPrefab, LetterPrefab.transform.parent);
            // With the constants above, letter 3 lands at x = -485 + 300 = -185.
            letter.Transform.anchoredPosition = new Vector2(_initialPositionX + (_differentialX * i), yPosition);
            letter.Letter.text = word[i].ToString();
            // IndexOnWord keeps this original position and is not updated after removals.
            // Game03Word shifts every letter with a higher original index, which keeps the spacing
            // consistent.
            letter.IndexOnWord = i;
            wordLetters.Add(letter);
        }

        return wordLetters;
    }

    void OnWordCompleted()
    {
        NumberOfWordsCompleted++;

        print("Word completed: " + NumberOfWordsCompleted);

        // A round needs three finished words, or four for a four-word phrase. For example, the
        // third event of a three-word phrase closes the round.
        if (NumberOfWordsCompleted >= (_fourWordsPhrase ? 4 : 3))
        {
            NumberOfWordsCompleted = 0;
            NumberOfRoundsCompleted++;

            // Both follow-ups below are delayed by 2.5 seconds, the same value passed to the
            // feedback call.
            GameHeader.Instance.PlayCorrectFeedback(2.5f);

            if (NumberOfRoundsCompleted >= 3)
                Invoke(nameof(FinishGame), 2.5f);
            else
            {
                print("Round completed: " + NumberOfRoundsCompleted);

                Invoke(nameof(ResetTurn), 2.5f);
            }
        }
    }

    void ResetTurn()
    {
        // Only the letter objects are destroyed here. Each word's list and counter are replaced
        // when SortNewPhrase calls StartWord.
        FirstWord.ClearWord();
        SecondWord.ClearWord();
        ThirdWord.ClearWord();

        if (_fourWordsPhrase)
            FourthWord.ClearWord();

        SortNewPhrase();
    }

    void FinishGame()
    {
        GamesPointsController.Instance.OnMatchCompleted();
        GamesPopupController.Instance.StartPopup();
    }
}

/// <summary>
/// One tappable letter on the board; it knows its word, its original index and whether it has to be
/// removed.
/// </summary>
public class Game03Letter : MonoBehaviour
{
    public RectTransform Transform;
    public Text Letter;
    public Button Button;
    public int IndexOnWord { get; set; }
    public bool MarkedToRemove { get; set; }
    public Game03Word WordParent { get; set; }

    public Color CorrectColor;
    public Color WrongColor;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdatePosition()
    {
        // Moves the letter one place left, 100 units, which is the spacing Game03 uses when
        // placing letters.
        Transform.anchoredPosition = new Vector2(Transform.anchoredPosition.x - 100, Transform.anchoredPosition.y);
    }

    public void UpdatePressedColor(Color color)
    {
        // ColorBlock is a struct, so it is copied, changed and assigned back for the change to
        // apply.
        var colors = Button.colors;
        colors.pressedColor = color;
        Button.colors = colors;
    }

    public void SetClickAction()
    {
        // The pressed tint signals the result of a tap: CorrectColor for letters to remove,
        // WrongColor for the rest.
        if (MarkedToRemove)
        {
            UpdatePressedColor(CorrectColor);
        }
        else
        {
            UpdatePressedColor(WrongColor);
        }

        Button.onClick.AddListener(() =>
        {
            OnClickAction();
        });
    }

    void OnClickAction()
    {
        if (MarkedToRemove)
        {
            // A correct tap closes the gap in the word, scores and hides the letter so it cannot
            // be tapped again. A wrong tap only reports the error, and the letter stays.
            WordParent.RemoveLetterFromWord(IndexOnWord);
            GamesPointsController.Instance.OnCorrectAnswer();
            gameObject.SetActive(false);
        }
        else
            GamesPointsController.Instance.OnIncorrectAnswer();

        AudioController.Instance.SFX_Click.Play();
    }
}


/// <summary>
/// Holds one row's letters and counts how many still have to be removed. It is not a component, so
/// Game03 creates it with new.
/// </summary>
public class Game03Word
{
    public List<Game03Letter> Letters;
    public int NumberOfLettersToRemove { get; set; }

    public Action OnAllLettersRemoved { get; set; }

    void Start()
    {

    }

    void Update()
    {

    }

    public void StartWord(List<Game03Letter> letters)
    {
        Letters = letters;

        // The count starts over for the fresh row. Every letter reading X, Y or W is marked,
        // whether it was inserted or was already in the phrase.
        NumberOfLettersToRemove = 0;

        for (int i = 0; i < Letters.Count; i++)
        {
            Letters[i].WordParent = this;

            if (Letters[i].Letter.text == "X" ||
                Letters[i].Letter.text == "Y" ||
                Letters[i].Letter.text == "W")
            {
                Letters[i].MarkedToRemove = true;
                NumberOfLettersToRemove++;
            }
            // Each letter gets its pressed colour and one click listener. New letter objects are
            // built every round, so listeners do not pile up on the same button.
            Letters[i].SetClickAction();
        }
    }

    public void RemoveLetterFromWord(int letterIndex)
    {
        Debug.Log("Removing letter");

        // The event fires when the count reaches zero, before the remaining letters shift. For
        // example, a word with three marked letters fires on the third correct tap.
        NumberOfLettersToRemove--;

        if (NumberOfLettersToRemove <= 0)
        {
            Debug.Log("All letters removed");
            OnAllLettersRemoved?.Invoke();
        }

        // Letters after the removed one, by original index, move 100 units left, hidden ones
        // included. Removing index 2 from six letters moves indices 3, 4 and 5.
        for (int i = 0; i < Letters.Count; i++)
        {
            if (i > letterIndex)
                Letters[i].UpdatePosition();
        }
    }

    public void ClearWord()
    {
        for (int i = 0; i < Letters.Count; i++)
        {
            UnityEngine.Object.Destroy(Letters[i].gameObject);
        }
    }
}

/*
 * Runs a three-round matching game in which each round deals three of eight characters: each
 * character's picture goes to a random picture slot and its name sprite to a random name slot.
 * CorrectAnswerAction counts answers. After three correct answers it schedules a new round, and
 * after three rounds it schedules the end of the game. SortNewChars draws from three index lists,
 * empties them as it deals, and refills the slot and name lists at the end, so every deal starts
 * with all three slots free.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game01 : MonoBehaviour
{
    private static Game01 _instance;
    /// <summary>
    /// Finds the scene's Game01 on first access and caches it; it stays null while none exists.
    /// </summary>
    public static Game01 Instance{ get{	if(_instance == null){_instance = FindObjectOfType<Game01>();}return _instance;}}

    /// <summary>
    /// Both slot arrays need at least three entries, addressed by the indexes 0 to 2 held in
    /// SlotIndexes and NameIndexes.
    /// </summary>
    public Game01CharSlot[] CharSlots;
    public Game01NameSlot[] NameSlots;
    /// <summary>
    /// Indexed by character id 0 to 7, so entry i of CharSprites must show the same character as
    /// entry i of NameSprites.
    /// </summary>
    public Sprite[] CharSprites;
    public Sprite[] NameSprites;

    public List<int> CharIndexes {get;set;}
    public List<int> SlotIndexes {get;set;}
    public List<int> NameIndexes {get;set;}

    public int NumberOfCorrectAnswers {get;set;}
    public int NumberOfRounds {get;set;}

    /// <summary>
    /// Starts at -1, which matches no id, so the first deal removes nothing extra from the pool.
    /// </summary>
    private int _lastCharSorted = -1;

    void Start()
    {
        // set up base interface
        if(BaseInterface.Instance != null)
        {
            BaseInterface.Instance.SceneFadeOut(null);
            BaseInterface.Instance.EnableButtons(false, true, true);
            BaseInterface.Instance.SetButtonBackClick(()=>
            {
                SceneController.Instance.LoadScene("GamesGallery");
            });
        }

        // prepare indexes lists
        CharIndexes = new List<int>();
        for(int i = 0; i < 8; i++) {CharIndexes.Add(i);}
        SlotIndexes = new List<int>(){0,1,2};
        NameIndexes = new List<int>(){0,1,2};

        SortNewChars();
    }

    void Update()
    {
        
    }

    public void CorrectAnswerAction()
    {
        NumberOfCorrectAnswers++;

        // Example: the third correct answer of round two raises NumberOfRounds to 2 and starts
        // round three; the third of round three makes it 3 and ends the game.
        if(NumberOfCorrectAnswers == 3)
        {
            NumberOfCorrectAnswers = 0;
            NumberOfRounds++;
            if(NumberOfRounds == 3)
            {
                // Invoke finds the method by its name string, so renaming FinishGame or
                // StartNewRound silently stops these calls.
                Invoke("FinishGame", 1.25f);
            }
            else
            {
                Invoke("StartNewRound", 1.25f);
            }
        }
    }

    void StartNewRound()
    {
        for(int i = 0; i < 3; i++)
        {
            CharSlots[i].ResetSlotOnRoundFinish();
            NameSlots[i].ReverseCorrectFeedback();
        }
        SortNewChars();
    }

    void FinishGame()
    {
        GamesPointsController.Instance.OnMatchCompleted();
        GamesPopupController.Instance.StartPopup();
    }

    void SortNewChars()
    {
        for(int i = 0; i < 3; i++)
        {
            // When the pool is empty it is refilled, then the character just placed is removed so
            // it never comes up twice in a row, and so are those already dealt this round (their
            // slots are no longer free). With eight characters, rounds one and two use six, so the
            // pool runs out during round three.
            if(CharIndexes.Count <= 0){ResetCharIndexes();}
            if(CharIndexes.Contains(_lastCharSorted)){CharIndexes.Remove(_lastCharSorted);}
            for(int s = 0; s < 3; s++){if(!SlotIndexes.Contains(s)){CharIndexes.Remove(CharSlots[s].Identifier);}}

            // Random.Range with integers excludes its upper bound, so each pick is a valid index;
            // with a Count of 1 it returns 0.
            int chosenChar = CharIndexes[Random.Range(0, CharIndexes.Count)];
            int chosenSlot = SlotIndexes[Random.Range(0, SlotIndexes.Count)];
            int chosenName = NameIndexes[Random.Range(0, NameIndexes.Count)];

            // One chosenChar selects both sprites and is stored in both Identifiers, pairing this
            // picture slot with its name slot.
            CharSlots[chosenSlot].Image.sprite = CharSprites[chosenChar];
            CharSlots[chosenSlot].Image.SetNativeSize();
            CharSlots[chosenSlot].Identifier = chosenChar;

            NameSlots[chosenName].Image.sprite = NameSprites[chosenChar];
            NameSlots[chosenName].Image.SetNativeSize();
            NameSlots[chosenName].Identifier = chosenChar;

            // Removing each pick keeps the round's three characters, slots and names distinct; the
            // slot and name lists shrink from three entries to none across the loop.
            CharIndexes.Remove(chosenChar);
            SlotIndexes.Remove(chosenSlot);
            NameIndexes.Remove(chosenName);

            _lastCharSorted = chosenChar;
        }

        // The loop leaves both lists empty, and without refilling them the next deal would index
        // an empty list and fail.
        SlotIndexes = new List<int>(){0,1,2};
        NameIndexes = new List<int>(){0,1,2};
    }

    void ResetCharIndexes()
    {
        CharIndexes = new List<int>();
        for(int i = 0; i < 8; i++) {CharIndexes.Add(i);}
    }
}

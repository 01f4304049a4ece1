/*
 * Runs a pairs memory game in which each animal gets an image card and a name card at random
 * slots, and the player matches them two picks at a time. Start fills index pools, SortCards draws
 * from them, and then the cards are revealed. OnSelectedCard stores the first and second pick in
 * shared fields and locks every card while a pick is judged. Delayed Invoke calls then score the
 * pair as correct or incorrect, clear the picks and unlock the board. When the remaining pair
 * count reaches zero, the match ends with a completion popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game05 : MonoBehaviour
{
    private static Game05 _instance;
    public static Game05 Instance
    {
        get
        {
            // Finds the scene object on first access and caches it; returns null if none exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<Game05>();
            }
            return _instance;
        }
    }

    public List<int> CardsIndexes { get; set; }
    public List<int> AnimalsIndexes { get; set; }
    public Game05Card[] Cards;
    public Sprite[] CardsAnimals;
    public Sprite[] CardsNames;
    public int CardsRemaining { get; set; }
    private Game05Card _firstCardSelected;
    private Game05Card _secondCardSelected;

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

        // The pools must be filled before SortCards draws from them.
        StartIndexes();
        SortCards();
        Invoke("ShowCardsOnStart", 0.15f);
    }

    void Update() { }

    private void StartIndexes()
    {
        CardsIndexes = new List<int>();
        AnimalsIndexes = new List<int>();

        for (int i = 0; i < Cards.Length; i++)
        {
            CardsIndexes.Add(i);
        }

        for (int i = 0; i < CardsAnimals.Length; i++)
        {
            AnimalsIndexes.Add(i);
        }
    }

    private void SortCards()
    {
        // Each animal makes one pair, and each pass removes one animal and two card slots from the
        // pools, so Cards needs at least twice as many entries as CardsAnimals. With 4 animals and
        // 8 cards, the card pool empties exactly after four passes.
        CardsRemaining = CardsAnimals.Length;

        for (int i = 0; i < CardsRemaining; i++)
        {
            int sortAnimalIndex = AnimalsIndexes[Random.Range(0, AnimalsIndexes.Count)];

            AnimalsIndexes.Remove(sortAnimalIndex);

            int sortImageCard = CardsIndexes[Random.Range(0, CardsIndexes.Count)];

            CardsIndexes.Remove(sortImageCard);

            int sortNameCard = CardsIndexes[Random.Range(0, CardsIndexes.Count)];

            CardsIndexes.Remove(sortNameCard);

            Cards[sortImageCard].StartCard(sortAnimalIndex, CardsAnimals[sortAnimalIndex]);
            // Both cards get the animal index as their identifier, which is how OnSelectedCard
            // recognizes a pair.
            Cards[sortNameCard].StartCard(sortAnimalIndex, CardsNames[sortAnimalIndex]);
        }
    }

    private void ShowCardsOnStart()
    {
        for (int i = 0; i < Cards.Length; i++)
        {
            StartCoroutine(Cards[i].ShowCardOnStart());
        }
    }

    private void LockAllCards()
    {
        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].Button.interactable = false;
        }
    }

    private void UnlockAllCards()
    {
        for (int i = 0; i < Cards.Length; i++)
        {
            // Matched cards stay disabled, so a found pair can't be picked again, and so does the
            // first card of the pair being picked.
            if (Cards[i].CardIsMatched == false && Cards[i] != _firstCardSelected)
            {
                Cards[i].Button.interactable = true;
            }
        }
    }

    private void CorrectCardMatch()
    {
        _firstCardSelected.CorrectMatch();
        _secondCardSelected.CorrectMatch();

        GamesPointsController.Instance.OnCorrectAnswer();
        GameHeader.Instance.PlayCorrectFeedback(2f);

        CardsRemaining--;

        if (CardsRemaining <= 0)
        {
            // On the last pair the picks are not reset and nothing is unlocked, so the board stays
            // locked while the match finishes.
            Invoke("FinishMatch", 0.5f);
        }
        else
        {
            ResetSelectedCards();
            Invoke("UnlockAllCards", 0.5f);
        }
    }

    private void IncorrectCardMatch()
    {
        _firstCardSelected.IncorrectMatch();
        _secondCardSelected.IncorrectMatch();
        
        GamesPointsController.Instance.OnIncorrectAnswer();
        GameHeader.Instance.PlayWrongFeedback(2f);

        ResetSelectedCards();
        Invoke("UnlockAllCards", 1f);
    }

    private void FinishMatch()
    {
        GamesPointsController.Instance.OnMatchCompleted();
        GamesPopupController.Instance.StartPopup();
    }

    private void ResetSelectedCards()
    {
        _firstCardSelected = null;
        _secondCardSelected = null;
    }

    public void OnSelectedCard(Game05Card card)
    {
        LockAllCards();

        if (_firstCardSelected == null)
        {
            _firstCardSelected = card;
            // UnlockAllCards skips the first pick, so a card can't be chosen as its own partner.
            // Invoke calls methods by their name string, so these strings must keep matching the
            // method names.
            Invoke("UnlockAllCards", 0.5f);
        }
        else if (_secondCardSelected == null)
        {
            _secondCardSelected = card;

            // No unlock is scheduled here, so every card stays locked until CorrectCardMatch or
            // IncorrectCardMatch runs.
            if (_firstCardSelected.Identifier == _secondCardSelected.Identifier)
            {
                Invoke("CorrectCardMatch", 0.5f);
            }
            else
            {
                Invoke("IncorrectCardMatch", 0.5f);
            }
        }
    }
}

/*
 * Runs a five-round guessing game: an animal image is shown behind a cover, and three buttons
 * offer its icon plus two other animal icons in random order. Start queues the first round,
 * SortAnimalToHideOnBush picks the animal, and SortButtonsOrder wires one click listener per
 * button. A click locks the buttons and scores the answer, and 0.75 s later ResetAfterAnswer
 * clears the listeners and either ends the game or reverses the cover and starts the next round.
 * The image animal and both wrong icons are all drawn from one shared pool in AnimalIndexes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Game02 : MonoBehaviour {
    /// <summary>
    /// Each animal has one Icon for the buttons and several Images for the bush. GetRandomImage
    /// needs a non-empty Images array, since the integer Random.Range excludes its max.
    /// </summary>
    [System.Serializable]
    public struct AnimalOnBush
    {
        public Sprite Icon;
        public Sprite[] Images;

        public Sprite GetRandomImage(){
            return Images[Random.Range(0, Images.Length)];
        }
    }
    public AnimalOnBush[] Animals;
    public Image AnimalOnBushImage;
    public PotaTween AnimalOnBushCover;

    public Image[] Icons;
    public Button[] Buttons;
    public PotaTween[] ButtonsAnimation;

    public PotaTween[] CorrectMarkAnimation;
    public PotaTween[] WrongMarkAnimation;

    public List<int> AnimalIndexes { get; set; }
    public int SortedAnimalIndex { get; set; }
    public int LastAnimalSorted { get; set; }
    public int NumberOfRounds { get; set; }

    private int _correctButtonIndex;
    private int _wrongButtonIndex1;
    private int _wrongButtonIndex2;

    //Start -----------------------------------------------------------
    private void Start() {
         // Without BaseInterface the scene still runs, only without the fade and the back button
         // setup.
         if(BaseInterface.Instance != null) {
        BaseInterface.Instance.SceneFadeOut();
        BaseInterface.Instance.EnableButtons(false, true, true);
        BaseInterface.Instance.SetButtonBackClick(() => {
            SceneController.Instance.LoadScene("GamesGallery");
        });
        }
        LastAnimalSorted = -1;
        AnimalIndexes = new List<int>();
        // The pool holds indexes 0 to 7, so Animals needs at least eight entries.
        for(int i = 0; i < 8; i++) {
            AnimalIndexes.Add(i);
        }

        Invoke("SortAnimalToHideOnBush", 0.5f);
    }

    //Update -----------------------------------------------------------
    private void Update() {
		
	}

    //Function to sort animal inside list
    private int GetRandomAnimalIndex() {
        // Draws without replacement, and when the pool empties it is refilled without the index
        // just drawn and LastAnimalSorted. For example, with pool [5] and last animal 2, 5 is
        // returned and the new pool holds the six indexes other than 2 and 5.
        int index = AnimalIndexes[Random.Range(0, AnimalIndexes.Count)];
        AnimalIndexes.Remove(index);

        //Reset list and load new ones
        if(AnimalIndexes.Count <= 0) {
            ResetAnimalsToSort();
            AnimalIndexes.Remove(index);
            AnimalIndexes.Remove(LastAnimalSorted);
        }

        return index;
    }

    private void SortAnimalToHideOnBush() {
        //Sort the next animal and set image
        SortedAnimalIndex = GetRandomAnimalIndex();
        AnimalOnBushImage.sprite = Animals[SortedAnimalIndex].GetRandomImage();
        //Set last animal sorted
        LastAnimalSorted = SortedAnimalIndex;
        //Show cover
        AnimalOnBushCover.Play();

        ButtonsAnimation[0].Play();
        ButtonsAnimation[1].Play();
        ButtonsAnimation[2].Play();

        SortButtonsOrder();

    }

    //Sort order of the buttons
    private void SortButtonsOrder() {
        List<int> buttonsIndexes = new List<int>() { 0, 1, 2 };

        //Set correct button
        _correctButtonIndex = buttonsIndexes[Random.Range(0, buttonsIndexes.Count)];
        Icons[_correctButtonIndex].sprite = Animals[SortedAnimalIndex].Icon;
        Icons[_correctButtonIndex].SetNativeSize();
        // The lambda reads the field at click time. Listeners added each round are removed in
        // ResetAfterAnswer, otherwise a button would fire several handlers.
        Buttons[_correctButtonIndex].onClick.AddListener(() => {
            CorrectAnswer(_correctButtonIndex);
        });
        buttonsIndexes.Remove(_correctButtonIndex);

        //Sorted wrong button
        _wrongButtonIndex1 = buttonsIndexes[0];
        Icons[_wrongButtonIndex1].sprite = Animals[GetRandomAnimalIndex()].Icon;
        Icons[_wrongButtonIndex1].SetNativeSize();
        Buttons[_wrongButtonIndex1].onClick.AddListener(() => {
            WrongAnswer(_wrongButtonIndex1);
        });
        buttonsIndexes.Remove(_wrongButtonIndex1);

        _wrongButtonIndex2 = buttonsIndexes[0];
        Icons[_wrongButtonIndex2].sprite = Animals[GetRandomAnimalIndex()].Icon;
        Icons[_wrongButtonIndex2].SetNativeSize();
        Buttons[_wrongButtonIndex2].onClick.AddListener(() => {
            WrongAnswer(_wrongButtonIndex2);
        });
        buttonsIndexes.Remove(_wrongButtonIndex2);

        //Unlock buttons
        UnlockButtons();
    }

    //Function to reset animals index
    private void ResetAnimalsToSort() {
        AnimalIndexes = new List<int>();
        for(int i = 0; i < 8; i++) {
            AnimalIndexes.Add(i);
        }
    }

    //Reset all animation
    private void ResetAfterAnswer() {
        // Listeners are cleared first, so after the fifth answer the buttons keep no handlers
        // while the game ends without reversing the cover.
        for(int i = 0; i < 3; i++) {
            Buttons[i].onClick.RemoveAllListeners();
        }

        NumberOfRounds++;
        if(NumberOfRounds == 5) {
            Invoke("FinishGame", .75f);
            return;
        }

        ButtonsAnimation[0].Reverse();
        ButtonsAnimation[1].Reverse();
        ButtonsAnimation[2].Reverse();

        // Marks are hidden only once the cover has closed, and the next round starts 0.5 s later.
        AnimalOnBushCover.Reverse(() => {
            for(int i = 0; i < 3; i++) {
                CorrectMarkAnimation[i].gameObject.SetActive(false);
                WrongMarkAnimation[i].gameObject.SetActive(false);
            }
            Invoke("SortAnimalToHideOnBush", .5f);
        });
    }

    //Correct answer function
    private void CorrectAnswer(int buttonIndex) {
        //Lock all buttons
        LockButtons();

        //Show correct miniature and play correct animation
        CorrectMarkAnimation[buttonIndex].gameObject.SetActive(true);
        CorrectMarkAnimation[buttonIndex].Play();
        AudioController.Instance.SFX_Click.Play();

        GamesPointsController.Instance.OnCorrectAnswer();
        GameHeader.Instance.PlayCorrectFeedback(2f);

        // The buttons stay locked through this delay until UnlockButtons runs in the next round.
        Invoke("ResetAfterAnswer", .75f);
    }

    //Wrong answer function
    private void WrongAnswer(int buttonIndex) {
        //Lock all buttons
        LockButtons();

        //Show and play wrong mini
        WrongMarkAnimation[buttonIndex].gameObject.SetActive(true);
        WrongMarkAnimation[buttonIndex].Play();
        AudioController.Instance.SFX_Click.Play();

        GamesPointsController.Instance.OnIncorrectAnswer();
        GameHeader.Instance.PlayWrongFeedback(2f);

        Invoke("ResetAfterAnswer", .75f);
    }

    //Lock buttons function
    private void LockButtons() {
        for(int i = 0; i < 3; i++) {
            Buttons[i].interactable = false;
        }
    }

    //Unlock buttons function
    private void UnlockButtons() {
        for(int i = 0; i < 3; i++) {
            Buttons[i].interactable = true;
        }
    }
    //Show pop up and end game
    private void FinishGame() {
        GamesPointsController.Instance.OnMatchCompleted();
        GamesPopupController.Instance.StartPopup();
    }
}

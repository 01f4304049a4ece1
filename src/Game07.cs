using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game07 : MonoBehaviour {
    private static Game07 _instance;
    public static Game07 Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<Game07>();
            }

            return _instance;
        }
    }

    // Characters' pieces sorted
    public CharSprites[] CharactersPieces;

    // Characters' piecesreferences
    public Sprite[] CharactersReferences;

    // Pieces
    public Game07Piece[] Pieces;

    // Reference
    public Image Reference;

    [System.Serializable]
    public struct CharSprites {
        public Sprite[] Sprites;
    }

    // Number of Characters
    private int _numberOfCharacters;

    // Number of pieces
    private int _numberOfPieces;

    // Number of correct slots
    private int _numberOfCorrectSlots;

    // Number of turns
    private int _numberOfTurns;

    public List<int> CharactersToSort {
        get;
        set;
    }

    public int NumberOfMoves {
        get;
        set;
    }

    // Use this for initialization
    void Start () {

        // Check if the game base controller is available
        if (BaseInterface.Instance != null) {

            // Animate scene to transition
            BaseInterface.Instance.SceneFadeOut();

            // Enable/disable buttons back, info and home
            BaseInterface.Instance.EnableButtons(false, true, true);

            // Set the back button to load the scene Gallery Games
            BaseInterface.Instance.SetButtonBackClick(() => { SceneController.Instance.LoadScene( "GamesGallery" ); });

        }

        // Get the number of characters
        _numberOfCharacters = CharactersPieces.Length;

        // Get the number of pieces
        _numberOfPieces = Pieces.Length;

        // Characters to be sorted
        CharactersToSort = new List<int>();
        // Indices are removed as characters are played, so no character repeats within a match.
        for (int i = 0; i < _numberOfCharacters; i++) {
            CharactersToSort.Add( i );
        }

        // Sort new character pieces
        SortNewCharacter();
    }
	
	// Update is called once per frame
	void Update () {
    }

    /// <summary>
    /// Each call consumes one character, so CharactersPieces needs at least three entries for the
    /// three turns. With none left, indexing the empty list throws.
    /// </summary>
    public void SortNewCharacter() {
        // Helper list to sort the pieces
        List<int> sortedPieces = new List<int>();

        // Fill list
        for (int i = 0; i < _numberOfPieces; i++) {
            sortedPieces.Add( i );
        }

        // Get a random character
        int character = CharactersToSort[Random.Range( 0, CharactersToSort.Count )];

        // Sort the characters
        for (int i = 0; i < _numberOfPieces; i++) {

            // Check if the piece is the same as the position
            // While more than one index is left, this piece's own index is pulled out of the pool
            // so it cannot draw its own sprite. With four pieces, slot 0 draws from 1 to 3, then 0
            // goes back for later slots. At the last slot the only remaining index may be the
            // slot's own, so a piece can start in place.
            bool same = sortedPieces.Count > 1 ? sortedPieces.Remove( i ) : false;

            // Get a random index
            int index = sortedPieces[Random.Range( 0, sortedPieces.Count )];

            // Remove the index from the list
            sortedPieces.Remove( index );

            // If the same position, add it to the last position
            if (same) {
                // Only re-added if it was actually removed, so it stays available to later slots
                // and no index is ever duplicated.
                sortedPieces.Add( i );
            }

            // Every CharactersPieces entry must hold at least as many sprites as there are Pieces.
            Pieces[i].StartPiece( CharactersPieces[character].Sprites[index], index, i );
        }

        // CharactersReferences must use the same index order as CharactersPieces.
        Reference.sprite = CharactersReferences[character];

        // Remove the sorted character
        CharactersToSort.Remove( character );
    }

    /// <summary>
    /// Check if it was the correct slot
    /// </summary>
    public void OnCorrectSlot() {

        // Increment the number of correct slots
        _numberOfCorrectSlots++;

        // Check if all the pieces are in the correct place
        if (_numberOfCorrectSlots == _numberOfPieces) {

            // Points
            if (NumberOfMoves < 10) {
                // Nine moves or fewer earns the point.
                GamesPointsController.Instance.OnCorrectAnswer();
            }

            // Play confetti animation
            GameHeader.Instance.PlayCorrectFeedback( 2f );

            // Disable dragging
            DisableInteraction();

            // Finish the turn
            Invoke( "FinishTurn", 2f );
        }
    }

    /// <summary>
    /// Reset the correct place
    /// </summary>
    public void ResetCorrectSlot() {

        // Decrement the number of correct slots
        _numberOfCorrectSlots--;

        // Clamp min value
        if (_numberOfCorrectSlots < 0) {
            // Keeps the counter from going below zero when resets outnumber correct placements.
            _numberOfCorrectSlots = 0;
        }
    }

    /// <summary>
    /// Start a new turn
    /// </summary>
    public void StartTurn() {

        // Reset all pieces
        for (int i = 0; i < _numberOfPieces; i++) {
            // Pieces are reset before new sprites are assigned to them.
            Pieces[i].ResetPiece();
        }

        // Sort a new character pieces
        SortNewCharacter();

        // Enable dragging
        EnableInteraction();
    }

    /// <summary>
    /// Finish each turn
    /// </summary>
    private void FinishTurn() {

        // Increment the turn counter
        _numberOfTurns++;

        // Clear the correct number of slots
        _numberOfCorrectSlots = 0;

        // Reset the number of moves
        NumberOfMoves = 0;

        // Check if all the turns were played
        if (_numberOfTurns == 3) {
            // A match always lasts exactly three turns.
            FinishMatch();
        }
        else {
            StartTurn();
        }
    }

    /// <summary>
    /// Finish the match
    /// </summary>
    private void FinishMatch() {

        // Save points and progress
        GamesPointsController.Instance.OnMatchCompleted();

        // Start popup
        GamesPopupController.Instance.StartPopup();
    }

    /// <summary>
    /// Enable the dragging
    /// </summary>
    public void EnableInteraction() {
        for (int i = 0; i < Pieces.Length; i++) {
            Pieces[i].Drag.IsEnabled = true;
        }
    }

    /// <summary>
    /// Disable the dragging
    /// </summary>
    public void DisableInteraction() {
        for (int i = 0; i < Pieces.Length; i++) {
            Pieces[i].Drag.IsEnabled = false;
        }
    }
}

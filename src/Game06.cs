/*
 * Runs a counting round in which some pieces land on a table and the rest in a box, and the player
 * sets a number with plus and minus buttons and confirms it. SortPieces assigns pieces to box and
 * table positions, FallPiecesAnimation drops them in, and ConfirmNumberAction scores the answer
 * against NumberOfPiecesOnTable and recalls the pieces. ResetTurn then repeats the round until
 * five turns end the match. SortPieces empties the index lists as it draws from them, so
 * StartIndexes must refill them before every sort.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Game06 : MonoBehaviour
{
	[Header("Number")]
	public Text NumberText;
	public Button NumberButton;
	public Button OkButton;
	public Button PlusButton;
	public Button MinusButton;

	[Header("Pieces")]
	public Game06Piece[] Pieces;
	public Transform[] TablePositions;
	public Transform[] BoxPositions;

	/// <summary>
	/// Pools of unused indexes, each holding 0 to NumberOfPieces - 1. SortPieces removes entries as
	/// it draws them, so TablePositions and BoxPositions each need at least NumberOfPieces entries.
	/// </summary>
	public List<int> PiecesIndexes { get; set; }
	public List<int> TablePositionIndexes { get; set; }
	public List<int> BoxPositionIndexes { get; set; }

	public int NumberInput { get; set; }
	public int NumberOfPieces { get; set; }
	public int NumberOfPiecesOnTable { get; set; }
	public int NumberOfPiecesOnBox { get; set; }
	public int NumberOfTurns { get; set; }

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

        NumberOfPieces = Pieces.Length;

        StartButtons();
        StartIndexes();
        SortPieces();

        for (int i = 0; i < NumberOfPieces; i++)
        {
            // Each tween is snapped to its end state first, so the reversed tween in
            // FallPiecesAnimation brings the pieces in from there.
            Pieces[i].Animation.FinalState();
        }

        FallPiecesAnimation();
    }

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Keeps NumberInput within 0 to NumberOfPieces by disabling Plus at the top and Minus at zero.
	/// Minus starts disabled because NumberInput starts at 0.
	/// </summary>
	private void StartButtons()
	{
		MinusButton.interactable = false;

		PlusButton.onClick.AddListener(()=>{
			NumberInput++;
			NumberText.text = NumberInput.ToString();

			if (NumberInput == NumberOfPieces)
			{
				PlusButton.interactable = false;
			}

			MinusButton.interactable = true;

			AudioController.Instance.SFX_Click.Play();
		});

		MinusButton.onClick.AddListener(()=>{
			NumberInput--;
			NumberText.text = NumberInput.ToString();

			if (NumberInput == 0)
			{
				MinusButton.interactable = false;
			}

			PlusButton.interactable = true;

			AudioController.Instance.SFX_Click.Play();
		});

		NumberButton.onClick.AddListener(()=>{
			ConfirmNumberAction();
		});

		OkButton.onClick.AddListener(()=>{
			ConfirmNumberAction();
		});
	}

	private void ConfirmNumberAction()
	{
		LockButtons ();

		AudioController.Instance.SFX_Click.Play();

		// Only the table count is asked for, and the box count never enters the check.
		if (NumberInput == NumberOfPiecesOnTable)
		{
			GamesPointsController.Instance.OnCorrectAnswer();
			GameHeader.Instance.PlayCorrectFeedback(2f);
		}
		else
		{
			GamesPointsController.Instance.OnIncorrectAnswer();
			GameHeader.Instance.PlayWrongFeedback(2f);
		}

		RecallPiecesAnimation();

		NumberOfTurns++;

		// The counter is checked after the increment, so the fifth confirmation ends the match
		// instead of starting a new turn.
		if (NumberOfTurns == 5)
		{
			Invoke ("FinishMatch", 1f);
		}
		else
		{
			Invoke ("ResetTurn", 1.25f);
		}
	}

	private void LockButtons()
	{
		NumberButton.interactable = false;
		OkButton.interactable = false;
		PlusButton.interactable = false;
		MinusButton.interactable = false;
	}

	private void UnlockButtons()
	{
		NumberButton.interactable = true;
		OkButton.interactable = true;
		PlusButton.interactable = true;
	}

	private void StartIndexes()
	{
		PiecesIndexes = new List<int>();
		TablePositionIndexes = new List<int>();
		BoxPositionIndexes = new List<int>();

		for (int i = 0; i < NumberOfPieces; i++)
		{
			PiecesIndexes.Add(i);
			TablePositionIndexes.Add(i);
			BoxPositionIndexes.Add(i);
		}
	}

	private void ResetTurn()
	{
		// Minus is disabled here because input restarts at zero, and UnlockButtons leaves it
		// untouched.
		NumberInput = 0;
		NumberText.text = NumberInput.ToString();
		MinusButton.interactable = false;

		StartIndexes();
		SortPieces();
		FallPiecesAnimation();

		Invoke ("UnlockButtons", 1f);
	}

	private void FinishMatch()
	{
		GamesPointsController.Instance.OnMatchCompleted();
		GamesPopupController.Instance.StartPopup();
	}

	private void SortPieces()
	{
		// Unity's integer Random.Range excludes its upper bound, so the box gets 1 to
		// NumberOfPieces - 1 pieces and the table keeps the rest. With 6 pieces, a roll of 2 puts
		// 2 in the box and 4 on the table.
		NumberOfPiecesOnBox = UnityEngine.Random.Range(1, NumberOfPieces);
		NumberOfPiecesOnTable = NumberOfPieces - NumberOfPiecesOnBox;

		print(NumberOfPieces + ": " + NumberOfPiecesOnBox + " on box / " + NumberOfPiecesOnTable + " on table.");

		for (int i = 0; i < NumberOfPieces; i++)
		{
			// Each piece and each position is drawn once, without repetition. The first
			// NumberOfPiecesOnBox draws go to the box and the rest go to the table.
			int pieceIndex = PiecesIndexes[UnityEngine.Random.Range(0, PiecesIndexes.Count)];
			PiecesIndexes.Remove(pieceIndex);

			if (i < NumberOfPiecesOnBox)
			{
				print("box");

				int boxPositionIndex = BoxPositionIndexes[UnityEngine.Random.Range(0, BoxPositionIndexes.Count)];
				BoxPositionIndexes.Remove(boxPositionIndex);
				Pieces[pieceIndex].transform.position = BoxPositions[boxPositionIndex].position;
				Pieces[pieceIndex].transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-45f, 45f));
			}
			else
			{
				print("table");

				int tablePositionIndex = TablePositionIndexes[UnityEngine.Random.Range(0, TablePositionIndexes.Count)];
				TablePositionIndexes.Remove(tablePositionIndex);
				Pieces[pieceIndex].transform.position = TablePositions[tablePositionIndex].position;
				Pieces[pieceIndex].transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-45f, 45f));
			}
		}
	}

	private void FallPiecesAnimation()
	{
		for (int i = 0; i < NumberOfPieces; i++)
		{
			// Random delays between 0.1 and 0.85 seconds stagger the pieces, and reversing plays
			// each tween from its end back to its start.
			Pieces[i].Animation.SetDelay(UnityEngine.Random.Range(0.1f, 0.85f)).SetEaseEquation(Ease.Equation.OutBack).Reverse();
		}
	}

	private void RecallPiecesAnimation()
	{
		for (int i = 0; i < NumberOfPieces; i++)
		{
			Pieces[i].Animation.SetDelay(UnityEngine.Random.Range(0.1f, 0.85f)).SetEaseEquation(Ease.Equation.InBack).Play();
		}
	}
}

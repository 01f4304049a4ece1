/*
 * Drag-and-drop puzzle piece that swaps places with any piece it touches while being dragged and
 * snaps to its assigned slot when released. It counts as correctly placed when SlotIndex equals
 * PieceIndex. It reports entering and leaving that state to Game07.Instance, so the game can
 * follow progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game07Piece : MonoBehaviour
{
	public Image Image;
	public Drag Drag;
	public BoxCollider2D Collider;
	public GameObject CorrectMark;

	public Vector3 SlotPosition { get; set; }
	public Vector3 InitialPosition { get; set; }

	public int SlotIndex { get; set; }
	public int PieceIndex { get; set; }

	private Game07Piece _pieceToChangeWith;

	private bool _pieceIsMoving;
	private bool _onCorrectSlot;

	// Use this for initialization
	void Start ()
	{
		_pieceIsMoving = false;

		Drag.onDragBegin.AddListener((d)=>{
			_pieceIsMoving = true;

			// Moving to the last sibling draws the dragged piece above the others in the UI.
			transform.SetAsLastSibling();

			ResetCorrectSlot();
		});

		Drag.onDragEnd.AddListener((d)=>{
			_pieceIsMoving = false;

			Game07.Instance.NumberOfMoves++;

			// Dropping snaps the piece to whatever slot it holds now, which swaps during the drag
			// may have changed.
			SetPiecePosition(SlotPosition, SlotIndex);
		});

		InitialPosition = transform.position;
		SlotPosition = transform.position;
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void StartPiece(Sprite pieceSprite, int pieceIndex, int slotIndex)
	{
		Image.sprite = pieceSprite;
		PieceIndex = pieceIndex;
		SlotIndex = slotIndex;

		if (SlotIndex == PieceIndex)
		{
			OnCorrectSlot();
		}
	}

	public void SetPiecePosition(Vector3 position, int slotIndex)
	{
		transform.position = position;
		SlotPosition = position;
		SlotIndex = slotIndex;

		if (SlotIndex == PieceIndex)
		{
			OnCorrectSlot();
		}
		else
		{
			ResetCorrectSlot();
		}
	}

	public void ResetPiece()
	{
		transform.position = InitialPosition;
		SlotPosition = InitialPosition;

		_onCorrectSlot = false;
		CorrectMark.SetActive(false);
	}

	private void OnCorrectSlot()
	{
		_onCorrectSlot = true;
		CorrectMark.SetActive(true);

		Game07.Instance.OnCorrectSlot();
	}

	private void ResetCorrectSlot()
	{
		CorrectMark.SetActive(false);

		// Leaving the correct state is reported only if entering it was reported before.
		if (_onCorrectSlot)
		{
			_onCorrectSlot = false;
			Game07.Instance.ResetCorrectSlot();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!_pieceIsMoving)
			return;

		_pieceToChangeWith = other.GetComponent<Game07Piece>();

		if (_pieceToChangeWith != null)
		{
			// The dragged piece only takes over the other piece's slot data here and moves on
			// release, while the other piece jumps at once to the dragged piece's old slot.
			// Dragging the piece in slot 3 onto slot 5 gives it slot 5 and sends the other piece
			// to slot 3.
			Vector3 pieceSlotPosition = SlotPosition;
			Vector3 pieceToChangeWithPosition = _pieceToChangeWith.SlotPosition;

			int pieceSlotIndex = SlotIndex;
			int pieceToChangeWithIndex = _pieceToChangeWith.SlotIndex;

			SlotPosition = pieceToChangeWithPosition;
			SlotIndex = pieceToChangeWithIndex;

			_pieceToChangeWith.SetPiecePosition(pieceSlotPosition, pieceSlotIndex);
		}
	}
}

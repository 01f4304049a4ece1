/*
 * A draggable letter block. While dragged, it leaves a faded copy at its start and shows a faded
 * preview on the slot it is over. On release it either settles into a slot with the same letter,
 * returns after a wrong drop, or springs back when no slot is under it. Trigger callbacks track
 * the slot under the block, and the drag-end handler reads it. A correct placement raises
 * OnBlockCompleted for Game04. StartLineDraw draws a curved guide line from the block to its
 * target slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game04LetterBlock : MonoBehaviour
{
    public Drag Drag;
    public Image Image;
    public Text Text;
    public Collider2D Collider;
    public PotaTween ToBlockAnimation;
    public LineRenderer Line;
    public RectTransform LineFinalAnchor;
    public Color LineColor;

    /// <summary>
    /// Faded copy left at the start point during a drag; it carries the visible guide line
    /// meanwhile.
    /// </summary>
    Game04LetterBlock _duplicateOnStart;
    /// <summary>
    /// Faded preview placed on the slot the block is currently over.
    /// </summary>
    Game04LetterBlock _duplicateOnSlot;
    Game04LetterSlot _slotOnCollision;

    public Action OnBlockCompleted { get; set; }

    public string Letter { get; set; }

    Vector3 _initialPosition;

    void Start()
    {
        Drag.onDragBegin.AddListener((d) =>
        {
            _initialPosition = transform.position;
            // The dragged block is drawn in front of the others, and its copy is sent to the back.
            transform.SetAsLastSibling();
            // The copy is made before the block's own line is hidden, so the copy keeps a visible
            // line at the start point.
            _duplicateOnStart = Instantiate(this, transform.parent);
            _duplicateOnStart.SetFadeState();
            _duplicateOnStart.transform.SetAsFirstSibling();

            Line.gameObject.SetActive(false);

            _duplicateOnStart.Line.startColor = LineColor;
        });

        Drag.onDragEnd.AddListener((d) =>
        {
            // _slotOnCollision is the slot under the block: leaving it clears it in
            // OnTriggerExit2D.
            if (_slotOnCollision != null)
            {
                if (Letter == _slotOnCollision.Letter)
                {
                    // Correct letter
                    Drag.IsEnabled = false;
                    // The block stays in the slot with dragging off. The slot is disabled, which
                    // clears its letter and collider so it accepts no further block.
                    ToBlockAnimation.SetPosition(transform.position, _slotOnCollision.BlockPosition).Play(() =>
                    {
                        GameHeader.Instance.PlayCorrectFeedback(2);
                        GamesPointsController.Instance.OnCorrectAnswer();
                        _duplicateOnStart.Line.gameObject.SetActive(false);
                        _slotOnCollision.DisableSlot();
                        Destroy(_duplicateOnSlot.gameObject);

                        OnBlockCompleted?.Invoke();
                    });
                }
                else
                {
                    // Wrong letter
                    Drag.IsEnabled = false;
                    // Dragging stays off until ResetWrongFeedback returns the block to its start.
                    ToBlockAnimation.SetPosition(transform.position, _slotOnCollision.BlockPosition).Play(() =>
                    {
                        GameHeader.Instance.PlayWrongFeedback(2);
                        GamesPointsController.Instance.OnIncorrectAnswer();
                        Destroy(_duplicateOnSlot.gameObject);
                        ResetWrongFeedback();
                    });
                }
            }
            else
            {
                // With no slot under it, the block snaps back and its own line replaces the
                // copy's.
                transform.position = _initialPosition;
                Line.gameObject.SetActive(true);
                Destroy(_duplicateOnStart.gameObject);
            }
        });
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider without a slot component sets this to null, so only the most recently
        // entered collider counts.
        _slotOnCollision = other.GetComponent<Game04LetterSlot>();

        // Only one preview exists at a time.
        if (_duplicateOnSlot != null)
            Destroy(_duplicateOnSlot.gameObject);

        if (_slotOnCollision != null)
        {
            _duplicateOnSlot = Instantiate(this, transform.parent);
            _duplicateOnSlot.SetFadeState();
            _duplicateOnSlot.transform.SetSiblingIndex(transform.GetSiblingIndex());
            _duplicateOnSlot.transform.position = _slotOnCollision.BlockPosition;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (_slotOnCollision != null && other.GetComponent<Game04LetterSlot>() == _slotOnCollision)
        {
            _slotOnCollision = null;
            // A drop on the slot has already destroyed the preview.
            if (_duplicateOnSlot != null)
                Destroy(_duplicateOnSlot.gameObject);
        }
    }

    public void SetFadeState()
    {
        // Copies must not be dragged or raise triggers, so both are switched off.
        Drag.IsEnabled = false;
        Collider.enabled = false;
        Image.color = new Color(1, 1, 1, 0.45f);
        Text.color = new Color(1, 1, 1, 0.45f);
    }

    public void StartLineDraw(Vector3 finalPosition)
    {
        // The anchor's anchored position before the move is the line's start. Moving the anchor to
        // the slot's world position and reading it again gives the end in the same local
        // coordinates.
        Vector3 lineStartPosition = LineFinalAnchor.anchoredPosition;
        LineFinalAnchor.position = finalPosition;
        Vector3 lineEndPosition = LineFinalAnchor.anchoredPosition;

        List<Vector3> randomPositions = new List<Vector3>();
        // START
        randomPositions.Add(lineStartPosition);

        // The line has six points: start, four middle points and end. The first middle point sits
        // at x 0, 150 below the start. The others take a random x between the ends and y steps of
        // a quarter. For example, start y 0 and end y 300 give y values of -150, -37.5, 75 and
        // 187.5.
        for (int i = 0; i < 4; i++)
        {
            float xPosition = i == 0
                                ? 0
                                : UnityEngine.Random.Range(lineStartPosition.x, lineEndPosition.x);

            float yPosition = Mathf.Lerp(lineStartPosition.y - 150, lineEndPosition.y, i * 0.25f);
            randomPositions.Add(new Vector3(xPosition, yPosition, 0));
        }

        // END

        randomPositions.Add(lineEndPosition);
        Line.positionCount = randomPositions.Count;
        Line.SetPositions(randomPositions.ToArray());
        Line.gameObject.SetActive(true);
    }

    public void ResetSlotOnRoundFinish()
    {
        Drag.IsEnabled = true;
        transform.position = _initialPosition;
        // Puts the anchor back on the line's first point, the old start, so the next StartLineDraw
        // begins from the same place.
        LineFinalAnchor.anchoredPosition = Line.GetPosition(0);
        Destroy(_duplicateOnStart.gameObject);
    }

    void ResetWrongFeedback()
    {
        Drag.IsEnabled = true;
        transform.position = _initialPosition;
        Line.gameObject.SetActive(true);
        Destroy(_duplicateOnStart.gameObject);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draggable picture for game 01. A drop on a name slot with the same Identifier scores correct.
/// Any other slot scores incorrect, and the picture returns after a delay.
/// </summary>
public class Game01CharSlot : MonoBehaviour {
    public DragOnCanvas Drag;
    public Image Image;
    public Collider2D Collider;
    public PotaTween SlotToNameAnimation;
    public PotaTween CorrectMarkAnimation;
    public PotaTween IncorrectMarkAnimation;

    public int Identifier { get; set; }

    /// <summary>
    /// _duplicateOnSlot is the faded copy left at the start spot while dragging.
    /// _duplicateOnNameSlot is the preview copy shown on the name slot touched.
    /// </summary>
    private Game01CharSlot _duplicateOnSlot;
    private Game01CharSlot _duplicateOnNameSlot;
    private Game01NameSlot _nameSlotOnCollision;

    private Vector3 _initialPosition;

    //Start -----------------------------------------------------------
    private void Start() {
        Drag.onDragBegin.AddListener((d) => {
            //Store initial position
            _initialPosition = transform.position;

            //Create the drag transparency identifier
            _duplicateOnSlot = Instantiate(this, transform.parent);
            // The copies are clones of this component, so their drag is turned off to keep them
            // from being dragged.
            _duplicateOnSlot.Drag.IsEnabled = false;            
            _duplicateOnSlot.Image.color = new Color(1f, 1f, 1f, 0.35f);
            // Index 0 draws the faded copy behind its siblings.
            _duplicateOnSlot.transform.SetSiblingIndex(0);
        });

        // Leaving a name slot clears _nameSlotOnCollision in OnTriggerExit2D, so only the slot
        // under the picture is judged on drop.
        Drag.onDragEnd.AddListener((d) => {
            //Check name slot on collision
            if(_nameSlotOnCollision != null) {
                //Check if the user is correct
                if(Identifier == _nameSlotOnCollision.Identifier) {
                    GamesPointsController.Instance.OnCorrectAnswer();
                    Game01.Instance.CorrectAnswerAction();
                    //Block drag
                    Drag.IsEnabled = false;                    

                    // After a correct match, drag stays off until ResetSlotOnRoundFinish.
                    SlotToNameAnimation.SetPosition(transform.position, _nameSlotOnCollision.CharPosition).Play(() => {
                        GameHeader.Instance.PlayCorrectFeedback(2f);
                        //Name slot animation
                        _nameSlotOnCollision.PlayCorrectFeedback();
                        //Drag check mark animation
                        _duplicateOnSlot.CorrectMarkAnimation.Play();
                        
                        //Destruction of duplicate name slot
                        Destroy(_duplicateOnNameSlot.gameObject);
                    });
                }
                else {
                    //score incorrect
                    GamesPointsController.Instance.OnIncorrectAnswer();
                    //Block drag
                    Drag.IsEnabled = false;

                    SlotToNameAnimation.SetPosition(transform.position, _nameSlotOnCollision.CharPosition).Play(() => {
                        GameHeader.Instance.PlayWrongFeedback(2f);
                        _nameSlotOnCollision.PlayIncorrectFeedback();
                        _duplicateOnSlot.IncorrectMarkAnimation.Play();

                        //Destruction of duplicate name slot
                        Destroy(_duplicateOnNameSlot.gameObject);
                        // Called by method name, so renaming ResetWrongFeedback breaks this
                        // silently. Drag comes back one second after the animation ends.
                        Invoke("ResetWrongFeedback",1f);

                    });
                }
            }
            else {
                //Reset original position
                transform.position = _initialPosition;
                //Destroy drag transparency identifier
                Destroy(_duplicateOnSlot.gameObject);
            }
        });
    }

    //Update -----------------------------------------------------------
    private void Update() {
        
    }

    /// <summary>
    /// Expects _duplicateOnSlot to exist from a drag this round.
    /// </summary>
    public void ResetSlotOnRoundFinish() {
        //Enable drag
        Drag.IsEnabled = true;
        //Set initial position
        transform.position = _initialPosition;
        //Destroy transparency
        Destroy(_duplicateOnSlot.gameObject);
    }

    private void ResetWrongFeedback(){
        //Enable drag
        Drag.IsEnabled = true;
        //Set initial position
        transform.position = _initialPosition;
        //Name slot reverse feedback
        _nameSlotOnCollision.ReverseIncorrectFeedback();

        //Destroy transparency
        Destroy(_duplicateOnSlot.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // GetComponent gives null for colliders without a name slot, so none is targeted.
        _nameSlotOnCollision = other.GetComponent<Game01NameSlot>();
        
        //Destroy last duplicate name slot
        if(_duplicateOnNameSlot != null) {
            Destroy(_duplicateOnNameSlot.gameObject);
        }

        if(_nameSlotOnCollision != null) {
            _duplicateOnNameSlot = Instantiate(this, transform.parent);
            _duplicateOnNameSlot.Drag.IsEnabled = false;
            
            // The preview's collider is off so it raises no triggers of its own.
            _duplicateOnNameSlot.Collider.enabled = false;
            _duplicateOnNameSlot.Image.color = new Color(1f, 1f, 1f, 0.65f);
            // One index below this slot, so the preview draws just behind the dragged picture.
            _duplicateOnNameSlot.transform.SetSiblingIndex(transform.GetSiblingIndex() - 1);
            _duplicateOnNameSlot.transform.position = _nameSlotOnCollision.CharPosition;
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if(_nameSlotOnCollision != null && other.GetComponent<Game01NameSlot>() == _nameSlotOnCollision) {
            _nameSlotOnCollision = null;
            // A drop on the slot has already destroyed the preview.
            if(_duplicateOnNameSlot != null) {
                Destroy(_duplicateOnNameSlot.gameObject);
            }
        }
    }
}

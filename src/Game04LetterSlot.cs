/*
 * A target slot for one expected letter. Blocks detect it through its collider and land at
 * BlockTransform. A filled slot fades, forgets its letter and turns its collider off until
 * EnableSlot restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game04LetterSlot : MonoBehaviour
{
    public Image Image;
    public Collider2D Collider;
    public Transform BlockTransform;
    public Transform LineFinalTransform;
    public PotaTween SlotFade;

    public Vector3 BlockPosition { get { return BlockTransform.position; } }
    public Vector3 LineFinalPosition { get { return LineFinalTransform.position; } }

    public string Letter { get; set; }

    void Start()
    {

    }

    void Update()
    {

    }

    public void EnableSlot()
    {
        SlotFade.InitialState();
        Collider.enabled = true;
    }

    public void DisableSlot()
    {
        SlotFade.Play();
        Letter = string.Empty;
        Collider.enabled = false;
    }
}

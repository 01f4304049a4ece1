/*
 * Acts as the drop target of game 01: a dragged picture compares its Identifier with this one and
 * lands on CharPosition. It then calls the feedback methods that tint FeedbackAnimation from white
 * toward the correct or incorrect colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game01NameSlot : MonoBehaviour
{
    public Transform CharSlot;
    public Image Image;
    public Collider2D Collider;
    public PotaTween FeedbackAnimation;

    public Color CorrectColor;
    public Color IncorrectColor;

    public int Identifier { get; set; }
    public Vector3 CharPosition { get { return CharSlot.position; } }

    //Start -----------------------------------------------------------
    private void Start()
    {
        
    }

    //Update -----------------------------------------------------------
    private void Update()
    {
        
    }
    public void PlayCorrectFeedback(){
        FeedbackAnimation.SetColor(UnityEngine.Color.white, CorrectColor).Play();
    }
    public void PlayIncorrectFeedback(){
        FeedbackAnimation.SetColor(UnityEngine.Color.white, IncorrectColor).Play();
    }
    public void ReverseCorrectFeedback(){
        // The reverse methods set the tween to start from transparent white instead of white, and
        // call InitialState rather than Play.
        FeedbackAnimation.SetColor(new UnityEngine.Color(1,1,1,0), CorrectColor).InitialState();
    }
    public void ReverseIncorrectFeedback(){
        FeedbackAnimation.SetColor(new UnityEngine.Color(1,1,1,0), IncorrectColor).InitialState();
    }
}

/*
 * Drives the game's header text. After each answer it shows a random correct or wrong message with
 * a colour tween and a sound, then restores the game description. It can also type that
 * description out letter by letter or word by word. The feedback sounds are fetched in Start, so
 * the feedback methods depend on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameHeader : MonoBehaviour
{
    private static GameHeader _instance;
    public static GameHeader Instance{ get{	if(_instance == null){_instance = FindObjectOfType<GameHeader>();}return _instance;}}

    public Text HeaderText;
    public PotaTween ColorAnimation;
    public Color DefaultColor;
    public Color CorrectColor;
    public Color WrongColor;

    /// <summary>
    /// Shown when feedback ends and used as the source text for both typing effects.
    /// </summary>
    [Multiline]
    public string GameDescription;

    public string TypingText {get;set;}
    public string[] TypingTextList {get;set;}

    public string[] CorrectTexts;
    public string[] WrongTexts;
    public SFX PositiveFeedback {get;set;}
    public SFX NegativeFeedback {get;set;}

    void Start()
    {
        PositiveFeedback = AudioController.Instance.GetPositiveFeedback();
        NegativeFeedback = AudioController.Instance.GetNegativeFeedback();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// The reset is scheduled only after the tween completes, so the message stays up for the tween
    /// time plus duration, 2 seconds by default.
    /// </summary>
    public void PlayCorrectFeedback(float duration = 2f)
    {
        // Stopping first lets new feedback cut off a colour tween, or a reset, still pending from
        // the previous answer.
        ColorAnimation.Stop();
        CancelInvoke("ResetColorToDefault");

        HeaderText.text = CorrectTexts[Random.Range(0, CorrectTexts.Length)];
        ColorAnimation.SetColor(DefaultColor, CorrectColor, "_Color").Play (()=>
            {
                Invoke("ResetColorToDefault", duration);
            } );
        PositiveFeedback.Play();
    }

    public void PlayWrongFeedback(float duration = 2f)
    {
        ColorAnimation.Stop();
        CancelInvoke("ResetColorToDefault");

        HeaderText.text = WrongTexts[Random.Range(0, WrongTexts.Length)];
        ColorAnimation.SetColor(DefaultColor, WrongColor, "_Color").Play (()=>
            {
                Invoke("ResetColorToDefault", duration);
            } );
        NegativeFeedback.Play();
    }

    void ResetColorToDefault()
    {
        HeaderText.text = GameDescription;
        // Tweens from the colour the last feedback ended on back to the default, so the correct or
        // wrong colour fades out instead of jumping.
        ColorAnimation.SetColor(ColorAnimation.Color.To, DefaultColor, "_Color").Play();
    }

    public void StartTypingByLetter()
    {
        TypingText = GameDescription;
        StartCoroutine(TypingByLetterProcess());
    }

    IEnumerator TypingByLetterProcess()
    {
        // Appends to whatever the header already shows; at 0.025 seconds per character, a
        // 40-character description takes one second.
        for(int i = 0; i < TypingText.Length; i++)
        {
            HeaderText.text += TypingText[i];
            yield return new WaitForSeconds(0.025f);
        }
    }

    public void StartTypingByWord()
    {
        // Splitting on single spaces keeps empty entries, so "a  b" becomes "a", "" and "b" and
        // still prints with two spaces.
        TypingTextList = GameDescription.Split(' ');
        StartCoroutine(TypingByWordProcess());
    }

    IEnumerator TypingByWordProcess()
    {
        for(int i = 0; i < TypingTextList.Length; i++)
        {
            HeaderText.text += TypingTextList[i] + " ";
            yield return new WaitForSeconds(0.1f);
        }

        // Drops the space added after the last word.
        HeaderText.text = HeaderText.text.TrimEnd();
    }
}

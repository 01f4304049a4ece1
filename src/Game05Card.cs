/*
 * A memory card that flips when clicked, reports the selection to Game05 and shows the result when
 * Game05 calls CorrectMatch or IncorrectMatch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Game05Card : MonoBehaviour
{
    public Button Button;
    public Image Image;
    public PotaTween Animation;
    public PotaTween OutlineAnimation;

    public Color CorrectOutlineColor;
    public Color IncorrectOutlineColor;

    public Sprite CardImage { get; set; }
    public Sprite CardBackImage { get; set; }
    public bool CardIsMatched { get; set; }
    public int Identifier { get; set; }

    void Start()
    {
        // The sprite shown at startup is kept as the back face for UnflipCard.
        CardBackImage = Image.sprite;
        CardIsMatched = false;

        Button.onClick.AddListener(() =>
        {
            SelectCard();
        });
    }

    void Update()
    {

    }

    void SelectCard()
    {
        Animation.Play();
        // The face is swapped 0.25 seconds into the click animation. The negative x scale mirrors
        // the card.
        Invoke(nameof(FlipCard), 0.25f);
        AudioController.Instance.SFX_Click.Play();
        Game05.Instance.OnSelectedCard(this);
    }

    public void FlipCard()
    {
        transform.localScale = new Vector3(-1, 1, 1);
        Image.sprite = CardImage;
    }

    public void UnflipCard()
    {
        transform.localScale = new Vector3(1, 1, 1);
        Image.sprite = CardBackImage;
    }

    public IEnumerator ShowCardOnStart()
    {
        FlipCard();
        Animation.FinalState();
        // Faces stay up for 5 to 5.5 seconds (4.5 plus a random 0.5 to 1), so the cards do not all
        // turn back together.
        yield return new WaitForSeconds(4.5f + Random.Range(0.5f, 1f));
        Animation.Reverse();
        Invoke(nameof(UnflipCard), 0.25f);
    }

    void ResetCard()
    {
        OutlineAnimation.SetColor(IncorrectOutlineColor, Color.white).Play();
        Animation.Reverse();
        Invoke(nameof(UnflipCard), 0.25f);
    }

    public void StartCard(int identifier, Sprite cardImage)
    {
        Identifier = identifier;
        CardImage = cardImage;
    }

    public void CorrectMatch()
    {
        CardIsMatched = true;
        OutlineAnimation.SetColor(Color.white, CorrectOutlineColor).Play();
    }

    public void IncorrectMatch()
    {
        OutlineAnimation.SetColor(Color.white, IncorrectOutlineColor).Play();
        // After 0.5 seconds, the outline fades back to white and the card turns face down again.
        Invoke(nameof(ResetCard), 0.5f);
    }
}

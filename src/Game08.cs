/*
 * Slot machine screen with three reels for characters, numbers and situations, all started
 * together by a lever button. The lever stays disabled during a spin and is re-enabled only when
 * the situations reel reports completion, so that reel's event stands for the whole spin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine.Unity;

public class Game08 : MonoBehaviour
{
	public Sprite[] Characters;
	public Sprite[] Numbers;
	public Sprite[] Situations;

	public Game08Roll CharactersRoll;
	public Game08RollNumber NumbersRoll;
	public Game08Roll SituationsRoll;

	public Button LeverButton;
	public SkeletonGraphic LeverAnimation;

	// Use this for initialization
	void Start ()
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

        CharactersRoll.SetSlotSprites(Characters);
		NumbersRoll.SetNumberSprites(Numbers);
		SituationsRoll.SetSlotSprites(Situations);

		// The event property has no initializer, so it is created here before a listener is added.
		SituationsRoll.OnCompletedAnimation = new UnityEvent();

		SituationsRoll.OnCompletedAnimation.AddListener(()=>
		{
			CompletedAnimation();
		});

		LeverButton.onClick.AddListener(()=>
		{
			AudioController.Instance.SFX_Click.Play();
			LeverAnimation.AnimationState.SetAnimation(0, "animation", false);
			LeverButton.interactable = false;

			// Each reel starts half a second after the click.
			CharactersRoll.PlayRollAnimation(0.5f);
			NumbersRoll.PlayRollAnimation(0.5f);
			SituationsRoll.PlayRollAnimation(0.5f);
		});
	}

	// Update is called once per frame
	void Update ()
	{

	}

	private void CompletedAnimation()
	{
		GameHeader.Instance.PlayCorrectFeedback(5f);

		LeverButton.interactable = true;
	}
}

/*
 * Carousel of game buttons showing one centered entry and two side entries, with arrows that
 * rotate it either way and wrap around the ends. Each arrow click locks input, tweens the three
 * visible buttons one place over and shifts all three indexes. It then slides a new button in from
 * off screen, and that last tween's callback unlocks input and pops up the new center button.
 * Input stays locked at start until the scene fade, title and arrow animations have run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GamesGalleryController : MonoBehaviour
{
	/// <summary>
	/// Indexes into GameButton of the three visible entries. LastIndex is GameButton.Length - 1,
	/// the point where the indexes wrap.
	/// </summary>
	public int LeftIndex { get; set; }
	public int CenterIndex { get; set; }
	public int RightIndex { get; set; }
	public int LastIndex { get; set; }

	public Button LeftArrow;
	public Button RightArrow;

	public PotaTween TitleAnimation;
	public PotaTween LeftArrowAnimation;
	public PotaTween RightArrowAnimation;

	public GamesGalleryButton[] GameButton;

	/// <summary>
	/// Positions and scales for the five carousel places, from off screen left to off screen right,
	/// each 570 units apart.
	/// </summary>
	private Vector2 _leftOffScreenPosition = new Vector2(-1140f, 0f);
	private Vector2 _leftPosition = new Vector2(-570f, 0f);
	private Vector2 _centerPosition = new Vector2(0f, 0f);
	private Vector2 _rightPosition = new Vector2(570f, 0f);
	private Vector2 _rightOffScreenPosition = new Vector2(1140f, 0f);

	private Vector3 _centerScale = new Vector3(1f, 1f, 1f);
	private Vector3 _sideScale = new Vector3(0.75f, 0.75f, 0.75f);
	private Vector3 _offScreenScale = new Vector3(0.35f, 0.35f, 0.35f);

	// Use this for initialization
	void Start ()
	{
		LastIndex = GameButton.Length - 1;

		LeftIndex = LastIndex;
		CenterIndex = 0;
		RightIndex = 1;

		LockButtons();
		BaseInterface.Instance.EnableButtons(false, true, true);

		BaseInterface.Instance.SetButtonBackClick(()=>{
			SceneController.Instance.LoadScene("MainMenu");
		});

		BaseInterface.Instance.SceneFadeOut(()=>{
			TitleAnimation.Play(()=>{
				LeftArrowAnimation.Play();
				RightArrowAnimation.Play();

				GameButton[CenterIndex].PopupAnimation.Play();

				UnlockButtons(0.35f);
			});
		});

		for (int i = 0; i < GameButton.Length; i++)
		{
			GameButton[i].SetClickAction();
		}

		// Resetting the title and arrow tweens to their start keeps them in that state until the
		// fade-out callback plays them.
		TitleAnimation.InitialState();
		LeftArrowAnimation.InitialState();
		RightArrowAnimation.InitialState();

		LeftArrow.onClick.AddListener(()=>{
			LockButtons ();

			AudioController.Instance.SFX_Click.Play();

			GameButton[CenterIndex].PopupAnimation.Reverse();

			// Going left moves every visible button one place right and sends the right one off
			// screen.
			PlayGameButtonTransition(LeftIndex, _leftPosition, _centerPosition, _sideScale, _centerScale);

			PlayGameButtonTransition (CenterIndex, _centerPosition, _rightPosition, _centerScale, _sideScale);

			PlayGameButtonTransition (RightIndex, _rightPosition, _rightOffScreenPosition, _sideScale, _offScreenScale);

			// With five buttons, Left 4, Center 0 and Right 1 become Left 3, Center 4 and Right 0,
			// and the new left button enters from off screen.
			LeftIndex = LeftIndex == 0 ? LastIndex : LeftIndex - 1;
			CenterIndex = CenterIndex == 0 ? LastIndex : CenterIndex - 1;
			RightIndex = RightIndex == 0 ? LastIndex : RightIndex - 1;

			PlayGameButtonTransition (LeftIndex, _leftOffScreenPosition, _leftPosition, _offScreenScale, _sideScale, ()=>{
				UnlockButtons (0.35f);

				GameButton[CenterIndex].PopupAnimation.Play();
			});
		});

		RightArrow.onClick.AddListener(()=>{
			LockButtons ();

			AudioController.Instance.SFX_Click.Play();

			GameButton[CenterIndex].PopupAnimation.Reverse();

			PlayGameButtonTransition (LeftIndex, _leftPosition, _leftOffScreenPosition, _sideScale, _offScreenScale);

			PlayGameButtonTransition (CenterIndex, _centerPosition, _leftPosition, _centerScale, _sideScale);

			PlayGameButtonTransition(RightIndex, _rightPosition, _centerPosition, _sideScale, _centerScale);

			// With five buttons, Left 4, Center 0 and Right 1 become Left 0, Center 1 and Right 2,
			// and the new right button enters from off screen.
			LeftIndex = LeftIndex == LastIndex ? 0 : LeftIndex + 1;
			CenterIndex = CenterIndex == LastIndex ? 0 : CenterIndex + 1;
			RightIndex = RightIndex == LastIndex ? 0 : RightIndex + 1;

			PlayGameButtonTransition (RightIndex, _rightOffScreenPosition, _rightPosition, _offScreenScale, _sideScale, ()=>{
				UnlockButtons (0.35f);

				GameButton[CenterIndex].PopupAnimation.Play();
			});
		});
	}

	// Update is called once per frame
	void Update ()
	{

	}

	private void PlayGameButtonTransition(int index, Vector2 from, Vector2 to, Vector3 scaleFrom, Vector3 scaleTo, Action callback = null)
	{
		GameButton[index].Transition.SetPosition(from, to, true, false).SetScale(scaleFrom, scaleTo, false).Play(callback);
	}

	private void LockButtons(float delay)
	{
		Invoke ("LockButtons", delay);
	}

	private void LockButtons()
	{
		LeftArrow.interactable = false;
		RightArrow.interactable = false;

		for (int i = 0; i < GameButton.Length; i++)
		{
			GameButton[i].Button.interactable = false;
		}
	}

	private void UnlockButtons(float delay)
	{
		Invoke ("UnlockButtons", delay);
	}

	private void UnlockButtons()
	{
		LeftArrow.interactable = true;
		RightArrow.interactable = true;

		for (int i = 0; i < GameButton.Length; i++)
		{
			GameButton[i].Button.interactable = true;
		}
	}

	[Serializable]
	public struct GamesGalleryButton
	{
		public Button Button;
		public PotaTween Transition;
		public PotaTween PopupAnimation;
		public string SceneToLoad;

		public void SetClickAction()
		{
			// A lambda inside a struct cannot capture instance members, so the scene name is
			// copied into a local first.
			string scene = SceneToLoad;

			Button.onClick.AddListener(()=>{
				AudioController.Instance.SFX_Click.Play();

				SceneController.Instance.LoadScene(scene);
			});
		}
	}
}

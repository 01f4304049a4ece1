/*
 * Shows the end-of-match result popup. StartPopup reads the star flags from GamesPointsController
 * and picks a message and an animation chain for the highest unlocked star. Each chain starts the
 * fader, then runs tweens one after another through completion callbacks and ends with the replay
 * button animation. The replay button plays a click sound and reloads the scene. StartPopup should
 * run after OnMatchCompleted so the flags it reads are current.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamesPopupController : MonoBehaviour
{
    private static GamesPopupController _instance;

    public GameObject Canvas;
    public GameObject Popup;
    public Text Message;
    public Button ReplayButton;

    [Header("Animations")]
    public PotaTween FaderAnimation;
    public PotaTween PopupAnimation;
    public PotaTween StarLeftAnimation;
    public PotaTween StarCenterAnimation;
    public PotaTween StarRightAnimation;
    public PotaTween MessageAnimation;
    public PotaTween ReplayAnimation;

    public static GamesPopupController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GamesPopupController>();
            }
            return _instance;
        }
    }

    void Start()
    {
        // The listener is added once in Start, so calling StartPopup again does not stack
        // duplicate handlers.
        ReplayButton.onClick.AddListener(() =>
        {
            AudioController.Instance.SFX_Click.Play();
            SceneController.Instance.ReloadScene();
        });
    }

    void Update()
    {

    }
   
    public void StartPopup()
    {
        Canvas.SetActive(true);

        // Flags are checked from three stars down, so the highest unlocked star decides the
        // result. This holds even in perfect-match mode, where star three can be set while stars
        // one and two are not.
        if (GamesPointsController.Instance.StarThreeUnlocked)
        {
            Message.text = "Incrível! Você acertou tudo.";
            PlayThreeStarsAnimation();
        }
        else if (GamesPointsController.Instance.StarTwoUnlocked) 
        {
            Message.text = "Parabéns! Você foi muito bem.";
            PlayTwoStarsAnimation();
        }
        else if (GamesPointsController.Instance.StarOneUnlocked)
        {
            Message.text = "Muito bem, você conseguiu.";
            PlayOneStarAnimation();
        }
        else
        {
            Message.text = "Tente melhorar na próxima.";
            PlayPopupAnimation();
        }
    }

    public void PlayPopupAnimation()
    {
        // The fader gets no callback, so it runs alongside the popup tween instead of delaying it.
        FaderAnimation.Play();
        PopupAnimation.Play(() =>
        {
            // With no stars, the message follows the popup directly and every star tween is
            // skipped.
            MessageAnimation.Play(() =>
            {
                ReplayAnimation.Play();
            });
        });
    }

    public void PlayOneStarAnimation()
    {
        FaderAnimation.Play();
        PopupAnimation.Play(() =>
        {
            // Stars appear left to right, each one only after the previous tween completes.
            StarLeftAnimation.Play(() =>
            {      
                MessageAnimation.Play(() =>
                {
                    ReplayAnimation.Play();
                });
            });
        });
    }

    public void PlayTwoStarsAnimation()
    {
        FaderAnimation.Play();
        PopupAnimation.Play(() =>
        {
            StarLeftAnimation.Play(() =>
            {
                // Two stars add the center tween after the left one and leave the right star
                // unplayed.
                StarCenterAnimation.Play(() =>
                {
                    MessageAnimation.Play(() =>
                    {
                        ReplayAnimation.Play();
                    });
                });
            });
        });
    }

    public void PlayThreeStarsAnimation()
    {
        FaderAnimation.Play();
        PopupAnimation.Play(() =>
        {
            StarLeftAnimation.Play(() =>
            {
                StarCenterAnimation.Play(() =>
                {
                    // The right star is reached only here, after the left and center tweens have
                    // finished.
                    StarRightAnimation.Play(() =>
                    {
                        MessageAnimation.Play(() =>
                        {
                            ReplayAnimation.Play();
                        });
                    });
                });
            });
        });
    }
}

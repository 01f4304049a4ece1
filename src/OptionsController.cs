/*
 * Runs a persistent options popup: the options button syncs the music and sound checkmarks to the
 * AudioController flags and tweens the panel open, and the close and profile buttons tween it
 * shut. PanelIsOpen is set only in the tween callbacks, so it turns true after the open animation
 * ends and false after the close animation ends. The options button stays non-interactable from
 * the moment of opening until the close tween completes. Each checkbox tap flips one audio flag
 * and locks both checkboxes for half a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Cached by the first Instance access; a destroyed instance compares equal to null in Unity,
    /// so the lookup runs again after destruction.
    /// </summary>
    private static OptionsController _instance;

    public static OptionsController Instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType returns null when no OptionsController exists, so callers get
                // null in that case.
                _instance = FindObjectOfType<OptionsController>();
            }
            return _instance;
        }
    }

    #endregion    

    [Header("Options")]
    public PotaTween OptionsPanel;
    public Button OptionsButton;
    public Button CloseButton;

    [Header("Profile")]
    public Text ProfileName;
    public Image ProfilePicture;
    public Button ProfileButton;

    [Header("Checkbox")]
    public Button MusicButton;
    public GameObject MusicCheck;
    public Button SoundButton;
    public GameObject SoundCheck;

    public bool PanelIsOpen
    {
        get;
        set;
    }

    private void Awake()
    {
        // Keeps the panel and its state across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        OptionsButton.onClick.AddListener(() =>
        {
            // Ignores clicks while the panel is open or still finishing its open tween.
            if(PanelIsOpen == false)
            {
                AudioController.Instance.SFX_Click.Play();

                // Re-syncs the checkmarks on every open so they show the current flags.
                MusicCheck.SetActive(AudioController.MusicEnabled);
                SoundCheck.SetActive(AudioController.SoundEnabled);

                OptionsPanel.SetEaseEquation(Ease.Equation.OutBack)
                    .Play(() =>
                    {
                        PanelIsOpen = true;
                    });

                // Disabled right away rather than in the callback, so a second tap during the
                // tween cannot restart it.
                OptionsButton.interactable = false;
                BaseInterface.Instance.PopupFadeIn();
            }
        });

        MusicButton.onClick.AddListener(() =>
        {
            // Both checkboxes are locked together, so a tap on either blocks the other for 0.5
            // seconds too.
            LockCheckbox();
            AudioController.Instance.SFX_Click.Play();

            if (AudioController.MusicEnabled == true)
            {
                AudioController.MusicEnabled = false;
                // Turning music off also stops what is playing, and turning it on restarts the
                // scene music; the sound flag only changes state.
                AudioController.Instance.StopCurrentMusic();
                MusicCheck.SetActive(AudioController.MusicEnabled);
            }
            else
            {
                AudioController.MusicEnabled = true;
                AudioController.Instance.PlaySceneMusic();
                MusicCheck.SetActive(AudioController.MusicEnabled);
            }            

            // Invoke resolves the method by its name string, so renaming UnlockCheckbox stops the
            // unlock from happening.
            Invoke("UnlockCheckbox", 0.5f);
        });

        SoundButton.onClick.AddListener(() =>
        {            
            LockCheckbox();
            AudioController.Instance.SFX_Click.Play();

            if (AudioController.SoundEnabled == true)
            {
                AudioController.SoundEnabled = false;
                SoundCheck.SetActive(AudioController.SoundEnabled);
            }
            else
            {
                AudioController.SoundEnabled = true;
                SoundCheck.SetActive(AudioController.SoundEnabled);
            }

            Invoke("UnlockCheckbox", 0.5f);
        });

        CloseButton.onClick.AddListener(() =>
        {
            // A close tap during the open tween does nothing, because PanelIsOpen is still false
            // then.
            if (PanelIsOpen == true)
            {
                AudioController.Instance.SFX_Click.Play();

                OptionsPanel.SetEaseEquation(Ease.Equation.InBack)
                    .Reverse(() =>
                    {
                        OptionsButton.interactable = true;
                        PanelIsOpen = false;
                    });

                BaseInterface.Instance.PopupFadeOut();
            }
        });

        ProfileButton.onClick.AddListener(() =>
        {
            AudioController.Instance.SFX_Click.Play();

            // Runs the same close sequence as CloseButton but without the PanelIsOpen check, then
            // starts the Profile scene load.
            OptionsPanel.SetEaseEquation(Ease.Equation.InBack)
                .Reverse(() =>
                {
                    OptionsButton.interactable = true;
                    PanelIsOpen = false;
                });

            BaseInterface.Instance.PopupFadeOut();

            SceneController.Instance.LoadScene("Profile");
        });
    }

    void Update()
    {

    }

    /// <summary>
    /// RegisterController calls this with the new photo and first name after a first profile is
    /// registered.
    /// </summary>
    public void SetPortrait(Sprite picture, string name)
    {
        ProfilePicture.sprite = picture;
        ProfileName.text = name;
    }

    void LockCheckbox()
    {
        MusicButton.interactable = false;
        SoundButton.interactable = false;
    }

    void UnlockCheckbox()
    {
        MusicButton.interactable = true;
        SoundButton.interactable = true;
    }
}

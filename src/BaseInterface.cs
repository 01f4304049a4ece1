/*
 * Keeps one persistent interface object holding a scene fader, a popup fader and exit, back and
 * options buttons, each paired with a PotaTween. Showing an element activates its GameObject, then
 * plays its tween forward. Hiding reverses the tween and, in the callback given to Reverse, runs
 * any caller callback before deactivating the object. Callers reach it through Instance, and Awake
 * keeps it across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaseInterface : MonoBehaviour
{
    static BaseInterface _instance;
    /// <summary>
    /// The first read looks the object up in the scene and caches it, so later reads skip the
    /// search.
    /// </summary>
    public static BaseInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BaseInterface>();
            }
            return _instance;
        }
    }

    [Header("Faders")]
    public GameObject SceneFader;
    public GameObject PopupFader;

    public PotaTween SceneFaderAnimation;
    public PotaTween PopupFaderAnimation;
    
    [Header("Buttons")]
    public Button ButtonExit;
    public Button ButtonBack;
    public Button ButtonOptions;
    
    public PotaTween ButtonExitAnimation;
    public PotaTween ButtonBackAnimation;
    public PotaTween ButtonOptionsAnimation;
    
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    
    void Start ()
    {
        // Only the exit button gets a fixed listener here; the back button's action is set per
        // screen through SetButtonBackClick.
        ButtonExit.onClick.AddListener(() => {
            AudioController.Instance.SFX_Click.Play();
            ExitApp();
        });
    }
    
    void Update ()
    {

    }

    void OnLevelWasLoaded(int level)
    {
        print("Level: " + level + SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// A null action is ignored and leaves the previous listener in place; otherwise all listeners
    /// are removed first, so only the newest action runs on a click.
    /// </summary>
    public void SetButtonBackClick(Action onClick)
    {
        if (onClick != null)
        {
            ButtonBack.onClick.RemoveAllListeners();
            ButtonBack.onClick.AddListener(()=> {
                onClick();
            });
        }
    }

    static Action cr;

    /// <summary>
    /// Preferences are saved before the fade starts, and Quit is handed to the fade as its callback
    /// rather than called directly.
    /// </summary>
    public void ExitApp()
    {
        PlayerPrefs.Save();

        SceneFadeIn(()=> {
            Application.Quit();
        });
    }
    
    /// <summary>
    /// Sets visibility at once with no tweens, hiding any button whose flag is false.
    /// </summary>
    public void EnableButtons(bool exitButton, bool backButton = false, bool optionsButton = false)
    {
        ButtonExit.gameObject.SetActive(exitButton);
        ButtonBack.gameObject.SetActive(backButton);
        ButtonOptions.gameObject.SetActive(optionsButton);
    }

    /// <summary>
    /// Unlike EnableButtons, a false flag never hides a button; only buttons passed true are
    /// activated and animated, and by default just the options button is.
    /// </summary>
    public void EnableButtonsWithAnimation(bool exitButton = false, bool backButton = false, bool optionsButton = true)
    {
        if (exitButton)
            PlayExitButtonAnimation();
        if (backButton)
            PlayBackButtonAnimation();
        if (optionsButton)
            PlayOptionsButtonAnimation();
    }
    
    public void ChangeExitToBack()
    {
        // The back animation starts inside the exit button's reverse callback, before the exit
        // button is deactivated.
        ReverseExitButtonAnimation(() => {
            PlayBackButtonAnimation();
        });
    }

    public void ChangeBackToExit()
    {
        ReverseBackButtonAnimation(() => {
            PlayExitButtonAnimation();
        });
    }

    void PlayExitButtonAnimation(Action callback = null)
    {
        ButtonExit.gameObject.SetActive(true);
        ButtonExitAnimation.Play(callback);
    }
    
    void PlayBackButtonAnimation(Action callback = null)
    {
        ButtonBack.gameObject.SetActive(true);
        ButtonBackAnimation.Play(callback);
    }
    
    void PlayOptionsButtonAnimation(Action callback = null)
    {
        ButtonOptions.gameObject.SetActive(true);
        ButtonOptionsAnimation.Play(callback);
    }
    
    void ReverseExitButtonAnimation(Action callback = null)
    {
        ButtonExitAnimation.Reverse(()=> {
            if (callback != null)
                callback();
            ButtonExit.gameObject.SetActive(false);
        });
    }
    
    void ReverseBackButtonAnimation(Action callback = null)
    {
        ButtonBackAnimation.Reverse(() => {
            if (callback != null)
                callback();
            ButtonBack.gameObject.SetActive(false);
        });
    }
    
    void ReverseOptionsButtonAnimation(Action callback = null)
    {
        ButtonOptionsAnimation.Reverse(()=> {
            if (callback != null)
                callback();
            ButtonOptions.gameObject.SetActive(false);
        });
    }

    public void SceneFadeOut(Action callback = null)
    {
        SceneFaderAnimation.Reverse(() => {
            if (callback != null)
                callback();
            SceneFader.SetActive(false);
        });
    }

    public void SceneFadeIn(Action callback = null)
    {
        SceneFader.SetActive(true);
        SceneFaderAnimation.Play(callback);
    }

    public void PopupFadeOut(Action callback = null)
    {
        PopupFaderAnimation.Reverse(() => {
            if (callback != null)
                callback();
            PopupFader.SetActive(false);
        });
    }

    public void PopupFadeIn(Action callback = null)
    {
        PopupFader.SetActive(true);
        PopupFaderAnimation.Play(callback);
    }
}

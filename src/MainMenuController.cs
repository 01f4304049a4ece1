/*
 * Runs the main menu. Each of the three buttons zooms the menu container, reverses its mode's
 * title tween and loads that mode's scene half a second later. The intro plays only on the first
 * entry in a run, tracked by a static flag. It steps through logo popup, logo fade, camera colour
 * change and container entry via timed Invoke calls, while later entries jump straight to the end
 * state. Both paths finish by showing BaseInterface's buttons, the gallery title and then the
 * arrows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    [Header("Animations")]
    public PotaTween LogoAnimation;
    public PotaTween ContainerAnimation;    
    public PotaTween StarsAnimation;

    [Header("References")]
    public CameraColorChanger ColorChanger;
    public MainMenuParallax Parallax;

    [Header("Buttons")]
    public Button GalleryButton;
    public Button PaintButton;
    public Button PhotoButton;

    /// <summary>
    /// Static, so it keeps its value across scene loads for the rest of the run.
    /// </summary>
    public static bool SkipInitialAnimation;
    public PotaTween ZoomAnimation { get; set; }

    // Use this for initialization
    void Start ()
    {
        BaseInterface.Instance.SceneFadeOut();
        BaseInterface.Instance.EnableButtons(false);

        // Scales the container from 1 to 1.5 over one second; all three buttons share it, and
        // whichever is clicked starts it.
        ZoomAnimation = PotaTween.Create(ContainerAnimation.gameObject, 1).SetScale(Vector3.one, Vector3.one * 1.5f, false).SetDuration(1);
       
        GalleryButton.onClick.AddListener(() =>
        {
            AudioController.Instance.SFX_Click.Play();
            ZoomAnimation.Play();
            Parallax.GalleryText.Reverse();
            SceneController.Instance.LoadSceneWithDelay("GamesGallery",0.5f);
        });

        PaintButton.onClick.AddListener(() =>
        {
            AudioController.Instance.SFX_Click.Play();
            ZoomAnimation.Play();
            Parallax.PaintText.Reverse();
            SceneController.Instance.LoadSceneWithDelay("PaintMode", 0.5f);
        });

        PhotoButton.onClick.AddListener(() =>
        {
            AudioController.Instance.SFX_Click.Play();
            ZoomAnimation.Play();
            Parallax.PhotoText.Reverse();
            SceneController.Instance.LoadSceneWithDelay("PhotoMode", 0.5f);
        });

        if (SkipInitialAnimation)
        {
            SkipLogoAnimation();
        }
        else
        {
            // Set before the intro starts, so coming back to the menu skips it even if the intro
            // never finished.
            SkipInitialAnimation = true;
            Invoke("StartLogoAnimation", 0.5f);
        }
    }

    // Update is called once per frame
    void Update ()
    {     
        
    }

    public void StartLogoAnimation()
    {
        LogoAnimation.PlayWithTag("Popup");
        Invoke("StartFadeoutAnimation",1.5f);     
    }

    public void StartFadeoutAnimation()
    {
        LogoAnimation.PlayWithTag("Fadeout");    
        Invoke("StartCameraAnimation", 0.45f);        
    }

    public void StartCameraAnimation()
    {
        ColorChanger.StartColorChange();
        StarsAnimation.Play();
        // Starts 2.5 seconds after the camera colour and stars begin, and only its completion
        // enables the buttons and titles.
        ContainerAnimation.SetDelay(2.5f).Play(()=> 
        {
            BaseInterface.Instance.EnableButtonsWithAnimation();
            Parallax.GalleryText.Play(()=> 
            {
                Parallax.LeftArrowAnimation.Play();
                Parallax.RightArrowAnimation.Play();
            });
        });
    }

    public void SkipLogoAnimation()
    {
        LogoAnimation.gameObject.SetActive(false);
        StarsAnimation.gameObject.SetActive(false);
        ColorChanger.SetEndColor();
        ContainerAnimation.SetDelay(0).FinalState();
        Invoke("FinishSkipLogoAnimation", 0.5f);
    }    

    public void FinishSkipLogoAnimation()
    {
        BaseInterface.Instance.EnableButtonsWithAnimation();
        Parallax.GalleryText.Play(() =>
        {
            Parallax.LeftArrowAnimation.Play();
            Parallax.RightArrowAnimation.Play();
        });
    }
    
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the photo scene: paged object buttons, screenshot capture with a flash, and tracking of
/// device orientation. Start resets to page 0 and sets BaseInterface's back button to return to the
/// main menu in landscape. It also wires the Photo button to hide ObjectsToHide, save a screenshot
/// and run a two-part flash that shows them again. FixedUpdate copies the landscape-left,
/// landscape-right and portrait device orientations to the screen and covers each change with a
/// short scene fade.
/// </summary>
public class PhotoMode : MonoBehaviour
{
    public Button Photo;
    public PotaTween PhotoFlash;
    /// <summary>
    /// Looks up the second PotaTween on the flash object (index 1) on every access.
    /// </summary>
    public PotaTween PhotoFlashReverse { get { return PotaTween.Get(PhotoFlash.gameObject, 1); } }
    public Transform ObjectsContainer;
    public List<GameObject> ButtonsPages;
    public List<GameObject> ObjectsToHide;

    private int _currentPage;

    public int CurrentPage
    {
        get
        {
            return _currentPage;
        }

        set
        {
            // Wraps around. With 3 pages, setting 3 gives 0 and setting -1 gives 2; then only that
            // page's object is left active.
            _currentPage = value;
            if (_currentPage > ButtonsPages.Count - 1)
                _currentPage = 0;
            else if (_currentPage < 0)
                _currentPage = ButtonsPages.Count - 1;

            for (int i = 0; i < ButtonsPages.Count; i++)
            {
                ButtonsPages[i].SetActive(i == _currentPage);
            }
        }
    }

    void Start()
    {
        CurrentPage = 0;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = true;

        BaseInterface.Instance.SceneFadeOut();
        BaseInterface.Instance.EnableButtons(false, true, false);
        BaseInterface.Instance.SetButtonBackClick(() =>
        {
            // Portrait is turned off and landscape-left is forced before the main menu loads.
            Screen.autorotateToPortrait = false;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            SceneController.Instance.LoadScene("MainMenu");
        });

        Photo.onClick.AddListener(() =>
        {
            AudioController.Instance.SFX_Click.Play();
            // These objects are hidden before the capture call and are shown again only when the
            // first flash tween completes.
            foreach (var item in ObjectsToHide)
            {
                item.SetActive(false);
            }
            print(DateTime.Now.ToString().Replace("/", "_"));
            // The file name is built from the current date and time with slashes and colons
            // removed and spaces replaced by underscores. Its exact form depends on the culture's
            // date format.
            ScreenshotManager.SaveScreenshot("Photo_" + DateTime.Now.ToString().Replace("/", "").Replace(":", "").Replace(" ", "_"), Application.productName, "jpg");
            PhotoFlash.gameObject.SetActive(true);
            // The forward flash starts after 0.1 s. When it ends, the second tween reverses with
            // no delay and then deactivates the flash object, while the hidden objects reappear at
            // once.
            PhotoFlash.SetDelay(0.1f).Play(() =>
            {
                PhotoFlashReverse.SetDelay(0).Reverse(() =>
                {
                    PhotoFlash.gameObject.SetActive(false);
                });
                foreach (var item in ObjectsToHide)
                {
                    item.SetActive(true);
                }
            });
        });
    }



    void FixedUpdate()
    {
        // Any other device orientation, such as face up or upside down, leaves the screen as it
        // is. Each branch fades only when the orientation actually changes.
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            if (Screen.orientation != ScreenOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                OrientationFadeIn();
            }
        }
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            if (Screen.orientation != ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
                OrientationFadeIn();
            }
        }
        else if (Input.deviceOrientation == DeviceOrientation.Portrait)
        {
            if (Screen.orientation != ScreenOrientation.Portrait)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                OrientationFadeIn();
            }
        }
    }

    public void OrientationFadeIn()
    {
        BaseInterface.Instance.SceneFadeIn(() => {
            // Holds the faded state for 0.1 s after the fade-in completes, then fades back out.
            Invoke("OrientationFadeOut", 0.1f);
        });
    }

    public void OrientationFadeOut()
    {
        BaseInterface.Instance.SceneFadeOut();
    }

    public void ClearObjects()
    {
        // Destroys every child of ObjectsContainer. Destroy takes effect at the end of the frame,
        // so the children still exist during this loop.
        foreach (Transform item in ObjectsContainer)
        {
            Destroy(item.gameObject);
        }
    }

    public void PageUp()
    {
        CurrentPage++;
    }

    public void PageDown()
    {
        CurrentPage--;
    }

}

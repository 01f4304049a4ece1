using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The paint mode's colour popups. PopupButtons[i] opens and closes Popups[i], one popup at a time;
/// each button inside a popup is a colour swatch, and choosing it sets the brush to the colour of
/// its Image and closes the popup.
/// </summary>
public class ColorOptionsPopupManager : MonoBehaviour
{
    #region Singleton
    private static ColorOptionsPopupManager _instance;

    public static ColorOptionsPopupManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ColorOptionsPopupManager>();
            }
            return _instance;
        }
    }

    #endregion

    public TexturePainterNew Painter;
    public Button[] PopupButtons;
    public GameObject[] Popups;

    /// <summary>
    /// True while a popup shows; TexturePainterNew paints no stroke then.
    /// </summary>
    public bool IsAnyOpen
    {
        get
        {
            for (int i = 0; i < Popups.Length; i++)
            {
                if (Popups[i].activeSelf)
                {
                    return true;
                }
            }
            return false;
        }
    }

    void Start()
    {
        for (int i = 0; i < Popups.Length; i++)
        {
            // Copied so each listener keeps its own index rather than the loop's last one.
            int index = i;
            Popups[i].SetActive(false);
            PopupButtons[i].onClick.AddListener(() =>
            {
                AudioController.Instance.SFX_Click.Play();
                bool open = !Popups[index].activeSelf;
                CloseAll();
                Popups[index].SetActive(open);
            });
            foreach (Button colorButton in Popups[i].GetComponentsInChildren<Button>(true))
            {
                Image swatch = colorButton.GetComponent<Image>();
                colorButton.onClick.AddListener(() =>
                {
                    AudioController.Instance.SFX_Click.Play();
                    Painter.UpdateBrushColor(swatch.color);
                    CloseAll();
                });
            }
        }
    }

    public void CloseAll()
    {
        for (int i = 0; i < Popups.Length; i++)
        {
            Popups[i].SetActive(false);
        }
    }
}

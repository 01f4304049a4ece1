using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The paint mode's picture chooser. It is open when the scene starts; choosing a drawing sets it
/// on the painter, lets painting start and closes the chooser.
/// </summary>
public class DrawingSelection : MonoBehaviour
{
    public TexturePainterNew Painter;
    // DrawingButtons[i] chooses Painter.Drawings[i].
    public Button[] DrawingButtons;
    // Optional; played before the chooser is hidden.
    public PotaTween CloseTween;

    public bool IsOpen { get; private set; } = true;

    void Start()
    {
        for (int i = 0; i < DrawingButtons.Length; i++)
        {
            // Copied so each listener keeps its own index rather than the loop's last one.
            int index = i;
            DrawingButtons[i].onClick.AddListener(() =>
            {
                SelectDrawing(index);
            });
        }
    }

    public void SelectDrawing(int index)
    {
        if (!IsOpen)
        {
            return;
        }
        AudioController.Instance.SFX_Click.Play();
        IsOpen = false;
        Painter.SetDrawing(index);
        Painter.ReadyToPaint = true;
        if (CloseTween != null)
        {
            CloseTween.Play(() =>
            {
                gameObject.SetActive(false);
            });
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}

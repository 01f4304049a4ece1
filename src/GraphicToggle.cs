/*
 * Keeps a Graphic's color in step with a Toggle. Start applies the toggle's current state once and
 * then recolors on every later value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicToggle : MonoBehaviour
{

    public Toggle ToggleRef;
    public Graphic Graphic;
    public Color OnColor;
    public Color OffColor;


    void Start()
    {
        Select(ToggleRef.isOn);
        ToggleRef.onValueChanged.AddListener(Select);
    }

    /// <summary>
    /// True selects OnColor and false selects OffColor.
    /// </summary>
    void Select(bool selected)
    {
        if (selected)
            Graphic.color = OnColor;
        else
            Graphic.color = OffColor;
    }

}

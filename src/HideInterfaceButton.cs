/*
 * Each click on this object's Button plays a click sound and runs a panel tween in alternating
 * directions. When each tween finishes, the object's Y scale is flipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideInterfaceButton : MonoBehaviour
{
    public PotaTween Tween;

    private bool _hidden;
    private Button _button;

    public Button Button
    {
        get
        {
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }

            return _button;
        }
    }

    void Awake()
    {
        Button.onClick.AddListener(HideShow);
    }

    void HideShow()
    {
        AudioController.Instance.SFX_Click.Play();
        // Stops any tween in progress before starting it in the opposite direction.
        Tween.Stop();
        if (_hidden)
        {
            Tween.Reverse(() =>
            {
                transform.localScale = new Vector3(1, -1, 1);
            });
        }
        else
        {
            Tween.Play(() =>
            {
                transform.localScale = new Vector3(1, 1, 1);
            });
        }
        // _hidden starts false. The first click therefore calls Play and ends at scale (1,1,1),
        // and the next click calls Reverse and ends at (1,-1,1).
        _hidden = !_hidden;
    }
}

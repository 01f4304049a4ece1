/*
 * Fades the Camera's background from From to To over Duration seconds, after waiting Delay
 * seconds, once StartColorChange is called; SetStartColor and SetEndColor jump straight to either
 * end.
 */
using UnityEngine;

public class CameraColorChanger : MonoBehaviour {

    public Color From;
    public Color To;
    public float Duration;
    public float Delay;

    private float _timer;
    private float _delayTimer;

    private bool _startUpdate;
    private Camera _camera;

    void Start ()
    {
        _timer = 0f;
        _startUpdate = false;
        _camera = GetComponent<Camera>();
    }

    void Update ()
    {
        if (!_startUpdate) return;

        // With <= the wait ends only on the first frame after _delayTimer passes Delay, and that
        // frame adds no fade time.
        if(_delayTimer <= Delay)
        {
            _delayTimer += Time.deltaTime;
            return;
        }
        
        _timer += Time.deltaTime;

        // Color.Lerp clamps its factor, so a final frame that overshoots Duration still lands
        // exactly on To.
        _camera.backgroundColor = Color.Lerp(From, To, _timer / Duration);
        if (_timer >= Duration)
        {
            // The timer is reset and updates stop, so the next StartColorChange begins again from
            // From.
            _timer = 0;
            _startUpdate = false;
        }

        
    }

    public void StartColorChange()
    {
        _delayTimer = 0;
        _startUpdate = true;
    }

    public void SetStartColor()
    {
        _camera.backgroundColor = From;
    }

    public void SetEndColor()
    {
        _camera.backgroundColor = To;
    }
}

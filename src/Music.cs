using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades Source.volume in Update, one fade at a time. Fade-in and fade-out share the timer and
/// duration fields.
/// </summary>
public class Music : MonoBehaviour
{
    public AudioSource Source;
    public AudioClip Clip;

    public bool OnSceneStart;
    public List<string> SceneList;
    private bool _fade;
    private bool _fadeStop;
    private float _fadeTimer;
    private float _fadeDuration = 0.5f;
    private System.Action _fadeCallback;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!_fade)
            return;

        _fadeTimer += Time.deltaTime;

        // InverseLerp(duration, 0, t) falls from 1 to 0 and is clamped. With 0.5 s, t = 0.25 gives
        // 0.5.
        if (_fadeStop)        
            Source.volume = Mathf.InverseLerp(_fadeDuration, 0, _fadeTimer);        
        else
            Source.volume = Mathf.InverseLerp(0, _fadeDuration, _fadeTimer);

        if(_fadeTimer >= _fadeDuration)
        {
            _fade = false;
            _fadeStop = false;
            _fadeTimer = 0;
            // The callback is cleared after it runs, so it fires once per fade.
            if(_fadeCallback != null)
            {
                _fadeCallback();
                _fadeCallback = null;
            }
        }
    }

    public void Play()
    {
        _fade = false;
        _fadeStop = false;
        _fadeTimer = 0;
        Source.Play();
    }

    public void Stop()
    {
        _fade = false;
        _fadeStop = false;
        _fadeTimer = 0;
        Source.Stop();
    }
    /// <summary>
    /// Music starts with volume 0 and rises in volume for fadeDuration (1 second)
    /// </summary>
    public void PlayWithFade()
    {
        Source.volume = 0;
        Source.Play();
        _fade = true;
        // A stop fade still running is dropped, with its Stop callback.
        _fadeStop = false;
        _fadeTimer = 0;
        _fadeCallback = null;
        // Set on every call because StopWithFade overwrites it with 0.5 s.
        _fadeDuration = 1f;
    }

    /// <summary>
    /// Music volume goes to 0, then the music stops
    /// </summary>
    public void StopWithFade()
    {
        // The timer is not reset, so a fade-out started during a fade-in continues from the
        // elapsed time.
        _fadeCallback += Stop;
        _fade = true;
        _fadeStop = true;
        _fadeDuration = 0.5f;
    }

    public void PlayOnSceneStart()
    {       
        // Plays only when flagged and the current scene name is in SceneList, and then becomes the
        // current music.
        if (this.OnSceneStart && this.SceneList.Contains(SceneController.Instance.CurrentScene))
        {
            AudioController.Instance.CurrentMusic = this;
            PlayWithFade();
        }            
    }
}

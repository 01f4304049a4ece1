/*
 * Drives a fader tween. Awake reverses it to reveal the scene, and ChangeScene plays it forward,
 * loading PhotoMode once it completes.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class MainMenuSceneManager : MonoBehaviour
{
    public PotaTween Fader;

    void Awake()
    {
        FadeOut();
    }

    public void ChangeScene()
    {
        FadeIn(() =>
        {
            SceneManager.LoadScene("PhotoMode");
        });
    }

    public void FadeIn(Action callback = null)
    {
        Fader.gameObject.SetActive(true);
        Fader.Play(callback);
    }

    public void FadeOut(Action callback = null)
    {
        Fader.gameObject.SetActive(true);
        Fader.Reverse(() =>
        {
            if (callback != null)
                callback();
            // Runs after the caller's callback, so the fader object stays active only while a fade
            // is running.
            Fader.gameObject.SetActive(false);
        });
    }
}

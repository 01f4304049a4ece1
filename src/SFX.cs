/*
 * Plays or stops one AudioSource. Play does nothing while AudioController.SoundEnabled is false,
 * but Stop always stops the source.
 */
using UnityEngine;

public class SFX : MonoBehaviour
{
    public AudioSource Source;
    public AudioClip Clip;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Play()
    {
        if (!AudioController.SoundEnabled)
            return;

        Source.Play();
    }

    public void Stop()
    {
        Source.Stop();
    }
}

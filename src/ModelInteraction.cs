/*
 * On each click, or on the Space key, drives one Animator parameter chosen by AnimationType and
 * then raises OnClickEvent with this component. The _animate flag flips on every click, whatever
 * the type. The Bool and PlayVoice types write that flag to the Animator. PlayVoice also plays the
 * AudioSource and schedules StopMouthAnimation for the clip's length, which clears the flag and
 * the bool when the audio ends.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ModelInteraction : MonoBehaviour
{
    public enum AnimationTriggerType
    {
        None,
        Trigger,
        Bool,
        Int,
        PlayVoice
    }

    public Animator Animator;
    public AudioSource AudioSource;
    public string AnimationKeyName = "AnimationIndex";
    public AnimationTriggerType AnimationType = AnimationTriggerType.Int;
    public int NumberOfAnimations = 3;

    private bool _animate;
    private int _animationIndex;

    [Serializable]
    public class ModelInteractionEvent : UnityEvent<ModelInteraction> { }

    public ModelInteractionEvent OnClickEvent = new ModelInteractionEvent();

    void OnMouseDown()
    {
        // Flips even for the None, Trigger and Int types, which do not use it.
        _animate = !_animate;
        switch (AnimationType)
        {
            case AnimationTriggerType.None:
                break;
            case AnimationTriggerType.Trigger:
                Animator.SetTrigger(AnimationKeyName);
                break;
            case AnimationTriggerType.Bool:
                Animator.SetBool(AnimationKeyName, _animate);
                break;
            case AnimationTriggerType.Int:
                // The index cycles, and NumberOfAnimations must be positive for the modulo. With
                // 3, successive clicks give 1, 2, 0, 1, so the first click sends 1, not 0.
                _animationIndex++;
                _animationIndex %= NumberOfAnimations;
                Animator.SetInteger(AnimationKeyName, _animationIndex);
                break;
            case AnimationTriggerType.PlayVoice:
                Animator.SetBool(AnimationKeyName, _animate);
                if (_animate)
                {
                    AudioSource.Play();
                    // Requires AudioSource.clip to be assigned. The method is invoked by name, so
                    // renaming StopMouthAnimation breaks this call silently.
                    Invoke("StopMouthAnimation", AudioSource.clip.length);
                }
                else
                {
                    AudioSource.Stop();
                    // A second click before the clip ends stops the audio and cancels the pending
                    // automatic stop.
                    CancelInvoke("StopMouthAnimation");
                }
                break;
            default:
                break;
        }
        OnClickEvent.Invoke(this);
    }

    void StopMouthAnimation()
    {
        // Resetting the flag here means the next click starts the voice again instead of stopping
        // it.
        _animate = false;
        Animator.SetBool(AnimationKeyName, _animate);
    }


    void Update()
    {
        // Debug
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnMouseDown();
        }
    }
}

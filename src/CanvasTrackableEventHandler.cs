/*
 * Relays found and lost notifications from the EasyAR image target on this same GameObject into
 * two UnityEvents and the public IsFound flag. It can also switch every renderer, collider and
 * canvas under this object on or off. Start subscribes to the target's events. Each notification
 * sets IsFound, invokes the matching UnityEvent, and then, if EnableOnFound or DisableOnLost
 * allows it, toggles those children.
 */
using UnityEngine;
using UnityEngine.Events;

public class CanvasTrackableEventHandler : MonoBehaviour
{
    /// <summary>
    /// Calls GetComponent on every access and keeps no cached result, so the EasyAR component must
    /// sit on this same GameObject.
    /// </summary>
    public EasyAR.ImageTargetBehaviour ImageTarget { get { return GetComponent<EasyAR.ImageTargetBehaviour>(); } }

    [System.Serializable]
    public class TrackerEvent : UnityEvent { }

    public TrackerEvent OnFound = new TrackerEvent();
    public TrackerEvent OnLost = new TrackerEvent();
    public bool EnableOnFound = true;
    public bool DisableOnLost = true;

    public bool IsFound { get; private set; }

    // Use this for initialization
    void Start()
    {
        // The lambdas ignore the event argument, and these subscriptions are never removed.
        ImageTarget.TargetFound += (a) => OnTrackingFound();
        ImageTarget.TargetLost += (a) => OnTrackingLost();
    }

    public void OnTrackingFound()
    {
        IsFound = true;
        // Listeners run before the children are enabled, so at this point they still see the
        // previous visibility.
        OnFound.Invoke();
        if (EnableOnFound)
        {
            EnableComponents();
        }
    }

    public void OnTrackingLost()
    {
        IsFound = false;
        OnLost.Invoke();
        if (DisableOnLost)
        {
            DisableComponents();
        }
    }

    public void EnableComponents()
    {
        SetComponentsEnabled(true);
    }

    public void DisableComponents()
    {
        SetComponentsEnabled(false);
    }

    void SetComponentsEnabled(bool value)
    {
        // Passing true also collects components on inactive children, and GetComponentsInChildren
        // includes this object's own components too.
        foreach (Renderer component in GetComponentsInChildren<Renderer>(true))
        {
            component.enabled = value;
        }
        foreach (Collider component in GetComponentsInChildren<Collider>(true))
        {
            component.enabled = value;
        }
        foreach (Canvas component in GetComponentsInChildren<Canvas>(true))
        {
            component.enabled = value;
        }
    }
}

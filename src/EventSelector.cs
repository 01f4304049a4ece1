/*
 * Raises OnClick whenever Unity reports a mouse press and release over this object's collider.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class EventSelector : MonoBehaviour
{
    [Serializable]
    public class SelectorEvent : UnityEvent { }

    public SelectorEvent OnClick = new SelectorEvent();

    public void OnMouseUpAsButton()
    {
        OnClick.Invoke();
    }
}

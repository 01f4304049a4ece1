using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the draggable pieces. Takes the event system's begin-drag, drag and end-drag calls and,
/// while IsEnabled, runs the subclass's actions and raises onDragBegin and onDragEnd.
/// </summary>
public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public enum DragType
    {
        Free,
        Horizontal,
        Vertical
    }

    [System.Serializable]
    public class DragEvent : UnityEvent<PointerEventData> { }

    public DragEvent onDragBegin = new DragEvent();
    public DragEvent onDragEnd = new DragEvent();

    /// <summary>
    /// A property, so a copy made with Instantiate starts enabled whatever the original's state.
    /// </summary>
    public bool IsEnabled { get; set; } = true;

    private bool _dragging;

    protected virtual void Start()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsEnabled)
        {
            return;
        }
        _dragging = true;
        DragBeginAction(eventData);
        onDragBegin.Invoke(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A drag that began while disabled stays ignored until the pointer is released.
        if (!_dragging || !IsEnabled)
        {
            return;
        }
        DraggingAction(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_dragging)
        {
            return;
        }
        _dragging = false;
        if (!IsEnabled)
        {
            return;
        }
        onDragEnd.Invoke(eventData);
    }

    protected virtual void DragBeginAction(PointerEventData eventData)
    {
    }

    protected virtual void DraggingAction(PointerEventData eventData)
    {
    }
}

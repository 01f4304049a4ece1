/*
 * Drags a RectTransform (DragTarget, or this object when none is set) with the pointer, freely or
 * along one axis, using the begin and drag hooks of the Drag base class. At drag start it records
 * the screen offset between pointer and target so the target keeps its grab point. On a single
 * axis, motion waits until the pointer passes DragIgnoreArea, and positions outside DragLimitArea
 * are skipped. Screen positions are turned into world positions at the target's own depth through
 * Camera.main, and only the axes allowed by DragOnPlane are written.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class DragOnCanvas : Drag {

    public Drag.DragType DragOnPlane;
    public Transform DragTarget;
    public Vector2 DragLimitArea;
    public float DragIgnoreArea = 0.5f;

    private RectTransform _dragTarget;
    private Vector2 _dragTargetPosition;
    private Vector2 _pointerCanvasPosition;
    private Vector2 _deltaPosition;
    private bool _insideLimitArea;
    private bool _insideIgnoreArea;

    protected override void Start ()
    {
        base.Start();        
        // The target is resolved once here, so changing DragTarget after Start has no effect.
        _dragTarget = (DragTarget == null) ? GetComponent<RectTransform>() : DragTarget.GetComponent<RectTransform>();
    }

    protected override void DragBeginAction(PointerEventData eventData)
    {
        // Every new drag re-arms the dead zone, so a single-axis drag must first move past
        // DragIgnoreArea.
        _insideIgnoreArea = true;

        _pointerCanvasPosition = eventData.pointerCurrentRaycast.screenPosition;
        _dragTargetPosition = Camera.main.WorldToScreenPoint(_dragTarget.position);
        // The offset is target minus pointer in screen space; adding it back to later pointer
        // positions keeps the grabbed point under the finger instead of snapping the target's
        // pivot to it.
        _deltaPosition = new Vector2(_dragTargetPosition.x - _pointerCanvasPosition.x, _dragTargetPosition.y - _pointerCanvasPosition.y);
        // The pointer plus the offset equals the target's own screen position, so this call leaves
        // it where it is while applying the same limit check.
        UpdateDrag(_pointerCanvasPosition + _deltaPosition);
    }

    protected override void DraggingAction(PointerEventData eventData)
    {
        if(_insideIgnoreArea)
        {
            // The distance is measured from the drag-start position in screen pixels, so
            // DragIgnoreArea is in pixels.
            Vector2 deltaPointer = _pointerCanvasPosition - eventData.pointerCurrentRaycast.screenPosition;

            if(DragOnPlane == DragType.Horizontal)
            {
                if(Mathf.Abs(deltaPointer.x) < DragIgnoreArea) return;
            }

            if(DragOnPlane == DragType.Vertical)
            {
                if(Mathf.Abs(deltaPointer.y) < DragIgnoreArea) return;
            }
        }

        // Once the threshold is crossed the flag stays off for the rest of this drag, so later
        // small moves are followed. In Free mode no threshold applies and the first move clears
        // it.
        _insideIgnoreArea = false;

        _pointerCanvasPosition = eventData.pointerCurrentRaycast.screenPosition;
        UpdateDrag(_pointerCanvasPosition + _deltaPosition);
    }

    /// <summary>
    /// The Vector2 callers pass becomes a Vector3 with z 0; z is replaced below before the
    /// conversion.
    /// </summary>
    private void UpdateDrag(Vector3 newPosition)
    {
        // A position outside the limits is skipped, not clamped, so the target stops at its last
        // accepted position.
        if(OutsideLimitArea(newPosition)) return;
        
        // The target's own depth, so a perspective camera puts it under the pointer.
        newPosition.z = Camera.main.WorldToScreenPoint(_dragTarget.position).z;
        newPosition = Camera.main.ScreenToWorldPoint(newPosition);
        
        switch(DragOnPlane)
        {
            case DragType.Free:
                // The target's world z is kept in every mode, so dragging never changes its depth.
                _dragTarget.position = new Vector3(newPosition.x, newPosition.y, _dragTarget.position.z);
                break;

            case DragType.Horizontal:
                _dragTarget.position = new Vector3(newPosition.x, _dragTarget.position.y, _dragTarget.position.z);
                break;

            case DragType.Vertical:
                _dragTarget.position = new Vector3(_dragTarget.position.x, newPosition.y, _dragTarget.position.z);
                break;
        }
    }

    /// <summary>
    /// The limits are compared against screen coordinates, with DragLimitArea.x as the minimum and
    /// .y as the maximum. For example, with (100, 500) in Horizontal mode a screen x of 620 is
    /// outside.
    /// </summary>
    private bool OutsideLimitArea(Vector3 dragPosition)
    {
        // A zero in either limit, or Free mode, turns the limit check off.
        if(DragLimitArea.x == 0 || DragLimitArea.y == 0 || DragOnPlane == DragType.Free) return false;

        if(DragOnPlane == DragType.Horizontal)
        {
            if(dragPosition.x < DragLimitArea.x || dragPosition.x > DragLimitArea.y)
            {
                return true;
            }
        }

        if(DragOnPlane == DragType.Vertical)
        {
            if(dragPosition.y < DragLimitArea.x || dragPosition.y > DragLimitArea.y)
            {
                return true;
            }
        }

        return false;
    }
}

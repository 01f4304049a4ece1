/*
 * Moves a RectTransform so its anchored position follows the pointer's screen position plus the
 * offset captured when the drag begins, so the object keeps its grip point instead of jumping to
 * the pointer. Drag start and every drag event feed UpdateDrag, which moves both axes or only one
 * and drops any step whose position falls outside the limit range. On a single axis, small pointer
 * moves are ignored until the first one passes DragIgnoreArea.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragOnCanvasAnchorerd : Drag {
	public DragType DragOnPlane;

	public float DragIgnoreArea = 0.5f;

	public Transform DragTarget;
	public Vector2 DragLimitArea; //X = min / Y = max
	
	private RectTransform _dragTarget;
	private Vector2 _dragTargetPosition;
	private Vector2 _pointerCanvasPosition;
	private Vector2 _deltaPosition;
	
	private bool _insideLimitArea;
	private bool _insideIgnoreArea;

	//Start -----------------------------------------------------------
	protected override void Start() {
		base.Start();
		//Get new target
		_dragTarget = (DragTarget == null) ? (RectTransform)transform : (RectTransform)DragTarget;
	}

	//----------------------------------------------------
	//Drag ACTIONS   
	//----------------------------------------------------

	protected override void DragBeginAction(PointerEventData eventData) {
		_insideIgnoreArea = true;
		_pointerCanvasPosition = eventData.pointerCurrentRaycast.screenPosition;
		_dragTargetPosition = _dragTarget.anchoredPosition;
		// This is the offset between the target and the pointer. For example, a target at (100,
		// 50) and a pointer at (300, 200) give (-200, -150), and a pointer later at (310, 200)
		// places the target at (110, 50).
		_deltaPosition = new Vector2(_dragTargetPosition.x - _pointerCanvasPosition.x, _dragTargetPosition.y - _pointerCanvasPosition.y);

		UpdateDrag(_pointerCanvasPosition + _deltaPosition);
	}

	protected override void DraggingAction(PointerEventData eventData) {
		if(_insideIgnoreArea) {
			// The distance is measured from the press point, which is not updated while moves are
			// ignored. Under Free neither check returns, so a Free drag is never held back.
			Vector3 deltaPosition = _pointerCanvasPosition - eventData.pointerCurrentRaycast.screenPosition;
			if(DragOnPlane == DragType.Horizontal && Mathf.Abs(deltaPosition.x) < DragIgnoreArea) return;
			if(DragOnPlane == DragType.Vertical && Mathf.Abs(deltaPosition.y) < DragIgnoreArea) return;
		}

		_insideIgnoreArea = false;
		_pointerCanvasPosition = eventData.pointerCurrentRaycast.screenPosition;
		UpdateDrag(_pointerCanvasPosition + _deltaPosition);
	}

	//----------------------------------------------------
	//Private METHODS   
	//----------------------------------------------------

	private void UpdateDrag(Vector3 newPosition) {
		// A rejected position is skipped whole rather than clamped, so the target stays at its
		// last accepted spot.
		if(OutsideLimitArea(newPosition)) return;

		switch(DragOnPlane) {
			case DragType.Free:
				_dragTarget.anchoredPosition = new Vector2(newPosition.x, newPosition.y);
				break;
			case DragType.Horizontal:
				_dragTarget.anchoredPosition = new Vector2(newPosition.x, _dragTarget.anchoredPosition.y);
				break;
			case DragType.Vertical:
				_dragTarget.anchoredPosition = new Vector2(_dragTarget.anchoredPosition.x, newPosition.y);
				break;
		}
	}

	private bool OutsideLimitArea(Vector2 dragPosition) {
		//Ignore in case of free drag or empty limit area
		if(DragLimitArea.x == 0 || DragLimitArea.y == 0 || DragOnPlane == DragType.Free) return false;

		if(DragOnPlane == DragType.Horizontal) {
			//Check for x position of the drag object
			if(dragPosition.x < DragLimitArea.x || dragPosition.x > DragLimitArea.y) {
				return true;
			}
		}

		if(DragOnPlane == DragType.Vertical) {
			//Check for y position of the drag object
			if(dragPosition.y < DragLimitArea.x || dragPosition.y > DragLimitArea.y) {
				return true;
			}
		}

		return false;
	}
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Dragging from this button spawns a new sticker under Container and moves it with the pointer.
/// </summary>
public class PhotoObjectButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject Prefab;
    public Transform Container;

    private GameObject Obj { get; set; }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Obj = Instantiate(Prefab, Container);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Sets world position to the screen position, so this only lines up on a screen-space
        // canvas.
        if (Obj != null)
            Obj.transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Dropping keeps the sticker placed and only stops moving it.
        Obj = null;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

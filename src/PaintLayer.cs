/*
 * Paints by parenting brush objects under a container that a camera renders into a render texture,
 * with a mask effect on that camera. A hit test maps the mouse to a world point on the canvas
 * collider. Every 500 brushes, the render texture is read back into a texture that becomes the
 * canvas base, and the brushes are destroyed so the object count stays bounded.
 */
using UnityEngine;
using UnityEngine.UI;


public class PaintLayer : MonoBehaviour
{
    public Texture2D Mask;
    public GameObject Canvas;
    public Renderer CanvasBase;
    public Transform BrushContainer;
    public Camera Camera;

    RenderTexture _renderTexture;
    Material _canvasMaterial;
    Collider2D _canvasCollider;
    Texture2D _flattenedTexture;

    int _brushCounter = 0;
    bool _saving = false;
    int MAX_BRUSH_COUNT = 500;

    public RenderTexture RenderTexture {
        get {
            if (_renderTexture == null)
            {
                // Created on first access as 1024 by 1024 with no depth buffer.
                _renderTexture = new RenderTexture(1024, 1024, 0);
            }
            return _renderTexture;
        }
    }

    public Collider2D CanvasCollider
    {
        get
        {
            if (_canvasCollider == null) {
                _canvasCollider = Canvas.GetComponent<Collider2D>();
            }
            return _canvasCollider;
        }
    }
    
    public void Initialize()
    {
        // Must run before painting so the camera draws into the texture; an existing mask effect
        // is reused rather than added again.
        Camera.targetTexture = RenderTexture;
        MaskImageEffect me = Camera.GetComponent<MaskImageEffect>();
        if (me == null)
        {
            me = Camera.gameObject.AddComponent<MaskImageEffect>();
        }
        me.Mask = Mask;
    }

    void Start()
    {
        // Renderer.material gives this renderer its own material instance, so changing mainTexture
        // later affects only this canvas.
        _canvasMaterial = CanvasBase.material;
    }

    public PaintLayer HitTestUVPosition(Camera camera, ref Vector3 uvWorldPosition)
    {
        Vector3 worldPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f);
        worldPos = camera.ScreenToWorldPoint(worldPos);
        // A zero-direction ray tests which collider overlaps the point.
        RaycastHit2D raycast = Physics2D.Raycast(worldPos, Vector2.zero);
        if (raycast)
        {
            Collider2D c = raycast.collider;
            // A hit on any other collider counts as a miss; on a miss uvWorldPosition is left
            // unchanged.
            if (c == null || c != CanvasCollider)
            {
                return null;
            }
            uvWorldPosition = raycast.point;
            uvWorldPosition.z = 0.5f;
            return this;
        }
        return null;
    }

    public void Paint(GameObject brushObj, float BrushSize, Vector3 uvWorldPosition)
    {
        brushObj.transform.parent = BrushContainer;
        brushObj.transform.position = uvWorldPosition;
        brushObj.transform.localScale = Vector3.one * BrushSize;
        brushObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        // The 500th call flattens the strokes and resets the counter to zero.
        _brushCounter++;
        if (_brushCounter >= MAX_BRUSH_COUNT)
        {
            SaveTexture();
        }
    }

    public void SaveTexture()
    {
        _brushCounter = 0;
        // ReadPixels copies from the active render texture, so it is made active here and cleared
        // afterwards; RGB24 drops alpha.
        RenderTexture.active = RenderTexture;
        Texture2D tex = new Texture2D(RenderTexture.width, RenderTexture.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, RenderTexture.width, RenderTexture.height), 0, 0);
        tex.Apply();

        RenderTexture.active = null;

        // The flattened image becomes the canvas base, so destroying the brush objects keeps their
        // strokes. It replaces the previous flattened image, which is released.
        Destroy(_flattenedTexture);
        _flattenedTexture = tex;
        _canvasMaterial.mainTexture = tex;
        // Destroy is deferred to the end of the frame, so the children are still present during
        // this loop.
        foreach (Transform child in BrushContainer.transform)
        {
            Destroy(child.gameObject);
        }
    }
}

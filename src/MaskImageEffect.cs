using UnityEngine;

/// <summary>
/// Image effect on a paint layer's camera: what the camera renders is masked by Mask, so brush
/// strokes only show inside the layer's region. PaintLayer.Initialize adds it and sets Mask.
/// </summary>
[RequireComponent(typeof(Camera))]
public class MaskImageEffect : MonoBehaviour
{
    public Texture2D Mask;

    private Material _material;

    private Material Material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(Shader.Find("Hidden/MaskImageEffect"));
            }
            return _material;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The mask is set on every frame, so a layer initialized again with another mask takes it.
        Material.SetTexture("_Mask", Mask);
        Graphics.Blit(source, destination, Material);
    }
}

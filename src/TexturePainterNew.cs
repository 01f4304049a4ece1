/*
 * Lets the user paint on the layers of a selected drawing and switch to a rotatable model view.
 * SetDrawing activates one drawing, initializes its layers and binds each layer's render texture
 * and mask to the canvas material and the model. Update turns mouse input into brush stamps: a
 * press picks the layer under the cursor and stamps once, a held button stamps evenly spaced
 * brushes from the last position to the new one, and release saves the layer texture.
 * DrawingIndex, _currentLayer and _previousPosition carry this state between frames, and
 * ReadyToPaint gates all input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TexturePainterNew : MonoBehaviour
{
    public            GameObject BrushCursor;
    public            Camera     SceneCamera;
    public            float      BrushSpacing = 0.015f;
    public            Sprite     CursorPaint;
    public            Sprite     CursorDecal;
    public            Color      BrushColor;
    public            Slider     BrushSize;
    public            Image      Pencil;
    public            Image      PencilSize;
    public            Button     ModelViewButton;
    public            DrawingSelection DrawingSelection;
    public            PotaTween  ColorPanelTween;
    public            PotaTween  PencilTween;
    public            PotaTween  RotationSliderTween;
    public            PotaTween  EraserTween;
    public            Renderer   Canvas;
    public            GameObject ModelBackground;

    
    public            int                 DrawingIndex;
    public            List<PaintDrawing>  Drawings = new List<PaintDrawing>();
    private           PainterBrushMode    _mode;
    
    private           Vector3             _previousPosition   = Vector3.zero;
    /// <summary>
    /// Layer picked at the start of a stroke and kept until release, so the whole stroke lands on
    /// one layer.
    /// </summary>
    private           PaintLayer          _currentLayer;
    private           bool                _painting;
    /// <summary>
    /// Cleared while the model view is open and set again once the camera has returned, so Update
    /// ignores input in between.
    /// </summary>
    public            bool                ReadyToPaint { get; set; }
    

    private void Awake()
    {
    }
    
    public void SetDrawing(int index)
    {
        // Only the chosen drawing stays active; each layer's collider takes the canvas's x while
        // keeping its own y and z, then its textures are bound.
        DrawingIndex = index;
        for (int i = 0; i < Drawings.Count; i++)
        {
            Drawings[i].SetActive(i == DrawingIndex);
        }
        for (int i = 0; i < Drawings[DrawingIndex].Layers.Count; i++)
        {
            Drawings[DrawingIndex].Layers[i].Initialize();
            Drawings[DrawingIndex].Layers[i].CanvasCollider.transform.position = new Vector3(
                Canvas.transform.position.x,
                Drawings[DrawingIndex].Layers[i].CanvasCollider.transform.position.y,
                Drawings[DrawingIndex].Layers[i].CanvasCollider.transform.position.z
            );
            SetCanvasTexturesAndMask(i);
        }
        ModelViewButton.onClick.AddListener(() =>
        {
            if (AudioController.Instance)
            {
                AudioController.Instance.SFX_Click.Play();
            }
            if (Drawings[DrawingIndex].Model != null)
            {
                // The camera tween is looked up by a fixed id and created on the first click, so
                // later clicks reuse and reverse the same move.
                PotaTween camTween = PotaTween.Get(SceneCamera.gameObject, 90909);
                if (!camTween)
                {
                    camTween = PotaTween.Create(SceneCamera.gameObject, 90909)
                                        .SetPosition(new Vector3(-100, 0, 0), new Vector3(-100, -1.433f, 0.006f), false)
                                        .SetRotation(Vector3.zero, new Vector3(-70, 0, 0), false)
                                        .SetDuration(1)
                                        .SetEaseEquation(Ease.Equation.OutSine);
                }
                // An active model means the view is open: hide the model, send the camera back,
                // restore the paint tools and hide the rotation slider; painting resumes only
                // after the reverse finishes.
                if (Drawings[DrawingIndex].Model.gameObject.activeSelf)
                {
                    Drawings[DrawingIndex].Model.SetActive(false);
                    camTween.Stop();
                    camTween.Reverse(() =>
                    {
                        ModelBackground.SetActive(false);
                        ReadyToPaint = true;
                    });
                    ColorPanelTween.Play();
                    PencilTween.Play();
                    EraserTween.Play();
                    RotationSliderTween.Reverse();
                }
                else
                {
                    // Opening the view blocks painting at once, while the model appears only when
                    // the camera move completes.
                    ModelBackground.SetActive(true);
                    camTween.Stop();
                    camTween.Play(() =>
                    {
                        Drawings[DrawingIndex].Model.SetActive(true);
                    });
                    ReadyToPaint = false;
                    ColorPanelTween.Reverse();
                    PencilTween.Reverse();
                    EraserTween.Reverse();
                    RotationSliderTween.Play();
                }
            }
        });
    }
    public void UpdateModelRotation(Slider slider)
    {
        Vector3 rotation = Drawings[DrawingIndex].Model.transform.localEulerAngles;
        rotation.y = slider.value;
        Drawings[DrawingIndex].Model.transform.localEulerAngles = rotation;
    }
    private void SetCanvasTexturesAndMask(int i)
    {
        Canvas.material.SetTexture("_Outline", Drawings[DrawingIndex].Outline);
        // Layer i binds to _Layer{i} and _Mask{i}, so layer 2 uses _Layer2 and _Mask2. A layer
        // with no matching property is skipped on the canvas but still given to the model.
        string layerIndex = "_Layer" + i;
        string maskIndex  = "_Mask" + i;
        if (Canvas.material.HasProperty(layerIndex))
        {
            Canvas.material.SetTexture(layerIndex, Drawings[DrawingIndex].Layers[i].RenderTexture);
        }
        if (Canvas.material.HasProperty(maskIndex))
        {
            Canvas.material.SetTexture(maskIndex, Drawings[DrawingIndex].Layers[i].Mask);
        }
        if (Drawings[DrawingIndex].Model != null)
        {
            Drawings[DrawingIndex].Model.SetTexture(Drawings[DrawingIndex].Layers[i].RenderTexture, i);
        }
    }


    void Start()
    {
        if (BaseInterface.Instance != null)
        {
            BaseInterface.Instance.SceneFadeOut();
            BaseInterface.Instance.EnableButtons(false, true);
            BaseInterface.Instance.SetButtonBackClick(() =>
            {
                // Back leaves to the main menu from the selection screen, reloads the paint scene
                // while painting, and from the model view closes it through the model button.
                if (DrawingSelection.IsOpen)
                {
                    SceneController.Instance.LoadScene("MainMenu");
                }
                else if (Drawings[DrawingIndex].Model == null || !Drawings[DrawingIndex].Model.gameObject.activeSelf)
                {
                    SceneController.Instance.LoadScene("PaintMode");
                }
                else
                {
                    ModelViewButton.onClick.Invoke();
                }
            });
        }
        BrushSize.onValueChanged.AddListener((float value) =>
        {
            UpdatePencilSize(value);
        });
    }
    private void ResetTexture()
    {
        // Hides every drawing and destroys the brush stamps under the current drawing's layers,
        // then unloads unused assets and runs a garbage collection.
        for (int i = 0; i < Drawings.Count; i++)
        {
            Drawings[i].SetActive(false);
        }
        for (int i = 0; i < Drawings[DrawingIndex].Layers.Count; i++)
        {
            foreach (Transform child in Drawings[DrawingIndex].Layers[i].BrushContainer.transform)
            {
                Destroy(child.gameObject);
            }
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    void Update()
    {
        if (!ReadyToPaint)
        {
            return;
        }
        if (ColorOptionsPopupManager.Instance.IsAnyOpen)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Set before the layer lookup, so a press that misses every layer still lets a drag
            // that reaches a layer start painting through Paint.
            _painting = true;
            Vector3 hitPosition = Vector3.zero;
            if (_currentLayer == null)
            {
                GetCurrentLayer(hitPosition);
            }
            if (_currentLayer == null)
            {
                return;
            }
            if (HitTestUVPosition(ref hitPosition))
            {
                // x is shifted by the layer camera's x minus the canvas's x and the hit's y
                // becomes negative z; a hit at (0.3, 0.2) with camera x 10 and canvas x 0 gives
                // (10.3, 0, -0.2).
                _previousPosition = new Vector3(hitPosition.x + _currentLayer.Camera.transform.position.x - Canvas.transform.position.x, 0.0f, -hitPosition.y);
            }
            // One stamp at the stroke start lets a plain click mark the layer without a drag.
            CreateBrush(_previousPosition);
        }
        else if (Input.GetMouseButton(0))
        {
            if (_painting)
            {
                Paint();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (!_painting)
            {
                return;
            }
            _painting = false;
            if (_currentLayer != null)
            {
                // Saving then clearing the layer makes the next press pick a layer afresh.
                _currentLayer.SaveTexture();
                _currentLayer = null;
            }
        }
    }
    public void UpdateBrushColor(Color newColor)
    {
        BrushColor         = newColor;
        Pencil.color       = newColor;
        PencilSize.color   = newColor;
    }
    private void UpdatePencilSize(float value)
    {
        // The slider maps to a cursor scale of 2 to 10 and a spacing of 0 to 0.03; at 0.5 that is
        // scale 6 and spacing 0.015. At 0 the spacing is zero, so drags add no stamps.
        PencilSize.transform.localScale = Vector3.one * Mathf.Lerp(2, 10, value);
        BrushSpacing = value * 0.03f;
    }
    private void GetCurrentLayer(Vector3 uvWorldPosition)
    {
        // The loop does not stop on a hit, so when several layers report one the last in list
        // order wins. The hit position a layer writes goes into this method's own copy and is not
        // returned.
        for (int i = 0; i < Drawings[DrawingIndex].Layers.Count; i++)
        {
            PaintLayer result = Drawings[DrawingIndex].Layers[i].HitTestUVPosition(SceneCamera, ref uvWorldPosition);
            if (result == null)
            {
                continue;
            }
            _currentLayer = result;
        }
    }
    private void Paint()
    {
        Vector3 hitPosition = Vector3.zero;
        if (_currentLayer == null)
        {
            GetCurrentLayer(hitPosition);
        }
        if (_currentLayer == null)
        {
            return;
        }
        if (HitTestUVPosition(ref hitPosition))
        {
            // Stamps fill the gap from the last point to this one, which then starts the next
            // frame's segment.
            Vector3 totalPosition = new Vector3(hitPosition.x + _currentLayer.Camera.transform.position.x - Canvas.transform.position.x, 0.0f, -hitPosition.y);
            CreateBrushes(_previousPosition, totalPosition);
            _previousPosition = totalPosition;
        }
    }
    private void CreateBrushes(Vector3 from, Vector3 to)
    {
        // Stamps start at from and step by BrushSpacing, stopping short of to, which is stamped as
        // the next segment's start. A distance of 0.05 at spacing 0.015 stamps at 0, 0.015, 0.03
        // and 0.045. Equal points, or a spacing of zero, stamp nothing.
        float distance = Mathf.Abs(Vector3.Distance(from, to));
        float spacing = 0.0f;
        while (spacing < distance && BrushSpacing > 0)
        {
            Vector3 point = Vector3.Lerp(from, to, spacing / distance);
            CreateBrush(point);
            spacing += BrushSpacing;
        }
    }
    private void CreateBrush(Vector3 position)
    {
        GameObject brushInstance;
        // Paint mode stamps a brush tinted with BrushColor; any other mode stamps an untinted
        // decal. Each stamp is loaded from Resources and handed to the layer with the slider's
        // size.
        if (_mode == PainterBrushMode.Paint)
        {
            brushInstance = (GameObject)Instantiate(Resources.Load("TexturePainter-Instances/BrushEntity"));
            brushInstance.GetComponent<SpriteRenderer>().color = BrushColor;
        }
        else
        {
            brushInstance = (GameObject)Instantiate(Resources.Load("TexturePainter-Instances/DecalEntity"));
        }
        _currentLayer.Paint(brushInstance, BrushSize.value, position);
    }
    private void UpdateBrushCursor()
    {
        Vector3 hitPos = Vector3.zero;
        // Shows the cursor at the hit point, shifted on x and laid on the x/z plane like stamps
        // and scaled by brush size; hides it when no layer is hit.
        if (HitTestUVPosition(ref hitPos))
        {
            BrushCursor.SetActive(true);
            BrushCursor.transform.position = new Vector3(hitPos.x + 130, 0.0f, -hitPos.y);
            BrushCursor.transform.localScale = Vector3.one * BrushSize.value;
        }
        else
        {
            BrushCursor.SetActive(false);
        }
    }
    private bool HitTestUVPosition(ref Vector3 uvWorldPosition)
    {
        Vector3 cursorPoint = Vector3.zero;
        // Uses the first layer in list order that reports a hit and copies its hit point to the
        // argument, which stays unchanged when nothing is hit.
        for (int i = 0; i < Drawings[DrawingIndex].Layers.Count; i++)
        {
            if (Drawings[DrawingIndex].Layers[i].HitTestUVPosition(SceneCamera, ref cursorPoint) != null)
            {
                uvWorldPosition = cursorPoint;
                return true;
            }
        }
        return false;
    }
    private IEnumerator SaveTextureToFile(Texture2D savedTexture)
    {
        // Writes the texture as PNG into UserCanvas under the working directory, creating the
        // folder if needed; the fixed file name makes each save replace the last. The single yield
        // lets it run as a coroutine.
        string fullPath = Directory.GetCurrentDirectory() + "\\UserCanvas\\";
        string fileName = "CanvasTexture.png";
        DateTime date = DateTime.Now;
        if (!Directory.Exists(fullPath))
        {
            Directory.CreateDirectory(fullPath);
        }
        byte[] pngShot = savedTexture.EncodeToPNG();
        File.WriteAllBytes(fullPath + fileName, pngShot);
        Debug.Log("<color=orange>Saved Successfully!</color>" + fullPath + fileName);
        yield return null;
    }
}

/*
 * Groups a drawing's outline texture, its paint layers and its 3D model, and toggles only its own
 * GameObject.
 */
using System;
using EasyAR;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PaintDrawing : MonoBehaviour
{
    public Texture2D Outline;
    public List<PaintLayer> Layers;
    public Paint3DModel Model;
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}

/*
 * At start, applies the configured sorting layer name and order to the Renderer on this
 * GameObject, which must have one.
 */
using UnityEngine;

public class SortingOrder : MonoBehaviour
{
    public int SortingLayerOrder;
    public string SortingLayer = "Default";

    void Start()
    {
        GetComponent<Renderer>().sortingLayerName = SortingLayer;
        GetComponent<Renderer>().sortingOrder = SortingLayerOrder;
    }

    void Update()
    {

    }
}

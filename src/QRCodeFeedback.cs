/*
 * A MonoBehaviour whose Start and Update are empty, so it has no effect.
 */
using UnityEngine;


public class QRCodeFeedback : MonoBehaviour
{
    void Start()
    {
        
    }

 
    void Update()
    {
        
    }

}

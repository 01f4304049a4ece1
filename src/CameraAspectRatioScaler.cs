/*
 * Moves the camera away from its starting position in proportion to how far the screen's aspect
 * ratio differs from ReferenceResolution, scaled per axis by ZoomFactor.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraAspectRatioScaler : MonoBehaviour {

	public Vector2 ReferenceResolution;

	[HideInInspector]
	public Vector3 OriginPosition;
	public Vector3 ZoomFactor = Vector3.one;

	void Start()
	{
		OriginPosition = transform.position;
	}

	void Update ()
	{
		// A zero component would make the ratio divide by zero, so the camera is left where it is.
		if(ReferenceResolution.y == 0 || ReferenceResolution.x == 0) return;

		float refRatio 		= ReferenceResolution.x / ReferenceResolution.y;
		float screenRatio 	= (float)Screen.width / Screen.height;

		// Scale based on aspect ratio
		transform.position = OriginPosition + transform.forward * (1 - refRatio / screenRatio) * ZoomFactor.z
											+ transform.right 	* (1 - refRatio / screenRatio) * ZoomFactor.x 
											+ transform.up 		* (1 - refRatio / screenRatio) * ZoomFactor.y;
	}
}

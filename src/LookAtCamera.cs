/*
 * Turns a head bone toward the main camera every frame, after animation has run. The resulting
 * local pitch is then clamped to ±50 degrees, yaw is clamped to -30..40 degrees, and roll is set
 * to zero.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    public Transform HeadBone;

    // Use this for initialization
    void Start()
    {

    }

    void LateUpdate()
    {
        HeadBone.LookAt(Camera.main.transform.position - Vector3.one * 0.1f);

        var localAngle = HeadBone.localEulerAngles;

        // localEulerAngles come back in the range 0..360, so 350 becomes -10 here before clamping.
        // Without this, small leftward angles would snap to the positive limit.
        if (localAngle.x > 180f)
            localAngle.x = localAngle.x - 360f;
        if (localAngle.x > 50f)
            localAngle.x = 50f;
        if (localAngle.x < -50f)
            localAngle.x = -50f;

        if (localAngle.y > 180f)
            localAngle.y = localAngle.y - 360f;
        if (localAngle.y > 40f)
            localAngle.y = 40f;
        if (localAngle.y < -30f)
            localAngle.y = -30f;

        localAngle.z = 0f;
        HeadBone.localEulerAngles = localAngle;
    }
}

namespace EasyAR
{
    /// <summary>
    /// ARCamera。
    /// </summary>
    public class ARCameraBehaviour : ARCameraBaseBehaviour
    {
    }
}

// Stand-in for EasyAR's base behaviours that the classes in src/EasyAR derive from (no behaviour of their own).
using UnityEngine;

namespace EasyAR
{
    public class ARCameraBaseBehaviour : MonoBehaviour { }
    public class ARSceneBaseBehaviour : MonoBehaviour { }
    public class ARSceneTrackerBaseBehaviour : MonoBehaviour { }
    public class CameraDeviceBaseBehaviour : MonoBehaviour { }
    public class CloudRecognizerBaseBehaviour : MonoBehaviour { }
    public class ImageTrackerBaseBehaviour : MonoBehaviour { }
    public class ObjectTargetBaseBehaviour : MonoBehaviour { }
    public class ObjectTrackerBaseBehaviour : MonoBehaviour { }
    public class QRCodeScannerBaseBehaviour : MonoBehaviour { }
    public class RealityPlaneBaseBehaviour : MonoBehaviour { }
    public class RecorderBaseBehaviour : MonoBehaviour { }
    public class RenderCameraBaseBehaviour : MonoBehaviour { }
    public class VideoPlayerBaseBehaviour : MonoBehaviour { }
}

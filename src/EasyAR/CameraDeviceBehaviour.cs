namespace EasyAR
{
    /// <summary>
    /// 相机设备。
    /// </summary>
    public class CameraDeviceBehaviour : CameraDeviceBaseBehaviour
    {
    }
}

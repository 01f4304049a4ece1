namespace EasyAR
{
    /// <summary>
    /// 渲染相机。
    /// </summary>
    public class RenderCameraBehaviour : RenderCameraBaseBehaviour
    {
    }
}

namespace EasyAR
{
    /// <summary>
    /// 图像识别跟踪器前端。
    /// </summary>
    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
    {
    }
}

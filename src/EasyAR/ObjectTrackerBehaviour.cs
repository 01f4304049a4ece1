namespace EasyAR
{
    /// <summary>
    /// 物体识别跟踪器前端。
    /// </summary>
    public class ObjectTrackerBehaviour : ObjectTrackerBaseBehaviour
    {
    }
}

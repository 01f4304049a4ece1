namespace EasyAR
{
    /// <summary>
    /// 物体目标。
    /// </summary>
    public class ObjectTargetBehaviour : ObjectTargetBaseBehaviour
    {
    }
}

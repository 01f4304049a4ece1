namespace EasyAR
{
    /// <summary>
    /// 现实平面。
    /// </summary>
    public class RealityPlaneBehaviour : RealityPlaneBaseBehaviour
    {
    }
}

namespace EasyAR
{
    /// <summary>
    /// ARScene触发器。
    /// </summary>
    public class ARSceneTrackerBehaviour : ARSceneTrackerBaseBehaviour
    {
    }
}

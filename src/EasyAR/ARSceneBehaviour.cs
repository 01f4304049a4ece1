namespace EasyAR
{
    /// <summary>
    /// ARScene。
    /// </summary>
    public class ARSceneBehaviour : ARSceneBaseBehaviour
    {
    }
}

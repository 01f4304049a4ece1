namespace EasyAR
{
    /// <summary>
    /// 录屏。如果没有指定，则自动添加到RenderCamera上。
    /// </summary>
    public class RecorderBehaviour : RecorderBaseBehaviour
    {
    }
}

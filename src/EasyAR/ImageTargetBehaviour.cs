namespace EasyAR
{
    /// <summary>
    /// 图像目标。
    /// </summary>
    public class ImageTargetBehaviour : ImageTargetBaseBehaviour
    {
    }
}

namespace EasyAR
{
    /// <summary>
    /// 云端图像识别前端。
    /// </summary>
    public class CloudRecognizerBehaviour : CloudRecognizerBaseBehaviour
    {
    }
}

namespace EasyAR
{
    /// <summary>
    /// 视频播放前端。
    /// </summary>
    public class VideoPlayerBehaviour : VideoPlayerBaseBehaviour
    {
    }
}

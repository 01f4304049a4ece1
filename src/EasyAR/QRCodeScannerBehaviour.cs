namespace EasyAR
{
    /// <summary>
    /// 二维码扫描器前端。
    /// </summary>
    public class QRCodeScannerBehaviour : QRCodeScannerBaseBehaviour
    {
    }
}

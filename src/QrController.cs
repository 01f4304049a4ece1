using System;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using System.Net;

public class QrController : MonoBehaviour
{
    public VoucherController VoucherController;
    public RawImage CameraTexture;
    public int Width = 800;
    public int Height = 600;
    
    /// <summary>
    /// Created on the first start and reused on later starts.
    /// </summary>
    private WebCamTexture _camera;
    private Rect _cameraFrame;
    /// <summary>
    /// Gates the polling loop; it is cleared once a code has been read.
    /// </summary>
    private bool _waitingForQR;

    void Start()
    {
        
    }

    void Update()
    {
    }

    public void StartQrCodeVerification()
    {
        _waitingForQR = true;
        // A second start goes on with the same camera and one polling loop.
        CancelInvoke("VerifyCodeOnCamera");

        if (_camera == null)
            _camera = new WebCamTexture(Width, Height);

        if (_camera != null)
        {
            CameraTexture.texture = _camera;
            CameraTexture.material.mainTexture = _camera;

            print(_camera.width);
            print(_camera.height);
            
            _camera.Play();
        }

        VerifyCodeOnCamera();
    }
    
    private void VerifyCodeOnCamera()
    {
        try
        {
            if (!_waitingForQR)
                return;

            IBarcodeReader reader = new BarcodeReader();
            // Decodes the whole current frame; a null result means no code was found, and the
            // finally block schedules another try.
            var reading = reader.Decode(_camera.GetPixels32(), _camera.width, _camera.height);
            if (reading != null)
            {
                if (reading.Text.Contains("http://"))
                {
                    var url = reading.Text;

                    var client = new WebClient();
                    // The downloaded body, not the URL itself, becomes the voucher text.
                    var value = client.DownloadString(url);

                    Debug.Log("DECODED TEXT FROM URL: " + value);

                    VoucherController.VoucherText = value;
                    VoucherController.Feedback.ValidatingByVoucher = false;
                    VoucherController.Database.ValidateVoucher(VoucherController.VoucherText);
                }
                else
                {
                    Debug.Log("DECODED TEXT FROM QR: " + reading.Text);

                    VoucherController.VoucherText = reading.Text;
                    VoucherController.Feedback.ValidatingByVoucher = false;                    
                    VoucherController.Database.ValidateVoucher(VoucherController.VoucherText);
                }
                // Clearing the flag here makes the finally block skip rescheduling, which ends the
                // loop.
                _waitingForQR = false;
                _camera.Stop();
            }
        }
        catch (Exception ex) { Debug.LogWarning(ex.Message); }
        finally
        {
            // This runs after success, a miss or an exception alike, so a decode or download error
            // only logs a warning and the scan retries 0.1 s later. The method is named by string,
            // so renaming it would stop the loop.
            if (_waitingForQR)
                Invoke("VerifyCodeOnCamera", 0.1f);
        }
    }
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the access screen, where the user chooses voucher entry, QR scanning or login. Each of the
/// three option buttons plays all three button animations, switches the shared back button to back
/// mode and opens its own window. Back closes whichever windows are open and restores the buttons.
/// OK sends the typed voucher to Database, and Database's outcome events drive Feedback messages.
/// On success, the Profile scene loads after the feedback finishes.
/// </summary>
public class VoucherController : MonoBehaviour
{
    [Header("Voucher")]
    public Button VoucherButton;
    public InputField VoucherField;
    public GameObject VoucherWindow;
    public PotaTween VoucherButtonAnimation;
    public PotaTween VoucherWindowAnimation;
    public string VoucherText { get; set; }

    [Header("QR Code")]
    public QrController QrController;
    public Button QrButton;
    public GameObject QrWindow;
    public PotaTween QrButtonAnimation;
    public PotaTween QrWindowAnimation;

    [Header("Login")]
    public Button LoginButton;
    public GameObject LoginWindow;
    public PotaTween LoginButtonAnimation;
    public PotaTween LoginWindowAnimation;

    [Header("References")]
    public Button OkButton;
    public PotaTween OkButtonAnimation;
    public VoucherFeedback Feedback;
    public DatabaseVoucher Database;

    private void Start()
    {
        BaseInterface.Instance.SceneFadeOut();
        BaseInterface.Instance.EnableButtons(true, false, false);

        // All three option buttons play the same three button animations, so choosing any option
        // moves every option button together.
        VoucherButton.onClick.AddListener(() => {
            BaseInterface.Instance.ChangeExitToBack();
            AudioController.Instance.SFX_Click.Play();
            VoucherButtonAnimation.Play();
            QrButtonAnimation.Play();
            LoginButtonAnimation.Play();
            VoucherWindow.SetActive(true);
            // The OK button animates in only after the voucher window has finished opening.
            VoucherWindowAnimation.Play(() => {
                OkButtonAnimation.Play();
            });
        });

        QrButton.onClick.AddListener(() => {
            BaseInterface.Instance.ChangeExitToBack();
            AudioController.Instance.SFX_Click.Play();
            VoucherButtonAnimation.Play();
            QrButtonAnimation.Play();
            LoginButtonAnimation.Play();
            QrWindow.SetActive(true);
            QrWindowAnimation.Play(() => {
                // QR verification starts only once the window animation completes.
                QrController.StartQrCodeVerification();
            });
        });

        LoginButton.onClick.AddListener(() => {
            BaseInterface.Instance.ChangeExitToBack();
            AudioController.Instance.SFX_Click.Play();
            VoucherButtonAnimation.Play();
            QrButtonAnimation.Play();
            LoginButtonAnimation.Play();
            LoginWindow.SetActive(true);
            LoginWindowAnimation.Play(() => {
            });
        });

        // Submit voucher
        OkButton.onClick.AddListener(() => {
            AudioController.Instance.SFX_Click.Play();
            VoucherText = VoucherField.text;
            // Sends the result to the voucher text field rather than the QR one. This handler is
            // the only place in this class that sets the flag.
            Feedback.ValidatingByVoucher = true;
            Database.ValidateVoucher(VoucherText);
        });

        // Each window is checked on its own and is deactivated only after its reverse tween
        // finishes. The option buttons are restored in every case.
        BaseInterface.Instance.SetButtonBackClick(() => {
            AudioController.Instance.SFX_Click.Play();
            if (VoucherWindow.activeSelf)
            {
                OkButtonAnimation.Reverse();
                VoucherWindowAnimation.Reverse(() => {
                    VoucherWindow.SetActive(false);
                });
            }
            if (QrWindow.activeSelf)
            {
                QrWindowAnimation.Reverse(() => {
                    QrWindow.SetActive(false);
                });
            }
            if (LoginWindow.activeSelf)
            {
                LoginWindowAnimation.Reverse(() => {
                    LoginWindow.SetActive(false);
                });
            }
            BaseInterface.Instance.ChangeBackToExit();
            VoucherButtonAnimation.Reverse();
            QrButtonAnimation.Reverse();
            LoginButtonAnimation.Reverse();
        });

        // Desativar o botão de login quando houver 3 registros que não fizeram login
        if (LocalSaveController.NumberOfRegisters == 3)
        {
            LoginButton.gameObject.SetActive(false);
        }

        // Success uses feedback index 0. Loading Profile from Feedback's completion callback lets
        // the success message stay visible for half a second first.
        Database.OnVoucherValidated += () => {
            Feedback.OnFeedbackCompleted += () => {
                SceneController.Instance.LoadScene("Profile");
            };
            Feedback.StartFeedback(0);
        };

        // Incorrect (index 1) and expired (index 2) results also clear the stored voucher and set
        // access to false. Already used (index 3) leaves the saved values untouched.
        Database.OnVoucherIncorrect += () => {
            LocalSaveController.SaveValue("VoucherSaved", "");
            LocalSaveController.SaveValue("VoucherAccessGranted", "false");
            Feedback.StartFeedback(1);
        };

        Database.OnVoucherExpired += () => {
            LocalSaveController.SaveValue("VoucherSaved", "");
            LocalSaveController.SaveValue("VoucherAccessGranted", "false");
            Feedback.StartFeedback(2);
        };

        Database.OnVoucherAlreadyUsed += () => {
            Feedback.StartFeedback(3);
        };

        // Validation errors show the index 1 message.
        Database.OnValidationError += () => {
            Feedback.StartFeedback(1);
        };
    }

    private void Update()
    {

    }
}

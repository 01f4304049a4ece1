using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows animated validation messages in one of two text fields. StartFeedback picks the voucher or
/// QR text according to ValidatingByVoucher, clears the voucher input and starts ChooseFeedback.
/// ChooseFeedback shows the validating text with cycling dots for three seconds and then a result
/// chosen by index: 0 correct, 1 incorrect, 2 expired, 3 already used, 4 connection error. Only
/// index 0 goes on, after another half second, to call OnFeedbackCompleted.
/// </summary>
public class VoucherFeedback : MonoBehaviour
{
    public InputField Voucher;
    public Text VoucherFeedbackText;
    public Text QRFeedbackText;
    public Color CorrectColor;
    public Color IncorrectColor;
    public Action OnFeedbackCompleted { get; set; }

    private Color _defaultFeedbackColor;
    /// <summary>
    /// Overwritten in Start by whatever text the voucher field already shows.
    /// </summary>
    private string _defaultFeedbackText = "INSIRA O VOUCHER AQUI";
    private string _voucherCorrectText = "Voucher autenticado! Tudo pronto para acessar o aplicativo.";
    private string _voucherIncorrectText = "Voucher incorreto! Verifique seu voucher e digite novamente.";
    private string _voucherValidatingText = "Validando voucher";
    private string _voucherOffDateText = "Voucher expirou! Contate a sua escola para mais informações.";
    private string _voucherAlreadyUsedText = "Este voucher já foi utilizado! Insira outro voucher.";
    private string _validationError = "ERRO: Verifique sua conexão com a internet.";

    public Text FeedbackText { get; set; }
    public bool ValidatingByVoucher { get; set; }

    void Start()
    {
        FeedbackText = VoucherFeedbackText;
        ValidatingByVoucher = true;
        // Only the voucher text's starting color is captured, and it is used as the default color
        // for both text fields.
        _defaultFeedbackText = FeedbackText.text;
        _defaultFeedbackColor = FeedbackText.color;
    }

    private void Update()
    {

    }

    public void StartFeedback(int feedbackIndex)
    {
        if (ValidatingByVoucher)
        {
            FeedbackText = VoucherFeedbackText;
        }
        else
        {
            FeedbackText = QRFeedbackText;
        }
        Voucher.text = "";
        StartCoroutine(ChooseFeedback(feedbackIndex));
    }

    public void ResetFeedback()
    {
        // Resets to the validating text, not to the captured default text.
        FeedbackText.text = _voucherValidatingText;
        FeedbackText.color = _defaultFeedbackColor;
    }

    IEnumerator ChooseFeedback(int feedbackIndex)
    {
        FeedbackText.text = _voucherValidatingText;
        FeedbackText.color = _defaultFeedbackColor;
        // The first call runs right away and then reschedules itself every 0.2 s until
        // CancelInvoke below stops the pending call.
        DotsAnimation();
        yield return new WaitForSeconds(3);
        CancelInvoke("DotsAnimation");
        // Validação correta
        if (feedbackIndex == 0)
        {
            FeedbackText.text = _voucherCorrectText;
            FeedbackText.color = CorrectColor;
            yield return new WaitForSeconds(0.5f);
            if (OnFeedbackCompleted != null)
                OnFeedbackCompleted();
        }
        // Validação incorreta
        if (feedbackIndex == 1)
        {
            FeedbackText.text = _voucherIncorrectText;
            FeedbackText.color = IncorrectColor;
        }
        // Voucher expirado
        if (feedbackIndex == 2)
        {
            FeedbackText.text = _voucherOffDateText;
            FeedbackText.color = IncorrectColor;
        }
        // Voucher já utilizado
        if (feedbackIndex == 3)
        {
            FeedbackText.text = _voucherAlreadyUsedText;
            FeedbackText.color = IncorrectColor;
        }

        // Any index outside 0..4 leaves the validating text in place with the dots stopped.
        if (feedbackIndex == 4)
        {
            FeedbackText.text = _validationError;
            FeedbackText.color = IncorrectColor;
        }
    }

    void DotsAnimation()
    {
        // With the base text, each 0.2 s tick adds one, two and then three dots, and the next tick
        // resets it, so one cycle takes 0.8 s.
        if (FeedbackText.text.Contains("..."))
            FeedbackText.text = _voucherValidatingText;
        else
            FeedbackText.text += ".";

        Invoke("DotsAnimation", 0.2f);
    }

}

/*
 * Drives the login form. The OK button is enabled only after both fields have finished editing
 * with text, and a click hands the email and password to DatabaseLogin and starts the request. The
 * result arrives through DatabaseLogin's events. Every failure event shows a message and
 * re-enables the button. Success stores the returned user in the next profile slot, marks the
 * voucher as granted and loads the Profile scene after a one-second delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginController : MonoBehaviour
{
    public InputField EmailField;
    public InputField SenhaField;
    public Button OkButton;
    public DatabaseLogin Login;
    public Text FeedbackText;
    public Color DefaultColor;
    public Color CorrectColor;
    public Color IncorrectColor;

    /// <summary>
    /// Set by the onEndEdit handlers; OK becomes clickable only when both are true.
    /// </summary>
    bool _emailReady, _senhaReady;
    // Start is called before the first frame update
    void Start()
    {        
        OkButton.interactable = false;
        _emailReady = false;
        _senhaReady = false;

        OkButton.onClick.AddListener(() =>
        {
            if(EmailField.text != null)
            {
                Login.Email = EmailField.text;
                if(SenhaField.text != null)
                {
                    Login.Senha = SenhaField.text;
                    Login.StartLogin();
                    // Stays disabled until one of the result events below turns it back on, which
                    // stops a second request while one is pending.
                    OkButton.interactable = false;
                    FeedbackText.text = "Validando login...";
                    FeedbackText.color = DefaultColor;
                }
            }               
        });

        EmailField.onEndEdit.AddListener((string t) =>
        {
            if(t != string.Empty)
            {
                _emailReady = true;
                if (_emailReady && _senhaReady)
                    OkButton.interactable = true;
            }else
            {
                _emailReady = false;
                if (!_emailReady || !_senhaReady)
                    OkButton.interactable = false;
            }            
        });

        SenhaField.onEndEdit.AddListener((string t) =>
        {
            if (t != string.Empty)
            {
                _senhaReady = true;
                if (_emailReady && _senhaReady)
                    OkButton.interactable = true;
            }
            else
            {
                _senhaReady = false;
                if (!_emailReady || !_senhaReady)
                    OkButton.interactable = false;
            }
        });

        Login.OnLoginSuccesful += () =>
        {
            FeedbackText.text = "Login validado!";
            FeedbackText.color = CorrectColor;

            int registers = LocalSaveController.NumberOfRegisters;
            // registers is read once, before the count is raised at the end, so all four fields
            // land in the same slot. With NumberOfRegisters at 1 they go to the Profile1 keys and
            // the count becomes 2. Only the first space-separated word of the name is kept.
            LocalSaveController.SaveProfileValue(registers, "Name", Login.Name.Split(' ')[0]);
            LocalSaveController.SaveProfileValue(registers, "Email", Login.Email);
            LocalSaveController.SaveProfileValue(registers, "Photo", int.Parse(Login.Photo));
            // Any gender text other than Masculino is stored as 1.
            LocalSaveController.SaveProfileValue(registers, "Gender", Login.Gender == "Masculino" ? 0 : 1);

            // Each SaveValue call flushes and reloads the whole save, so these four writes reload
            // it four times.
            LocalSaveController.SaveValue("VoucherSaved", Login.Voucher);
            LocalSaveController.SaveValue("VoucherAccessGranted", "true");
            LocalSaveController.SaveValue("RegisterCompleted", "true");
            LocalSaveController.SaveValue("NumberOfRegisters", registers + 1);
           
            SceneController.Instance.LoadSceneWithDelay("Profile", 1);
        };

        Login.OnEmailAlreadySaved += () =>
        {
            FeedbackText.text = "Email já está logado!";
            FeedbackText.color = IncorrectColor;
            OkButton.interactable = true;
        };

        Login.OnEmailInvalid += () =>
        {
            FeedbackText.text = "Email incorreto!";
            FeedbackText.color = IncorrectColor;
            OkButton.interactable = true;
        };

        Login.OnPasswordInvalid += () =>
        {
            FeedbackText.text = "Senha incorreta!";
            FeedbackText.color = IncorrectColor;
            OkButton.interactable = true;
        };

        Login.OnValidationError += () =>
        {
            FeedbackText.text = "ERRO: Verifique sua conexão com a internet.";
            FeedbackText.color = IncorrectColor;
            OkButton.interactable = true;
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}

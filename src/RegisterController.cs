/*
 * Collects a new profile from the register form, saves part of it locally and sends the full
 * record through DatabaseRegister. Each wired field's completed and reset events move a counter,
 * and the register button is enabled only while obligatory completions reach six. A click saves
 * the profile under the next register index, fills and starts the database record, then chains the
 * button animation, a popup and a 1.5 second delay before changing scene. The next scene depends
 * on whether no profile had been registered when Start ran.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterController : MonoBehaviour
{
    #region Singleton
    private static RegisterController _instance;

    public static RegisterController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RegisterController>();
            }
            return _instance;
        }
    }

    #endregion

    [Header("Register Components")]
    public RegisterPortrait Portrait;
    public DatabaseRegister Database;

    [Header("Register Fields")]
    public RegisterField NameField;
    public RegisterField LastNameField;
    public RegisterField BirthDayField;
    public RegisterField BirthMonthField;
    public RegisterField BirthYearField;
    public RegisterField TelephoneIdField;
    public RegisterField TelephoneField;
    public RegisterField SchoolField;
    public RegisterField EmailField;
    public RegisterField PasswordField;

    [Header("Register Buttons and Feedbacks")]
    public Button RegisterButton;
    public PotaTween RegisterButtonAnimation;
    public PotaTween PopupAnimation;
    public RectTransform ContainerTransform;

    private int _numberOfCompletedFields = 0;
    /// <summary>
    /// Must equal the number of obligatory fields wired in Start, or the button never enables or
    /// enables early.
    /// </summary>
    private int _numberOfFieldsNecessary = 6;

    public bool RegisteringFirstProfile
    {
        get;
        set;
    }

    void Start()
    {        
        // Captured once at Start, before this screen's own save increments the count.
        RegisteringFirstProfile = (LocalSaveController.NumberOfRegisters == 0);

        // Scene setup is skipped when no BaseInterface exists.
        if(BaseInterface.Instance != null)
        {
            BaseInterface.Instance.EnableButtons(false, true, false);
            BaseInterface.Instance.SetButtonBackClick(() =>
            {
                SceneController.Instance.LoadScene("Profile");
            });

            BaseInterface.Instance.SceneFadeOut();                        
        }
                
        RegisterButton.interactable = false;
        RegisterButton.onClick.AddListener(() =>
        {
            // Guards against the click still arriving while fewer than six completions are
            // counted.
            if (_numberOfCompletedFields < _numberOfFieldsNecessary)
                return;

            // One tap registers once: the button stays off while the animations play.
            RegisterButton.interactable = false;
            AudioController.Instance.SFX_Click.Play();

            // The new profile goes at the current count, which is then incremented: with 2 saved
            // registers it is written at index 2 and NumberOfRegisters becomes 3.
            int savedRegister = LocalSaveController.NumberOfRegisters;

            LocalSaveController.SaveProfileValue(savedRegister, "Name", NameField.Text);
            LocalSaveController.SaveProfileValue(savedRegister, "Email", EmailField.Text);
            LocalSaveController.SaveProfileValue(savedRegister, "Photo", Portrait.CurrentIndex);
            // Gender is stored as 0 for male and 1 for any other value.
            LocalSaveController.SaveProfileValue(savedRegister, "Gender", Portrait.CurrentGender == Enumerators.Gender.Male ? 0 : 1);

            LocalSaveController.SaveValue("RegisterCompleted", "true");
            LocalSaveController.SaveValue("NumberOfRegisters", savedRegister + 1);

            Database.Nome = NameField.Text + " " + LastNameField.Text;
            // Joined as typed with no validation, so day 5, month 3 and year 2001 become
            // "5/3/2001".
            Database.DataNascimento = BirthDayField.Text + "/" + BirthMonthField.Text + "/" + BirthYearField.Text;
            Database.Genero = Portrait.CurrentGender == Enumerators.Gender.Male ? "Masculino" : "Feminino";
            Database.Telefone = TelephoneIdField.Text + " " + TelephoneField.Text;
            Database.Escola = SchoolField.Text;
            Database.Email = EmailField.Text;
            Database.Senha = Security.Encrypt(PasswordField.Text);
            Database.Voucher = LocalSaveController.VoucherSaved;
            Database.Foto = Portrait.CurrentIndex;
            Database.StartRegister();            

            // Each step starts only when the previous animation finishes, and the scene change
            // follows 1.5 seconds after the popup.
            RegisterButtonAnimation.Play(() =>
            {
                PopupAnimation.Play(() =>
                {
                    Invoke("ChangeSceneAnimations", 1.5f);
                });
            });
        });

        // The birth date and school fields are not wired, so they never change the completion
        // count.
        SetRegisterFieldActions(NameField);
        SetRegisterFieldActions(LastNameField);        
        SetRegisterFieldActions(TelephoneIdField);
        SetRegisterFieldActions(TelephoneField);
        SetRegisterFieldActions(EmailField);
        SetRegisterFieldActions(PasswordField);
    }

    void Update()
    {

    }

    public void ChangeContainerPosition(float position)
    {
        // Only the y coordinate changes; x is copied from the current anchored position.
        Vector3 newPosition = ContainerTransform.anchoredPosition;
        newPosition.y = position;

        ContainerTransform.anchoredPosition = newPosition;
    }

    void ChangeSceneAnimations()
    {
        // A first profile also sets the options portrait and goes to the main menu; later ones
        // return to Profile.
        if(RegisteringFirstProfile == true)
        {
            OptionsController.Instance.SetPortrait(Portrait.CenterPhoto.sprite, NameField.Text);
            SceneController.Instance.LoadScene("MainMenu");
        }
        else
        {
            SceneController.Instance.LoadScene("Profile");
        }
    }

    void SetRegisterFieldActions(RegisterField registerField)
    {
        registerField.OnFieldCompleted += () =>
        {
            // Non-obligatory fields leave the counter untouched.
            if (registerField.ObligatoryField == true)
            {
                // A repeated completed event without a reset counts twice, since nothing tracks
                // which field already counted.
                _numberOfCompletedFields++;

                if (_numberOfCompletedFields == _numberOfFieldsNecessary)
                {
                    RegisterButton.interactable = true;
                }
            }
        };

        registerField.OnFieldReseted += () =>
        {
            if (registerField.ObligatoryField == true)
            {
                _numberOfCompletedFields--;

                if (_numberOfCompletedFields < _numberOfFieldsNecessary)
                {
                    RegisterButton.interactable = false;
                }
            }
        };
    }
}

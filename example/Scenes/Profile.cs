// Profile (the three saved profiles, new-profile buttons, erase save) and Register (the sign-up form
// with its fields, portrait carousel, gender toggles and upload).
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// Portraits per gender; the sprites are named BoyPhoto0 to BoyPhoto3 and GirlPhoto0 to
        /// GirlPhoto3.
        /// </summary>
        const int PortraitCount = 4;
        /// <summary>
        /// Off colour of the gender labels.
        /// </summary>
        static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// Builds the profile chooser: three slots, each with a profile button (photo and name) and
        /// a new-profile button in the same spot, plus a button that erases the save.
        /// </summary>
        public static void Profile()
        {
            var canvas = Obj("ProfileCanvas");
            var pc = canvas.AddComponent<ProfileController>();
            Text("ProfileTitle", canvas, "Quem vai jogar?", 0, 400);
            pc.BoysPhotos = Sprites("BoyPhoto", PortraitCount);
            pc.GirlsPhotos = Sprites("GirlPhoto", PortraitCount);
            pc.ProfileButtons = new ProfileController.ProfileButton[3];
            pc.NewProfileButtons = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                // Slots sit at x -500, 0 and 500 for i = 0, 1 and 2.
                var button = Button("Profile" + i, canvas, -500 + 500 * i, 0);
                // The photo starts with no sprite and the name starts empty.
                pc.ProfileButtons[i] = new ProfileController.ProfileButton
                {
                    Button = button,
                    Photo = Image("Photo", button.gameObject, null, 0, 40),
                    Name = Text("Name", button.gameObject, "", 0, -160),
                };
                // Occupies the same position as Profile i, so the two share slot i.
                pc.NewProfileButtons[i] = Button("NewProfile" + i, canvas, -500 + 500 * i, 0);
            }
            var delete = Button("ButtonDeleteSave", canvas, 880, -460);
            delete.onClick.AddListener(pc.DeleteSave);
        }

        /// <summary>
        /// Builds the sign-up form: a portrait carousel with gender toggles, ten fields, a register
        /// button and a success popup, with the database object kept outside the canvas.
        /// </summary>
        public static void Register()
        {
            var canvas = Obj("RegisterCanvas");
            var rc = canvas.AddComponent<RegisterController>();
            rc.Database = Obj("DatabaseRegister").AddComponent<DatabaseRegister>();

            var container = Obj("RegisterContainer", canvas);
            // The cast requires the container's transform to be a RectTransform.
            rc.ContainerTransform = (RectTransform)container.transform;
            Text("RegisterTitle", container, "Cadastro", 0, 450);

            var portrait = rc.Portrait = Obj("Portrait", container, -550, 100).AddComponent<RegisterPortrait>();
            portrait.BoysPhotos = Sprites("BoyPhoto", PortraitCount);
            portrait.GirlsPhotos = Sprites("GirlPhoto", PortraitCount);
            portrait.LeftPhoto = Image("LeftPhoto", portrait.gameObject, null, -250);
            portrait.CenterPhoto = Image("CenterPhoto", portrait.gameObject, null, 0);
            portrait.RightPhoto = Image("RightPhoto", portrait.gameObject, null, 250);
            // The carousel starts on boy portrait 0 in the centre with portrait 1 on the right;
            // the left image has no sprite.
            portrait.CenterPhoto.sprite = portrait.BoysPhotos[0];
            portrait.RightPhoto.sprite = portrait.BoysPhotos[1];
            // Side photos sit at ±250 and 0.6 scale, the same offsets and scale the tweens below
            // move to and from.
            portrait.LeftPhoto.transform.localScale = portrait.RightPhoto.transform.localScale = Vector3.one * 0.6f;
            // CenterPhoto's tweens in the order the script reads them: to bottom, to left, to right.
            Tween(portrait.CenterPhoto.gameObject, 0.25f).SetPosition(Vector3.zero, new Vector3(0, -300), true).SetAlpha(1, 0);
            // Each move shifts the centre photo 250 sideways and shrinks it from 1 to 0.6, landing
            // exactly on a side slot.
            Tween(portrait.CenterPhoto.gameObject, 0.3f).SetPosition(Vector3.zero, new Vector3(-250, 0), true).SetScale(Vector3.one, Vector3.one * 0.6f);
            Tween(portrait.CenterPhoto.gameObject, 0.3f).SetPosition(Vector3.zero, new Vector3(250, 0), true).SetScale(Vector3.one, Vector3.one * 0.6f);
            // The reverse moves: a side photo slides from ±250 back to 0 and grows from 0.6 to 1.
            portrait.LeftToCenter = Tween(portrait.LeftPhoto.gameObject, 0.3f).SetPosition(new Vector3(-250, 0), Vector3.zero, true).SetScale(Vector3.one * 0.6f, Vector3.one);
            portrait.RightToCenter = Tween(portrait.RightPhoto.gameObject, 0.3f).SetPosition(new Vector3(250, 0), Vector3.zero, true).SetScale(Vector3.one * 0.6f, Vector3.one);
            // Arrows at ±400 sit outside the side photos at ±250.
            portrait.LeftArrow = Button("PortraitLeftArrow", portrait.gameObject, -400);
            portrait.RightArrow = Button("PortraitRightArrow", portrait.gameObject, 400);

            var gender = Obj("Gender", container, -550, -250);
            // Sharing one ToggleGroup makes the two toggles exclusive; the male toggle starts on.
            var group = gender.AddComponent<ToggleGroup>();
            portrait.MaleGender = GenderToggle("MaleToggle", gender, group, true, -150, "Menino");
            portrait.FemaleGender = GenderToggle("FemaleToggle", gender, group, false, 150, "Menina");

            // Lower fields lift the container above the on-screen keyboard; upper ones bring it back.
            rc.NameField = RegField(rc, container, "NameField", "Nome", RegisterField.FieldValidationType.None, true, 0, 350, 0);
            // Fields in the top three rows, y 350 to 50, pass container y 0; School, Email and
            // Password at y -100, -250 and -400 pass 250, 350 and 450, so the lower the field the
            // higher the lift.
            rc.LastNameField = RegField(rc, container, "LastNameField", "Sobrenome", RegisterField.FieldValidationType.None, true, 500, 350, 0);
            // Required are name, last name, TelephoneId, telephone, email and password; the three
            // birth date fields and school are optional.
            rc.BirthDayField = RegField(rc, container, "BirthDayField", "Dia", RegisterField.FieldValidationType.Day, false, 0, 200, 0);
            rc.BirthMonthField = RegField(rc, container, "BirthMonthField", "Mês", RegisterField.FieldValidationType.Month, false, 200, 200, 0);
            rc.BirthYearField = RegField(rc, container, "BirthYearField", "Ano", RegisterField.FieldValidationType.Year, false, 400, 200, 0);
            rc.TelephoneIdField = RegField(rc, container, "TelephoneIdField", "DDD", RegisterField.FieldValidationType.DDD, true, 0, 50, 0);
            rc.TelephoneField = RegField(rc, container, "TelephoneField", "Telefone", RegisterField.FieldValidationType.Telephone, true, 300, 50, 0);
            rc.SchoolField = RegField(rc, container, "SchoolField", "Escola", RegisterField.FieldValidationType.None, false, 250, -100, 250);
            rc.EmailField = RegField(rc, container, "EmailField", "E-mail", RegisterField.FieldValidationType.Email, true, 250, -250, 350);
            rc.PasswordField = RegField(rc, container, "PasswordField", "Senha", RegisterField.FieldValidationType.Password, true, 250, -400, 450);

            rc.RegisterButton = Button("RegisterButton", container, 250, -500);
            Text("RegisterButtonText", rc.RegisterButton.gameObject, "Cadastrar");
            // The button's tween scales it from 1 to 0 over 0.2 seconds.
            rc.RegisterButtonAnimation = Tween(rc.RegisterButton.gameObject, 0.2f).SetScale(Vector3.one, Vector3.zero);
            // The popup hangs on the canvas, not the container, so lifting the form for the
            // keyboard does not move it.
            var popup = Image("RegisterPopup", canvas, "RegisterPopup").gameObject;
            Text("RegisterPopupText", popup, "Cadastro realizado com sucesso!");
            popup.transform.localScale = Vector3.zero;
            rc.PopupAnimation = Pop(popup, 0.4f).SetEaseEquation(Ease.Equation.OutBack);
        }

        /// <summary>
        /// Wraps a grouped toggle with a GraphicToggle that tints its label, shown 60 below it,
        /// orange when on and grey when off.
        /// </summary>
        static Toggle GenderToggle(string name, GameObject parent, ToggleGroup group, bool isOn, float x, string label)
        {
            var toggle = Toggle(name, parent, group, isOn, x);
            var g = toggle.gameObject.AddComponent<GraphicToggle>();
            g.ToggleRef = toggle;
            g.Graphic = Text(name + "Label", toggle.gameObject, label, 0, -60);
            g.OnColor = new Color(1, 0.6f, 0);
            g.OffColor = Grey;
            return toggle;
        }

        /// <summary>
        /// Builds one form field: an InputField with its placeholder, a RegisterField holding the
        /// validation type and whether it is required, a colour tween from white to pale green, a
        /// check mark 180 to the right that pops in, and a selection event that moves the container
        /// to containerY.
        /// </summary>
        static RegisterField RegField(RegisterController rc, GameObject parent, string name, string placeholder, RegisterField.FieldValidationType validation, bool obligatory, float x, float y, float containerY)
        {
            var field = Field(name, parent, placeholder, x, y);
            var rf = field.gameObject.AddComponent<RegisterField>();
            rf.Field = field;
            rf.FieldValidation = validation;
            rf.ObligatoryField = obligatory;
            rf.TextColorAnimation = Tween(field.gameObject, 0.3f).SetColor(Color.white, new Color(0.8f, 1f, 0.8f));
            var check = Image("CheckMark", field.gameObject, "CheckMark", 180);
            check.transform.localScale = Vector3.zero;
            rf.CheckMarkAnimation = Pop(check.gameObject, 0.3f).SetEaseEquation(Ease.Equation.OutBack);
            // The event is created here before AddListener, since a null UnityEvent cannot take a
            // listener.
            rf.OnFieldSelected = new UnityEngine.Events.UnityEvent();
            // The lambda captures containerY, so each field keeps its own lift.
            rf.OnFieldSelected.AddListener(() => rc.ChangeContainerPosition(containerY));
            return rf;
        }
    }
}

// Voucher: the unlock screen (typed voucher, QR code on the camera, login of a registered account);
// EiApiValidation: the scene that posts its sample API login and voucher and prints the answer.
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the unlock screen on one canvas: a background, three choice buttons, each with a
        /// shrink tween, and three closed windows (typed voucher, QR camera, login). It then links
        /// the controllers so the VoucherController holds the feedback, the voucher database, the
        /// QR controller and every button, window and tween.
        /// </summary>
        public static void Voucher()
        {
            var canvas = Obj("VoucherCanvas");
            Image("VoucherBackground", canvas, "VoucherBackground");
            var vc = canvas.AddComponent<VoucherController>();
            var feedback = canvas.AddComponent<VoucherFeedback>();
            // The controller reaches the feedback only through this field. The feedback in turn
            // holds the voucher field and one text for each of the voucher and QR windows.
            vc.Feedback = feedback;
            vc.Database = canvas.AddComponent<DatabaseVoucher>();
            feedback.CorrectColor = new Color(0.2f, 0.7f, 0.2f);
            feedback.IncorrectColor = new Color(0.9f, 0.2f, 0.2f);

            // The three choices shrink away (Play) when a window opens and come back (Reverse).
            vc.VoucherButton = Button("ButtonVoucher", canvas, -500, 0);
            vc.QrButton = Button("ButtonQr", canvas, 0, 0);
            vc.LoginButton = Button("ButtonLogin", canvas, 500, 0);
            vc.VoucherButtonAnimation = Tween(vc.VoucherButton.gameObject).SetScale(Vector3.one, Vector3.zero);
            vc.QrButtonAnimation = Tween(vc.QrButton.gameObject).SetScale(Vector3.one, Vector3.zero);
            vc.LoginButtonAnimation = Tween(vc.LoginButton.gameObject).SetScale(Vector3.one, Vector3.zero);

            // Window hands back the window's pop tween through the out argument, stored straight
            // into the controller's field.
            vc.VoucherWindow = Window("VoucherWindow", canvas, out vc.VoucherWindowAnimation);
            vc.VoucherField = Field("VoucherField", vc.VoucherWindow, "INSIRA O VOUCHER AQUI");
            feedback.Voucher = vc.VoucherField;
            feedback.VoucherFeedbackText = Text("VoucherFeedbackText", vc.VoucherWindow, "INSIRA O VOUCHER AQUI", 0, 150);
            vc.OkButton = Button("ButtonOk", vc.VoucherWindow, 0, -150);
            vc.OkButtonAnimation = Pop(vc.OkButton.gameObject);
            // The OK button starts at zero scale, so it stays invisible until something scales it
            // up, such as its Pop tween.
            vc.OkButton.transform.localScale = Vector3.zero;

            vc.QrWindow = Window("QrWindow", canvas, out vc.QrWindowAnimation);
            var qr = vc.QrWindow.AddComponent<QrController>();
            vc.QrController = qr;
            qr.VoucherController = vc;
            qr.CameraTexture = Obj("CameraTexture", vc.QrWindow).AddComponent<RawImage>();
            qr.CameraTexture.material = new Material("CameraTexture");
            // The QR window's message text is held by the shared feedback component, not by the
            // QrController.
            feedback.QRFeedbackText = Text("QrFeedbackText", vc.QrWindow, "APONTE A CÂMERA PARA O QR CODE", 0, -350);

            vc.LoginWindow = Window("LoginWindow", canvas, out vc.LoginWindowAnimation);
            var login = vc.LoginWindow.AddComponent<LoginController>();
            // The login window has its own DatabaseLogin, separate from the DatabaseVoucher on the
            // canvas.
            login.Login = vc.LoginWindow.AddComponent<DatabaseLogin>();
            login.EmailField = Field("EmailField", vc.LoginWindow, "E-MAIL", 0, 100);
            login.SenhaField = Field("SenhaField", vc.LoginWindow, "SENHA", 0, -20);
            login.OkButton = Button("ButtonLoginOk", vc.LoginWindow, 0, -150);
            login.FeedbackText = Text("LoginFeedbackText", vc.LoginWindow, "", 0, 220);
            login.DefaultColor = Color.white;
            // The login colours are copied from the feedback's values set above, so changing those
            // values changes both windows' colours.
            login.CorrectColor = feedback.CorrectColor;
            login.IncorrectColor = feedback.IncorrectColor;
        }

        /// <summary>A closed window that pops in (Play) and shrinks away (Reverse).</summary>
        static GameObject Window(string name, GameObject parent, out PotaTween animation)
        {
            var window = Hidden(name, parent);
            // The window's sprite is looked up by the window's own name.
            window.AddComponent<Image>().sprite = Sprite(name);
            // Zero scale keeps the window closed until its tween is played.
            window.transform.localScale = Vector3.zero;
            animation = Pop(window, 0.4f);
            return window;
        }

        public static void EiApiValidation()
        {
            // global:: is needed because this method has the same name as the component class.
            // Inside Scenes, a bare EiApiValidation would name this method instead.
            var api = Obj("EiApiValidation").AddComponent<global::EiApiValidation>();
            // Fixed sample values: this object posts the same login, password and voucher every
            // time the scene is built.
            api.Login = "api_user";
            api.Senha = "api_password";
            api.Voucher = "ABCD1234";
        }
    }
}

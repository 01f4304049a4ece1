/*
 * Tests the Voucher scene that Loader opens when access is not granted. It covers the three
 * windows, typed vouchers, QR codes read by a webcam fed from a PPM file, and login against the
 * shared Accounts. Each test sets GAMES_WEBCAM or GAMES_SERVER before the scene uses it, while
 * PlayerTest clears the webcam and points at the shared server. Every voucher these tests send is
 * refused, so the typed and QR paths end with the refusal text. Login succeeds or fails by the
 * accounts a test puts in.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GamesPlayer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GamesTests
{
    public class VoucherTests : PlayerTest
    {
        /// <summary>
        /// The same refusal text is expected in both the voucher window and the QR window.
        /// </summary>
        const string Refused = "Voucher incorreto! Verifique seu voucher e digite novamente.";

        /// <summary>Starts at Loader; with no access granted the logo leads to Voucher.</summary>
        static void StartAtVoucher()
        {
            Player.Start("Loader");
            Run("wait 5");
            Assert.Equal("Voucher", EngineLoop.ActiveScene);
        }

        static bool Active(string name) { return Player.Find(name).activeInHierarchy; }

        static string Label(string name) { return Get<Text>(name).text; }

        [Fact]
        public void Buttons_OpenTheirWindows_AndBackClosesThem()
        {
            StartAtVoucher();
            // Each button opens its window and swaps Exit for Back. Back then restores Exit and
            // the button's scale, so the next pair starts from the same state.
            foreach (var (button, window) in new[] { ("ButtonVoucher", "VoucherWindow"), ("ButtonQr", "QrWindow"), ("ButtonLogin", "LoginWindow") })
            {
                Run("click " + button, "wait 1");
                Assert.True(Active(window));
                Assert.True(Active("ButtonBack") && !Active("ButtonExit"));
                Run("click ButtonBack", "wait 1");
                Assert.False(Active(window));
                Assert.True(Active("ButtonExit") && !Active("ButtonBack"));
                Assert.Equal(Vector3.one, Player.Find(button).transform.localScale);
            }
        }

        [Fact]
        public void LoginButton_HiddenWithThreeProfiles()
        {
            // With three registered profiles the login button hides while the QR button stays.
            PlayerPrefs.SetString("LocalSaveCreated", "true");
            PlayerPrefs.SetInt("NumberOfRegisters", 3);
            StartAtVoucher();
            Assert.False(Active("ButtonLogin"));
            Assert.True(Active("ButtonQr"));
        }

        [Theory]
        [InlineData("type VoucherField ABC-123")]
        [InlineData("type VoucherField")]
        public void TypedVoucher_IsRefused_AndSavedVoucherCleared(string typing)
        {
            PlayerPrefs.SetString("LocalSaveCreated", "true");
            PlayerPrefs.SetString("VoucherAccessGranted", "false");
            PlayerPrefs.SetString("VoucherSaved", "OLD-1");
            StartAtVoucher();
            Run("click ButtonVoucher", "wait 1", typing, "click ButtonOk", "wait 0.5");
            // While the check runs, the feedback begins with the validating text. Three seconds
            // later it shows the refusal.
            Assert.StartsWith("Validando voucher.", Label("VoucherFeedbackText"));
            Run("wait 3");
            Assert.Equal(Refused, Label("VoucherFeedbackText"));
            Assert.Equal("", Get<InputField>("VoucherField").text);
            // A refusal empties the field and the saved voucher and leaves access at "false".
            Assert.Equal("", PlayerPrefs.GetString("VoucherSaved"));
            Assert.Equal("false", PlayerPrefs.GetString("VoucherAccessGranted"));
        }

        /// <summary>The camera sees a QR code holding the text (a PPM written with ZXing's QR writer).</summary>
        void CameraSees(string text)
        {
            // A 240×240 module matrix, where a true module is drawn black.
            var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 240, 240);
            var path = Path.Combine(Environment.GetEnvironmentVariable("GAMES_DATA"), "camera.ppm");
            using (var f = File.Create(path))
            {
                // Binary PPM (P6) header giving width, height and a maximum of 255. Three equal
                // bytes then follow per pixel, row by row from the top: 0 for a dark module, 255
                // for a light one.
                var header = System.Text.Encoding.ASCII.GetBytes("P6\n" + matrix.Width + " " + matrix.Height + "\n255\n");
                f.Write(header, 0, header.Length);
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        for (int c = 0; c < 3; c++)
                            f.WriteByte(matrix[x, y] ? (byte)0 : (byte)255);
            }
            // Set after the file is complete, and called before the scan starts so the camera
            // reads this file.
            Environment.SetEnvironmentVariable("GAMES_WEBCAM", path);
        }

        void ScanAndExpectRefusal()
        {
            StartAtVoucher();
            Run("click ButtonQr", "wait 1");
            // Opening the QR window puts a WebCamTexture on the camera image.
            Assert.IsType<WebCamTexture>(Get<RawImage>("CameraTexture").texture);
            Run("wait 3.5");
            Assert.Equal(Refused, Label("QrFeedbackText"));
            // The voucher window's feedback keeps its prompt, so a QR result only changes the QR
            // feedback.
            Assert.Equal("INSIRA O VOUCHER AQUI", Label("VoucherFeedbackText"));
        }

        [Fact]
        public void QrCode_OnCamera_IsDecodedSentAndRefused()
        {
            CameraSees("QR-VOUCHER-1");
            ScanAndExpectRefusal();
            Assert.True(Logged("DECODED TEXT FROM QR: QR-VOUCHER-1"));
            Assert.True(Logged("Validating: QR-VOUCHER-1"));
            // The camera stops once a code is read; a second scan plays it again.
            var camera = (WebCamTexture)Get<RawImage>("CameraTexture").texture;
            Assert.False(camera.isPlaying);
            Run("click ButtonBack", "wait 1", "click ButtonQr", "wait 4.5");
            // Reopening reuses the same camera texture and plays it again, so the code is
            // validated a second time.
            Assert.Same(camera, Get<RawImage>("CameraTexture").texture);
            Assert.Equal(2, EngineLoop.Logs.FindAll(l => l.Contains("Validating: QR-VOUCHER-1")).Count);
        }

        [Fact]
        public async Task QrCode_HoldingAnAddress_IsReadThroughIt()
        {
            // A separate web app on a free loopback port serves the voucher text. The QR code
            // holds its address, so the game fetches the text and validates what it got.
            var app = WebApplication.Create();
            app.Urls.Add("http://127.0.0.1:0");
            app.MapGet("/qr/voucher.txt", () => "URL-VOUCHER-2");
            app.Start();
            CameraSees(GamesServer.StandInServer.Address(app) + "/qr/voucher.txt");
            ScanAndExpectRefusal();
            // The app is stopped after the scan and before the log is checked.
            await app.StopAsync();
            Assert.True(Logged("DECODED TEXT FROM URL: URL-VOUCHER-2"));
            Assert.True(Logged("Validating: URL-VOUCHER-2"));
        }

        /// <summary>Puts an account into the sign-in stand-in, its Senha passed through Security.Encrypt
        /// as the game posts it.</summary>
        static void AddAccount(string email, string senha, string voucher)
        {
            // Login is expected to store the first word of Nome as the profile name, Feminino as
            // gender 1 and Foto "2" as photo 2.
            Accounts.ByEmail[email] = new GamesServer.Account { Nome = "Ana Maria Souza", Genero = "Feminino", Email = email, Senha = Security.Encrypt(senha), Voucher = voucher, Foto = "2" };
        }

        static void LogIn(string email, string senha)
        {
            // A tenth of a second is enough for the test server to answer.
            Run("type EmailField " + email, "type SenhaField " + senha, "click ButtonLoginOk", "wait 0.1");
        }

        [Fact]
        public void Login_RegisteredAccount_FillsFirstSlot_GrantsAccess_OpensProfile()
        {
            // Accounts is static and shared by all tests, so each account gets a unique email.
            var email = Guid.NewGuid().ToString("N") + "@test";
            AddAccount(email, "segredo", "VOUCHER-7");
            StartAtVoucher();
            Run("click ButtonLogin", "wait 1");
            // Ok stays locked until email and password are typed.
            Assert.False(Get<Button>("ButtonLoginOk").interactable);
            LogIn(email, "segredo");
            Assert.Equal("Login validado!", Label("LoginFeedbackText"));
            Assert.Equal("Ana", PlayerPrefs.GetString("Profile0Name"));
            Assert.Equal(email, PlayerPrefs.GetString("Profile0Email"));
            Assert.Equal(2, PlayerPrefs.GetInt("Profile0Photo"));
            Assert.Equal(1, PlayerPrefs.GetInt("Profile0Gender"));
            Assert.Equal("VOUCHER-7", PlayerPrefs.GetString("VoucherSaved"));
            Assert.Equal("true", PlayerPrefs.GetString("VoucherAccessGranted"));
            Assert.Equal(1, PlayerPrefs.GetInt("NumberOfRegisters"));
            // The same email a second time is turned away without filling another slot. After two
            // seconds the game moves on to Profile.
            LogIn(email, "segredo");
            Assert.Equal("Email já está logado!", Label("LoginFeedbackText"));
            Run("wait 2");
            Assert.Equal("Profile", EngineLoop.ActiveScene);
        }

        [Theory]
        [InlineData("unknown", "Email incorreto!")]
        [InlineData("wrong password", "Senha incorreta!")]
        [InlineData("no server", "ERRO: Verifique sua conexão com a internet.")]
        public void Login_Refusals(string kind, string feedback)
        {
            var email = Guid.NewGuid().ToString("N") + "@test";
            // An unknown email is simply one never put into Accounts.
            if (kind != "unknown")
                AddAccount(email, "segredo", "VOUCHER-8");
            StartAtVoucher();
            if (kind == "no server")
            {
                // Binding port 0 and stopping frees a loopback port with nothing listening, so the
                // login request cannot connect. It is set after StartAtVoucher, so the loader
                // still uses the working server.
                var closed = new TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                int port = ((IPEndPoint)closed.LocalEndpoint).Port;
                closed.Stop();
                Environment.SetEnvironmentVariable("GAMES_SERVER", "http://127.0.0.1:" + port);
            }
            Run("click ButtonLogin", "wait 1");
            LogIn(email, kind == "wrong password" ? "outra" : "segredo");
            Assert.Equal(feedback, Label("LoginFeedbackText"));
            // After any refusal Ok unlocks again and access stays "false".
            Assert.True(Get<Button>("ButtonLoginOk").interactable);
            Assert.Equal("false", PlayerPrefs.GetString("VoucherAccessGranted"));
        }
    }
}

/*
 * Checks the Loader scene's start-up paths and the local save rules by seeding PlayerPrefs,
 * starting a scene and advancing time. A fresh install creates a save and reaches Voucher after
 * the logo. Saved access with no expiry or a future expiry reaches Profile. An expired voucher
 * shows a popup first.
 */
using GamesPlayer;
using UnityEngine;
using Xunit;

namespace GamesTests
{
    public class LoaderTests : PlayerTest
    {
        /// <summary>
        /// Seeds a save that already exists with access granted, so the loader's only remaining
        /// check is the expiry passed in.
        /// </summary>
        static void SavedAccess(string expiry)
        {
            PlayerPrefs.SetString("LocalSaveCreated", "true");
            PlayerPrefs.SetString("VoucherAccessGranted", "true");
            PlayerPrefs.SetString("VoucherExpirationDate", expiry);
        }

        [Fact]
        public void TheStart_RefusesAScene_BehindTheVoucherCheck()
        {
            // Asking Program.Main for MainMenu directly returns 2 and leaves no scene active, so
            // the voucher check can't be skipped from the command line.
            Assert.Equal(2, Program.Main(new[] { "MainMenu" }));
            Assert.Equal("", EngineLoop.ActiveScene);
        }

        [Fact]
        public void FreshSave_IsCreated_LogoPlays_ThenVoucher()
        {
            Player.Start("Loader");
            Run("wait 1");
            Assert.True(Logged("Creating local save"));
            Assert.Equal("true", PlayerPrefs.GetString("LocalSaveCreated"));
            Assert.Equal("RELEASE 1.1", PlayerPrefs.GetString("LocalSaveVersion"));
            Assert.Equal("false", PlayerPrefs.GetString("VoucherAccessGranted"));
            Assert.True(PlayerPrefs.HasKey("Profile2Gender"));
            Assert.True(Get<PotaTween>("EiLogoBase").IsPlaying);
            // Six seconds in all from Start: the logo is still playing at 1 s, and the scene is
            // Voucher by 6 s.
            Run("wait 5");
            Assert.Equal("Voucher", EngineLoop.ActiveScene);
        }

        [Theory]
        [InlineData("")]
        [InlineData("2999-12-31")]
        public void SavedAccess_WithoutOrBeforeExpiry_OpensProfile(string expiry)
        {
            SavedAccess(expiry);
            Player.Start("Loader");
            Run("wait 6");
            Assert.True(Logged("RELEASE 1.1: Loading local save"));
            Assert.Equal("Profile", EngineLoop.ActiveScene);
        }

        [Fact]
        public void ExpiredAccess_ShowsPopup_ThenVoucher()
        {
            SavedAccess("2000-01-01");
            Player.Start("Loader");
            Run("wait 5");
            Assert.True(Logged("Secret validation: Voucher Expired!"));
            Assert.Equal(Vector3.one, Player.Find("VoucherExpiredPopup").transform.localScale);
            // At 5 s the popup holds the Loader scene, and Voucher follows 3 s later.
            Assert.Equal("Loader", EngineLoop.ActiveScene);
            Run("wait 3");
            Assert.Equal("Voucher", EngineLoop.ActiveScene);
        }

        [Fact]
        public void SaveValue_RefusesUnknownKeys_AndUpdatesKnownOnes()
        {
            LocalSaveController.CreateLocalSave();
            // Coins isn't a key of the save, so the value is logged and never written. Keys the
            // save knows, and profile fields, update the loaded values at once.
            LocalSaveController.SaveValue("Coins", 3);
            Assert.True(Logged("Key not found on local save file: Coins"));
            Assert.False(PlayerPrefs.HasKey("Coins"));
            LocalSaveController.SaveValue("VoucherSaved", "A1");
            LocalSaveController.SaveProfileValue(1, "Name", "Bia");
            Assert.Equal("A1", LocalSaveController.VoucherSaved);
            Assert.Equal("Bia", LocalSaveController.Profiles[1].Name);
        }
    }
}

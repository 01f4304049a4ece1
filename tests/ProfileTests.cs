/*
 * Tests the profile list, registration and save deletion. Each test writes prefs through Save
 * before starting a scene, so the scene finds a save with access granted and the given number of
 * profiles. Input goes through Run's typed commands, and results are read back from scene objects,
 * the active scene, the engine log, PlayerPrefs and the shared Accounts of the sign-in server. The
 * registration test also checks that the form reaches that server, which refuses the saved voucher
 * and stores no account.
 */
using GamesPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GamesTests
{
    public class ProfileTests : PlayerTest
    {
        /// <summary>A save with access granted, holding the given profiles (name, photo, gender).</summary>
        static void Save(params (string name, int photo, int gender)[] profiles)
        {
            LocalSaveController.CreateLocalSave();
            LocalSaveController.SaveValue("VoucherAccessGranted", "true");
            LocalSaveController.SaveValue("VoucherSaved", "VOUCHER-1");
            // NumberOfRegisters holds the profile count, and the profiles are then stored under
            // indexes 0 to Length-1.
            LocalSaveController.SaveValue("NumberOfRegisters", profiles.Length);
            for (int i = 0; i < profiles.Length; i++)
            {
                LocalSaveController.SaveProfileValue(i, "Name", profiles[i].name);
                LocalSaveController.SaveProfileValue(i, "Photo", profiles[i].photo);
                LocalSaveController.SaveProfileValue(i, "Gender", profiles[i].gender);
            }
        }

        [Fact]
        public void SavedProfilesShowAndPickingOneOpensMainMenuWithItsPortrait()
        {
            // Two profiles fill slots 0 and 1. Gender 0 picks the boy photo set and 1 the girl
            // set, so slot 1 (photo 1, gender 0) shows BoyPhoto1. Slot 2 stays hidden and offers
            // its new-profile button instead.
            Save(("Ana", 2, 1), ("Beto", 1, 0));
            Player.Start("Loader");
            Run("wait 6");
            Assert.Equal("Profile", EngineLoop.ActiveScene);
            Assert.Equal("Beto", Get<Text>("Profile1/Name").text);
            Assert.Equal("BoyPhoto1", Get<Image>("Profile1/Photo").sprite.name);
            Assert.False(Player.Find("NewProfile1").activeSelf);
            Assert.False(Player.Find("Profile2").activeSelf);
            Assert.True(Player.Find("NewProfile2").activeSelf);

            // Picking slot 0 (photo 2, gender 1) carries that profile into the main menu's
            // options, shown as GirlPhoto2.
            Run("click Profile0", "wait 1");
            Assert.Equal("MainMenu", EngineLoop.ActiveScene);
            Assert.Equal("Ana", Get<Text>("OptionsProfileName").text);
            Assert.Equal("GirlPhoto2", Get<Image>("OptionsProfilePicture").sprite.name);
        }

        [Fact]
        public void NewProfileButtonOpensRegister()
        {
            // With no profiles saved, slot 0 offers the new-profile button.
            Save();
            Player.Start("Profile");
            Run("click NewProfile0", "wait 1");
            Assert.Equal("Register", EngineLoop.ActiveScene);
        }

        [Fact]
        public void DeleteSaveErasesThePrefsAndQuits()
        {
            Save(("Ana", 0, 0));
            Player.Start("Profile");
            Run("click ButtonDeleteSave", "wait 1");
            // The save marker being gone and a quit request are the two effects checked after
            // deletion.
            Assert.False(PlayerPrefs.HasKey("LocalSaveCreated"));
            Assert.True(EngineLoop.QuitRequested);
        }

        /// <summary>
        /// Every value here passes the rules in RegisterFieldValidatesAsWritten: a two-digit day
        /// and month, a four-digit year, area code 11, a phone of at least eight digits, and an
        /// email with text before the @ and a dot after it.
        /// </summary>
        static void FillForm(string email)
        {
            Run("type NameField Ana", "type LastNameField Souza", "type BirthDayField 5", "type BirthMonthField 3",
                "type BirthYearField 2010", "type TelephoneIdField 11", "type TelephoneField 987654321",
                "type SchoolField Escola Azul", "type EmailField " + email, "type PasswordField abc");
        }

        /// <summary>
        /// With no saved profile, the new one lands in slot 0 and the game goes on to MainMenu.
        /// With one saved, it lands in slot 1 and the game goes back to Profile.
        /// </summary>
        [Theory]
        [InlineData(0, "MainMenu")]
        [InlineData(1, "Profile")]
        public void RegisterSavesTheProfileSendsItAndOpensTheNextScene(int saved, string next)
        {
            if (saved == 0) Save(); else Save(("Beto", 0, 0));
            Player.Start("Register");
            // The email differs per case, so each case can check that no account was kept under
            // its own address.
            string email = "ana" + saved + "@example.com";
            // One right-arrow click moves the portrait from 0 to 1, and FemaleToggle switches to
            // the girl set, so photo 1 and gender 1 are stored.
            Run("click PortraitRightArrow", "wait 1", "click FemaleToggle", "wait 1");
            FillForm(email);
            Run("click RegisterButton");
            // The button locks as soon as the form is sent, before the three-second wait.
            Assert.False(Get<Button>("RegisterButton").interactable);
            Run("wait 3");

            Assert.Equal(next, EngineLoop.ActiveScene);
            Assert.Equal(saved + 1, PlayerPrefs.GetInt("NumberOfRegisters"));
            Assert.Equal("Ana", PlayerPrefs.GetString("Profile" + saved + "Name"));
            Assert.Equal(email, PlayerPrefs.GetString("Profile" + saved + "Email"));
            Assert.Equal(1, PlayerPrefs.GetInt("Profile" + saved + "Photo"));
            Assert.Equal(1, PlayerPrefs.GetInt("Profile" + saved + "Gender"));
            // The options picture is filled only when the new profile is the first one. Otherwise
            // its sprite stays null, which the ?. turns into a null name.
            Assert.Equal(saved == 0 ? "GirlPhoto1" : null, Get<Image>("OptionsProfilePicture").sprite?.name);

            // The form reached the server, which refused the voucher and kept no account.
            Assert.True(Logged("Text: Register invalid: Voucher VOUCHER-1 refused."));
            Assert.False(Accounts.ByEmail.ContainsKey(email));
        }

        [Fact]
        public void PortraitArrowsStopAtTheEndsAndGenderTogglesSwapThePhotoSet()
        {
            Save();
            Player.Start("Register");
            var portrait = Get<RegisterPortrait>("Portrait");
            Assert.False(portrait.LeftArrow.interactable);
            // Three right clicks from portrait 0 reach BoyPhoto3, the last one, where the right
            // arrow locks. Portraits therefore run from 0 to 3.
            Run("click PortraitRightArrow", "wait 1", "click PortraitRightArrow", "wait 1", "click PortraitRightArrow", "wait 1");
            Assert.Equal("BoyPhoto3", portrait.CenterPhoto.sprite.name);
            Assert.False(portrait.RightArrow.interactable);
            Run("click PortraitLeftArrow", "wait 1");
            Assert.Equal("BoyPhoto2", portrait.CenterPhoto.sprite.name);
            Assert.True(portrait.RightArrow.interactable);

            // Changing gender keeps the portrait index: 2 stays 2 and only the photo set changes.
            Run("click FemaleToggle", "wait 1");
            Assert.Equal("GirlPhoto2", portrait.CenterPhoto.sprite.name);
            Assert.Equal(Enumerators.Gender.Female, portrait.CurrentGender);
            Assert.False(Get<Toggle>("MaleToggle").isOn);
            var female = Get<GraphicToggle>("FemaleToggle");
            // The selected toggle's graphic takes its OnColor and the other toggle's graphic takes
            // its OffColor.
            Assert.Equal(female.OnColor, female.Graphic.color);
            Assert.Equal(female.OffColor, Get<GraphicToggle>("MaleToggle").Graphic.color);
            Run("click MaleToggle", "wait 1");
            Assert.Equal("BoyPhoto2", portrait.CenterPhoto.sprite.name);

            // On the first portrait a gender change keeps the left arrow off.
            Run("click PortraitLeftArrow", "wait 1", "click PortraitLeftArrow", "wait 1", "click FemaleToggle", "wait 1");
            // Two left clicks from 2 reach portrait 0, and the gender swap keeps both the index
            // and the locked left arrow.
            Assert.Equal("GirlPhoto0", portrait.CenterPhoto.sprite.name);
            Assert.False(portrait.LeftArrow.interactable);
        }

        /// <summary>
        /// The day must be 1 to 31 and the month 1 to 12, both padded to two digits ("5" becomes
        /// "05"). The year needs four digits, the area code 11 is kept while 9 and 10 are dropped,
        /// and the phone needs at least eight digits. The email needs text before an @ and a dot
        /// after it. Rejected input leaves Text empty.
        /// </summary>
        [Theory]
        [InlineData("BirthDayField", "5", "05")]
        [InlineData("BirthDayField", "31", "31")]
        [InlineData("BirthDayField", "0", "")]
        [InlineData("BirthDayField", "32", "")]
        [InlineData("BirthMonthField", "3", "03")]
        [InlineData("BirthMonthField", "13", "")]
        [InlineData("BirthYearField", "2010", "2010")]
        [InlineData("BirthYearField", "201", "")]
        [InlineData("TelephoneIdField", "11", "11")]
        [InlineData("TelephoneIdField", "9", "")]
        [InlineData("TelephoneIdField", "10", "")]
        [InlineData("TelephoneField", "12345678", "12345678")]
        [InlineData("TelephoneField", "1234567", "")]
        [InlineData("EmailField", "a@b.c", "a@b.c")]
        [InlineData("EmailField", "ab.c", "")]
        [InlineData("EmailField", "@b.c", "")]
        [InlineData("EmailField", "a@bc", "")]
        [InlineData("NameField", "", "")]
        public void RegisterFieldValidatesAsWritten(string field, string typed, string kept)
        {
            Save();
            Player.Start("Register");
            Run("type " + field + " " + typed);
            var registerField = Get<RegisterField>(field);
            Assert.Equal(kept, registerField.Text);
            // Kept text means the field counts as completed and its check mark is scaled up.
            // Rejected or empty text leaves both off.
            Assert.Equal(kept != "", registerField.FieldCompleted);
            Assert.Equal(kept != "", Player.Find(field + "/CheckMark").transform.localScale.x > 0);
        }

        /// <summary>
        /// The six obligatory fields are name, last name, area code, phone, email and password.
        /// Birth date and school are not needed to unlock the button.
        /// </summary>
        [Fact]
        public void RegisterButtonUnlocksOnlyWhileTheSixObligatoryFieldsAreComplete()
        {
            Save();
            Player.Start("Register");
            Run("type NameField Ana", "type LastNameField Souza", "type TelephoneIdField 11", "type TelephoneField 987654321", "type EmailField ana@example.com");
            Assert.False(Get<Button>("RegisterButton").interactable);
            Run("type PasswordField segredo");
            Assert.True(Get<Button>("RegisterButton").interactable);
            // An invalid email locks the button again, and a valid one unlocks it once more.
            Run("type EmailField ana");
            Assert.False(Get<Button>("RegisterButton").interactable);
            Run("type EmailField ana@example.com");
            Assert.True(Get<Button>("RegisterButton").interactable);
        }
    }
}

/*
 * Builds the profile selection screen from three saved profile slots. Start refreshes the local
 * save and copies its first three profiles. For each slot it shows either a filled profile button
 * with name and portrait, or a new-profile button that opens the Register scene. Choosing a filled
 * slot passes that profile's portrait and name to OptionsController and loads MainMenu. DeleteSave
 * erases the local save and then quits the app.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileController : MonoBehaviour
{
    [System.Serializable]
    public struct ProfileButton
    {
        public Button Button;
        public Image Photo;
        public Text Name;
    }

    public ProfileButton[] ProfileButtons;
    public Button[] NewProfileButtons;
    public Sprite[] BoysPhotos;
    public Sprite[] GirlsPhotos;

    public ProfileStudent[] Profiles { get; set; }

    void Start()
    {
        // Fade-in and button setup run only when the shared BaseInterface exists, so the scene can
        // still start without it.
        if (BaseInterface.Instance != null)
        {
            BaseInterface.Instance.EnableButtons(true, false, false);
            BaseInterface.Instance.SceneFadeOut(null);
        }

        print(LocalSaveController.Profiles[0].Name + " " + LocalSaveController.Profiles[0].Photo);

        LocalSaveController.UpdateProfiles();

        // This relies on LocalSaveController.Profiles holding at least three entries; with fewer,
        // the indexing below throws.
        Profiles = new ProfileStudent[3];

        Profiles[0] = LocalSaveController.Profiles[0];
        Profiles[1] = LocalSaveController.Profiles[1];
        Profiles[2] = LocalSaveController.Profiles[2];

        for (int i = 0; i < 3; i++)
        {
            NewProfileButtons[i].onClick.AddListener(() =>
            {
                AudioController.Instance.SFX_Click.Play();
                SceneController.Instance.LoadScene("Register");
            });

            // A slot counts as empty only when Name equals the empty string.
            if (Profiles[i].Name == string.Empty)
            {
                ProfileButtons[i].Button.gameObject.SetActive(false);
                NewProfileButtons[i].gameObject.SetActive(true);
            }
            else
            {
                ProfileButtons[i].Button.gameObject.SetActive(true);
                NewProfileButtons[i].gameObject.SetActive(false);

                ProfileButtons[i].Name.text = Profiles[i].Name;
                // Gender 0 picks from BoysPhotos and any other value from GirlsPhotos, with Photo
                // as the index; for example, Gender 1 and Photo 2 show GirlsPhotos[2].
                ProfileButtons[i].Photo.sprite = Profiles[i].Gender == 0 ? BoysPhotos[Profiles[i].Photo] : GirlsPhotos[Profiles[i].Photo];
            }
        }

        // Each listener gets a constant slot index instead of capturing the loop variable.
        ProfileButtons[0].Button.onClick.AddListener(() => { LoadMainMenuWithProfile(0); });
        ProfileButtons[1].Button.onClick.AddListener(() => { LoadMainMenuWithProfile(1); });
        ProfileButtons[2].Button.onClick.AddListener(() => { LoadMainMenuWithProfile(2); });
    }

    void Update()
    {

    }

    public void DeleteSave()
    {
        LocalSaveController.EraseLocalSave();
        BaseInterface.Instance.ExitApp();
    }

    private void LoadMainMenuWithProfile(int index)
    {
        AudioController.Instance.SFX_Click.Play();
        // This uses the same gender-to-array rule as the slot display, so the portrait carried to
        // the menu matches the one shown here.
        OptionsController.Instance.SetPortrait(Profiles[index].Gender == 0 ? BoysPhotos[Profiles[index].Photo] : GirlsPhotos[Profiles[index].Photo], Profiles[index].Name);
        SceneController.Instance.LoadScene("MainMenu");
    }
}

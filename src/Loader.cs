/*
 * Runs the startup sequence. Start loads the local save and locks landscape orientation, then
 * after the scene fade a chain of logo tweens plays, each started from the previous one's
 * completion callback. When the chain ends, LoadCorrectScene reads the voucher state loaded by
 * LocalSaveController and opens either the Profile or the Voucher scene, first showing an expiry
 * popup when the stored voucher date has passed. BaseInterface is hidden while the logos play and
 * shown again just before the scene choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class Loader : MonoBehaviour
{
    [Header("Animations")]
    public PotaTween EiLogoBaseAnimation;
    public PotaTween EiLogoDots1Animation;
    public PotaTween EiLogoDots2Animation;
    public PotaTween EiLogoDots3Animation;
    public PotaTween EiLogoText1Animation;
    public PotaTween EiLogoText2Animation;
    
    public SkeletonGraphic ObvarixLogoAnimation;
    public PotaTween ObvarixLogoFadeOut;

    public PotaTween VoucherPopup;
    // Start is called before the first frame update
    void Start()
    {
        // Must run before LoadCorrectScene, whose voucher checks read the static fields this call
        // fills.
        LocalSaveController.StartLocalSaveController();
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        BaseInterface.Instance.SceneFadeOut(() =>
        {
            // Invoke finds the method by its name string, so renaming StartEiLogoAnimation stops
            // the chain without a compile error.
            Invoke("StartEiLogoAnimation", 0.35f);
        });
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void StartObvarixLogoAnimation()
    {
        BaseInterface.Instance.gameObject.SetActive(false);
        ObvarixLogoAnimation.freeze = false;
        ObvarixLogoAnimation.AnimationState.Complete += (o) =>
        {
            ObvarixLogoFadeOut.SetDelay(1).Play(() =>
            {
                StartEiLogoAnimation();
            });
        };
    }

    private void StartEiLogoAnimation()
    {
        BaseInterface.Instance.gameObject.SetActive(false);
        EiLogoBaseAnimation.Play(() =>
        {
            EiLogoText1Animation.Play(() =>
            {
                EiLogoText2Animation.Play(()=> 
                { 
                    Invoke("LogoPresentationCompleted", 1.5f);
                });
            });
        });        
    }

    private void LogoPresentationCompleted()
    {
        // Reuses the base logo tween with new settings: alpha goes from 1 to 0 and scale stays at
        // one, so the logo only fades out.
        EiLogoBaseAnimation.SetAlpha(1,0).SetScale(Vector3.one,Vector3.one).SetEaseEquation(Ease.Equation.InSine).Play(() =>
        {
            LoadCorrectScene();
        });
    }
           
    private void LoadCorrectScene()
    {
        BaseInterface.Instance.gameObject.SetActive(true);
        Debug.Log("Voucher Saved: " + LocalSaveController.VoucherSaved);
        if (LocalSaveController.VoucherAccessGranted)
        {
            // An empty date means the granted voucher has no expiry, so it goes straight to
            // Profile.
            if(LocalSaveController.VoucherExpirationDate != string.Empty)
            {
                var expirationDate = LocalSaveController.VoucherExpirationDate;
                print(expirationDate);
                // Expects year, month and day joined by hyphens; each part is trimmed and parsed
                // as an int.
                var year = int.Parse(expirationDate.Split('-')[0].Trim());
                var month = int.Parse(expirationDate.Split('-')[1].Trim());
                var day = int.Parse(expirationDate.Split('-')[2].Trim());
                System.DateTime voucherExpirationDate = new System.DateTime(year, month, day);

                // The expiry is built at midnight, so Now compares as later from the first moment
                // of that day, and the voucher already counts as expired on it.
                if (System.DateTime.Compare(System.DateTime.Now, voucherExpirationDate) <= 0)
                {
                    Debug.Log("Secret validation: Validated!");
                    SceneController.Instance.LoadScene("Profile");
                }
                else
                {
                    Debug.Log("Secret validation: Voucher Expired!");
                    VoucherPopup.Play(() =>
                    {
                        Invoke("LoadVoucherScene", 2);
                    });
                }
            }
            else
            {
                SceneController.Instance.LoadScene("Profile");
            }            
        }            
        else
            SceneController.Instance.LoadScene("Voucher");
    }

    private void LoadVoucherScene()
    {
        SceneController.Instance.LoadScene("Voucher");
    }

}

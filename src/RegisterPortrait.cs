/*
 * Runs the portrait picker on the registration screen, a three-image carousel over either the
 * boys' or the girls' photo array. An arrow click moves CurrentIndex, loads the incoming neighbour
 * sprite and slides it to the centre while the centre image slides out. Then 0.1 s after the slide
 * ends, a callback resets both tweens, puts the new sprite in the centre and preloads the next
 * neighbour. Changing gender drops the centre image, swaps in the same index from the other array
 * and raises it back. Controls stay locked during every animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RegisterPortrait : MonoBehaviour
{
    public Image LeftPhoto;
    public Image CenterPhoto;
    public Image RightPhoto;
    public PotaTween LeftToCenter;
    public PotaTween RightToCenter;        
    public Sprite[] BoysPhotos;
    public Sprite[] GirlsPhotos;
    public Button LeftArrow;
    public Button RightArrow;
    public Toggle MaleGender;
    public Toggle FemaleGender;

    public int CurrentIndex { get; set; }
    public Enumerators.Gender CurrentGender { get; set; }

    public PotaTween CenterToBottom { get; set; }
    public PotaTween CenterToLeft { get; set; }
    public PotaTween CenterToRight { get; set; }

    void Start()
    {
        CurrentIndex = 0;
        CurrentGender = Enumerators.Gender.Male;

        // The index starts at 0, so there is nothing to the left.
        LeftArrow.interactable = false;

        // The three centre tweens are taken by component order, so the tween components on
        // CenterPhoto must stay in bottom, left, right order.
        CenterToBottom = CenterPhoto.GetComponents<PotaTween>()[0];
        CenterToLeft = CenterPhoto.GetComponents<PotaTween>()[1];
        CenterToRight = CenterPhoto.GetComponents<PotaTween>()[2];
        
        LeftArrow.onClick.AddListener(() =>
        {
            LockButtons();

            AudioController.Instance.SFX_Click.Play();
            CurrentIndex--;
            LeftPhoto.sprite = GetSpriteByGender(CurrentIndex);
            CenterToRight.Play();

            // The callback is invoked by method name, so renaming LeftArrowCallback would silently
            // stop the unlock.
            LeftToCenter.Play(() => { Invoke("LeftArrowCallback", 0.1f); });
        });

        RightArrow.onClick.AddListener(() =>
        {
            LockButtons();

            AudioController.Instance.SFX_Click.Play();
            CurrentIndex++;
            RightPhoto.sprite = GetSpriteByGender(CurrentIndex);
            CenterToLeft.Play();

            RightToCenter.Play(() => { Invoke("RightArrowCallback", 0.1f); });
        });

        // Toggle - Male
        MaleGender.onValueChanged.AddListener((bool male) =>
        {
            // Only the male toggle is listened to: when it turns off, male is false and gender
            // becomes Female. Selecting it again while already Male does nothing.
            if (CurrentGender == Enumerators.Gender.Male && male == true)
                return;

            CurrentGender = male ? Enumerators.Gender.Male : Enumerators.Gender.Female;

            LockButtons();

            CenterToBottom.Play(() => { Invoke("GenderChangeCallback", 0.1f); });
        });
    }

    void Update()
    {

    }

    private void GenderChangeCallback()
    {
        // CurrentIndex is kept across the change, so an index past the end of the new array leaves
        // the centre sprite null.
        CenterPhoto.sprite = GetSpriteByGender(CurrentIndex);
        CenterToBottom.Reverse(() =>
        {
            UnlockButtons();

            if (IndexOutOfBounds(CurrentIndex - 1))
                LeftArrow.interactable = false;
            if (IndexOutOfBounds(CurrentIndex + 1))
                RightArrow.interactable = false;
        });
    }

    private void LeftArrowCallback()
    {
        CenterToRight.Stop();
        // InitialState moves the images back to their resting spots; the carousel swaps sprites
        // rather than keeping the moved images, so each slide starts from the same layout.
        CenterToRight.InitialState();
        CenterPhoto.sprite = GetSpriteByGender(CurrentIndex);

        LeftToCenter.Stop();
        LeftToCenter.InitialState();
        LeftPhoto.sprite = GetSpriteByGender(CurrentIndex - 1);

        UnlockButtons();

        // For example, after moving left to index 0, index -1 is out of bounds, so the arrow that
        // UnlockButtons just enabled is disabled again.
        if (IndexOutOfBounds(CurrentIndex - 1))
            LeftArrow.interactable = false;
    }

    private void RightArrowCallback()
    {
        CenterToLeft.Stop();
        CenterToLeft.InitialState();
        CenterPhoto.sprite = GetSpriteByGender(CurrentIndex);

        RightToCenter.Stop();
        RightToCenter.InitialState();
        RightPhoto.sprite = GetSpriteByGender(CurrentIndex + 1);

        UnlockButtons();

        // For example, with three photos, moving right to index 2 leaves RightPhoto null, and the
        // right arrow is disabled because index 3 is out of bounds.
        if (IndexOutOfBounds(CurrentIndex + 1))
            RightArrow.interactable = false;
    }

    private void LockButtons()
    {
        LeftArrow.interactable = false;
        RightArrow.interactable = false;

        MaleGender.interactable = false;
        FemaleGender.interactable = false;
    }

    private void UnlockButtons()
    {
        LeftArrow.interactable = true;
        RightArrow.interactable = true;

        MaleGender.interactable = true;
        FemaleGender.interactable = true;
    }

    /// <summary>
    /// Checks the index against the array for the current gender only.
    /// </summary>
    private bool IndexOutOfBounds(int index)
    {
        if (CurrentGender == Enumerators.Gender.Male)
            return index >= BoysPhotos.Length || index < 0;
        else
            return index >= GirlsPhotos.Length || index < 0;
    }

    private Sprite GetSpriteByGender(int index)
    {
        // An out-of-range index gives a null sprite instead of throwing.
        if (IndexOutOfBounds(index))
            return null;

        return CurrentGender == Enumerators.Gender.Male ? BoysPhotos[index] : GirlsPhotos[index];
    }
}

/*
 * Slides the menu scenery between three panels: Gallery in the middle, Photo to the left and Paint
 * to the right. Each arrow click disables both arrows and, based on CurrentMode, plays one
 * transition that moves the layers by set X offsets and switches CurrentMode at once. The panel
 * tween's completion plays the new title and enables only the arrows that lead somewhere from the
 * new mode. The four transitions mirror each other in pairs, so each offset must match its
 * counterpart for the layers to return to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuParallax : MonoBehaviour
{
    /// <summary>
    /// Set to GamesMode in Start; the arrow handlers read it to choose a transition.
    /// </summary>
    public Enumerators.AppMode CurrentMode { get; set; }

    [Header("Layers")]
    public PotaTween TreeLayer3Parallax;
    public PotaTween TreeLayer2Parallax;
    public PotaTween TreeLayer1Parallax;
    public PotaTween GrassLayerParallax;
    public PotaTween GalleryParallax;
    public PotaTween PaintParallax;
    public PotaTween PhotoParallax;
    public PotaTween GalleryText;
    public PotaTween PaintText;
    public PotaTween PhotoText;
    public PotaTween LeftArrowAnimation;
    public PotaTween RightArrowAnimation;
    public Button LeftArrow;
    public Button RightArrow;


    // Start is called before the first frame update
    void Start()
    {
        CurrentMode = Enumerators.AppMode.GamesMode;

        LeftArrow.onClick.AddListener(() =>
        {            
            AudioController.Instance.SFX_Click.Play();
            LeftArrow.interactable = false;
            RightArrow.interactable = false;
            // The two checks are separate ifs, but a transition sets the mode to one the second
            // check does not test, so only one transition plays per click.
            if (CurrentMode == Enumerators.AppMode.GamesMode)
                PlayGamesToPhoto();
            if (CurrentMode == Enumerators.AppMode.PaintMode)
                PlayPaintToGames();
        });

        RightArrow.onClick.AddListener(() =>
        {
            AudioController.Instance.SFX_Click.Play();
            LeftArrow.interactable = false;
            RightArrow.interactable = false;
            if (CurrentMode == Enumerators.AppMode.GamesMode)
                PlayGamesToPaint();
            if (CurrentMode == Enumerators.AppMode.PhotoMode)
                PlayPhotoToGames();
        });
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    private void PlayGamesToPhoto()
    {
        PhotoText.InitialState();
        // Deeper layers move less: 100, 225, 550 and 650 units, then 1550 for the panels, which
        // gives the parallax depth.
        TreeLayer3Parallax.SetPosition(TweenAxis.X, 0, 100).Play();
        TreeLayer2Parallax.SetPosition(TweenAxis.X, 0, 225).Play();
        TreeLayer1Parallax.SetPosition(TweenAxis.X, 0, 550).Play();
        GrassLayerParallax.SetPosition(TweenAxis.X, 0, 650).Play();
        GalleryParallax.SetPosition(TweenAxis.X, 0, 1550).Play();
        PhotoParallax.SetPosition(TweenAxis.X, -1550, 0).Play(() => 
        {
            PhotoText.Play();
            // From Photo only the right arrow leads back to Gallery, so the left one stays
            // disabled.
            RightArrow.interactable = true;
        });

        // Set before the tweens finish; the disabled arrows keep a second click from acting on a
        // half-done move.
        CurrentMode = Enumerators.AppMode.PhotoMode;
    }

    private void PlayPhotoToGames()
    {
        GalleryText.InitialState();
        TreeLayer3Parallax.SetPosition(TweenAxis.X, 100, 0).Play();
        TreeLayer2Parallax.SetPosition(TweenAxis.X, 225, 0).Play();
        TreeLayer1Parallax.SetPosition(TweenAxis.X, 550, 0).Play();
        GrassLayerParallax.SetPosition(TweenAxis.X, 650, 0).Play();
        PhotoParallax.SetPosition(TweenAxis.X, 0, -1550).Play();
        GalleryParallax.SetPosition(TweenAxis.X, 1550, 0).Play(() =>
        {
            GalleryText.Play();
            LeftArrow.interactable = true;
            RightArrow.interactable = true;
        });

        CurrentMode = Enumerators.AppMode.GamesMode;
    }

    private void PlayGamesToPaint()
    {
        PaintText.InitialState();
        TreeLayer3Parallax.SetPosition(TweenAxis.X, 0, -100).Play();
        TreeLayer2Parallax.SetPosition(TweenAxis.X, 0, -225).Play();
        TreeLayer1Parallax.SetPosition(TweenAxis.X, 0, -550).Play();
        GrassLayerParallax.SetPosition(TweenAxis.X, 0, -650).Play();
        GalleryParallax.SetPosition(TweenAxis.X, 0, -1550).Play();
        PaintParallax.SetPosition(TweenAxis.X, 1550, 0).Play(() =>
        {
            PaintText.Play();
            // From Paint only the left arrow returns to Gallery.
            LeftArrow.interactable = true;
        });

        CurrentMode = Enumerators.AppMode.PaintMode;
    }

    private void PlayPaintToGames()
    {
        GalleryText.InitialState();
        TreeLayer3Parallax.SetPosition(TweenAxis.X, -100, 0).Play();
        TreeLayer2Parallax.SetPosition(TweenAxis.X, -225, 0).Play();
        TreeLayer1Parallax.SetPosition(TweenAxis.X, -550, 0).Play();
        GrassLayerParallax.SetPosition(TweenAxis.X, -650, 0).Play();
        PaintParallax.SetPosition(TweenAxis.X, 0, 1550).Play();
        GalleryParallax.SetPosition(TweenAxis.X, -1550, 0).Play(() =>
        {
            GalleryText.Play();            
            LeftArrow.interactable = true;
            RightArrow.interactable = true;
        });

        CurrentMode = Enumerators.AppMode.GamesMode;
    }
}

// What every game scene holds: the GameHeader (its description typed in once the header has popped in),
// the GamesPointsController with the game's star thresholds, and the result popup.
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// The canvas is returned so each game can place its own objects on it. The header pops in
        /// when the scene starts, and only when that pop completes does the description start being
        /// typed word by word.
        /// </summary>
        public static GameObject GameCommon(string description, int starOne, int starTwo, int starThree, bool perfectMatch)
        {
            var canvas = Obj("GameCanvas");

            var headerObject = Obj("Header", canvas, 0, 470);
            var header = headerObject.AddComponent<GameHeader>();
            header.HeaderText = Text("HeaderText", headerObject);
            // The header text's colour tween uses the default, correct and wrong colours set
            // below.
            header.ColorAnimation = Tween(header.HeaderText.gameObject, 0.3f);
            header.DefaultColor = Color.white;
            header.CorrectColor = Color.green;
            header.WrongColor = Color.red;
            header.GameDescription = description;
            header.CorrectTexts = new[] { "Muito bem!", "Isso mesmo!", "Parabéns!" };
            header.WrongTexts = new[] { "Ops! Tente de novo.", "Não é esse." };
            var intro = Pop(headerObject, 0.3f);
            intro.PlayOnStart = true;
            // The listener fires once the pop completes, so the typing never overlaps the header's
            // entry.
            intro.onComplete.AddListener(t => header.StartTypingByWord());

            var points = Obj("GamesPointsController").AddComponent<GamesPointsController>();
            // The three thresholds are passed straight through from each game's builder.
            points.StarOnePointsToUnlock = starOne;
            points.StarTwoPointsToUnlock = starTwo;
            points.StarThreePointsToUnlock = starThree;
            points.StarThreePerfectMatch = perfectMatch;

            var popupRoot = Obj("GamesPopup");
            var popup = popupRoot.AddComponent<GamesPopupController>();
            // The popup canvas starts hidden; every piece under it is built here but shown only by
            // the controller.
            popup.Canvas = Hidden("PopupCanvas", popupRoot);
            var fader = Image("PopupFader", popup.Canvas);
            // The fader starts fully transparent, so nothing darkens the game until its fade tween
            // runs.
            fader.color = new Color(0, 0, 0, 0);
            popup.FaderAnimation = Fade(fader.gameObject);
            popup.Popup = Image("Popup", popup.Canvas, "Popup").gameObject;
            // The popup, its message and the replay button each start at scale zero, paired with a
            // Pop tween that brings them in.
            popup.Popup.transform.localScale = Vector3.zero;
            popup.PopupAnimation = Pop(popup.Popup);
            popup.StarLeftAnimation = Star("StarLeft", popup.Popup, -200);
            popup.StarCenterAnimation = Star("StarCenter", popup.Popup, 0);
            popup.StarRightAnimation = Star("StarRight", popup.Popup, 200);
            popup.Message = Text("PopupMessage", popup.Popup, "", 0, -50);
            popup.Message.transform.localScale = Vector3.zero;
            popup.MessageAnimation = Pop(popup.Message.gameObject);
            popup.ReplayButton = Button("ReplayButton", popup.Popup, 0, -200);
            popup.ReplayButton.transform.localScale = Vector3.zero;
            popup.ReplayAnimation = Pop(popup.ReplayButton.gameObject);
            return canvas;
        }

        /// <summary>
        /// Three stars sit in a row at x -200, 0 and 200, all 150 above the popup's centre. Each
        /// starts at scale zero, and the tween that pops it in is returned.
        /// </summary>
        static PotaTween Star(string name, GameObject popup, float x)
        {
            var star = Image(name, popup, "Star", x, 150).gameObject;
            star.transform.localScale = Vector3.zero;
            return Pop(star);
        }
    }
}

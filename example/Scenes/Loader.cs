// Loader: the logo presentation, then the scene the save leads to.
using Spine.Unity;
using UnityEngine;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// All the Loader's tweens and the popup hang off one canvas, which carries the Loader
        /// component.
        /// </summary>
        public static void Loader()
        {
            var canvas = Obj("LoaderCanvas");
            var loader = canvas.AddComponent<global::Loader>();
            var logo = Image("EiLogoBase", canvas, "EiLogoBase").gameObject;
            // The logo base starts at scale zero and pops in over half a second. The dots and
            // texts are its children, so they grow with it.
            logo.transform.localScale = Vector3.zero;
            loader.EiLogoBaseAnimation = Pop(logo, 0.5f);
            loader.EiLogoDots1Animation = Fade(Image("EiLogoDots1", logo, "EiLogoDots").gameObject);
            loader.EiLogoDots2Animation = Fade(Image("EiLogoDots2", logo, "EiLogoDots").gameObject);
            loader.EiLogoDots3Animation = Fade(Image("EiLogoDots3", logo, "EiLogoDots").gameObject);
            loader.EiLogoText1Animation = Fade(Image("EiLogoText1", logo, "EiLogoText1").gameObject, 0.4f);
            loader.EiLogoText2Animation = Fade(Image("EiLogoText2", logo, "EiLogoText2").gameObject, 0.4f);
            // Both texts are put in their tween's initial state now, so they start from where
            // their fades begin.
            loader.EiLogoText1Animation.InitialState();
            loader.EiLogoText2Animation.InitialState();
            var spine = Obj("ObvarixLogo", canvas).AddComponent<SkeletonGraphic>();
            // The skeleton starts frozen, and its fade-out tween is kept with it.
            spine.freeze = true;
            loader.ObvarixLogoAnimation = spine;
            loader.ObvarixLogoFadeOut = Fade(spine.gameObject, 0.5f);
            var popup = Image("VoucherExpiredPopup", canvas, "VoucherExpiredPopup").gameObject;
            Text("VoucherExpiredText", popup, "Seu voucher expirou!");
            // The voucher popup waits at scale zero until its 0.4-second pop.
            popup.transform.localScale = Vector3.zero;
            loader.VoucherPopup = Pop(popup, 0.4f);
        }
    }
}

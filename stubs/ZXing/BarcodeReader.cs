// Stand-in for ZXing's Unity side (zxing.unity.dll): BarcodeReader reading Unity Color32 pixels.
// Decoding itself is done by the ZXing.Net package; this only feeds it the pixels.
using UnityEngine;

namespace ZXing
{
    /// <summary>The package's BarcodeReaderGeneric as an IBarcodeReader, with Decode(Color32[], width, height).</summary>
    public class BarcodeReader : BarcodeReaderGeneric, IBarcodeReader { }

    /// <summary>Lets code holding an IBarcodeReader call Decode(Color32[], width, height), as on Unity.</summary>
    public static class BarcodeReaderColor32Extensions
    {
        public static Result Decode(this IBarcodeReader reader, Color32[] pixels, int width, int height)
        {
            return reader.Decode(Color32Source.Create(pixels, width, height));
        }
    }

    internal static class Color32Source
    {
        /// <summary>An RGB luminance source, top row first (the package's order).</summary>
        public static LuminanceSource Create(Color32[] pixels, int width, int height)
        {
            byte[] rgb = new byte[width * height * 3];
            int i = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    rgb[i++] = c.r;
                    rgb[i++] = c.g;
                    rgb[i++] = c.b;
                }
            }
            return new RGBLuminanceSource(rgb, width, height, RGBLuminanceSource.BitmapFormat.RGB24);
        }
    }
}

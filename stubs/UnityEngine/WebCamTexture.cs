// Stand-in for Unity's WebCamTexture (the device camera). Its frames come from the image file that the
// setting GAMES_WEBCAM names (binary PPM, P6); no setting or no readable file gives a black frame of the
// requested size (640x480 when none was asked). GetPixels32 gives Unity's row order (bottom row first).
using System;
using System.IO;

namespace UnityEngine
{
    public class WebCamTexture : Texture
    {
        private readonly int _requestedWidth;
        private readonly int _requestedHeight;
        private Color32[] _pixels;

        public bool isPlaying { get; private set; }

        public WebCamTexture(int requestedWidth, int requestedHeight)
        {
            _requestedWidth = requestedWidth;
            _requestedHeight = requestedHeight;
            LoadFrame();
        }

        public void Play()
        {
            isPlaying = true;
            LoadFrame();
        }

        public void Stop() { isPlaying = false; }

        /// <summary>The current frame, bottom row first. While playing, the file is read again each call.</summary>
        public Color32[] GetPixels32()
        {
            if (isPlaying) LoadFrame();
            return (Color32[])_pixels.Clone();
        }

        private void LoadFrame()
        {
            string path = Environment.GetEnvironmentVariable("GAMES_WEBCAM");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                try
                {
                    ReadPpm(File.ReadAllBytes(path));
                    return;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("WebCamTexture: cannot read " + path + ": " + e.Message);
                }
            }
            width = _requestedWidth > 0 ? _requestedWidth : 640;
            height = _requestedHeight > 0 ? _requestedHeight : 480;
            _pixels = new Color32[width * height];
            for (int i = 0; i < _pixels.Length; i++) _pixels[i] = new Color32(0, 0, 0, 255);
        }

        /// <summary>Binary PPM (P6): header "P6 width height maxval", then RGB samples, top row first.</summary>
        private void ReadPpm(byte[] data)
        {
            int pos = 0;
            if (NextToken(data, ref pos) != "P6") throw new FormatException("not a binary PPM (P6)");
            int w = int.Parse(NextToken(data, ref pos));
            int h = int.Parse(NextToken(data, ref pos));
            int max = int.Parse(NextToken(data, ref pos));
            pos++; // the single whitespace after maxval
            int sample = max < 256 ? 1 : 2;
            if (w <= 0 || h <= 0 || max <= 0 || data.Length < pos + w * h * 3 * sample)
                throw new FormatException("bad PPM size");

            var pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int row = (h - 1 - y) * w; // Unity: bottom row first
                for (int x = 0; x < w; x++)
                {
                    byte r = Sample(data, ref pos, sample, max);
                    byte g = Sample(data, ref pos, sample, max);
                    byte b = Sample(data, ref pos, sample, max);
                    pixels[row + x] = new Color32(r, g, b, 255);
                }
            }
            width = w;
            height = h;
            _pixels = pixels;
        }

        private static byte Sample(byte[] data, ref int pos, int size, int max)
        {
            int v = size == 1 ? data[pos] : (data[pos] << 8) | data[pos + 1];
            pos += size;
            return (byte)(v * 255 / max);
        }

        /// <summary>The next header word, skipping whitespace and # comments.</summary>
        private static string NextToken(byte[] data, ref int pos)
        {
            while (pos < data.Length)
            {
                if (data[pos] == '#') { while (pos < data.Length && data[pos] != '\n') pos++; }
                else if (char.IsWhiteSpace((char)data[pos])) pos++;
                else break;
            }
            int start = pos;
            while (pos < data.Length && !char.IsWhiteSpace((char)data[pos])) pos++;
            if (start == pos) throw new FormatException("PPM header ends early");
            return System.Text.Encoding.ASCII.GetString(data, start, pos - start);
        }
    }
}

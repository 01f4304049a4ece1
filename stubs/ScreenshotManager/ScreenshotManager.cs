// Stand-in for ScreenshotManager (the plug-in that saves a screenshot into the device gallery).
// Nothing is drawn here, so the photo is a blank placeholder image (a 1x1 grey JPEG).
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    // A complete baseline JPEG of one grey pixel: quantisation table of ones, one-code Huffman tables,
    // one block whose DC difference and AC end-of-block are both the single code "0".
    private static readonly byte[] BlankJpeg = MakeBlankJpeg();

    /// <summary>Writes &lt;persistentDataPath&gt;/&lt;albumName&gt;/&lt;fileName&gt;.&lt;fileType&gt;.</summary>
    public static void SaveScreenshot(string fileName, string albumName = "MyScreenshots", string fileType = "jpg")
    {
        string folder = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, fileName + "." + fileType);
        File.WriteAllBytes(path, BlankJpeg);
        Debug.Log("Screenshot saved: " + path);
    }

    private static byte[] MakeBlankJpeg()
    {
        var b = new MemoryStream();
        b.Write(new byte[] { 0xFF, 0xD8 });                                     // SOI
        b.Write(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 });                   // DQT, table 0
        for (int i = 0; i < 64; i++) b.WriteByte(1);
        b.Write(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x01, 0x00, 0x01, 0x01, 0x01, 0x11, 0x00 }); // SOF0 1x1, 1 component
        foreach (byte tableClass in new byte[] { 0x00, 0x10 })                    // DHT: DC 0, AC 0
        {
            b.Write(new byte[] { 0xFF, 0xC4, 0x00, 0x14, tableClass, 0x01 });   // one code of length 1
            for (int i = 0; i < 15; i++) b.WriteByte(0);
            b.WriteByte(0x00);                                                  // its symbol: 0
        }
        b.Write(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 }); // SOS
        b.WriteByte(0x3F);                                                      // bits 00 + padding 111111
        b.Write(new byte[] { 0xFF, 0xD9 });                                     // EOI
        return b.ToArray();
    }
}

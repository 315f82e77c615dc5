// Stand-in for the Unity QR code plugin's controllers: encoding hands on to QRCoder, decoding reads the webcam stand-in's frames and hands on to ZXing.Net.
using System;
using QRCoder;
using UnityEngine;
using ZXing;

public class QRCodeEncodeController : MonoBehaviour
{
    const int PixelsPerModule = 8;
    public delegate void QREncodeFinished(Texture2D tex);
    public event QREncodeFinished onQREncodeFinished;

    // 0 and a texture of the code's modules (quiet zone included, black on white); -1 when the text can't be encoded.
    public int Encode(string text)
    {
        if (string.IsNullOrEmpty(text)) return -1;
        QRCodeData data;
        try { using (var gen = new QRCodeGenerator()) data = gen.CreateQrCode(text, QRCodeGenerator.ECCLevel.M); }
        catch (Exception) { return -1; }
        var m = data.ModuleMatrix;
        int size = m.Count * PixelsPerModule;
        var tex = new Texture2D(size, size);
        // Texture rows run from the bottom, so matrix row 0 is the top row.
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
                tex.SetPixel(x, size - 1 - y, m[y / PixelsPerModule][x / PixelsPerModule] ? Color.black : Color.white);
        tex.Apply();
        onQREncodeFinished?.Invoke(tex);
        return 0;
    }
}

public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);
    public event QRScanFinished onQRScanFinished;

    readonly BarcodeReaderGeneric m_reader = new BarcodeReaderGeneric { Options = { PossibleFormats = new[] { BarcodeFormat.QR_CODE }, TryHarder = true } };
    WebCamTexture m_cam;
    Color32[] m_last;
    bool m_working;

    public void StartWork()
    {
        if (m_cam == null) m_cam = new WebCamTexture();
        m_cam.Play();
        m_last = null;
        m_working = true;
    }

    public void StopWork()
    {
        m_working = false;
        if (m_cam != null) m_cam.Stop();
    }

    // Forgets the frame last looked at, so the same code can be read again.
    public void Reset() => m_last = null;

    // Each new camera frame is decoded once; the first code read stops the work and is reported.
    void Update()
    {
        if (!m_working) return;
        var frame = m_cam.GetPixels32();
        if (frame == m_last) return;
        m_last = frame;
        int w = m_cam.width, h = m_cam.height;
        var rgba = new byte[w * h * 4];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                var c = frame[(h - 1 - y) * w + x];
                int i = (y * w + x) * 4;
                rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
            }
        var result = m_reader.Decode(rgba, w, h, RGBLuminanceSource.BitmapFormat.RGBA32);
        if (result == null) return;
        StopWork();
        onQRScanFinished?.Invoke(result.Text);
    }
}

// Stand-in for the device camera (EasyWebCam / WebCamTexture): each frame is the PNG file named by the setting GAME_WEBCAM_IMAGE (re-read when it changes).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public partial class WebCamTexture
    {
        Color32[] m_frame;
        string m_file;
        DateTime m_stamp;
        bool m_playing;

        /// <summary>
        /// Play and Stop only decide whether GetPixels32 loads a new image file; no camera device
        /// is opened or released, unlike Unity's WebCamTexture.
        /// </summary>
        public void Play() => m_playing = true;
        public void Stop() => m_playing = false;

        // Pixels row by row from the bottom, as Unity's; a new array only when the image changed.
        public Color32[] GetPixels32()
        {
            var path = Environment.GetEnvironmentVariable("GAME_WEBCAM_IMAGE");
            if (m_playing && !string.IsNullOrEmpty(path) && File.Exists(path) && (path != m_file || File.GetLastWriteTimeUtc(path) != m_stamp))
            {
                m_file = path;
                m_stamp = File.GetLastWriteTimeUtc(path);
                m_frame = EasyWebCam.Png.Read(File.ReadAllBytes(path), out int w, out int h);
                width = w; height = h;
            }
            // Before any image is loaded, or while stopped, this gives the last frame read or a
            // blank frame sized from width and height instead of camera pixels.
            return m_frame ??= new Color32[width * height];
        }
    }
}

namespace EasyWebCam
{
    using UnityEngine;

    // A PNG reader (non-interlaced; grey, RGB, palette, grey+alpha, RGBA; 1 to 16 bits).
    static class Png
    {
        static int BE(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        public static Color32[] Read(byte[] png, out int w, out int h)
        {
            w = h = 0;
            int depth = 8, type = 0, pos = 8;
            byte[] plte = null, trns = null;
            var idat = new MemoryStream();
            while (pos + 8 <= png.Length)
            {
                int len = BE(png, pos), d = pos + 8;
                var tag = Encoding.ASCII.GetString(png, pos + 4, 4);
                if (tag == "IHDR")
                {
                    w = BE(png, d); h = BE(png, d + 4); depth = png[d + 8]; type = png[d + 9];
                    if (png[d + 12] != 0) throw new NotSupportedException("interlaced PNG");
                }
                else if (tag == "PLTE") plte = png[d..(d + len)];
                else if (tag == "tRNS") trns = png[d..(d + len)];
                else if (tag == "IDAT") idat.Write(png, d, len);
                else if (tag == "IEND") break;
                pos = d + len + 4;
            }
            int ch = type switch { 2 => 3, 4 => 2, 6 => 4, _ => 1 };
            int bpp = Math.Max(1, ch * depth / 8), stride = (w * ch * depth + 7) / 8;
            var raw = new byte[h * (stride + 1)];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.ReadExactly(raw);
            var cur = new byte[stride];
            var prev = new byte[stride];
            var px = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int f = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0, p = a + b - c;
                    int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    cur[i] += (byte)(f switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c, _ => 0 });
                }
                var row = cur;
                // Sample k of the row as 8 bits (palette indices stay indices).
                int S(int k)
                {
                    if (depth == 8) return row[k];
                    if (depth == 16) return row[2 * k];
                    int v = row[k * depth / 8] >> (8 - depth - k * depth % 8) & ((1 << depth) - 1);
                    return type == 3 ? v : v * 255 / ((1 << depth) - 1);
                }
                for (int x = 0; x < w; x++)
                {
                    int k = x * ch;
                    px[(h - 1 - y) * w + x] = type switch
                    {
                        2 => new Color32((byte)S(k), (byte)S(k + 1), (byte)S(k + 2), 255),
                        3 => new Color32(plte[3 * S(k)], plte[3 * S(k) + 1], plte[3 * S(k) + 2], trns != null && S(k) < trns.Length ? trns[S(k)] : (byte)255),
                        4 => new Color32((byte)S(k), (byte)S(k), (byte)S(k), (byte)S(k + 1)),
                        6 => new Color32((byte)S(k), (byte)S(k + 1), (byte)S(k + 2), (byte)S(k + 3)),
                        _ => new Color32((byte)S(k), (byte)S(k), (byte)S(k), 255),
                    };
                }
                (cur, prev) = (prev, cur);
            }
            return px;
        }
    }
}

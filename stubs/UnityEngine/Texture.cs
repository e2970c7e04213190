// Stand-in for Unity's Texture, Texture2D, Sprite and WebCamTexture: textures keep a real Color[] pixel array
// (row 0 at the bottom, as Unity); EncodeToPNG writes and LoadImage reads real 8-bit PNG files; there is no GPU, so
// Apply has nothing to upload and ReadPixels reads the (unrendered, black) screen. No web cams exist.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        int w, h;
        Color[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            w = Math.Max(0, width); h = Math.Max(0, height); this.format = format; pixels = new Color[w * h];
        }

        public override int width { get => w; set => throw new Exception("Texture2D.width can't be set; use Resize"); }
        public override int height { get => h; set => throw new Exception("Texture2D.height can't be set; use Resize"); }

        // Out-of-range coordinates repeat or clamp by wrapMode, as Unity does.
        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Math.Clamp(v, 0, size - 1);
            int m = v % size; return m < 0 ? m + size : m;
        }
        public Color GetPixel(int x, int y) => w == 0 || h == 0 ? Color.clear : pixels[Wrap(y, h) * w + Wrap(x, w)];
        public void SetPixel(int x, int y, Color color) { if (w > 0 && h > 0) pixels[Wrap(y, h) * w + Wrap(x, w)] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: array size must be width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        public void Apply() => Apply(true, false);
        /// <summary>
        /// The makeNoLongerReadable argument is ignored, so the pixels can still be read after
        /// Apply(true, true), unlike Unity, where the texture then stops being readable.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }   // no GPU: the pixels are already in place

        // The pixel contents are undefined after a resize (cleared here), as in Unity.
        public bool Resize(int width, int height) { w = width; h = height; pixels = new Color[w * h]; return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }

        // Copies from the screen into the texture at (destX, destY). Nothing is rendered here, so the screen
        // reads as opaque black; only the part of source inside the screen and the texture is written.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j, dx = destX + i, dy = destY + j;
                    if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height || dx < 0 || dy < 0 || dx >= w || dy >= h) continue;
                    pixels[dy * w + dx] = Color.black;
                }
        }

        // PNG, 8-bit RGBA, rows top first.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    raw.WriteByte(B(c.r)); raw.WriteByte(B(c.g)); raw.WriteByte(B(c.b)); raw.WriteByte(B(c.a));
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Reads a PNG (8-bit grey, grey+alpha, RGB, RGBA or palette; not interlaced) and takes its size.
        // Anything else (e.g. JPG, which is not decoded here) returns false and leaves the texture as it was.
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        /// <summary>
        /// markNonReadable is ignored and the new pixels stay readable, unlike Unity, where passing
        /// true makes the texture non-readable.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            try
            {
                if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
                int pw = 0, ph = 0, depth = 0, ctype = 0, interlace = 0, pos = 8; byte[] pal = null, trns = null;
                var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = RBE(data, pos); string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4); int d = pos + 8;
                    if (type == "IHDR") { pw = RBE(data, d); ph = RBE(data, d + 4); depth = data[d + 8]; ctype = data[d + 9]; interlace = data[d + 12]; }
                    else if (type == "PLTE") pal = data.AsSpan(d, len).ToArray();
                    else if (type == "tRNS") trns = data.AsSpan(d, len).ToArray();
                    else if (type == "IDAT") idat.Write(data, d, len);
                    else if (type == "IEND") break;
                    pos = d + len + 4;
                }
                int ch = ctype switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
                if (depth != 8 || ch == 0 || interlace != 0 || pw <= 0 || ph <= 0) return false;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
                byte[] r = raw.ToArray(); int stride = pw * ch;
                var px = new Color[pw * ph]; var prev = new byte[stride]; var cur = new byte[stride];
                for (int row = 0; row < ph; row++)
                {
                    int o = row * (stride + 1), f = r[o];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0, v = r[o + 1 + i];
                        cur[i] = (byte)(f switch { 1 => v + a, 2 => v + b, 3 => v + (a + b) / 2, 4 => v + Paeth(a, b, c), _ => v });
                    }
                    for (int x = 0; x < pw; x++)
                    {
                        int k = x * ch; Color col;
                        if (ctype == 3) { int p = cur[k]; col = new Color(pal[p * 3] / 255f, pal[p * 3 + 1] / 255f, pal[p * 3 + 2] / 255f, trns != null && p < trns.Length ? trns[p] / 255f : 1f); }
                        else if (ch <= 2) { float g = cur[k] / 255f; col = new Color(g, g, g, ch == 2 ? cur[k + 1] / 255f : 1f); }
                        else col = new Color(cur[k] / 255f, cur[k + 1] / 255f, cur[k + 2] / 255f, ch == 4 ? cur[k + 3] / 255f : 1f);
                        px[(ph - 1 - row) * pw + x] = col;
                    }
                    (prev, cur) = (cur, prev);
                }
                w = pw; h = ph; pixels = px;
                return true;
            }
            catch (Exception) { return false; }
        }

        static int Paeth(int a, int b, int c) { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); return pa <= pb && pa <= pc ? a : pb <= pc ? b : c; }
        static byte B(float f) => (byte)Math.Clamp((int)Math.Round(f * 255f), 0, 255);
        static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static int RBE(byte[] b, int o) => (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3];
        static void Chunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8]; BE(head, 0, body.Length);
            var t = System.Text.Encoding.ASCII.GetBytes(type); Array.Copy(t, 0, head, 4, 4);
            s.Write(head); s.Write(body);
            var crc = new byte[4]; BE(crc, 0, (int)Crc32.Compute(t, body)); s.Write(crc);
        }
    }

    // CRC-32 (IEEE), for PNG chunks and Animator.StringToHash.
    internal static class Crc32
    {
        static readonly uint[] table = Make();
        static uint[] Make()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
            return t;
        }
        internal static uint Compute(params byte[][] parts)
        {
            uint c = 0xFFFFFFFFu;
            foreach (var p in parts) foreach (byte b in p) c = table[(c ^ b) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Nothing in this stub sets these, so a Sprite keeps a null texture and a zero rect and
        /// pivot, while Unity's sprites carry the values they were created with.
        /// </summary>
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
    }

    public struct WebCamDevice
    {
        public string name { get; set; }
    }

    public class WebCamTexture : Texture
    {
        // No camera is attached to this machine: one stand-in camera is listed, whose frames are a test pattern.
        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Test Camera" } };
        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        public WebCamTexture() { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        { this.deviceName = deviceName; this.requestedWidth = requestedWidth; this.requestedHeight = requestedHeight; this.requestedFPS = requestedFPS; }
        // Plays only a device that exists.
        public void Play() { isPlaying = Array.Exists(devices, d => d.name == deviceName); }
        public override int width { get => isPlaying ? requestedWidth : 16; set { } }
        public override int height { get => isPlaying ? requestedHeight : 16; set { } }
        // The frame: eight vertical colour bars (white, yellow, magenta, red, cyan, green, blue, black); black when stopped.
        public Color GetPixel(int x, int y)
        {
            if (!isPlaying) return Color.black;
            int bar = 7 - Math.Min(7, Math.Max(0, x) * 8 / width);
            return new Color(bar >> 2 & 1, bar >> 1 & 1, bar & 1);
        }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}

// Stand-in for Unity's TextAsset: the bytes of a data file (Resources or asset bundle) and their UTF-8 text.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes ?? new byte[0]; }

        public byte[] bytes => data;
        public string text => DecodeText(data);
        public override string ToString() => text;

        // UTF-8 without its byte-order mark, as Unity's text getters give it.
        internal static string DecodeText(byte[] b)
        {
            if (b == null) return "";
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
    }
}

// Stand-in for NGUI's ByteReader: reads UTF-8 text line by line; ReadDictionary turns "key = value" lines into a dictionary.
using System.Collections.Generic;
using System.Text;

public class ByteReader
{
    byte[] mBuffer;
    int mOffset = 0;

    public ByteReader(byte[] bytes) { mBuffer = bytes; }

    public bool canRead => mBuffer != null && mOffset < mBuffer.Length;

    // The next non-empty line (a UTF-8 byte-order mark and '\r' dropped), or null at the end.
    public string ReadLine()
    {
        while (canRead)
        {
            if (mOffset == 0 && mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) mOffset = 3;
            int start = mOffset;
            while (mOffset < mBuffer.Length && mBuffer[mOffset] != (byte)'\n') ++mOffset;
            string line = Encoding.UTF8.GetString(mBuffer, start, mOffset - start).TrimEnd('\r');
            ++mOffset;
            if (line.Length > 0) return line;
        }
        return null;
    }

    // Lines starting with "//" are comments; "\n" written in a value becomes a line break; a later key wins.
    public Dictionary<string, string> ReadDictionary()
    {
        var dict = new Dictionary<string, string>();
        char[] separator = { '=' };
        while (canRead)
        {
            string line = ReadLine();
            if (line == null) break;
            if (line.StartsWith("//")) continue;
            string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);
            if (split.Length == 2) dict[split[0].Trim()] = split[1].Trim().Replace("\\n", "\n");
        }
        return dict;
    }
}

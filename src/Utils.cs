/*
 * Stream helpers: one reads a UTF-8 string behind a 32-bit length prefix, the other copies an
 * exact byte count through a caller-supplied buffer.
 */
using System.Text;
using System.IO;
using System;
using UnityEngine;

public static class Utils {
    public static string ReadCustomString(this BinaryReader reader)
    {
        int length = (int)reader.ReadUInt32();
        byte[] bytes = reader.ReadBytes(length);
        return Encoding.UTF8.GetString(bytes);
    }

    public static void CopyToStream(Stream src, Stream dst, byte[] buffer, int numBytes)
    {
        while (numBytes > 0)
        {
            // Example: a 4096-byte buffer moving 10000 bytes reads up to 4096, 4096, then 1808.
            int length = Math.Min(buffer.Length, numBytes);
            int numBytesRead = src.Read(buffer, 0, length);
            if (numBytesRead == 0)
                throw new EndOfStreamException();
            dst.Write(buffer, 0, numBytesRead);
            numBytes -= numBytesRead;
        }
    }

    
}

using System;
using System.IO;

/// <summary>
/// Decodes Ascii85. '!'..'u' stand for digits 0..84, and every 5 digits give 4 big-endian bytes.
/// </summary>
internal static class Ascii85
{
    private static readonly uint[] powersOf85 = new uint[5] { 52200625u, 614125u, 7225u, 85u, 1u };

    public static byte[] Decode(string text)
    {
        if (text == null)
        {
            throw new Exception();
        }
        using MemoryStream memoryStream = new MemoryStream(text.Length * 4 / 5);
        int num = 0;
        uint num2 = 0u;
        string input = text;
        foreach (char c in input)
        {
            // 'z' means four zero bytes only at the start of a group. Anywhere else it is outside
            // '!'..'u' and throws.
            if (c == 'z' && num == 0)
            {
                WriteBytes(memoryStream, num2, 0);
                continue;
            }
            if (c < '!' || c > 'u')
            {
                throw new Exception();
            }
            // Checked arithmetic makes a group whose value is above uint.MaxValue throw
            // OverflowException instead of wrapping.
            num2 = checked(num2 + (uint)((long)powersOf85[num] * (long)(ulong)(c - 33)));
            num++;
            if (num == 5)
            {
                WriteBytes(memoryStream, num2, 0);
                num = 0;
                num2 = 0u;
            }
        }
        // A single leftover character cannot encode a byte, so it is rejected.
        if (num == 1)
        {
            throw new Exception();
        }
        if (num > 1)
        {
            // The final group is padded with digit 84 and then n leftover characters yield n - 1
            // bytes. For example, 3 characters give 2 bytes.
            for (int i = num; i < 5; i++)
            {
                num2 = checked(num2 + 84 * powersOf85[i]);
            }
            WriteBytes(memoryStream, num2, 5 - num);
        }
        return memoryStream.ToArray();
    }

    /// <summary>
    /// padding is the number of trailing bytes to drop, from 0 to 3.
    /// </summary>
    private static void WriteBytes(Stream stream, uint value, int padding)
    {
        stream.WriteByte((byte)(value >> 24));
        if (padding == 3)
        {
            return;
        }
        stream.WriteByte((byte)(value >> 16));
        if (padding != 2)
        {
            stream.WriteByte((byte)(value >> 8));
            if (padding != 1)
            {
                stream.WriteByte((byte)value);
            }
        }
    }
}

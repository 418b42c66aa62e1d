/*
 * Decodes Ascii85 text into bytes. Characters are read as groups of five base-85 digits, and each
 * group becomes four big-endian bytes. A 'z' between groups stands for four zero bytes, and a
 * short final group is padded out. Decode accumulates each group's value and WriteBytes emits it,
 * dropping trailing bytes for a padded group.
 */
using System;
using System.IO;

internal static class Ascii85
{
    /// <summary>
    /// Place values of the five digits, from 85^4 down to 85^0.
    /// </summary>
    private static readonly uint[] powersOf85 = new uint[5] { 52200625u, 614125u, 7225u, 85u, 1u };

    public static byte[] Decode(string text)
    {
        if (text == null)
        {
            throw new Exception();
        }
        using MemoryStream memoryStream = new MemoryStream(text.Length * 4 / 5);
        int digitCount = 0;
        uint groupValue = 0u;
        foreach (char c in text)
        {
            // 'z' is accepted only between groups. groupValue was reset after the last group, so
            // this writes four zero bytes. Inside a group, 'z' falls outside '!'..'u' and throws.
            if (c == 'z' && digitCount == 0)
            {
                WriteBytes(memoryStream, groupValue, 0);
                continue;
            }
            // Whitespace and delimiters such as '~' also fall outside this range and throw.
            if (c < '!' || c > 'u')
            {
                throw new Exception();
            }
            // Checked arithmetic: a five-digit group worth more than 4294967295 throws
            // OverflowException.
            groupValue = checked(groupValue + powersOf85[digitCount] * (uint)(c - 33));
            digitCount++;
            if (digitCount == 5)
            {
                WriteBytes(memoryStream, groupValue, 0);
                digitCount = 0;
                groupValue = 0u;
            }
        }
        if (digitCount == 1)
        {
            throw new Exception();
        }
        // Missing digits count as 'u' (84), and 5 - digitCount bytes are dropped. For example, two
        // digits give padding 3, so WriteBytes emits one byte.
        if (digitCount > 1)
        {
            for (int i = digitCount; i < 5; i++)
            {
                groupValue = checked(groupValue + 84 * powersOf85[i]);
            }
            WriteBytes(memoryStream, groupValue, 5 - digitCount);
        }
        return memoryStream.ToArray();
    }

    /// <summary>
    /// Writes 4 - padding bytes, most significant first.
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

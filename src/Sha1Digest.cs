/*
 * Computes SHA-1 hashes incrementally. Update packs input bytes into big-endian 32-bit words and
 * buffers up to three leftover bytes in wordBuffer. LoadWord stores each word in words and runs
 * ProcessBlock once sixteen are collected. FinalizeHash pads the input through Finish, writes
 * h1..h5 as the 20-byte result and calls Reset, so the instance can hash again. Clone and Restore
 * copy the whole state, so a partial hash can be saved and continued later.
 */
using System;

internal sealed class Sha1Digest
{
    /// <summary>
    /// Holds the bytes of a partial word; wordBufferOffset counts them and is 0..3 between calls.
    /// </summary>
    private byte[] wordBuffer;

    private int wordBufferOffset;

    /// <summary>
    /// Total input bytes so far, which Finish turns into the bit length.
    /// </summary>
    private long byteCount;

    /// <summary>
    /// 80-entry message schedule. Entries 0..15 hold the current block's words, and ProcessBlock
    /// derives 16..79.
    /// </summary>
    private uint[] words = new uint[80];

    private uint h1;

    private uint h2;

    private uint h3;

    private uint h4;

    private uint h5;

    /// <summary>
    /// Number of words already placed in words for the current block, 0..15.
    /// </summary>
    private int wordOffset;

    public Sha1Digest()
    {
        wordBuffer = new byte[4];
        Reset();
    }

    public Sha1Digest(Sha1Digest other)
    {
        CopyFrom(other);
    }

    public void Update(byte input)
    {
        wordBuffer[wordBufferOffset++] = input;
        if (wordBufferOffset == wordBuffer.Length)
        {
            LoadWord(wordBuffer, 0);
            wordBufferOffset = 0;
        }
        byteCount++;
    }

    public void Update(byte[] input, int offset, int length)
    {
        // Negative lengths are treated as zero.
        length = Math.Max(0, length);
        int index = 0;
        // Completes a pending partial word first. If the input runs out before that word is full,
        // the remaining loops do nothing.
        if (wordBufferOffset != 0)
        {
            while (index < length)
            {
                wordBuffer[wordBufferOffset++] = input[offset + index++];
                if (wordBufferOffset == 4)
                {
                    LoadWord(wordBuffer, 0);
                    wordBufferOffset = 0;
                    break;
                }
            }
        }
        // Masking with int.MaxValue - 3 rounds the remaining count down to a multiple of four. For
        // example, 11 remaining bytes load two whole words and leave 3 for wordBuffer.
        for (int wholeWordsEnd = (length - index & int.MaxValue - 3) + index; index < wholeWordsEnd; index += 4)
        {
            LoadWord(input, offset + index);
        }
        while (index < length)
        {
            wordBuffer[wordBufferOffset++] = input[offset + index++];
        }
        byteCount += length;
    }

    public void Finish()
    {
        // The length is captured before padding because the Update calls below also advance
        // byteCount.
        long bitLength = byteCount << 3;
        // Appends the 0x80 marker byte, then zeros until the word is complete.
        Update(128);
        while (wordBufferOffset != 0)
        {
            Update(0);
        }
        // For example, with 3 input bytes bitLength is 24. The marker completes word 0, so
        // wordOffset is 1, and words 14 and 15 become 0 and 24 in the same block.
        WriteBitLength(bitLength);
        ProcessBlock();
    }

    public int BlockSize()
    {
        return 64;
    }

    private void CopyFrom(Sha1Digest other)
    {
        wordBuffer = new byte[other.wordBuffer.Length];
        Buffer.BlockCopy(other.wordBuffer, 0, wordBuffer, 0, other.wordBuffer.Length);
        wordBufferOffset = other.wordBufferOffset;
        byteCount = other.byteCount;
        h1 = other.h1;
        h2 = other.h2;
        h3 = other.h3;
        h4 = other.h4;
        h5 = other.h5;
        Array.Copy(other.words, 0, words, 0, other.words.Length);
        wordOffset = other.wordOffset;
    }

    public int HashSize()
    {
        return 20;
    }

    public void LoadWord(byte[] input, int offset)
    {
        words[wordOffset] = ReadUInt32BigEndian(input, offset);
        if (++wordOffset == 16)
        {
            ProcessBlock();
        }
    }

    public void WriteBitLength(long bitLength)
    {
        // With 15 words already present the length no longer fits, so this block is processed
        // first and the length goes into a fresh block. For example, 56 input bytes leave 14
        // words, and the marker word makes 15.
        if (wordOffset > 14)
        {
            ProcessBlock();
        }
        words[14] = (uint)(bitLength >> 32);
        words[15] = (uint)bitLength;
    }

    /// <summary>
    /// output needs 20 bytes starting at offset; returns 20.
    /// </summary>
    public int FinalizeHash(byte[] output, int offset)
    {
        Finish();
        WriteUInt32BigEndian(h1, output, offset);
        WriteUInt32BigEndian(h2, output, offset + 4);
        WriteUInt32BigEndian(h3, output, offset + 8);
        WriteUInt32BigEndian(h4, output, offset + 12);
        WriteUInt32BigEndian(h5, output, offset + 16);
        Reset();
        return 20;
    }

    public void Reset()
    {
        byteCount = 0L;
        wordBufferOffset = 0;
        Array.Clear(wordBuffer, 0, wordBuffer.Length);
        // Standard SHA-1 initial hash values.
        h1 = 1732584193u;
        h2 = 4023233417u;
        h3 = 2562383102u;
        h4 = 271733878u;
        h5 = 3285377520u;
        wordOffset = 0;
        Array.Clear(words, 0, words.Length);
    }

    private static uint Choose(uint x, uint y, uint z)
    {
        return (x & y) | (~x & z);
    }

    private static uint Parity(uint x, uint y, uint z)
    {
        return x ^ y ^ z;
    }

    private static uint Majority(uint x, uint y, uint z)
    {
        return (x & y) | (x & z) | (y & z);
    }

    private void ProcessBlock()
    {
        // Expands the schedule: each new word is the XOR of four earlier words, rotated left by
        // one bit.
        for (int t = 16; t < 80; t++)
        {
            uint mixed = words[t - 3] ^ words[t - 8] ^ words[t - 14] ^ words[t - 16];
            words[t] = (mixed << 1) | (mixed >> 31);
        }
        uint a = h1;
        uint b = h2;
        uint c = h3;
        uint d = h4;
        uint e = h5;
        int index = 0;
        // Each pass of five steps handles five rounds with the variable roles rotated. These four
        // passes cover rounds 0..19 with Choose, and the next three loops cover 20..39, 40..59 and
        // 60..79 with Parity, Majority and Parity.
        for (int round = 0; round < 4; round++)
        {
            e += ((a << 5) | (a >> 27)) + Choose(b, c, d) + words[index++] + 1518500249u;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Choose(a, b, c) + words[index++] + 1518500249u;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Choose(e, a, b) + words[index++] + 1518500249u;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Choose(d, e, a) + words[index++] + 1518500249u;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Choose(c, d, e) + words[index++] + 1518500249u;
            c = (c << 30) | (c >> 2);
        }
        for (int round = 0; round < 4; round++)
        {
            e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[index++] + 1859775393u;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[index++] + 1859775393u;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[index++] + 1859775393u;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[index++] + 1859775393u;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[index++] + 1859775393u;
            c = (c << 30) | (c >> 2);
        }
        for (int round = 0; round < 4; round++)
        {
            e += ((a << 5) | (a >> 27)) + Majority(b, c, d) + words[index++] + 2400959708u;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Majority(a, b, c) + words[index++] + 2400959708u;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Majority(e, a, b) + words[index++] + 2400959708u;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Majority(d, e, a) + words[index++] + 2400959708u;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Majority(c, d, e) + words[index++] + 2400959708u;
            c = (c << 30) | (c >> 2);
        }
        for (int round = 0; round < 4; round++)
        {
            e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[index++] + 3395469782u;
            b = (b << 30) | (b >> 2);
            d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[index++] + 3395469782u;
            a = (a << 30) | (a >> 2);
            c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[index++] + 3395469782u;
            e = (e << 30) | (e >> 2);
            b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[index++] + 3395469782u;
            d = (d << 30) | (d >> 2);
            a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[index++] + 3395469782u;
            c = (c << 30) | (c >> 2);
        }
        h1 += a;
        h2 += b;
        h3 += c;
        h4 += d;
        h5 += e;
        // Clearing the first 16 words readies the schedule for the next block; entries 16..79 are
        // rewritten by the next ProcessBlock.
        wordOffset = 0;
        Array.Clear(words, 0, 16);
    }

    private static void WriteUInt32BigEndian(uint value, byte[] output, int offset)
    {
        output[offset] = (byte)(value >> 24);
        output[offset + 1] = (byte)(value >> 16);
        output[offset + 2] = (byte)(value >> 8);
        output[offset + 3] = (byte)value;
    }

    private static uint ReadUInt32BigEndian(byte[] input, int offset)
    {
        // Big-endian: the byte at offset is the most significant.
        return (uint)((input[offset] << 24) | (input[offset + 1] << 16) | (input[offset + 2] << 8) | input[offset + 3]);
    }

    public Sha1Digest Clone()
    {
        return new Sha1Digest(this);
    }

    public void Restore(Sha1Digest other)
    {
        CopyFrom(other);
    }
}

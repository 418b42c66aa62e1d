/*
 * Checks three codec pieces against known values. Ascii85 decoding is tested on the z shortcut,
 * short final groups and rejected input. Sha1Digest is compared with standard digests and with the
 * framework SHA1 for input fed in uneven pieces, and its Clone and Restore are tested. The
 * single-byte helpers of ByteStreamBase are tested on top of a subclass's Read and Write.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// The settings files and RegionManager's language are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenmeRia.Tests
{
    public class Ascii85Tests
    {
        [Fact]
        public void DecodesGroupsZeroGroupAndShortFinalGroup()
        {
            // Five characters decode to four bytes, and z stands for four zero bytes. A final
            // group of n characters gives n-1 bytes, so 2 characters give 1 byte and 4 give 3.
            Assert.Equal(Encoding.ASCII.GetBytes("Man "), Ascii85.Decode("9jqo^"));
            Assert.Equal(new byte[4], Ascii85.Decode("z"));
            Assert.Equal(Encoding.ASCII.GetBytes("Man s"), Ascii85.Decode("9jqo^Er"));
            Assert.Equal(Encoding.ASCII.GetBytes("Man"), Ascii85.Decode("9jqo"));
        }

        /// <summary>
        /// Each input breaks standard Ascii85. Null is not text. v and space fall outside the ! to
        /// u range. A final group of one character cannot form a byte. z may not sit inside a
        /// group. uuuuu exceeds 32 bits.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("9jqo^v")]
        [InlineData("9jqo^ ")]
        [InlineData("9jqo^F")]
        [InlineData("9z")]
        [InlineData("uuuuu")]
        public void ThrowsOnBadInput(string text)
        {
            Assert.ThrowsAny<Exception>(() => Ascii85.Decode(text));
        }
    }

    public class Sha1DigestTests
    {
        private static string Hash(Sha1Digest digest)
        {
            byte[] output = new byte[digest.HashSize()];
            digest.FinalizeHash(output, 0);
            return string.Concat(output.Select(b => b.ToString("x2")));
        }

        private static string Hash(byte[] input)
        {
            Sha1Digest digest = new Sha1Digest();
            digest.Update(input, 0, input.Length);
            return Hash(digest);
        }

        [Fact]
        public void GivesStandardDigests()
        {
            // These are the standard SHA-1 digests of the empty input, of abc, and of a 56-byte
            // message whose padding needs a second block.
            Assert.Equal("da39a3ee5e6b4b0d3255bfef95601890afd80709", Hash(new byte[0]));
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Hash(Encoding.ASCII.GetBytes("abc")));
            Assert.Equal("84983e441c3bd26ebaae4aa1f95129e5e54670f1",
                Hash(Encoding.ASCII.GetBytes("abcdbcdecdefdefgefghfghighijhijkijkljklmklmnlmnomnopnopq")));
        }

        [Fact]
        public void InputLongerThanABlockInUnalignedPiecesMatchesFramework()
        {
            // 201 bytes are three 64-byte blocks plus 9. The i * 7 value wraps in the byte cast,
            // so i = 40 gives 24.
            byte[] input = Enumerable.Range(0, 201).Select(i => (byte)(i * 7)).ToArray();
            Sha1Digest digest = new Sha1Digest();
            digest.Update(input[0]);
            digest.Update(input, 1, 2);
            // The 130-byte piece covers offsets 3 to 132 and so crosses the block boundaries at 64
            // and 128, starting and ending mid-block.
            digest.Update(input, 3, 130);
            digest.Update(input, 133, 68);
            string expected = string.Concat(SHA1.Create().ComputeHash(input).Select(b => b.ToString("x2")));
            Assert.Equal(expected, Hash(digest));
            // FinalizeHash resets, so the instance serves a new hash.
            digest.Update(Encoding.ASCII.GetBytes("abc"), 0, 3);
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Hash(digest));
        }

        [Fact]
        public void CloneAndRestoreKeepAnIndependentState()
        {
            Sha1Digest digest = new Sha1Digest();
            digest.Update(Encoding.ASCII.GetBytes("ab"), 0, 2);
            // saved holds the state after ab, and the x added to digest must not reach it. atAb,
            // cloned from saved before its c, also stays at ab.
            Sha1Digest saved = digest.Clone();
            digest.Update((byte)'x');
            Sha1Digest atAb = saved.Clone();
            saved.Update((byte)'c');
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Hash(saved));

            // Restore replaces digest's ab-plus-x state with the ab state, so adding c yields the
            // abc digest again.
            digest.Restore(atAb);
            digest.Update((byte)'c');
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Hash(digest));
        }
    }

    public class ByteStreamBaseTests
    {
        private sealed class MemoryByteStream : ByteStreamBase
        {
            public readonly MemoryStream Stream = new MemoryStream();

            public override bool CanSeek() => true;

            public override void SetPosition(long position) => Stream.Position = position;

            public override long Seek(long offset, int origin) => Stream.Seek(offset, (SeekOrigin)origin);

            public override void SetLength(long length) => Stream.SetLength(length);

            public override int Read(byte[] buffer, int offset, int count) => Stream.Read(buffer, offset, count);

            public override void Write(byte[] buffer, int offset, int count) => Stream.Write(buffer, offset, count);
        }

        [Fact]
        public void WritesAndReadsOneByteThenMinusOneAtTheEnd()
        {
            using (MemoryByteStream stream = new MemoryByteStream())
            {
                stream.WriteByte(200);
                stream.WriteByte(7);
                stream.SetPosition(0);
                // 200 comes back as 200 rather than as a negative signed value, and reading past
                // the end gives -1.
                Assert.Equal(200, stream.ReadByte());
                Assert.Equal(7, stream.ReadByte());
                Assert.Equal(-1, stream.ReadByte());
            }
        }
    }
}

internal abstract partial class CipherBase : Transform
{
    /// <summary>
    /// Shared zero-length array available to subclasses.
    /// </summary>
    protected static readonly byte[] EmptyBytes = new byte[0];

    public abstract void Init(bool forEncryption, bh parameters);

    public abstract int GetProcessedSize(int length);

    public abstract int GetDecryptedSize(int length);

    public abstract byte[] ProcessBytes(byte[] input, int offset, int length);

    public abstract byte[] Decrypt(byte[] input, int offset, int length);

    protected CipherBase()
    {
    }

    public virtual byte[] ProcessBytes(byte[] input)
    {
        return ProcessBytes(input, 0, input.Length);
    }

    public virtual int ProcessBytes(byte[] input, byte[] output, int outputOffset)
    {
        return ProcessBytes(input, 0, input.Length, output, outputOffset);
    }

    /// <summary>
    /// Copies the result of the array-returning ProcessBytes into output. A null result means
    /// nothing was produced, and 0 is returned. The size check comes before the copy, so output is
    /// untouched when BufferException is thrown.
    /// </summary>
    public virtual int ProcessBytes(byte[] input, int offset, int length, byte[] output, int outputOffset)
    {
        byte[] processed = ProcessBytes(input, offset, length);
        if (processed == null)
        {
            return 0;
        }
        if (outputOffset + processed.Length > output.Length)
        {
            throw new BufferException(hg.awm(-1963949469));
        }
        processed.CopyTo(output, outputOffset);
        return processed.Length;
    }

    public virtual byte[] Decrypt(byte[] input)
    {
        return Decrypt(input, 0, input.Length);
    }

    /// <summary>
    /// Same pattern for the final bytes from the parameterless Finish; returns how many were
    /// written.
    /// </summary>
    public virtual int Finish(byte[] output, int outputOffset)
    {
        byte[] finalBytes = Finish();
        if (outputOffset + finalBytes.Length > output.Length)
        {
            throw new BufferException(hg.awm(-1963949469));
        }
        finalBytes.CopyTo(output, outputOffset);
        return finalBytes.Length;
    }

    public virtual int Decrypt(byte[] input, byte[] output, int outputOffset)
    {
        return Decrypt(input, 0, input.Length, output, outputOffset);
    }

    /// <summary>
    /// One-shot run that processes the input and then writes the final bytes directly after it. For
    /// example, if 16 bytes are processed and Finish yields 4, Finish writes at outputOffset + 16
    /// and 20 is returned.
    /// </summary>
    public virtual int Decrypt(byte[] input, int offset, int length, byte[] output, int outputOffset)
    {
        int written = ProcessBytes(input, offset, length, output, outputOffset);
        written += Finish(output, outputOffset + written);
        return written;
    }
}

/*
 * Abstract byte stream whose subclasses supply seeking, length, Read and Write. Dispose forwards
 * to Close, which calls ReleaseResources(true) and suppresses finalization, so cleanup belongs in
 * a ReleaseResources override. ReadByte and WriteByte are built on one-byte Read and Write calls.
 */
using System;

internal abstract partial class ByteStreamBase : IDisposable
{
    public abstract bool CanSeek();

    public abstract void SetPosition(long position);

    public abstract long Seek(long offset, int origin);

    public abstract void SetLength(long length);

    public abstract int Read(byte[] buffer, int offset, int count);

    public abstract void Write(byte[] buffer, int offset, int count);

    protected ByteStreamBase()
    {
    }

    public virtual void Close()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    public void Dispose()
    {
        Close();
    }

    protected virtual void ReleaseResources(bool disposing)
    {
    }

    public virtual int ReadByte()
    {
        byte[] array = new byte[1];
        // A zero-byte read means end of stream and is reported as -1; otherwise the result is
        // 0..255.
        if (Read(array, 0, 1) == 0)
        {
            return -1;
        }
        return array[0];
    }

    public virtual void WriteByte(byte value)
    {
        byte[] buffer = new byte[1] { value };
        Write(buffer, 0, 1);
    }
}

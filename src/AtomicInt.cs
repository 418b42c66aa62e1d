/*
 * Wraps an int in a nullable field that is read and written only through fc.apg, with plain,
 * barrier-guarded and locked access. Get and Set do no synchronisation. VolatileGet places a full
 * memory barrier after its read, and VolatileSet places one before its write. Increment,
 * Decrement, Add, Exchange and CompareExchange do their read-modify-write inside a lock on fl.aqo,
 * so they are serialized with each other but not with the unlocked methods. Because this is a
 * struct, each copy carries its own value, and updates land only on the variable the method is
 * called on.
 */
using System;
using System.Threading;

internal struct AtomicInt
{
    private int? current;

    public AtomicInt(string text)
    {
        current = fc.apg(text);
    }

    public int Get()
    {
        return fc.apg(current);
    }

    public void Set(int newValue)
    {
        current = fc.apg(newValue);
    }

    public int VolatileGet()
    {
        int result = fc.apg(current);
        Thread.MemoryBarrier();
        return result;
    }

    public void VolatileSet(int newValue)
    {
        Thread.MemoryBarrier();
        current = fc.apg(newValue);
    }

    public void Reset()
    {
        current = fc.apg(0);
    }

    public int HashOf()
    {
        return fc.apg(current).GetHashCode();
    }

    public bool IsEqualTo(int other)
    {
        return fc.apg(current).Equals(other);
    }

    /// <summary>
    /// Gives true only for a boxed int of the same value.
    /// </summary>
    public bool IsEqualTo(object other)
    {
        return fc.apg(current).Equals(other);
    }

    public int CompareToValue(int other)
    {
        return fc.apg(current).CompareTo(other);
    }

    /// <summary>
    /// int.CompareTo(object) throws ArgumentException for a non-int argument and returns 1 for
    /// null.
    /// </summary>
    public int CompareToObject(object other)
    {
        return fc.apg(current).CompareTo(other);
    }

    public TypeCode TypeCodeOf()
    {
        return TypeCode.Int32;
    }

    public string ToText()
    {
        return fc.apg(current).ToString();
    }

    public string ToText(string format)
    {
        return fc.apg(current).ToString(format);
    }

    public string ToText(IFormatProvider provider)
    {
        return fc.apg(current).ToString(provider);
    }

    public string ToText(string format, IFormatProvider provider)
    {
        return fc.apg(current).ToString(format, provider);
    }

    public int ReadVolatile()
    {
        return VolatileGet();
    }

    public void WriteVolatile(int newValue)
    {
        VolatileSet(newValue);
    }

    /// <summary>
    /// Returns the new value, unlike Exchange and CompareExchange, which return the previous one.
    /// </summary>
    public int Increment()
    {
        lock (fl.aqo)
        {
            int updated = fc.apg(current) + 1;
            current = fc.apg(updated);
            return updated;
        }
    }

    public int Decrement()
    {
        lock (fl.aqo)
        {
            int updated = fc.apg(current) - 1;
            current = fc.apg(updated);
            return updated;
        }
    }

    public int Add(int amount)
    {
        lock (fl.aqo)
        {
            int updated = fc.apg(current) + amount;
            current = fc.apg(updated);
            return updated;
        }
    }

    public int Exchange(int newValue)
    {
        lock (fl.aqo)
        {
            int result = fc.apg(current);
            current = fc.apg(newValue);
            return result;
        }
    }

    /// <summary>
    /// Stores newValue only when the current value equals comparand. With current 5, comparand 5
    /// stores newValue and returns 5; comparand 4 leaves the value alone and still returns 5.
    /// </summary>
    public int CompareExchange(int newValue, int comparand)
    {
        lock (fl.aqo)
        {
            int result = fc.apg(current);
            if (result == comparand)
            {
                current = fc.apg(newValue);
            }
            return result;
        }
    }
}

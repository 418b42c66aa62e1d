/*
 * Holds a native-sized unsigned integer as value kind 14. AssignFrom first copies other.biy()
 * through ary, converts the supported kinds into this value and throws ArgumentOutOfRangeException
 * for the rest. Duplicate copies the value and biy into a new instance.
 */
using System;

internal sealed class NativeUIntValue : ValueBase
{
    private nuint nativeValue;

    public NativeUIntValue()
        : base(14)
    {
    }

    public nuint GetValue()
    {
        return nativeValue;
    }

    public void SetValue(nuint newValue)
    {
        nativeValue = newValue;
    }

    public override ValueBase Duplicate()
    {
        NativeUIntValue copy = new NativeUIntValue();
        copy.SetValue(nativeValue);
        copy.ary(biy());
        return copy;
    }

    public override object BoxedValue
    {
        get
        {
            return GetValue();
        }
        set
        {
            // Unboxing needs a boxed nuint exactly; a boxed uint or ulong throws
            // InvalidCastException.
            SetValue((nuint)value);
        }
    }

    public override ValueBase AssignFrom(ValueBase other)
    {
        ary(other.biy());
        switch (other.ary())
        {
            case 14:
                SetValue(((NativeUIntValue)other).GetValue());
                break;
            // Casting through uint limits the value to 32 bits. Casting through ulong keeps 64
            // bits, which an unchecked conversion to nuint cuts down to 32 bits in a 32-bit
            // process.
            case 23:
                SetValue((nuint)(uint)((ga)other).asr());
                break;
            case 15:
                SetValue((nuint)(ulong)((ee)other).amg());
                break;
            case 9:
                SetValue((nuint)(uint)((fg)other).aqb());
                break;
            case 21:
                SetValue((nuint)((gf)other).asz());
                break;
            case 26:
                SetValue((nuint)(ulong)((hj)other).awr());
                break;
            case 17:
                SetValue((nuint)((s)other).kl());
                break;
            case 7:
                SetValue((nuint)((ho)other).axd());
                break;
            case 24:
                SetValue((nuint)(ulong)((fb)other).apf());
                break;
            case 10:
                // new UIntPtr(ulong) throws OverflowException in a 32-bit process when the value
                // needs more than 32 bits, rather than truncating it.
                SetValue(new UIntPtr(Convert.ToUInt64((object)((hc)other).avu())));
                break;
            case 11:
                SetValue((nuint)(ulong)((br)other).wx());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}

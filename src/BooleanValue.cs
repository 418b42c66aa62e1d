/*
 * Holds a bool as value kind 19 and converts other value kinds into it. AssignFrom first copies
 * other.biy() through ary. It then branches on other.ary(), casts other to the class for that
 * kind, reads its value and converts it with Convert.ToBoolean. Duplicate makes a separate
 * instance with the same bool and the same biy.
 */
using System;

internal sealed class BooleanValue : ValueBase
{
    private bool boolValue;

    public BooleanValue()
        : base(19)
    {
    }

    public bool GetValue()
    {
        return boolValue;
    }

    public void SetValue(bool newValue)
    {
        boolValue = newValue;
    }

    public override object BoxedValue
    {
        get
        {
            return GetValue();
        }
        set
        {
            // Convert.ToBoolean turns nonzero numbers into true and zero into false, gives false
            // for null, and throws FormatException for text other than True or False.
            SetValue(Convert.ToBoolean(value));
        }
    }

    public override ValueBase AssignFrom(ValueBase other)
    {
        // This runs before the kind check, so it has already taken effect when an unsupported kind
        // throws.
        ary(other.biy());
        switch (other.ary())
        {
            case 19:
                SetValue(((BooleanValue)other).GetValue());
                break;
            case 15:
                SetValue(Convert.ToBoolean(((ee)other).amg()));
                break;
            case 26:
                SetValue(Convert.ToBoolean(((hj)other).awr()));
                break;
            case 20:
                SetValue(Convert.ToBoolean(((o)other).kf()));
                break;
            case 21:
                SetValue(Convert.ToBoolean(((gf)other).asz()));
                break;
            case 17:
                SetValue(Convert.ToBoolean(((s)other).kl()));
                break;
            case 9:
                SetValue(Convert.ToBoolean(((fg)other).aqb()));
                break;
            case 22:
                SetValue(Convert.ToBoolean((object)((gg)other).atb()));
                break;
            case 14:
                SetValue(Convert.ToBoolean((object)((NativeUIntValue)other).GetValue()));
                break;
            case 7:
                SetValue(Convert.ToBoolean(((ho)other).axd()));
                break;
            case 18:
                SetValue(Convert.ToBoolean(((cd)other).xo()));
                break;
            case 23:
                SetValue(Convert.ToBoolean(((ga)other).asr()));
                break;
            case 10:
                SetValue(Convert.ToBoolean((object)((hc)other).avu()));
                break;
            // Kinds with no branch, such as 2 or 12, end up here.
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueBase Duplicate()
    {
        BooleanValue copy = new BooleanValue();
        copy.SetValue(boolValue);
        copy.ary(biy());
        return copy;
    }
}

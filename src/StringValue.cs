/*
 * Holds a string as value kind 2. AssignFrom first copies other.biy() through ary. It accepts
 * another kind-2 value, or a kind-7 value whose axd() result is cast to string, and throws
 * ArgumentOutOfRangeException for other kinds. Duplicate shares the same string and keeps the same
 * biy.
 */
using System;

internal sealed class StringValue : ValueBase
{
    private string text;

    public StringValue()
        : base(2)
    {
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string newText)
    {
        text = newText;
    }

    public override object BoxedValue
    {
        get
        {
            return GetText();
        }
        set
        {
            // A non-string value throws InvalidCastException; null is kept.
            SetText((string)value);
        }
    }

    public override ValueBase AssignFrom(ValueBase other)
    {
        ary(other.biy());
        switch (other.ary())
        {
            case 2:
                SetText(((StringValue)other).GetText());
                break;
            case 7:
                SetText((string)((ho)other).axd());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueBase Duplicate()
    {
        StringValue copy = new StringValue();
        copy.SetText(text);
        copy.ary(biy());
        return copy;
    }
}

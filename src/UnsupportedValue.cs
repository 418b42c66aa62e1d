/*
 * Base for value kinds with no boxed form: reading or setting BoxedValue here throws
 * InvalidOperationException.
 */
using System;

internal abstract class UnsupportedValue : ValueBase
{
    public UnsupportedValue(int kind)
        : base(kind)
    {
    }

    public override object BoxedValue
    {
        get
        {
            throw new InvalidOperationException();
        }
        set
        {
            throw new InvalidOperationException();
        }
    }
}

/*
 * Holds a MethodBase as value kind 12. AssignFrom accepts only another kind-12 value and copies
 * its method and biy. Duplicate shares the same MethodBase reference.
 */
using System;
using System.Reflection;

internal sealed class MethodValue : ValueBase
{
    private MethodBase method;

    public MethodValue()
        : base(12)
    {
    }

    public MethodBase GetMethod()
    {
        return method;
    }

    public void SetMethod(MethodBase newMethod)
    {
        method = newMethod;
    }

    /// <summary>
    /// Throws NullReferenceException when no method has been set.
    /// </summary>
    public IntPtr FunctionPointer()
    {
        return GetMethod().MethodHandle.GetFunctionPointer();
    }

    public override object BoxedValue
    {
        get
        {
            return GetMethod();
        }
        set
        {
            // A value that is not a MethodBase throws InvalidCastException; null is stored as is.
            SetMethod((MethodBase)value);
        }
    }

    public override ValueBase AssignFrom(ValueBase other)
    {
        ary(other.biy());
        if (other.ary() == 12)
        {
            SetMethod(((MethodValue)other).GetMethod());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueBase Duplicate()
    {
        MethodValue copy = new MethodValue();
        copy.SetMethod(method);
        copy.ary(biy());
        return copy;
    }
}

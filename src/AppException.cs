/*
 * Exception derived from ExceptionBase whose three constructors pass their arguments to the base
 * unchanged.
 */
using System;

internal sealed class AppException : ExceptionBase
{
    public AppException()
    {
    }

    public AppException(string message)
        : base(message)
    {
    }

    public AppException(string message, Exception inner)
        : base(message, inner)
    {
    }
}

/*
 * Records once, in the static constructor, whether Type.GetType resolves a named type; any
 * exception counts as unavailable.
 */
using System;

internal static class TypeProbe
{
    private static readonly bool isAvailable;

    static TypeProbe()
    {
        try
        {
            isAvailable = Type.GetType(hg.awm(-1963947991)) != null;
        }
        catch
        {
            isAvailable = false;
        }
    }

    public static bool IsAvailable()
    {
        return isAvailable;
    }
}

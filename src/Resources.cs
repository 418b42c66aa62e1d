/*
 * Supplies a shared cn, passed to a new v on each call, and a Stream that fh.aqe builds from the
 * manifest resource, resourceKey and ResourceName.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class Resources
{
    // Placeholder: the key bytes of the embedded resource go here.
    private static readonly byte[] resourceKey = new byte[128];

    private static cn sharedInstance;

    /// <summary>
    /// ThreadStatic, so each thread builds and caches its own stream on its first call.
    /// </summary>
    [ThreadStatic]
    private static Stream resourceStream;

    /// <summary>
    /// Synchronized serializes callers, so sharedInstance is created only once.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public static v GetSharedWrapper()
    {
        return new v(sharedInstance ?? (sharedInstance = new cn()));
    }

    public static string ResourceName()
    {
        return hg.awm(-1963947814);
    }

    public static Stream GetResourceStream()
    {
        return resourceStream ?? (resourceStream = fh.aqe(typeof(Resources).Assembly.GetManifestResourceStream("bb318daaca134adfffdc94e0d1b1fda8"), resourceKey, ResourceName()));
    }
}

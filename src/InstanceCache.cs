/*
 * Hands out one l per key. The dictionary is created on first use, and every lookup and insert
 * happens under syncRoot, so concurrent callers with an equal key get the same instance. A null
 * key throws before the lock is taken.
 */
using System;
using System.Collections.Generic;

internal sealed class InstanceCache
{
    private object syncRoot = new object();

    private Dictionary<ec, l> instances;

    internal l GetOrCreate(ec key)
    {
        if (key == null)
        {
            throw new ArgumentNullException();
        }
        lock (syncRoot)
        {
            if (instances == null)
            {
                instances = new Dictionary<ec, l>();
            }
            if (!instances.TryGetValue(key, out l value))
            {
                value = new l(key);
                instances[key] = value;
            }
            return value;
        }
    }
}

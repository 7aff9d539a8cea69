using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out one WaitForSeconds per duration, so coroutines do not allocate a new one at every
/// wait.
/// </summary>
public static class WaitForSecondsCache
{
    private static readonly Dictionary<float, WaitForSeconds> cache = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds Wait(float seconds)
    {
        WaitForSeconds wait;
        if (!cache.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            cache.Add(seconds, wait);
        }
        return wait;
    }
}

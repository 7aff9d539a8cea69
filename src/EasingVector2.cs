/*
 * Eases a Vector2 by running the matching EasingFloat curve on x and on y with one shared t and
 * total, so both axes arrive together.
 */
using UnityEngine;

/// <summary>
/// EasingFloat applied to both axes.
/// </summary>
public static class EasingVector2
{
    public static Vector2 Linear(float t, float total, Vector2 from, Vector2 to)
    {
        // Example: t 1, total 2, from (0,0), to (10,4) gives rate 0.5 and so (5,2).
        return new Vector2(EasingFloat.Linear(t, total, from.x, to.x), EasingFloat.Linear(t, total, from.y, to.y));
    }

    public static Vector2 SineIn(float t, float total, Vector2 from, Vector2 to)
    {
        return new Vector2(EasingFloat.SineIn(t, total, from.x, to.x), EasingFloat.SineIn(t, total, from.y, to.y));
    }
}

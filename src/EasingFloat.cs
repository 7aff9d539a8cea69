using UnityEngine;

/// <summary>
/// Easing of a value from "from" to "to" as t runs from 0 to total. t past total gives "to".
/// </summary>
public static class EasingFloat
{
    public static float Linear(float t, float total, float from, float to)
    {
        return from + (to - from) * Rate(t, total);
    }

    public static float SineIn(float t, float total, float from, float to)
    {
        return from + (to - from) * (1f - Mathf.Cos(Rate(t, total) * Mathf.PI / 2f));
    }

    public static float Rate(float t, float total)
    {
        return total <= 0f ? 1f : Mathf.Clamp01(t / total);
    }
}

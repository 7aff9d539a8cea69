using UnityEngine;

/// <summary>
/// Keeps the display on while the game runs, through the engine's screen settings.
/// </summary>
public static class PreventSleep
{
    public static void DisableScreenSaver()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public static void PreventSleepMode()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}

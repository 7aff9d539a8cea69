/*
 * Retitles the native window at startup: FindWindow locates the top-level window named after the
 * product, and SetWindowText replaces its caption with a fixed string.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class TitleBarSample : MonoBehaviour
{
    /// <summary>
    /// CharSet.Unicode passes the non-ASCII title as UTF-16.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetWindowText", CharSet = CharSet.Unicode)]
    public static extern bool SetWindowText(System.IntPtr hwnd, string lpString);

    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern System.IntPtr FindWindow(System.String className, System.String windowName);

    void Awake()
    {
        SetWindowText(FindWindow(null, Application.productName), "諦観のイヴ・ベセル");
    }
}

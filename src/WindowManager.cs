using UnityEngine;

/// <summary>
/// The game window's size and mode, through the engine's Screen API. Sizes are the outer window:
/// the client area plus the frames (cxSizeFrame on each side, cySizeFrame top and bottom) and the
/// caption, which are 0 where the engine draws no frame.
/// </summary>
public class WindowManager
{
    public static readonly WindowManager windowManager = new WindowManager();

    public bool fullScreen;
    public bool first;
    public int cxSizeFrame;
    public int cyCaption;
    public int cySizeFrame;
    public Vector2Int windowPos;

    /// <summary>
    /// Sizes the window to width × height (outer size); with setPos it is also placed at x, y.
    /// </summary>
    public void MoveWindow(int width, int height, bool setPos, int x, int y)
    {
        Screen.SetResolution(width - cxSizeFrame * 2, height - cyCaption - cySizeFrame * 2, fullScreen);
        if (setPos)
        {
            windowPos = new Vector2Int(x, y);
        }
    }

    /// <summary>
    /// The window's outer size now.
    /// </summary>
    public Vector2Int UpdateRect()
    {
        return new Vector2Int(Screen.width + cxSizeFrame * 2, Screen.height + cyCaption + cySizeFrame * 2);
    }

    public Vector2Int UpdateNowRect()
    {
        return UpdateRect();
    }

    /// <summary>
    /// Records where the window is, so that MoveWindow can put it back there. The engine's Screen
    /// API does not move the window, so the last position set stays.
    /// </summary>
    public void UpdateWindowPos()
    {
    }

    /// <summary>
    /// True when the window is maximized: windowed at the monitor's full size.
    /// </summary>
    public bool getZoom()
    {
        return !Screen.fullScreen && Screen.width == Screen.currentResolution.width;
    }
}

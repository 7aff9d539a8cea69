using UnityEngine;

public static class MousePosUtil
{
    public static bool IsMouseInScreen()
    {
        return IsMouseInScreen(0, 0);
    }

    /// <summary>
    /// True when the pointer lies inside the screen less marginX on the left and right and marginY
    /// on the top and bottom.
    /// </summary>
    public static bool IsMouseInScreen(int marginX, int marginY)
    {
        Vector3 pos = Input.mousePosition;
        return pos.x >= marginX && pos.x <= Screen.width - marginX && pos.y >= marginY && pos.y <= Screen.height - marginY;
    }
}

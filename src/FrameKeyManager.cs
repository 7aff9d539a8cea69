using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets one handler take a key or mouse press per frame. A pushed key reads as taken for the rest
/// of the frame; a mouse press goes to the first getMouseButtonDown caller unless it hands it back
/// with releseMouseButton.
/// </summary>
public class FrameKeyManager
{
    public static readonly FrameKeyManager instance = new FrameKeyManager();

    private readonly Dictionary<KeyCode, int> pushedKeys = new Dictionary<KeyCode, int>();
    private readonly int[] takenButtons = { -1, -1, -1 };

    /// <summary>
    /// True while the key has not been pushed in this frame.
    /// </summary>
    public bool getFrameKey(KeyCode key)
    {
        int frame;
        return !pushedKeys.TryGetValue(key, out frame) || frame != Time.frameCount;
    }

    public void PushKey(KeyCode key)
    {
        pushedKeys[key] = Time.frameCount;
    }

    /// <summary>
    /// True for the first caller in the frame the button went down; that caller takes the press.
    /// </summary>
    public bool getMouseButtonDown(int button)
    {
        if (!Input.GetMouseButtonDown(button) || takenButtons[button] == Time.frameCount)
        {
            return false;
        }
        takenButtons[button] = Time.frameCount;
        return true;
    }

    public void releseMouseButton(int button)
    {
        takenButtons[button] = -1;
    }
}

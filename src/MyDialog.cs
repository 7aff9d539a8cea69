/*
 * Builds a dialog at run time from new GameObjects: an Image panel that holds a Text message and
 * an OK button. The static parent is shared, so SetTransform must run before Alert. Each Alert
 * makes its own dialog, and its button destroys that panel before calling onClose.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A message box with an OK button, shown under the transform given to SetTransform. OK closes it
/// and calls onClose.
/// </summary>
public static class MyDialog
{
    private static Transform parent;

    public static void SetTransform(Transform transform)
    {
        parent = transform;
    }

    public static void Alert(string message)
    {
        Alert(message, null);
    }

    public static void Alert(string message, UnityAction onClose)
    {
        Debug.LogWarning(message);
        GameObject dialog = new GameObject("MyDialog", typeof(Image));
        // Passing false keeps the local position, rotation and scale rather than the world pose
        // under the new parent.
        dialog.transform.SetParent(parent, false);
        GameObject text = new GameObject("Message", typeof(Text));
        text.transform.SetParent(dialog.transform, false);
        text.GetComponent<Text>().text = message;
        GameObject ok = new GameObject("OK", typeof(Image), typeof(Button));
        ok.transform.SetParent(dialog.transform, false);
        ok.GetComponent<Button>().onClick.AddListener(() =>
        {
            Object.Destroy(dialog);
            if (onClose != null)
            {
                onClose();
            }
        });
    }
}

using UnityEngine;

public class TESTSpriteChange : MonoBehaviour
{
    /// <summary>
    /// The character row of the voice settings that the test voice belongs to.
    /// </summary>
    public static GameObject vParent;
}

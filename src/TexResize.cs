/*
 * A MonoBehaviour that only holds a sprite array, two slots by default.
 */
using UnityEngine;

public class TexResize : MonoBehaviour
{
    public Sprite[] sprites = new Sprite[2];
}

/*
 * A MonoBehaviour that only holds two Inspector flags and has no methods.
 */
using UnityEngine;

public class CallWaitTime : MonoBehaviour
{
    public bool isOnce;
    public bool textureTime;
}

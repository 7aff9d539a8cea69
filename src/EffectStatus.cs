/*
 * Holds two public integers, EffectNum and RuleNum, with no behaviour of its own.
 */
using UnityEngine;

public class EffectStatus : MonoBehaviour
{
    public int EffectNum;
    public int RuleNum;
}

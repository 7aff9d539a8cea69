/*
 * Keeps two UI toggles paired so exactly one is on: turning one on switches the other off, and
 * turning one off switches the other back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleCon : MonoBehaviour
{
    [SerializeField] Toggle target1;
    [SerializeField] Toggle target2;

    void Start()
    {
        target1.onValueChanged.AddListener((bool value) => { ToggleValueChanged(target1); });
        target2.onValueChanged.AddListener((bool value) => { ToggleValueChanged(target2); });

    }

    private void Update()
    {
    }

    /// <summary>
    /// Each isOn write fires the other toggle's listener again. The cascade ends because the paired
    /// write sets a value already in place: target1 on, then target2 off, then the handler sets
    /// target1 on, which it already is.
    /// </summary>
    void ToggleValueChanged(Toggle changedToggle)
    {
        if(changedToggle == target1)
        {
            if(target1.isOn)
            {
                target2.isOn = false;
                return;
            }
        }

        if (changedToggle == target2)
        {
            if (target2.isOn)
            {
                target1.isOn = false;
                return;
            }
        }

        if (changedToggle == target1)
        {
            if (!target1.isOn)
            {
                target2.isOn = true;
                return;
            }
        }

        if (changedToggle == target2)
        {
            if (!target2.isOn)
            {
                target1.isOn = true;
            }
        }
    }
}

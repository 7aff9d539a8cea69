/*
 * Page indicator button that forwards steps to staticUIsystem.SelectChildNumSet and shows
 * sprites[1] while staticUIsystem.SelectChildNum equals OwnNumber, sprites[0] otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NumberButton : MonoBehaviour
{
    public GameObject MainSystem;
    public int OwnNumber;
    public Sprite[] sprites;

    public void SelectChildNum(string get)
    {
        // get is the step, "Next" or "Back".
        MainSystem.GetComponent<staticUIsystem>().SelectChildNumSet(get);




    }

    public System.Collections.IEnumerator CheckSelectNum()
    {
        yield return null;
        Debug.Log(OwnNumber);
        Debug.Log("位置チェック中");
        if (MainSystem.GetComponent<staticUIsystem>().SelectChildNum == OwnNumber)
        {
            Debug.Log("ON");
            GetComponent<Image>().sprite = sprites[1];
        }
        else
        {
            Debug.Log("OFF");
            GetComponent<Image>().sprite = sprites[0];
        }
        // Restarting after a one-frame wait runs the check every frame; Unity stops it when the
        // object is deactivated, and OnEnable starts a fresh one.
        StartCoroutine(CheckSelectNum());
    }

    private void OnEnable()
    {
        StartCoroutine(CheckSelectNum());
    }
}

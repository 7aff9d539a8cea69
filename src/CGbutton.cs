/*
 * Starts the CG playback coroutine on staticUIsystem, named after this object, unless the CG panel
 * is already showing.
 */
using UnityEngine;

public class CGbutton : MonoBehaviour
{
    public GameObject MainSystem;

    public void CGsumnailClick()
    {

        if (!MainSystem.GetComponent<staticUIsystem>().CGPanal.gameObject.activeSelf)
        {
            StartCoroutine(MainSystem.GetComponent<staticUIsystem>().CGmodePlay(this.transform.name));
        }

    }
}

/*
 * Plays the shared enter and click sounds from SoundSys for a button's events, but only while the
 * Button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySoundWithSystem : MonoBehaviour
{
    SoundSys sys;
    // Start is called before the first frame update
    void Start()
    {
        sys = FindObjectOfType<SoundSys>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayEnter()
    {
        // Covers calls that arrive before Start has run or when FindObjectOfType found nothing.
        if(sys == null)
        {
            sys = ADVsys.MainSystem.GetComponent<SoundSys>();
        }
        if (GetComponent<Button>().interactable)
        {
            sys.PlayEnterSound();
        }
    }

    public void PlayClick()
    {
        if (sys == null)
        {
            sys = ADVsys.MainSystem.GetComponent<SoundSys>();
        }
        if (GetComponent<Button>().interactable)
        {
            sys.PlayClickSound();
        }
    }
}

/*
 * Drives a sound-test button on the config screen. SoundTest arms a 0.3 second delay, stops every
 * other AudioSource under the grandparent, and sets this source's volume from a channel slider and
 * the master slider unless a mute flag applies. Update plays the source once the delay runs out
 * and shows sprites[1] while it plays, sprites[0] otherwise. VolumeChange recomputes the volume
 * using the first Toggle under the parent as mute, without starting playback.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ConfigSoundTest : MonoBehaviour
{
    public GameObject MainSystem;
    /// <summary>
    /// Seconds left before playback starts; a value at or below zero means nothing is pending, with
    /// -1 as the idle value before the first test.
    /// </summary>
    float playDelay = -1f;

    [SerializeField]
    Slider master;

    [SerializeField]
    Sprite[] sprites;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        switch (GetComponent<AudioSource>().isPlaying)
        {
            case true:
                // Runs every frame, so the icon follows playback that ends on its own as well as
                // playback started here.
                GetComponent<Button>().image.sprite = sprites[1];
                break;
            default:
                GetComponent<Button>().image.sprite = sprites[0];
                break;
        }

        if (playDelay > 0f)
        {
            playDelay -= Time.deltaTime;
            // Play runs on the first frame the countdown crosses zero; the value then stays
            // non-positive, so each SoundTest call plays once.
            if (playDelay <= 0f)
            {
                GetComponent<AudioSource>().Play();
                
            }
        }
    }

    public void SoundTest(int channel)
    {
        // Calls repeated within 0.3 seconds restart the countdown, so only one Play follows them.
        playDelay = 0.3f;
        // channel picks the mute toggle checked with MASTERvolmute: 0 BGMvolmute, 1 Envirovolmute, 2
        // SEvolmute, 3 AdultEnvirovolmute, 4 AdultSEvolmute, 5 AllVoicevolmute.
        switch (channel)
        {
            case 0:
                // The grandparent search also finds this button's own source, which the comparison
                // skips; it is paused or stopped separately below.
                AudioSource[] playSouces = transform.parent.parent.GetComponentsInChildren<AudioSource>();
                foreach(AudioSource playSouce in playSouces)
                {
                    if(playSouce != GetComponent<AudioSource>())
                    {
                        playSouce.Stop();
                    }
                }
                // Case 0 pauses its own source where the other cases stop it.
                GetComponent<AudioSource>().Pause();
                if (!staticUIsystem.ToggleSet["MASTERvolmute"] && !staticUIsystem.ToggleSet["BGMvolmute"])
                {
                    // Index [1] is the second Slider found under the parent in hierarchy order, so
                    // at least two must exist. Example: channel 70 and master 80 give 0.7 × 0.8 =
                    // 0.56.
                    GetComponent<AudioSource>().volume =
    transform.parent.GetComponentsInChildren<Slider>()[1].value * 0.01f
    * master.value * 0.01f;
                }
                else
                {
                    // Either the master mute or this channel's mute sets volume 0; the delayed
                    // Play still happens, silently.
                    GetComponent<AudioSource>().volume = 0f;
                }
                    break;
           
            // Cases 1 to 5 repeat case 0, stopping instead of pausing and checking their own mute
            // key.
            case 1:
                AudioSource[] playSouces1 = transform.parent.parent.GetComponentsInChildren<AudioSource>();
                foreach (AudioSource playSouce in playSouces1)
                {
                    if (playSouce != GetComponent<AudioSource>())
                    {
                        playSouce.Stop();
                    }
                }
                GetComponent<AudioSource>().Stop();
                if (!staticUIsystem.ToggleSet["MASTERvolmute"] && !staticUIsystem.ToggleSet["Envirovolmute"])
                {
                    GetComponent<AudioSource>().volume =
    transform.parent.GetComponentsInChildren<Slider>()[1].value * 0.01f
    * master.value * 0.01f;
                }
                else
                {
                    GetComponent<AudioSource>().volume = 0f;
                }
                break;
            case 2:
                AudioSource[] playSouces2 = transform.parent.parent.GetComponentsInChildren<AudioSource>();
                foreach (AudioSource playSouce in playSouces2)
                {
                    if (playSouce != GetComponent<AudioSource>())
                    {
                        playSouce.Stop();
                    }
                }
                GetComponent<AudioSource>().Stop();
                if (!staticUIsystem.ToggleSet["MASTERvolmute"] && !staticUIsystem.ToggleSet["SEvolmute"])
                {
                    GetComponent<AudioSource>().volume =
    transform.parent.GetComponentsInChildren<Slider>()[1].value * 0.01f
    * master.value * 0.01f;
                }
                else
                {
                    GetComponent<AudioSource>().volume = 0f;
                }
                break;
            case 3:
                AudioSource[] playSouces3 = transform.parent.parent.GetComponentsInChildren<AudioSource>();
                foreach (AudioSource playSouce in playSouces3)
                {
                    if (playSouce != GetComponent<AudioSource>())
                    {
                        playSouce.Stop();
                    }
                }
                GetComponent<AudioSource>().Stop();
                if (!staticUIsystem.ToggleSet["MASTERvolmute"] && !staticUIsystem.ToggleSet["AdultEnvirovolmute"])
                {
                    GetComponent<AudioSource>().volume =
    transform.parent.GetComponentsInChildren<Slider>()[1].value * 0.01f
    * master.value * 0.01f;
                }
                else
                {
                    GetComponent<AudioSource>().volume = 0f;
                }
                break;
            case 4:
                AudioSource[] playSouces4 = transform.parent.parent.GetComponentsInChildren<AudioSource>();
                foreach (AudioSource playSouce in playSouces4)
                {
                    if (playSouce != GetComponent<AudioSource>())
                    {
                        playSouce.Stop();
                    }
                }
                GetComponent<AudioSource>().Stop();
                if (!staticUIsystem.ToggleSet["MASTERvolmute"] && !staticUIsystem.ToggleSet["AdultSEvolmute"])
                {
                    GetComponent<AudioSource>().volume =
    transform.parent.GetComponentsInChildren<Slider>()[1].value * 0.01f
    * master.value * 0.01f;
                }
                else
                {
                    GetComponent<AudioSource>().volume = 0f;
                }
                break;
            case 5:
                AudioSource[] playSouces5 = transform.parent.parent.GetComponentsInChildren<AudioSource>();
                foreach (AudioSource playSouce in playSouces5)
                {
                    if (playSouce != GetComponent<AudioSource>())
                    {
                        playSouce.Stop();
                    }
                }
                GetComponent<AudioSource>().Stop();
                if (!staticUIsystem.ToggleSet["MASTERvolmute"] && !staticUIsystem.ToggleSet["AllVoicevolmute"])
                {
                    GetComponent<AudioSource>().volume =
    transform.parent.GetComponentsInChildren<Slider>()[1].value * 0.01f
    * master.value * 0.01f;
                }
                else
                {
                    GetComponent<AudioSource>().volume = 0f;
                }
                break;
        }

        
    }

    public void VolumeChange()
    {
        // Requires the AudioSource and at least one Slider under the parent, while the volume
        // below reads the second Slider.
        if (GetComponent<AudioSource>() && transform.parent.GetComponentInChildren<Slider>())
        {
            // Multiplier from the first Toggle under the parent: 1 when off, 0 when on. This reads
            // the local toggle, not staticUIsystem.ToggleSet as SoundTest does.
            int mute = 1;
            if (transform.parent.GetComponentInChildren<Toggle>().isOn)
            {
                mute = 0;
            }
            
            // Example: channel 50, master 100 and the toggle off give 0.5 × 1 × 1 = 0.5.
            GetComponent<AudioSource>().volume =
                transform.parent.GetComponentsInChildren<Slider>()[1].value * 0.01f
                * master.value * 0.01f * mute;
        }
    }

}

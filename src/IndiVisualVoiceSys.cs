/*
 * Drives the per-character voice settings screen: each character button, named after its
 * character, pushes that character's portrait, name image, saved volume and mute state into the
 * shared staticUIsystem panel, or shows Unknown art when the character is flagged unknown.
 * TestPlay and VolumeChange set this object's AudioSource volume from the shared slider values.
 * The picked name is recorded in NowSelectIndivisualVoiceChara, the lastVoice PlayerPrefs key and
 * TESTSpriteChange.vParent, so the rest of the screen works on whichever character was picked
 * last.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndiVisualVoiceSys : MonoBehaviour
{
    public void SelectVoiceChara()
    {
        // Unknown characters fall through to the branch at the end, which leaves the stored
        // volume, mute and selection untouched.
        if (!this.unknownFlag)
        {
            this.MainSystem.GetComponent<staticUIsystem>().UnknownProcess(true);
            staticUIsystem.NowSelectVoiceObj = base.transform.gameObject;
            // ChangeLock is held true while the slider and toggle are written below and cleared at
            // the end of this branch; the unknown branch sets it and leaves it true.
            this.MainSystem.GetComponent<staticUIsystem>().ChangeLock = true;
            this.MainSystem.GetComponent<staticUIsystem>().SelectedChara.GetComponent<Image>().sprite = Resources.Load<Sprite>("StandCharapack/" + base.transform.name);
            this.MainSystem.GetComponent<staticUIsystem>().SelectedCharaName.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/" + base.transform.name);
            // The last decimal digit of the open flag picks the name image: 1 keeps the plain
            // name, 2 uses the name with a 2 suffix (so 12 gives the suffixed one), and any other
            // digit keeps the image set just above.
            if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + base.transform.name] % 10 == 1)
            {
                this.MainSystem.GetComponent<staticUIsystem>().SelectedCharaName.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/" + base.transform.name);
            }
            else if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + base.transform.name] % 10 == 2)
            {
                this.MainSystem.GetComponent<staticUIsystem>().SelectedCharaName.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/" + base.transform.name + "2");
            }
            // Without a stored volume the slider and its label fall back to 80; a stored value is
            // shown as both the slider value and the text.
            if (staticUIsystem.IndivisualVoiceValue.ContainsKey(base.transform.name))
            {
                Debug.Log("声音量のデータがある" + base.transform.name);
                this.MainSystem.GetComponent<staticUIsystem>().SliderObjSet[11].GetComponent<Slider>().value = staticUIsystem.IndivisualVoiceValue[base.transform.name];
                this.MainSystem.GetComponent<staticUIsystem>().SelectedCharaVol.text = staticUIsystem.IndivisualVoiceValue[base.transform.name].ToString();
            }
            else
            {
                this.MainSystem.GetComponent<staticUIsystem>().SliderObjSet[11].GetComponent<Slider>().value = 80f;
                this.MainSystem.GetComponent<staticUIsystem>().SelectedCharaVol.text = "80";
                Debug.Log("声音量のデータが無い" + base.transform.name);
            }
            Debug.Log(base.transform.name);
            // Mute defaults to off when the character has no entry.
            if (staticUIsystem.IndivisualVoiceMute.ContainsKey(base.transform.name))
            {
                Debug.Log(staticUIsystem.IndivisualVoiceMute[base.transform.name]);
                this.MainSystem.GetComponent<staticUIsystem>().ToggleObjSet[16].GetComponent<Toggle>().isOn = staticUIsystem.IndivisualVoiceMute[base.transform.name];
            }
            else
            {
                this.MainSystem.GetComponent<staticUIsystem>().ToggleObjSet[16].GetComponent<Toggle>().isOn = false;
            }
            this.MainSystem.GetComponent<staticUIsystem>().NowSelectIndivisualVoiceChara = base.transform.name;
            this.MainSystem.GetComponent<staticUIsystem>().ChangeLock = false;
            PlayerPrefs.SetString("lastVoice", base.transform.name);
            TESTSpriteChange.vParent = base.gameObject;
            return;
        }
        this.MainSystem.GetComponent<staticUIsystem>().UnknownProcess(false);
        this.MainSystem.GetComponent<staticUIsystem>().ChangeLock = true;
        this.MainSystem.GetComponent<staticUIsystem>().SelectedChara.GetComponent<Image>().sprite = Resources.Load<Sprite>("StandCharapack/Unknown");
        this.MainSystem.GetComponent<staticUIsystem>().SelectedCharaName.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/Unknown");
    }

    public void TestPlay()
    {
        // Nothing plays while SpecialMute is on. Volume is the product of both slider percentages
        // and 0.7, e.g. 80 and 50 give 0.8 × 0.5 × 0.7 = 0.28.
        if (!staticUIsystem.ToggleSet["SpecialMute"])
        {
            base.GetComponent<AudioSource>().volume = staticUIsystem.SliderSet["CharacterIndivisualVoicevol"] * 0.01f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f * 0.7f;
            this.VoiceTestFile = Resources.Load<AudioClip>("0206/03_CONFIG_SOUND_VOICE/" + this.MainSystem.GetComponent<staticUIsystem>().testVoices[base.transform.name]);
            // Stopping first cuts off a sample still playing from an earlier press before the new
            // clip starts.
            base.GetComponent<AudioSource>().Stop();
            base.GetComponent<AudioSource>().PlayOneShot(this.VoiceTestFile);
        }
    }

    /// <summary>
    /// Recomputes the same volume as TestPlay so a sample already playing follows slider changes.
    /// </summary>
    public void VolumeChange()
    {
        base.GetComponent<AudioSource>().volume = staticUIsystem.SliderSet["CharacterIndivisualVoicevol"] * 0.01f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f * 0.7f;
    }

    public GameObject MainSystem;

    public AudioClip VoiceTestFile;

    public string CharaName;

    public bool unknownFlag;
}

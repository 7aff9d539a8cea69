/*
 * One track button on the extra BGM screen, holding its clip, jacket and title sprites and a code.
 * Select and SelectNotPlay copy this track's images into the shared jacket UI, record the code and
 * button in staticUIsystem, load the clip into this object's AudioSource and reset the play icon;
 * Select then always calls ExtraBGMPlay, SelectNotPlay only when BGM01 is already playing.
 * VolumeCheck keeps the volume in step with the stored slider values while playing, and
 * ButtonColorCheck highlights this button and scrolls BGMbox to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraBGM : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject MainSystem;
    public string SelectBGMcode = "";
    public AudioClip OwnBGMdata;
    public Sprite OwnJacketPNG;
    public GameObject UIjacketSprite;
    public GameObject UIjacketTitle;

    public string BGMTitle = "";
    public Sprite NameSprite;
    /// <summary>
    /// Index 0 is the normal button sprite and index 1 the highlighted one.
    /// </summary>
    public Sprite[] SliderButton;
    void Start()
    {
        

    }

    public void Select()
    {
        Debug.LogError("Select");
        UIjacketSprite.GetComponent<Image>().sprite = OwnJacketPNG;
        if (!UIjacketTitle.activeSelf)
        {
            UIjacketTitle.SetActive(true);
        }
        UIjacketTitle.GetComponent<Image>().sprite = NameSprite;
        UIjacketTitle.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        MainSystem.GetComponent<staticUIsystem>().SelectBGMcode = this.SelectBGMcode;
        MainSystem.GetComponent<staticUIsystem>().SelectedBGMbutton = this.transform.gameObject;
        GetComponent<AudioSource>().clip = OwnBGMdata;
        MainSystem.GetComponent<staticUIsystem>().PlayOrStop = false;
        MainSystem.GetComponent<staticUIsystem>().ExtraPlayDelta.sprite = MainSystem.GetComponent<staticUIsystem>().BGMPlayDelta;
        MainSystem.GetComponent<staticUIsystem>().SetSelectBGM(this.gameObject);

        //今の状況で判断


        if (MainSystem.GetComponent<SoundSys>().BGM01.isPlaying)
        {
            // Both branches make the same call, so Select starts the track whatever BGM01 is
            // doing.
            MainSystem.GetComponent<staticUIsystem>().ExtraBGMPlay();
        }
        else
        {

            MainSystem.GetComponent<staticUIsystem>().ExtraBGMPlay();
        }
    }
    public void SelectNotPlay()
    {
        Debug.LogError("SelectNotPlay");
        UIjacketSprite.GetComponent<Image>().sprite = OwnJacketPNG;
        UIjacketTitle.GetComponent<Image>().sprite = NameSprite;
        UIjacketTitle.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        MainSystem.GetComponent<staticUIsystem>().SelectBGMcode = this.SelectBGMcode;
        MainSystem.GetComponent<staticUIsystem>().SelectedBGMbutton = this.transform.gameObject;
        GetComponent<AudioSource>().clip = OwnBGMdata;
        MainSystem.GetComponent<staticUIsystem>().PlayOrStop = false;
        MainSystem.GetComponent<staticUIsystem>().ExtraPlayDelta.sprite = MainSystem.GetComponent<staticUIsystem>().BGMPlayDelta;
        MainSystem.GetComponent<staticUIsystem>().SetSelectBGM(this.gameObject);

        //今の状況で判断


        if (MainSystem.GetComponent<SoundSys>().BGM01.isPlaying)
        {
            MainSystem.GetComponent<staticUIsystem>().ExtraBGMPlay();
        }
    }
    public System.Collections.IEnumerator VolumeCheck()
    {
        yield return new WaitForSeconds(0.01f);
        // Example: BGMvol 100 and MASTERvol 50 give 1 × 0.3 × 0.5 = 0.15.
        GetComponent<AudioSource>().volume =
    staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f *
    staticUIsystem.SliderSet["MASTERvol"] * 0.01f;
        if (GetComponent<AudioSource>().isPlaying)
        {
            // Re-arms itself every 0.01 seconds only while the source plays, so once playback
            // stops the loop ends until started again.
            StartCoroutine(VolumeCheck());
        }
    }
    public void ButtonColorCheck()
    {
        //色で明るく


        for (int i = 0; i < MainSystem.GetComponent<staticUIsystem>().BGMbuttonpack.Count; i++)
        {
            MainSystem.GetComponent<staticUIsystem>().BGMbuttonpack[i].GetComponent<Image>().sprite = SliderButton[0];
        }
        GetComponent<Image>().sprite = SliderButton[1];

        // The object's name must be a plain integer, or int.Parse throws.
        MainSystem.GetComponent<staticUIsystem>().NowSelectBGMnum = int.Parse(this.transform.name);
        // Example: track 2 puts BGMbox at x = 50 - 2000 = -1950, so each track shifts the strip by
        // 1000 units.
        MainSystem.GetComponent<staticUIsystem>().BGMbox.GetComponent<Image>().rectTransform.anchoredPosition =
            new Vector2(
                50 - (1000 * MainSystem.GetComponent<staticUIsystem>().NowSelectBGMnum),
                0
            );



    }
}

/*
 * Runs the title screen: each Start finds its ADV, sound and UI partners, then runs StartCor,
 * whose path depends on the static first flag. On the first entry in the process it starts BGM
 * setup, font loading and the logo/attention intro without waiting for them; on later entries it
 * hides the intro images and fades in from black instead. It then registers missing global flags,
 * seeds voice-open entries, shows the EVE button when its flags allow, and picks the title image
 * from a flag-filtered CSV. Music starts at the end of the intro, or after the fade on later
 * entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TITLEsys : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene reloads; false until StartCor finishes once, and both Start and
    /// StartCor read it to choose the first-entry path.
    /// </summary>
    private static bool first = false;
    /// <summary>
    /// Loop points in seconds given to SoundSys.loop_start/loop_end when BgmRestart plays
    /// audioClips[0]; the Second pair below goes with audioClips[1].
    /// </summary>
    private float bgmLoopStartFirst = 5.71429f;
    private float bgmLoopEndFirst = 145.714f;

    private float bgmLoopStartSecond = 3.28798f;
    private float bgmLoopEndSecond = 129.53f;
    [SerializeField]
    GameObject EVEButton;
    [SerializeField]
    Image titleImage;
    [SerializeField]
    private ADVsys tempADVsys;
    [SerializeField]
    private SoundSys SoundSys;
    [SerializeField]
    AudioClip[] audioClips;
    [SerializeField]
    Image logoImage;
    [SerializeField]
    Image attentionImage;
    [SerializeField]
    float logoTime = 4.0f;
    [SerializeField]
    float attentionTime = 6.0f;
    [SerializeField]
    float fadeTime = 1.0f;
    [SerializeField]
    Image backImage;

    [SerializeField]
    staticUIsystem uiS;
    private static List<List<string> > flaglists;
    /// <summary>
    /// Parsed titlescreen CSV, loaded once and cached statically. Row 0 is skipped as a header;
    /// column 0 is a sprite name, column 1 holds required flags and column 2 forbidden flags, both
    /// '&amp;'-separated. StartCor strips spaces in place, so later runs see already-stripped
    /// cells.
    /// </summary>
    private static List<List<string>> titlesclists;
    private bool trueFlag;

    /// <summary>
    /// Reads the Data/font CSV, skips the header row and registers each row with FontManager,
    /// parsing columns 2 to 5 with int.Parse, which throws on a non-numeric cell. It yields one
    /// frame per row, then calls uiS.ConfigFontSet once every row is registered.
    /// </summary>
    IEnumerator FontLoad()
    {
        TextAsset tex = Resources.Load<TextAsset>("Data/font");
        var fonttemp = CSVReader.ParseCSV(System.Text.Encoding.UTF8.GetString(tex.bytes));
        for (int i = 1; i < fonttemp.Count; i++)
        {
            string fontName = fonttemp[i][1];
            FontManager.instance.AddFont(fonttemp[i][0], fontName,
                int.Parse(fonttemp[i][2]), int.Parse(fonttemp[i][3]),
                int.Parse(fonttemp[i][4]), int.Parse(fonttemp[i][5]));
            yield return null;
        }

        uiS.ConfigFontSet();
        yield return null;
    }

    /// <summary>
    /// Fills serialized references left empty by searching the scene; Start repeats the same
    /// lookups before using them.
    /// </summary>
    void Awake()
    {
        if (tempADVsys == null)
            tempADVsys = FindObjectOfType<ADVsys>();
        if (SoundSys == null)
            SoundSys = FindObjectOfType<SoundSys>();
        if (uiS == null)
            uiS = FindObjectOfType<staticUIsystem>();
    }

    // Start is called before the first frame update
    public void Start()
    {
        if (tempADVsys == null)
            tempADVsys = FindObjectOfType<ADVsys>();
        if (SoundSys == null)
            SoundSys = FindObjectOfType<SoundSys>();
        if (uiS == null)
            uiS = FindObjectOfType<staticUIsystem>();
        
        // Skip and auto modes are cleared on every entry to the title.
        tempADVsys.SkipMode = false;
        tempADVsys.AutoMode = false;

        // Frame rate, vsync and sleep settings apply to the whole application, so they are set
        // only on the first entry.
        if (!first)
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            PreventSleep.DisableScreenSaver();
            PreventSleep.PreventSleepMode();
        }
        StartCoroutine(StartCor());
    }

    IEnumerator StartCor()
    {
        Coroutine cor_temp = null;

        // The first entry launches three coroutines that run alongside this one without being
        // awaited. Later entries start under a black screen with the intro images hidden, and keep
        // the fade-out coroutine so the BGM step below can wait for it.
        if (!first)
        {
            StartCoroutine(uiS.BGMSetExtra());
            StartCoroutine(FontLoad());
            StartCoroutine(First());

        }
        else
        {
            tempADVsys.BK_FADE_ON();
            backImage.gameObject.SetActive(false);
            attentionImage.gameObject.SetActive(false);
            logoImage.gameObject.SetActive(false);
            cor_temp = StartCoroutine(tempADVsys.BK_FADEOUT(50, true));
        }
        SceneManagementSys.OwnManagementSys.QSAVECheck("QSAVE");
        StartCoroutine(SoundSys.VolumeChange());
        if (OnePlayDataManager.me.GetBoolList("replay"))
        {
            uiS.Extramode(1);
        }
        yield return null;
        // Adds each flag name from column 0 of listFlag (header skipped) as false only when
        // absent, so saved true values are kept and lookups such as GlobalFlag["yuri_end"] find
        // keys listed in that CSV.
        for (int i = 1; i < CSVDataManager.instance.listFlag.Count; i++)
        {
            if (!staticUIsystem.GlobalFlag.ContainsKey(CSVDataManager.instance.listFlag[i][0]))
            {
                staticUIsystem.GlobalFlag.Add(CSVDataManager.instance.listFlag[i][0], false);
            }
        }
        // Only VoiceOpenkazu is checked; when it is missing, all seven keys are added with the
        // value 11.
        if (!staticUIsystem.VoiceOpenFlag.ContainsKey("VoiceOpenkazu"))
        {
            Debug.LogError("   c");
            staticUIsystem.VoiceOpenFlag.Add("VoiceOpenkazu",11);
            staticUIsystem.VoiceOpenFlag.Add("VoiceOpens", 11);
            staticUIsystem.VoiceOpenFlag.Add("VoiceOpeny", 11);
            staticUIsystem.VoiceOpenFlag.Add("VoiceOpena", 11);
            staticUIsystem.VoiceOpenFlag.Add("VoiceOpenk", 11);
            staticUIsystem.VoiceOpenFlag.Add("VoiceOpent", 11);
            staticUIsystem.VoiceOpenFlag.Add("VoiceOpenn", 11);
        }
        uiS.StaticFlagSave(true);
        // The EVE button appears when all four *_end flags are true or eve_rel is true;
        // delayUpdate then lays out its parent group one frame later.
        if((staticUIsystem.GlobalFlag["yuri_end"]&& staticUIsystem.GlobalFlag["souko_end"]&& staticUIsystem.GlobalFlag["kokono_end"]&& staticUIsystem.GlobalFlag["amane_end"])||staticUIsystem.GlobalFlag["eve_rel"])
        {
            EVEButton.SetActive(true);
            StartCoroutine(delayUpdate());
        }

        if (titlesclists == null)
        {
            TextAsset tex = Resources.Load<TextAsset>("Data/titlescreen");
            titlesclists = CSVReader.ParseCSV(System.Text.Encoding.UTF8.GetString(tex.bytes));
        }

        // A row qualifies when none of its required flags is known and false and none of its
        // forbidden flags is known and true. Names absent from GlobalFlag, including the empty
        // string from an empty cell, never block a row. Later matches overwrite the sprite, so the
        // last qualifying row wins. Example: required "a&b", forbidden "c", with a and b true and
        // c false, qualifies.
        for (int i = 1; i < titlesclists.Count; i++)
        {
            bool candidate = true;

            titlesclists[i][1] = titlesclists[i][1].Replace(" ", "");

            foreach (var flag in titlesclists[i][1].Split('&'))
            {
                if (staticUIsystem.GlobalFlag.ContainsKey(flag) && !staticUIsystem.GlobalFlag[flag])
                {
                    candidate = false;
                }
            }

            titlesclists[i][2] = titlesclists[i][2].Replace(" ", "");

            foreach (var flag in titlesclists[i][2].Split('&'))
            {
                if (staticUIsystem.GlobalFlag.ContainsKey(flag) && staticUIsystem.GlobalFlag[flag])
                {
                    candidate = false;
                }
            }

            if (candidate)
            {
                titleImage.sprite = SpriteLoad("titleImage/" + titlesclists[i][0]);
                Debug.LogWarning(i.ToString() + ":" + titleImage.sprite);
            }
        }

        // On later entries this waits for the fade-out, refreshes volume and restarts BGM only if
        // BGM01 has no clip, so music that is already playing continues. On the first entry first
        // is still false here, so starting the music is left to First().
        if (cor_temp != null)
        {

            yield return cor_temp;
            StartCoroutine(SoundSys.VolumeChange());
            if (SoundSys.BGM01.clip == null)
            {
                BgmRestart();
            }
            Debug.LogError("BGM2");
        }
        else
        {
            StartCoroutine(SoundSys.VolumeChange());
            if(first)
            {
                BgmRestart();
            }
            Debug.LogError("BGM");
        }

        // Set only after every step, so all checks above saw the value from before this run.
        first = true;
    }

    /// <summary>
    /// Waits a frame after the button is activated, then forces the parent VerticalLayoutGroup to
    /// recompute sizes and positions so the new button is placed.
    /// </summary>
    IEnumerator delayUpdate()
    {
        yield return null;
        EVEButton.GetComponentInParent<VerticalLayoutGroup>().CalculateLayoutInputVertical();
        EVEButton.GetComponentInParent<VerticalLayoutGroup>().CalculateLayoutInputHorizontal();
        EVEButton.GetComponentInParent<VerticalLayoutGroup>().SetLayoutVertical();
        EVEButton.GetComponentInParent<VerticalLayoutGroup>().SetLayoutHorizontal();
    }

    /// <summary>
    /// Empty slots fall back to Resources clips, so audioClips needs at least two entries. When
    /// eve_end is set, clip 1 plays with the Second loop points; otherwise clip 0 plays with the
    /// First points. Volume is the BGMvol slider × 0.01 × 0.3, so 80 gives 0.24.
    /// </summary>
    public void BgmRestart()
    {
        Debug.LogError(audioClips.Count());
        Debug.LogError(audioClips[0]);
        Debug.LogError(audioClips[1]);
        if (audioClips[0] == null)
        {
            audioClips[0] = Resources.Load<AudioClip>("BGMs/bgm15");
        }
        if (audioClips[1] == null)
        {
            audioClips[1] = Resources.Load<AudioClip>("BGMs/bgm58");
        }
        if (staticUIsystem.GlobalFlag["eve_end"])
        {
            SoundSys.BGMAudioSource[0].volume = staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f;
            trueFlag = true;
            SoundSys.loop_start = bgmLoopStartSecond;
            SoundSys.loop_end = bgmLoopEndSecond;
            SoundSys.play_start = -1;
            StartCoroutine(SoundSys.BgmPlayRes(audioClips[1], 0));
        }
        else
        {
            SoundSys.BGMAudioSource[0].volume = staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f;
            SoundSys.loop_start = bgmLoopStartFirst;
            SoundSys.loop_end = bgmLoopEndFirst;
            SoundSys.play_start = -1;
            StartCoroutine(SoundSys.BgmPlayRes(audioClips[0], 0));
        }
    }

    /// <summary>
    /// Each start entry point saves config and clears the replay flag before handing off to
    /// SceneManagementSys; newGameSecond passes "BETHEL" in place of an empty string.
    /// </summary>
    public void newgame()
    {
        uiS.Config_SAVE();
        OnePlayDataManager.me.SetBoolList("replay",false);
        SceneManagementSys.OwnManagementSys.NewGame("");
    }

    public void newGameSecond()
    {
        uiS.Config_SAVE();
        OnePlayDataManager.me.SetBoolList("replay", false);
        SceneManagementSys.OwnManagementSys.NewGame("BETHEL");
    }

    public void loadgame(string get)
    {
        uiS.Config_SAVE();
        OnePlayDataManager.me.SetBoolList("replay",false);
        SceneManagementSys.OwnManagementSys.LoadStart(get);
    }

    /// <summary>
    /// Resources.Load takes paths without an extension, so any extension is removed:
    /// "titleImage/a.png" becomes "titleImage/a".
    /// </summary>
    public Sprite SpriteLoad(string path)
    {
        string replaceText = Path.ChangeExtension(path, null);
        return Resources.Load<Sprite>(replaceText);
    }
    /// <summary>
    /// Plays three timed phases. The logo fades in over fadeTime and holds until logoTime; then it
    /// crossfades into the attention image, which holds until attentionTime; finally the attention
    /// and back images fade out over fadeTime and are hidden before BGM starts. A click ends either
    /// of the first two phases early but not the final fade.
    /// </summary>
    IEnumerator First()
    {
        float elapsedTime = 0.0f;
        while (elapsedTime < logoTime)
        {
            if (elapsedTime < fadeTime)
            {
                Color color1 = logoImage.color;
                color1.a = EasingFloat.SineIn(elapsedTime, 1.0f, 0.0f, 1.0f);
                logoImage.color = color1;
            }
            else
            {
                Color color1 = logoImage.color;
                color1.a = 1.0f;
                logoImage.color = color1;
            }
            if (FrameKeyManager.instance.getMouseButtonDown(0))
            {
                break;
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        elapsedTime = 0.0f;
        while (elapsedTime < attentionTime)
        {
            if (elapsedTime < fadeTime)
            {
                Color color1 = logoImage.color;
                color1.a = EasingFloat.SineIn(elapsedTime, 1.0f, 1.0f, 0.0f);
                logoImage.color = color1;

                Color color2 = attentionImage.color;
                color2.a = EasingFloat.SineIn(elapsedTime, 1.0f, 0.0f, 1.0f);
                attentionImage.color = color2;

            }
            else
            {
                Color color1 = logoImage.color;
                color1.a = 0.0f;
                logoImage.color = color1;

                Color color2 = attentionImage.color;
                color2.a = 1.0f;
                attentionImage.color = color2;
            }
            // A click here may cut the crossfade short, so the logo is forced fully transparent;
            // the attention image keeps its partial alpha, and the final fade recomputes it.
            if (FrameKeyManager.instance.getMouseButtonDown(0))
            {
                Color color1 = logoImage.color;
                color1.a = 0.0f;
                logoImage.color = color1;
                break;
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        elapsedTime = 0.0f;
        while (elapsedTime < fadeTime)
        {
            Color color1 = attentionImage.color;
            color1.a = EasingFloat.SineIn(elapsedTime, 1.0f, 1.0f, 0.0f);
            attentionImage.color = color1;

            Color color2 = backImage.color;
            color2.a = EasingFloat.SineIn(elapsedTime, 1.0f, 1.0f, 0.0f);
            backImage.color = color2;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The fade loop stops on elapsed time before reaching its end value exactly, so both
        // alphas are forced to 0 before the objects are hidden.
        Color color3 = attentionImage.color;
        color3.a = 0.0f;
        attentionImage.color = color3;
        Color color4 = backImage.color;
        color4.a = 0.0f;
        backImage.color = color4;
        backImage.gameObject.SetActive(false);
        attentionImage.gameObject.SetActive(false);
        logoImage.gameObject.SetActive(false);
        BgmRestart();
    }
}

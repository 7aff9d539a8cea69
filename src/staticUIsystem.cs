using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DanielLochner.Assets.SimpleScrollSnap;
using Microsoft.Win32;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class staticUIsystem : MonoBehaviour
{
    /// <summary>
    /// Character table text. Start splits it into records on '／', skips the first record and
    /// whatever follows the final separator, and reads columns 1 to 4 of each record into a
    /// CharacterDataTableClass.
    /// </summary>
    public TextAsset CharacterDataTable;

    /// <summary>
    /// Character rows are keyed by their zero-based position as a string ("0", "1", ...), not by
    /// any column. SoundIndivisualVoiceSetUp looks thumbnails up by that number, so row order fixes
    /// the grid order.
    /// </summary>
    public Dictionary<string, staticUIsystem.CharacterDataTableClass> CharacterDataTableSet;

    /// <summary>
    /// BGM table text. Start parses it into BGMdataList, splitting records on '／' and fields on ','
    /// in the same way as the character table.
    /// </summary>
    public TextAsset BGMcsvtextdata;

    /// <summary>
    /// Every MenuOpen step sets this true and every MenuClose step sets it false, so it stays true
    /// only while the pointer keeps the menu bar open.
    /// </summary>
    public static bool ClickStop = false;

    public UnityEngine.UI.Image Menu;

    public Dictionary<string, string> testVoices = new Dictionary<string, string>
        {
            { "kazu", "vo_kazu_0851_05" },
            { "s", "vo_s_0409_10" },
            { "y", "vo_y_0307_04" },
            { "a", "vo_a_0333_04" },
            { "k", "vo_k_0112_04" },
            { "t", "vo_t_0114_02" },
            { "n", "vo_n_0213_07" },
            { "am", "vo_am_0436_07" },
            { "f", "vo_f_1127_03" },
            { "b", "vo_b_0504_09" },
            { "r", "vo_r_1212_03" },
            { "h", "vo_h_0734_05" },
            { "fo", "vo_fo_0138_07" },
            { "to", "vo_to_0616_03" },
            { "v", "vo_v_0616_04" },
            { "he", "vo_he_0619_08" },
            { "sou", "vo_sou_1006_03" },
            { "kyou", "vo_kyou_1108_03" },
            { "rei", "vo_rei_1321_07" },
            { "na", "vo_na_1316_02" },
            { "sp", "vo_sp_1346_04" },
            { "no", "vo_no_1346_06" },
            { "gn", "vo_g_1346_02" },
            { "ny", "vo_ny_1616_08" },
            { "e", "vo_e_1510_09" },
            { "al", "vo_al_1346_06" },
            { "ich", "vo_ich_1525_04" },
            { "ru", "vo_ru_1526_05" },
            { "be", "vo_be_1546_08" },
            { "za", "vo_za_1556_06" },
            { "alpha", "vo_alpha_1345_02" },
            { "omicron", "vo_omicron_1602_01" },
            { "xi", "vo_xi_1619_01" },
            { "lambda", "vo_lambda_1603_01" },
            { "nu", "vo_nu_1609_02" },
            { "aiko", "vo_aiko_0319_03" },
            { "girl_a", "vo_girla_0529_04" },
            { "girl_b", "vo_girlb_0529_03" },
            { "girl_c", "vo_girlc_0529_05" },
     };

    /// <summary>
    /// Update sets this mixer's exposed "Master" parameter each frame to 0.5 × master slider − 45:
    /// slider 0 gives −45, slider 80 gives −5 and slider 100 gives 5.
    /// </summary>
    public AudioMixer MasterVol;

    /// <summary>
    /// True while the config screen is open. GetparentSelect(99) toggles it and
    /// GetparentSelect(100) only clears it. While it is true, Update calls ChangeApply every frame,
    /// so control changes take effect immediately.
    /// </summary>
    public bool ConfigMode = false;

    /// <summary>
    /// The four Parent*UI flags select the config tab. GetparentSelect sets exactly one of them
    /// when it switches tabs, and PanelOpenCloseSetup shows parentUIset[1..4] from them.
    /// </summary>
    public bool ParentWindowUI = false;

    public bool ParentTextUI = false;

    public bool ParentSoundUI = false;

    public bool ParentSystemUI = false;

    /// <summary>
    /// The Child*UI flags select sub-pages. GetchildSelect keeps each pair exclusive
    /// (Window/Message, Speed/Detail, SoundMessage/Voice), and ChildContentOpenCloseSetup maps the
    /// flags to childUIset[0..6]. Flags from different pairs can be true at the same time.
    /// </summary>
    public bool ChildWindowUI = false;

    public bool ChildMessageUI = false;

    public bool ChildSpeedUI = false;

    public bool ChildDetailUI = false;

    public bool ChildSoundMessageUI = false;

    /// <summary>
    /// PreviewMessagePlay types text into this label at the speed set on slider 2.
    /// </summary>
    public Text PreviewMessage;

    public GameObject MessagePreviewPanel;

    public GameObject ALLMessagePreviewPanelBack;

    public GameObject BASEMessagePreviewPanel;

    public GameObject ALLMessagePreviewPanel;

    public bool ChildVoiceUI = false;

    public bool ChildSettingUI = false;

    public staticUIsystem.CharaVoiceSettingData[] VoiceData;

    /// <summary>
    /// Config screen parts by index: 0 is the whole config root; 1 to 4 are the Window, Text, Sound
    /// and System pages; 6 to 9 are the matching tab buttons, whose colours GetparentSelect and the
    /// hover handlers change.
    /// </summary>
    public GameObject[] parentUIset;

    /// <summary>
    /// Sub-tab selectors, in pairs: 0–1 on the Window page, 2–3 on the Text page and 4–5 on the
    /// Sound page. Scans over the array stop at the first null entry.
    /// </summary>
    public GameObject[] childselectUIset;

    /// <summary>
    /// Sub-page panels: 0 window, 1 message, 2 speed, 3 detail, 4 sound message, 5 voice and 6
    /// setting, matching the Child*UI flags.
    /// </summary>
    public GameObject[] childUIset;

    /// <summary>
    /// Live on/off settings, keyed by toggle GameObject names. Code here reads Windowmode,
    /// Screenmode, FixScreenSizeXYper, SystemBar, GoBackTitleCheckMessage and QuitCheckMessage
    /// directly, so a missing key throws KeyNotFoundException. Config_LOAD replaces the whole
    /// dictionary, and ChangeApply writes every toggle back in.
    /// </summary>
    public static Dictionary<string, bool> ToggleSet;

    /// <summary>
    /// Live slider settings, keyed by slider names and stored as ints. Start seeds each one with
    /// 80. Check and CheckNowPlayng read BGMvol and MASTERvol by name.
    /// </summary>
    public static Dictionary<string, int> SliderSet;

    /// <summary>
    /// Config toggles. Some indices have fixed roles elsewhere: 0 is window mode, 1 fullscreen, 3
    /// links the two opacity sliders and 16 is the per-character mute. PressConfigResetButton also
    /// resets fixed index ranges. Loops over the array stop at the first null entry.
    /// </summary>
    public GameObject[] ToggleObjSet;

    /// <summary>
    /// Default values for ToggleObjSet, matched by index and applied by ConfigReset and
    /// PressConfigResetButton.
    /// </summary>
    [SerializeField]
    private bool[] ToggleObjsDefault;

    /// <summary>
    /// Config sliders. Index 0 sets the full-screen text panel opacity and 1 the base panel opacity
    /// (see SliderValueChange); 2 is the preview text speed, 4 the master volume and 11 the
    /// selected character's voice volume.
    /// </summary>
    public GameObject[] SliderObjSet;

    /// <summary>
    /// Default values for SliderObjSet, matched by index.
    /// </summary>
    [SerializeField]
    private float[] SliderObjsDefault;

    public GameObject[] SoundTestButton;

    /// <summary>
    /// Per-character voice volume, keyed by character code and saved as the third config section.
    /// </summary>
    public static Dictionary<string, int> IndivisualVoiceValue;

    /// <summary>
    /// Per-character voice mute, keyed by character code and saved as the fourth config section.
    /// </summary>
    public static Dictionary<string, bool> IndivisualVoiceMute;

    public GameObject saveloadUI;

    public GameObject saveloadPanel;

    public GameObject SAVEpack;

    public GameObject Loadpack;

    public GameObject SaveScrollbar;

    public GameObject QSAVEobj;

    public GameObject MenuQSAVEbutton;

    public Text SaveUIno;

    public Text SaveUItime;

    public Text SaveUIchapter;

    public Text SaveUIdetailtext;

    /// <summary>
    /// When false, Start takes the save folder from the registry or from beside the data folder,
    /// creating it if needed.
    /// </summary>
    public bool InEditor;

    public string BuildSavePath;

    /// <summary>
    /// Folder for config, flag, save and screenshot files. Start and TempPathSet both end by
    /// copying ADVsys's statictemppath into it.
    /// </summary>
    public string statictemppath;

    public GameObject baseSystemPrefab;

    public GameObject titelCanvasPrefab;

    public Sprite[] SkipAutoSprites;

    public Button[] MenuButtons;

    public GameObject TitleObj;

    public string nowMode;

    [SerializeField]
    private GameObject GoTitleButton;

    [SerializeField]
    private Sprite[] BackMemorySprites;

    public Canvas TitleCanvas;

    public Canvas ImageCanvas;

    public Canvas UICanvas;

    /// <summary>
    /// Root rects scaled by AllRectAnchorChange. Index 0 may be null and is then skipped; indices 1
    /// and 2 must be set.
    /// </summary>
    public RectTransform[] rects;

    /// <summary>
    /// Window size at the last accepted resize. AllRectAnchorChange compares the current size with
    /// it every frame.
    /// </summary>
    private Vector2Int prevSize;

    /// <summary>
    /// Set after a resize has been snapped. On the next frame with no further change the snap is
    /// applied once more, and then this is cleared.
    /// </summary>
    private bool delayFlag;

    /// <summary>
    /// The axis that drove the last snap: false for width, true for height. The repeat snap reuses
    /// it.
    /// </summary>
    private bool prevMode;

    /// <summary>
    /// Selects the group of settings that PressConfigResetButton restores. GetparentSelect sets 0,
    /// 2, 4 or 6 when a tab is chosen, and SetPgae can set any page number.
    /// </summary>
    private int openedPage;

    public bool SaveCheckMessage;

    public bool LoadCheckMessage;

    public bool QSaveCheckMessage;

    public bool QLoadCheckMessage;

    public bool GoBackTitleCheckMessage;

    public bool QuitCheckMessage;

    public bool HideCursol;

    public bool GameBackEndPlay;

    public bool MemoryMode;

    /// <summary>
    /// Seconds since the cursor was last shown. With HideCursol on, the cursor hides once this
    /// passes 5.
    /// </summary>
    public float MouseHideTime;

    /// <summary>
    /// Pointer position at the moment the cursor was hidden; any later movement shows it again.
    /// </summary>
    public Vector3 LastMousePosition;

    /// <summary>
    /// Set when the pointer leaves the menu zone. MenuClose runs every frame until it clears this.
    /// </summary>
    public bool MenuClosing;

    public Image MousePanel;

    /// <summary>
    /// Values of sliders 0 and 1 at the end of the previous frame. When the sliders are linked,
    /// these show which one the user moved.
    /// </summary>
    private float[] prevFloat = new float[2];

    /// <summary>
    /// True when this frame's right-click closed a screen. Otherwise the click is released back to
    /// FrameKeyManager.
    /// </summary>
    public bool CloseFlag;

    [SerializeField]
    private Sprite[] PreviewButtonSpr;

    [SerializeField]
    private Image[] PreviewButton;

    public GameObject SAVEtitlePanel;

    public GameObject LOADtitlePanel;

    public Image thumnailDetail;

    /// <summary>
    /// The 100 save slot objects; slot number n is saveObjs[n - 1].
    /// </summary>
    [SerializeField]
    private GameObject[] saveObjs;

    [SerializeField]
    private Scrollbar saveloadbar;

    [SerializeField]
    private ScrollCon saveloadcon;

    [SerializeField]
    private Sprite[] saveloadSprites;

    /// <summary>
    /// The mode last passed to SAVELOADOpen. On close, "SAVE" stores the scroll position under the
    /// save key, and any other value stores it under the load key.
    /// </summary>
    private string tempGet = string.Empty;

    /// <summary>
    /// Set true at the end of every Config_LOAD.
    /// </summary>
    public bool AfterLoad = false;

    /// <summary>
    /// Unlocked CGs. The key is "CG" plus the CG id from column 0 of listCg. The value is a string
    /// of '0' and '1' characters, one per image column from column 2 onward.
    /// </summary>
    public static Dictionary<string, string> CGopenFlag;

    /// <summary>
    /// Unlocked replays. If the key "MEMORY" plus a two-digit list position is present, that replay
    /// becomes clickable.
    /// </summary>
    public static Dictionary<string, int> MemoryOpenFlag;

    /// <summary>
    /// Voice thumbnail state, keyed by "VoiceOpen" plus the character code. Only the last decimal
    /// digit is read: 0, or no key, shows the locked-state sprite; 1 shows the first sprite set;
    /// any other digit shows the body sprite with suffix "2", and the name sprite switches only for
    /// 2. Start seeds seven codes with 11, which reads as 1.
    /// </summary>
    public static Dictionary<string, int> VoiceOpenFlag;

    /// <summary>
    /// Global boolean flags, saved as the fifth flag section.
    /// </summary>
    public static Dictionary<string, bool> GlobalFlag;

    /// <summary>
    /// Unlocked BGM tracks. If a track's code (column 0 of the sound CSV) is present, that track's
    /// button can be played.
    /// </summary>
    public static Dictionary<string, bool> SoundOpenFlag;

    /// <summary>
    /// Global string values, saved as the seventh flag section when present.
    /// </summary>
    public static Dictionary<string, string> GlobalSystemValue;

    /// <summary>
    /// Time of the last flag write. Starting at -999 lets the first unforced StaticFlagSave write
    /// at once instead of being deferred.
    /// </summary>
    private float lastFlagSaveTime = -999f;

    /// <summary>
    /// True while a DelayStaticFlagSave is waiting, so throttled saves queue only one deferred
    /// write.
    /// </summary>
    private bool delaySaveFlag;

    /// <summary>
    /// Lets StaticFlagLoad read the file only once per component. Later calls, including the one
    /// from a second Start, do nothing.
    /// </summary>
    private bool flagLoadOnce;

    public GameObject CGmodePanel;

    public GameObject MEMORYmodePanel;

    public GameObject BGMmodePanel;

    public bool CGmode;

    public bool MEMORYmode;

    public bool BGMmode;

    public GameObject CG_BOX;

    public GameObject CG_pack;

    public GameObject CGPanal;

    public GameObject MEMORY_BOX;

    public GameObject MEMORY_pack;

    public Image MEMORYPanal;

    public int BreakPoint;

    public GameObject CGnextButtondelta;

    public GameObject CGbackButtondelta;

    public Text TextCGpageText;

    /// <summary>
    /// Zero-based CG grid page. CG_BOX sits 1550 units further left for each page.
    /// </summary>
    public int CGpageNum;

    public Text TextMEMORYpageText;

    /// <summary>
    /// Number of entries, which is the list count minus the header row. CG code sets it from listCg
    /// and replay code from listReplay, so both pagers use whichever value was set last.
    /// </summary>
    public int BreakPointMem;

    public GameObject MEMORYnextButtondelta;

    public GameObject MEMORYbackButtondelta;

    /// <summary>
    /// Zero-based replay grid page.
    /// </summary>
    public int MEMORYpageNum;

    public GameObject NumberBox;

    public GameObject NumberButton;

    /// <summary>
    /// Row in listCg of the CG currently open in the viewer.
    /// </summary>
    public int SelectParentCGNum;

    public int SelectParentMEMORYNum;

    /// <summary>
    /// Viewer panel and number button currently shown. It stays -1 until CGmodePlay finds the first
    /// unlocked image.
    /// </summary>
    public int SelectChildNum;

    /// <summary>
    /// True while the CG viewer coroutine runs. Update then leaves right-click to the viewer and
    /// turns the mouse wheel into image steps.
    /// </summary>
    public bool cgPlayed;

    /// <summary>
    /// Set by CGplayClose; the viewer loop clears it and closes.
    /// </summary>
    public bool CGplayCloseCheck = false;

    [SerializeField]
    private GameObject cgPlayNext;

    [SerializeField]
    private GameObject cgPlayBack;

    public GameObject SelectedChara;

    public GameObject SelectedSlider;

    public GameObject SelectedToggle;

    public GameObject VoiceSumnail;

    public GameObject VoiceBox;

    public GameObject SelectedCharaName;

    public Text SelectedCharaVol;

    /// <summary>
    /// The voice thumbnail currently selected. The test-voice methods act on its AudioSource and
    /// IndiVisualVoiceSys.
    /// </summary>
    public static GameObject NowSelectVoiceObj;

    /// <summary>
    /// The thumbnail whose test voice played last, so the next press can stop it.
    /// </summary>
    private GameObject tempPrevPlayObj;

    /// <summary>
    /// True from the start of a test-voice coroutine until its check after 0.3 s.
    /// </summary>
    private bool corflag;

    private Coroutine testVoiceCor;

    /// <summary>
    /// Character code used as the key in IndivisualVoiceValue and IndivisualVoiceMute.
    /// </summary>
    public string NowSelectIndivisualVoiceChara;

    /// <summary>
    /// While this is true, IndivisualVoiceValueChange ignores changes to slider 11.
    /// </summary>
    public bool ChangeLock;

    public List<staticUIsystem.BGMdata> BGMdataList;

    public string SelectBGMcode;

    public GameObject SelectedBGMbutton;

    /// <summary>
    /// Index into BGMpack of the track being browsed; the page shown is this value divided by 10.
    /// Check clamps it into range.
    /// </summary>
    public int NowSelectBGMnum = -1;

    /// <summary>
    /// Index into BGMpack of the track last selected for playing. CheckNowPlayng clamps it and
    /// pages to it.
    /// </summary>
    public int NowPlayngBGMnum = -1;

    public GameObject BGMpackObj;

    public GameObject BGMbox;

    public GameObject UIjacketSprite;

    public GameObject UIjacketTitle;

    /// <summary>
    /// One button per track, in CSV order. Position i sits on page i / 10, row i % 10.
    /// </summary>
    public List<GameObject> BGMpack;

    public GameObject BGMbuttonSliderObj;

    public GameObject BGMbuttonbox;

    /// <summary>
    /// One page marker for each page of ten tracks. Check marks the current page with
    /// SliderButton[1].
    /// </summary>
    public List<GameObject> BGMbuttonpack;

    public GameObject BGMNextDelta;

    public GameObject BGMBackDelta;

    public GameObject BGMNextboxDelta;

    public GameObject BGMBackboxDelta;

    [SerializeField]
    private Sprite[] titleSpritesOff;

    [SerializeField]
    private Sprite[] titleSpritesOn;

    [SerializeField]
    private Sprite[] BGMTitleSprite;

    /// <summary>
    /// Rows of the Resources file Data/sound; row 0 is a header. Columns used: 0 code, 1 clip file,
    /// 2 jacket image.
    /// </summary>
    public List<List<string>> extraOstCsv;

    /// <summary>
    /// ExtraBGMPlay starts the selected track only while this is false.
    /// </summary>
    public bool PlayOrStop = true;

    public Image ExtraPlayDelta;

    public Image ExtraStopDelta;

    public Sprite BGMPlayDelta;

    public Sprite BGMStopDelta;

    /// <summary>
    /// Set when an extras track starts; cleared by BGMSetExtra and when the extras screens close.
    /// </summary>
    public bool playFirst;

    /// <summary>
    /// Set once the user confirms quitting, so a later GameEnd quits without asking again.
    /// </summary>
    public bool endOnce;

    [SerializeField]
    private GameObject[] UnknownObjects;

    [SerializeField]
    private CallWaitTime callTime;

    /// <summary>
    /// The selected character captured by SavePushName. The delayed test voice plays only if the
    /// selection still matches it.
    /// </summary>
    public string pushButtonName = string.Empty;

    /// <summary>
    /// Position, size and scale of MEMORY_BOX. MemoryTransion saves them, and MemoryOpenCor2
    /// restores them after the box has survived a scene load.
    /// </summary>
    private static Vector2 temp_memory_pos;

    private static Vector2 temp_memory_size;

    private static Vector3 temp_memory_scale;

    /// <summary>
    /// The replay grid kept across scene loads by MemoryTransion. MemoryOpenCor2 swaps it in for
    /// the scene's own box.
    /// </summary>
    public static GameObject MemoryTempObject;

    [SerializeField]
    private GameObject cgPlayChild;

    [SerializeField]
    private Transform cgScrollTransform;

    [SerializeField]
    private GameObject CGprefab;

    public void Start()
	{
		if (!this.InEditor)
		{
			// When both the per-user registry key and its SaveDataPath value exist, the save
			// folder is that value with a fixed subfolder appended. Otherwise it is a SaveData
			// folder under Application.dataPath. In every case the folder is created if it is
			// missing. QSAVECheck repeats this choice.
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\SelreVik\\EveBethel", false);
			if (registryKey == null)
			{
				this.BuildSavePath = Application.dataPath;
				this.BuildSavePath += "/SaveData/";
				if (!Directory.Exists(this.BuildSavePath))
				{
					Directory.CreateDirectory(this.BuildSavePath);
				}
			}
			else
			{
				string text = (string)registryKey.GetValue("SaveDataPath");
				registryKey.Close();
				if (text == null)
				{
					this.BuildSavePath = Application.dataPath;
					this.BuildSavePath += "/SaveData/";
					if (!Directory.Exists(this.BuildSavePath))
					{
						Directory.CreateDirectory(this.BuildSavePath);
					}
				}
				else
				{
					this.BuildSavePath = text + "/諦観のイヴ・ベセル/SaveData/";
					if (!Directory.Exists(this.BuildSavePath))
					{
						Directory.CreateDirectory(this.BuildSavePath);
					}
				}
			}
		}
		// In the editor the folder is a project-relative Resources path.
		if (this.InEditor)
		{
			this.statictemppath = "Assets/SampleADVsystem/Resources/SaveData/";
		}
		else
		{
			this.statictemppath = this.BuildSavePath;
		}
		// Whatever was chosen above is overwritten with the path held on ADVsys, so every read and
		// write in this class uses ADVsys's folder. BuildSavePath is only logged and copied in
		// TempPathSet.
		this.statictemppath = base.gameObject.GetComponent<ADVsys>().statictemppath;
		Debug.Log(this.statictemppath + "----" + this.BuildSavePath);
		// These dictionaries are rebuilt on every Start. TITLEback calls Start again after
		// returning to the title, so live settings are reseeded and then reloaded from disk.
		staticUIsystem.ToggleSet = new Dictionary<string, bool>();
		staticUIsystem.SliderSet = new Dictionary<string, int>();
		staticUIsystem.IndivisualVoiceValue = new Dictionary<string, int>();
		staticUIsystem.IndivisualVoiceMute = new Dictionary<string, bool>();
		// Each toggle name becomes a key set to false. A null entry ends the scan, and two
		// controls with the same name make Add throw.
		for (int i = 0; i < this.ToggleObjSet.Length; i++)
		{
			if (this.ToggleObjSet[i] == null)
			{
				break;
			}
			staticUIsystem.ToggleSet.Add(this.ToggleObjSet[i].transform.name, false);
		}
		for (int j = 0; j < this.SliderObjSet.Length; j++)
		{
			if (this.SliderObjSet[j] == null)
			{
				break;
			}
			// Every slider starts at 80 until a config is applied.
			staticUIsystem.SliderSet.Add(this.SliderObjSet[j].transform.name, 80);
		}
		string path = this.statictemppath + "ConfigSetting.txt";
		Debug.LogError("SAVECONPATH:" + this.statictemppath);
		// The unlock dictionaries are created only when missing, so a second Start keeps the ones
		// already in memory.
		if (staticUIsystem.VoiceOpenFlag == null)
		{
			staticUIsystem.VoiceOpenFlag = new Dictionary<string, int>();
			staticUIsystem.SoundOpenFlag = new Dictionary<string, bool>();
			staticUIsystem.CGopenFlag = new Dictionary<string, string>();
			staticUIsystem.MemoryOpenFlag = new Dictionary<string, int>();
		}
		// A config file exists: load settings, then flags. If the first seeded voice key is
		// absent, seven character codes are added with 11 (last digit 1, shown as known). The
		// flags are then written at once.
		if (new FileInfo(path).Exists)
		{
			this.Config_LOAD();
			base.GetComponent<staticUIsystem>().StaticFlagLoad();
			if (!staticUIsystem.VoiceOpenFlag.ContainsKey("VoiceOpenkazu"))
			{
				Debug.LogError("aaaa");
				staticUIsystem.VoiceOpenFlag.Add("VoiceOpenkazu", 11);
				staticUIsystem.VoiceOpenFlag.Add("VoiceOpens", 11);
				staticUIsystem.VoiceOpenFlag.Add("VoiceOpeny", 11);
				staticUIsystem.VoiceOpenFlag.Add("VoiceOpena", 11);
				staticUIsystem.VoiceOpenFlag.Add("VoiceOpenk", 11);
				staticUIsystem.VoiceOpenFlag.Add("VoiceOpent", 11);
				staticUIsystem.VoiceOpenFlag.Add("VoiceOpenn", 11);
			}
			Debug.LogError("aaaa");
			this.StaticFlagSave(true);
		}
		else
		{
			// First run, with no config file: both canvases scale with screen size and the game
			// goes fullscreen at 66% of the monitor; 1920×1080 gives 1267×712 after truncation.
			this.ImageCanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			this.UICanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			Screen.SetResolution((int)((float)Screen.currentResolution.width * 0.66f), (int)((float)Screen.currentResolution.height * 0.66f), true, 60);
			WindowManager.windowManager.fullScreen = true;
			// Inspector defaults go into the controls, ChangeApply copies them into ToggleSet and
			// SliderSet, and Config_SAVE writes the file, so later runs take the branch above.
			this.ConfigReset();
			this.ChangeApply();
			this.Config_SAVE();
			staticUIsystem.VoiceOpenFlag.Add("VoiceOpenkazu", 11);
			staticUIsystem.VoiceOpenFlag.Add("VoiceOpens", 11);
			staticUIsystem.VoiceOpenFlag.Add("VoiceOpeny", 11);
			staticUIsystem.VoiceOpenFlag.Add("VoiceOpena", 11);
			staticUIsystem.VoiceOpenFlag.Add("VoiceOpenk", 11);
			staticUIsystem.VoiceOpenFlag.Add("VoiceOpent", 11);
			staticUIsystem.VoiceOpenFlag.Add("VoiceOpenn", 11);
			// ADVsys refreshes its already-read list before the flags are written.
			base.GetComponent<ADVsys>().UpdateAlreadyList();
			Debug.LogError("bbbb");
			this.StaticFlagSave(true);
			// The first run ends in window mode, sized from PlayerPrefs Width/Height or from 66%
			// of the monitor.
			staticUIsystem.ToggleSet["Windowmode"] = true;
			Screen.SetResolution(PlayerPrefs.GetInt("Width", (int)((float)Screen.currentResolution.width * 0.66f)), PlayerPrefs.GetInt("Height", (int)((float)Screen.currentResolution.height * 0.66f)), false, 60);
			WindowManager.windowManager.fullScreen = false;
		}
		// Window or fullscreen mode is applied one frame later, after the toggles have settled.
		this.ToggleValueChange();
		Debug.Log(staticUIsystem.ToggleSet["Windowmode"] + "--" + staticUIsystem.ToggleSet["Screenmode"]);
		// The loop starts at record 1 and stops before the last record, so the first record and
		// whatever follows the last '／' are skipped. For the text "h／1,c1,t1／2,c2,t2／" it yields
		// two entries, numbered "01" and "02", with field 1 as the code and field 2 as the title;
		// field 0 is ignored.
		string[] bgmRecords = this.BGMcsvtextdata.text.Split(new char[]
		{
			'／'
		});
		this.BGMdataList = new List<staticUIsystem.BGMdata>();
		for (int k = 1; k < bgmRecords.Length - 1; k++)
		{
			string[] bgmFields = bgmRecords[k].Split(new char[]
			{
				','
			});
			staticUIsystem.BGMdata item = new staticUIsystem.BGMdata();
			item.num = k.ToString("00");
			item.BGMcode = bgmFields[1];
			item.BGMtitle = bgmFields[2];
			this.BGMdataList.Add(item);
		}
		// Character records are read the same way. The dictionary key counts only the rows
		// actually read, starting from "0".
		string[] characterRecords = this.CharacterDataTable.text.Split(new char[]
		{
			'／'
		});
		this.CharacterDataTableSet = new Dictionary<string, staticUIsystem.CharacterDataTableClass>();
		int characterIndex = 0;
		for (int l = 1; l < characterRecords.Length - 1; l++)
		{
			string[] characterFields = characterRecords[l].Split(new char[]
			{
				','
			});
			staticUIsystem.CharacterDataTableClass character = new staticUIsystem.CharacterDataTableClass();
			character.CodeNAME = characterFields[1];
			character.NameOne = characterFields[2];
			character.NameTwo = characterFields[3];
			character.NameThree = characterFields[4];
			this.CharacterDataTableSet.Add(characterIndex.ToString(), character);
			characterIndex++;
		}
		// Second load pass. StaticFlagLoad does nothing after its first run. Config_LOAD re-reads
		// the file that both branches above leave on disk and pushes the values into the controls
		// again.
		this.StaticFlagLoad();
		this.Config_LOAD();
		// The preview typing loop restarts itself, so it repeats indefinitely.
		base.StartCoroutine(this.PreviewMessagePlay());
		this.SoundIndivisualVoiceSetUp();
		// The quick-load button stays greyed out and disabled until a quick save file exists;
		// QSAVECheck enables it later.
		if (!new FileInfo(this.statictemppath + "SAVEQSAVE.txt").Exists)
		{
			this.MenuQSAVEbutton.GetComponent<Button>().interactable = false;
			this.MenuQSAVEbutton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		}
		// Baseline window size for resize detection in AllRectAnchorChange.
		this.prevSize = WindowManager.windowManager.UpdateRect();
		// Save slots are filled over 100 frames, followed by the quick save entry.
		base.StartCoroutine(this.SaveLoadObjLoad());
	}

	/// <summary>
	/// Picks the back button's look from the current save name. Names starting with "MEMORY" use
	/// sprites 0 and 1, others use 2 and 3. The first sprite of each pair is the resting image; the
	/// second is used for pressed, selected and highlighted.
	/// </summary>
	public void MemoryBackSpriteChange()
	{
		Debug.LogError("スプライト");
		Debug.LogError(SceneManagementSys.SAVENAME);
		if (SceneManagementSys.SAVENAME.StartsWith("MEMORY"))
		{
			Debug.LogError("スプライト1");
			this.GoTitleButton.GetComponent<Image>().sprite = this.BackMemorySprites[0];
			// SpriteState is a struct, so it is copied, edited and assigned back. Editing the copy
			// alone would not change the button.
			SpriteState spriteState = this.GoTitleButton.GetComponent<Button>().spriteState;
			spriteState.pressedSprite = this.BackMemorySprites[1];
			spriteState.selectedSprite = this.BackMemorySprites[1];
			spriteState.highlightedSprite = this.BackMemorySprites[1];
			this.GoTitleButton.GetComponent<Button>().spriteState = spriteState;
		}
		else
		{
			Debug.LogError("スプライト2");
			this.GoTitleButton.GetComponent<Image>().sprite = this.BackMemorySprites[2];
			SpriteState spriteState2 = this.GoTitleButton.GetComponent<Button>().spriteState;
			spriteState2.pressedSprite = this.BackMemorySprites[3];
			spriteState2.selectedSprite = this.BackMemorySprites[3];
			spriteState2.highlightedSprite = this.BackMemorySprites[3];
			this.GoTitleButton.GetComponent<Button>().spriteState = spriteState2;
		}
	}

	/// <summary>
	/// Applies fonts from FontManager to the preview panels: the "BaseMainText" entry goes to every
	/// TextMeshProUGUI under the base preview, and "AllMainText" to every one under the full
	/// preview. Other keys and null keys are ignored.
	/// </summary>
	public void ConfigFontSet()
	{
		using (Dictionary<string, TMP_FontAsset>.Enumerator enumerator = FontManager.instance.m_fonts.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, TMP_FontAsset> keyValuePair = enumerator.Current;
				string key;
				if ((key = keyValuePair.Key) != null)
				{
					if (!(key == "BaseMainText"))
					{
						if (key == "AllMainText")
						{
							TextMeshProUGUI[] componentsInChildren = this.ALLMessagePreviewPanel.GetComponentsInChildren<TextMeshProUGUI>();
							for (int i = 0; i < componentsInChildren.Length; i++)
							{
								componentsInChildren[i].font = keyValuePair.Value;
							}
						}
					}
					else
					{
						TextMeshProUGUI[] componentsInChildren2 = this.BASEMessagePreviewPanel.GetComponentsInChildren<TextMeshProUGUI>();
						for (int i = 0; i < componentsInChildren2.Length; i++)
						{
							componentsInChildren2[i].font = keyValuePair.Value;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the screen mode change one frame later, so toggle changes made this frame are already
	/// in ToggleSet.
	/// </summary>
	public void ToggleValueChange()
	{
		base.StartCoroutine(this.OneFlameDelay());
	}

	/// <summary>
	/// Applies ToggleSet's window settings. Window mode leaves fullscreen only when the game is
	/// currently fullscreen. Fullscreen mode saves the windowed size and switches to the monitor
	/// resolution. With neither mode set, window mode is forced on.
	/// </summary>
	public IEnumerator OneFlameDelay()
	{
		yield return null;
		Debug.Log("Win" + staticUIsystem.ToggleSet["Windowmode"] + "-Scre" + staticUIsystem.ToggleSet["Screenmode"]);
		int width = Screen.currentResolution.width;
		int height = Screen.currentResolution.height;
		if (staticUIsystem.ToggleSet != null)
		{
			if (staticUIsystem.ToggleSet.ContainsKey("Windowmode"))
			{
				if (staticUIsystem.ToggleSet["Windowmode"])
				{
					WindowManager.windowManager.fullScreen = false;
					if (Screen.fullScreen)
					{
						// The windowed size comes from PlayerPrefs or from 80% of the monitor;
						// 2560×1440 gives 2048×1152. After one more frame the window is placed at
						// its stored position with that size.
						Screen.SetResolution(PlayerPrefs.GetInt("Width", (int)((float)width * 0.8f)), PlayerPrefs.GetInt("Height", (int)((float)height * 0.8f)), false, 60);
						yield return null;
						WindowManager.windowManager.MoveWindow(PlayerPrefs.GetInt("Width", (int)((float)width * 0.8f)), PlayerPrefs.GetInt("Height", (int)((float)height * 0.8f)), true, WindowManager.windowManager.windowPos.x, WindowManager.windowManager.windowPos.y);
					}
				}
				else if (staticUIsystem.ToggleSet["Screenmode"])
				{
					// Before going fullscreen the window position is recorded, unless the game is
					// already fullscreen or getZoom is true.
					if (!Screen.fullScreen && !WindowManager.windowManager.getZoom())
					{
						WindowManager.windowManager.UpdateWindowPos();
					}
					// Whether or not FixScreenSizeXYper is on, the current windowed size is kept
					// in PlayerPrefs (the stored value if present, otherwise the current screen
					// size), and the screen switches to the monitor resolution.
					if (staticUIsystem.ToggleSet["FixScreenSizeXYper"])
					{
						if (!Screen.fullScreen)
						{
							int width2 = PlayerPrefs.GetInt("Width", Screen.width);
							int height2 = PlayerPrefs.GetInt("Height", Screen.height);
							PlayerPrefs.SetInt("Width", width2);
							PlayerPrefs.SetInt("Height", height2);
							Screen.SetResolution(width, height, true, 60);
						}
						WindowManager.windowManager.fullScreen = true;
					}
					else
					{
						if (!Screen.fullScreen)
						{
							int width3 = PlayerPrefs.GetInt("Width", Screen.width);
							int height3 = PlayerPrefs.GetInt("Height", Screen.height);
							PlayerPrefs.SetInt("Width", width3);
							PlayerPrefs.SetInt("Height", height3);
							Screen.SetResolution(width, height, true, 60);
						}
						WindowManager.windowManager.fullScreen = true;
					}
				}
				else
				{
					// Neither mode is set: force window mode on and clear the other two flags.
					staticUIsystem.ToggleSet["Windowmode"] = true;
					staticUIsystem.ToggleSet["Screenmode"] = false;
					staticUIsystem.ToggleSet["FixScreenSizeXYper"] = false;
					Screen.SetResolution(PlayerPrefs.GetInt("Width", (int)((float)Screen.currentResolution.width * 0.66f)), PlayerPrefs.GetInt("Height", (int)((float)Screen.currentResolution.height * 0.66f)), false, 60);
					WindowManager.windowManager.fullScreen = false;
				}
			}
		}
		else
		{
			// With no settings dictionary, fall back to a window at the stored size or at 66% of
			// the monitor.
			Screen.SetResolution(PlayerPrefs.GetInt("Width", (int)((float)Screen.currentResolution.width * 0.66f)), PlayerPrefs.GetInt("Height", (int)((float)Screen.currentResolution.height * 0.66f)), false, 60);
			WindowManager.windowManager.fullScreen = false;
		}
		yield break;
	}

	/// <summary>
	/// Update calls this every frame, with n true in window mode or when FixScreenSizeXYper is on.
	/// With n false, canvases use constant pixel size and the root rects are scaled by screen size
	/// over 1920×1080, so 2560×1440 gives 1.333 on both axes. With n true, scaling is left to the
	/// CanvasScalers at a 1920×1080 reference matched on width, and a resizable window is held at
	/// 16:9.
	/// </summary>
	public void AllRectAnchorChange(bool n)
	{
		GameObject titleCanvas;
		if (!n)
		{
			// The title canvas exists only in the title scene, so it is looked up by name on every
			// call and skipped when absent.
			titleCanvas = GameObject.Find("TiTLECanvas");
			if (titleCanvas != null)
			{
				titleCanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
			}
			this.ImageCanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
			this.UICanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
			if (this.rects[0] != null)
			{
				this.rects[0].localScale = new Vector3((float)Screen.width / 1920f, (float)Screen.height / 1080f, 1f);
			}
			this.rects[1].localScale = new Vector3((float)Screen.width / 1920f, (float)Screen.height / 1080f, 1f);
			this.rects[2].localScale = new Vector3((float)Screen.width / 1920f, (float)Screen.height / 1080f, 1f);
		}
		else
		{
			if (this.rects[0] != null)
			{
				this.rects[0].localScale = new Vector3(1f, 1f, 1f);
			}
			this.rects[1].localScale = new Vector3(1f, 1f, 1f);
			this.rects[2].localScale = new Vector3(1f, 1f, 1f);
			titleCanvas = GameObject.Find("TiTLECanvas");
			if (titleCanvas != null)
			{
				titleCanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			}
			this.ImageCanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			this.UICanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			if (titleCanvas != null)
			{
				titleCanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
			}
			this.ImageCanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
			this.UICanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
			if (titleCanvas != null)
			{
				titleCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
			}
			this.ImageCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
			this.UICanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
			// Only in window mode: when the window's outer size differs from prevSize, the axis
			// that changed more sets the other axis at 16:9.
			if (staticUIsystem.ToggleSet["Windowmode"] && !WindowManager.windowManager.fullScreen)
			{
				Vector2Int vector2Int = WindowManager.windowManager.UpdateNowRect();
				if (vector2Int.x != this.prevSize.x || vector2Int.y != this.prevSize.y)
				{
					// Width changed more, so height becomes width × 9 / 16 in integer maths; 1600
					// gives 900. When both axes change equally, the height branch is taken.
					if (Math.Abs(this.prevSize.x - vector2Int.x) > Math.Abs(this.prevSize.y - vector2Int.y))
					{
						if (!WindowManager.windowManager.fullScreen)
						{
							WindowManager.windowManager.MoveWindow(vector2Int.x, vector2Int.x * 9 / 16, false, 0, 0);
						}
						// PlayerPrefs stores the client size for the next launch: outer width
						// minus two side frames, and outer height minus the caption and two
						// horizontal frames. With frames of 8 and a caption of 23, a 1600×900
						// window stores 1584×861. Nothing is stored when the window is as wide as
						// the monitor.
						if (Screen.currentResolution.width > vector2Int.x)
						{
							PlayerPrefs.SetInt("Width", vector2Int.x - WindowManager.windowManager.cxSizeFrame * 2);
							PlayerPrefs.SetInt("Height", vector2Int.x * 9 / 16 - WindowManager.windowManager.cyCaption - WindowManager.windowManager.cySizeFrame * 2);
						}
						this.prevMode = false;
					}
					else
					{
						if (!WindowManager.windowManager.fullScreen)
						{
							// Height changed more, so width becomes height × 16 / 9; 720 gives
							// 1280.
							WindowManager.windowManager.MoveWindow(vector2Int.y * 16 / 9, vector2Int.y, false, 0, 0);
						}
						if (Screen.currentResolution.width > vector2Int.y * 16 / 9)
						{
							PlayerPrefs.SetInt("Width", vector2Int.y * 16 / 9 - WindowManager.windowManager.cxSizeFrame * 2);
							PlayerPrefs.SetInt("Height", vector2Int.y - WindowManager.windowManager.cyCaption - WindowManager.windowManager.cySizeFrame * 2);
						}
						this.prevMode = true;
					}
					// The new outer size becomes the baseline, and delayFlag asks for one repeat
					// snap on the next frame without a change.
					this.prevSize = WindowManager.windowManager.UpdateRect();
					this.delayFlag = true;
				}
				else if (this.delayFlag)
				{
					// Repeat the last snap once on the same axis, then clear delayFlag.
					if (!this.prevMode)
					{
						if (!WindowManager.windowManager.fullScreen)
						{
							WindowManager.windowManager.MoveWindow(vector2Int.x, vector2Int.x * 9 / 16, false, 0, 0);
						}
						if (Screen.currentResolution.width > vector2Int.x)
						{
							PlayerPrefs.SetInt("Width", vector2Int.x - WindowManager.windowManager.cxSizeFrame * 2);
							PlayerPrefs.SetInt("Height", vector2Int.x * 9 / 16 - WindowManager.windowManager.cyCaption - WindowManager.windowManager.cySizeFrame * 2);
						}
					}
					else
					{
						if (!WindowManager.windowManager.fullScreen)
						{
							WindowManager.windowManager.MoveWindow(vector2Int.y * 16 / 9, vector2Int.y, false, 0, 0);
						}
						if (Screen.currentResolution.width > vector2Int.y * 16 / 9)
						{
							PlayerPrefs.SetInt("Width", vector2Int.y * 16 / 9 - WindowManager.windowManager.cxSizeFrame * 2);
							PlayerPrefs.SetInt("Height", vector2Int.y - WindowManager.windowManager.cyCaption - WindowManager.windowManager.cySizeFrame * 2);
						}
					}
					this.prevSize = WindowManager.windowManager.UpdateRect();
					this.delayFlag = false;
				}
			}
		}
	}

	/// <summary>
	/// Euclid's greatest common divisor: gcd(1920, 1080) steps through (1080, 840), (840, 240),
	/// (240, 120) and (120, 0), and returns 120.
	/// </summary>
	private int gcd(int x, int y)
	{
		if (y == 0)
		{
			return x;
		}
		return this.gcd(y, x % y);
	}

	/// <summary>
	/// Hides every sub-page panel up to the first null entry, then shows each panel whose Child*UI
	/// flag is set. Indices 0 to 6 must exist.
	/// </summary>
	public void ChildContentOpenCloseSetup()
	{
		for (int i = 0; i < this.childUIset.Length; i++)
		{
			if (this.childUIset[i] == null)
			{
				break;
			}
			this.childUIset[i].SetActive(false);
		}
		if (this.ChildWindowUI)
		{
			this.childUIset[0].SetActive(true);
		}
		if (this.ChildMessageUI)
		{
			this.childUIset[1].SetActive(true);
		}
		if (this.ChildSpeedUI)
		{
			this.childUIset[2].SetActive(true);
		}
		if (this.ChildDetailUI)
		{
			this.childUIset[3].SetActive(true);
		}
		if (this.ChildSoundMessageUI)
		{
			this.childUIset[4].SetActive(true);
		}
		if (this.ChildVoiceUI)
		{
			this.childUIset[5].SetActive(true);
		}
		if (this.ChildSettingUI)
		{
			this.childUIset[6].SetActive(true);
		}
	}

	/// <summary>
	/// Lays out the config screen from the flags. All sub-tab selectors are hidden first.
	/// parentUIset[0] follows ConfigMode, and pages 1 to 4 follow their Parent*UI flags.
	/// </summary>
	public void PanelOpenCloseSetup()
	{
		for (int i = 0; i < this.childselectUIset.Length; i++)
		{
			if (this.childselectUIset[i] == null)
			{
				break;
			}
			this.childselectUIset[i].SetActive(false);
		}
		if (this.ConfigMode)
		{
			this.parentUIset[0].SetActive(true);
		}
		else
		{
			this.parentUIset[0].SetActive(false);
		}
		// Opening the Window, Text or Sound page shows its two selectors and calls GetchildSelect
		// with the first of the pair, so the page always opens on its first sub-page.
		if (this.ParentWindowUI)
		{
			this.parentUIset[1].SetActive(true);
			this.childselectUIset[0].SetActive(true);
			this.childselectUIset[1].SetActive(true);
			this.GetchildSelect(0);
		}
		else
		{
			this.parentUIset[1].SetActive(false);
		}
		if (this.ParentTextUI)
		{
			this.parentUIset[2].SetActive(true);
			this.childselectUIset[2].SetActive(true);
			this.childselectUIset[3].SetActive(true);
			this.GetchildSelect(2);
		}
		else
		{
			this.parentUIset[2].SetActive(false);
		}
		if (this.ParentSoundUI)
		{
			this.parentUIset[3].SetActive(true);
			this.childselectUIset[4].SetActive(true);
			this.childselectUIset[5].SetActive(true);
			this.GetchildSelect(4);
		}
		else
		{
			this.parentUIset[3].SetActive(false);
		}
		// GetchildSelect(6) runs whenever the System page is not the current page; it only sets
		// ChildSettingUI.
		if (this.ParentSystemUI)
		{
			this.parentUIset[4].SetActive(true);
		}
		else
		{
			this.parentUIset[4].SetActive(false);
			this.GetchildSelect(6);
		}
	}

	public void GetparentSelect(int get)
	{
		// Handles tab clicks: 0 to 3 pick the Window, Text, Sound or System tab, 99 toggles the
		// config screen and 100 closes it. First, all four tab buttons get white normal and
		// highlight colours with orange for pressed; the same colours then go to the chosen tab.
		// Every call ends by laying out the pages and sub-pages again.
		ColorBlock colors = this.parentUIset[6].GetComponent<Button>().colors;
		colors.normalColor = new Color(1f, 1f, 1f, 1f);
		colors.highlightedColor = new Color(1f, 1f, 1f, 1f);
		colors.pressedColor = new Color(1f, 0.5f, 0f, 1f);
		this.parentUIset[6].GetComponent<Button>().colors = colors;
		this.parentUIset[7].GetComponent<Button>().colors = colors;
		this.parentUIset[8].GetComponent<Button>().colors = colors;
		this.parentUIset[9].GetComponent<Button>().colors = colors;
		colors = this.parentUIset[6].GetComponent<Button>().colors;
		colors.normalColor = new Color(1f, 1f, 1f, 1f);
		colors.highlightedColor = new Color(1f, 1f, 1f, 1f);
		colors.pressedColor = new Color(1f, 0.5f, 0f, 1f);
		// openedPage becomes the first reset group of the chosen tab: 0, 2, 4 or 6.
		if (get == 0)
		{
			this.openedPage = 0;
			this.parentUIset[6].GetComponent<Button>().colors = colors;
		}
		if (get == 1)
		{
			this.openedPage = 2;
			this.parentUIset[7].GetComponent<Button>().colors = colors;
		}
		if (get == 2)
		{
			this.openedPage = 4;
			this.parentUIset[8].GetComponent<Button>().colors = colors;
		}
		if (get == 3)
		{
			this.openedPage = 6;
			this.parentUIset[9].GetComponent<Button>().colors = colors;
		}
		switch (get)
		{
			case 0:
				if (!this.ParentWindowUI)
				{
					this.ParentWindowUI = true;
					this.ParentTextUI = false;
					this.ParentSoundUI = false;
					this.ParentSystemUI = false;
				}
				break;
			case 1:
				if (!this.ParentTextUI)
				{
					this.ParentWindowUI = false;
					this.ParentTextUI = true;
					this.ParentSoundUI = false;
					this.ParentSystemUI = false;
				}
				break;
			case 2:
				if (!this.ParentSoundUI)
				{
					this.ParentWindowUI = false;
					this.ParentTextUI = false;
					this.ParentSoundUI = true;
					this.ParentSystemUI = false;
				}
				break;
			case 3:
				if (!this.ParentSystemUI)
				{
					this.ParentWindowUI = false;
					this.ParentTextUI = false;
					this.ParentSoundUI = false;
					this.ParentSystemUI = true;
				}
				break;
			// Case 99 when the screen is open: close save/load as well, release CheckStop and
			// directionStopFlag on ADVsys, copy the controls into the dictionaries and write
			// ConfigSetting.txt.
			case 99:
				if (this.ConfigMode)
				{
					this.SAVELOADClose();
					base.GetComponent<ADVsys>().CheckStop = false;
					this.ConfigMode = false;
					base.GetComponent<ADVsys>().directionStopFlag = false;
					this.ChangeApply();
					this.Config_SAVE();
				}
				else
				{
					// Case 99 when the screen is closed: close save/load, set CheckStop and
					// directionStopFlag on ADVsys, and open on the Window tab with its normal
					// colour turned orange to mark it as current.
					this.SAVELOADClose();
					base.GetComponent<ADVsys>().CheckStop = true;
					this.ConfigMode = true;
					base.GetComponent<ADVsys>().directionStopFlag = true;
					this.ParentWindowUI = true;
					this.ParentTextUI = false;
					this.ParentSoundUI = false;
					this.ParentSystemUI = false;
					colors = this.parentUIset[6].GetComponent<Button>().colors;
					colors.normalColor = new Color(1f, 0.5f, 0f, 1f);
					colors.highlightedColor = new Color(1f, 1f, 1f, 1f);
					colors.pressedColor = new Color(1f, 0.5f, 0f, 1f);
					this.parentUIset[6].GetComponent<Button>().colors = colors;
					this.openedPage = 0;
				}
				break;
			// Case 100 closes and saves only if the screen is open; it never opens it. Update and
			// toTitleReset call it without checking first.
			case 100:
				if (this.ConfigMode)
				{
					base.GetComponent<ADVsys>().CheckStop = false;
					this.ConfigMode = false;
					this.ChangeApply();
					this.Config_SAVE();
					base.GetComponent<ADVsys>().directionStopFlag = false;
				}
				break;
		}
		this.PanelOpenCloseSetup();
		this.ChildContentOpenCloseSetup();
	}

	/// <summary>
	/// Selects a sub-page: 0/1, 2/3 and 4/5 switch within a pair, and 6 sets the setting page. Case
	/// 5 also refreshes the voice thumbnails. Selecting the sub-page already chosen changes no
	/// flags but still lays out the panels again.
	/// </summary>
	public void GetchildSelect(int get)
	{
		switch (get)
		{
			case 0:
				if (!this.ChildWindowUI)
				{
					this.ChildWindowUI = true;
					this.ChildMessageUI = false;
					break;
				}
				break;
			case 1:
				if (!this.ChildMessageUI)
				{
					this.ChildWindowUI = false;
					this.ChildMessageUI = true;
					break;
				}
				break;
			case 2:
				if (!this.ChildSpeedUI)
				{
					this.ChildSpeedUI = true;
					this.ChildDetailUI = false;
					break;
				}
				break;
			case 3:
				if (!this.ChildDetailUI)
				{
					this.ChildSpeedUI = false;
					this.ChildDetailUI = true;
					break;
				}
				break;
			case 4:
				if (!this.ChildSoundMessageUI)
				{
					this.ChildSoundMessageUI = true;
					this.ChildVoiceUI = false;
					break;
				}
				break;
			case 5:
				if (!this.ChildVoiceUI)
				{
					this.ChildSoundMessageUI = false;
					this.ChildVoiceUI = true;
					this.SoundIndivisualVoiceSetUp();
					break;
				}
				break;
			case 6:
				if (!this.ChildSettingUI)
				{
					this.ChildSettingUI = true;
					break;
				}
				break;
		}
		this.ChildContentOpenCloseSetup();
	}

	/// <summary>
	/// Records the sub-page for the reset button. Page 1 also reapplies the base panel opacity to
	/// its preview.
	/// </summary>
	public void SetPgae(int n)
	{
		if (n == 1)
		{
			this.SliderValueChange(0);
		}
		this.openedPage = n;
	}

	private void Update()
	{
		// Canvas scaling and 16:9 window snapping run every frame, so both keys must exist in
		// ToggleSet.
		this.AllRectAnchorChange(staticUIsystem.ToggleSet["FixScreenSizeXYper"] || staticUIsystem.ToggleSet["Windowmode"]);
		Vector2 vector;
		// The menu zone is any pointer position inside the window whose y on the UI canvas is
		// below MousePanel's anchored y plus 60. With SystemBar off, the condition always holds
		// and the bar stays open.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(this.UICanvas.GetComponent<RectTransform>(), Input.mousePosition, this.UICanvas.worldCamera, out vector);
		if ((Input.mousePosition.y >= 0f && vector.y < this.MousePanel.rectTransform.anchoredPosition.y + 60f) || !staticUIsystem.ToggleSet["SystemBar"])
		{
			GameObject titleCanvas = GameObject.Find("TiTLECanvas");
			// The bar opens only when ADVsys.CanMenu is false and no title canvas exists.
			if (!base.GetComponent<ADVsys>().CanMenu && titleCanvas == null)
			{
				this.MenuOpen();
				this.Menu.gameObject.SetActive(true);
			}
		}
		else
		{
			this.MenuClosing = true;
		}
		if (this.MenuClosing)
		{
			this.MenuClose();
		}
		// The bar is then shown only while the current message panel (full-screen or base,
		// depending on ADVsys.Allmode) is shown, which overrides the open and close steps above.
		if (base.GetComponent<ADVsys>().Allmode)
		{
			this.Menu.gameObject.SetActive(base.GetComponent<ADVsys>().ALLMessagePanel.activeSelf);
		}
		else
		{
			this.Menu.gameObject.SetActive(base.GetComponent<ADVsys>().BaseMessagePanel.activeSelf);
		}
		// With toggle 3 on, sliders 0 and 1 move together. Whichever changed since the last frame
		// is copied to the other. If neither changed, slider 1 is copied to slider 0, so on the
		// frame the link is switched on slider 0 takes slider 1's value.
		if (this.ToggleObjSet[3].GetComponent<Toggle>().isOn)
		{
			if (this.prevFloat[0] != this.SliderObjSet[0].GetComponent<Slider>().value)
			{
				this.SliderObjSet[1].GetComponent<Slider>().value = this.SliderObjSet[0].GetComponent<Slider>().value;
			}
			else if (this.prevFloat[1] != this.SliderObjSet[1].GetComponent<Slider>().value)
			{
				this.SliderObjSet[0].GetComponent<Slider>().value = this.SliderObjSet[1].GetComponent<Slider>().value;
			}
			else
			{
				this.SliderObjSet[0].GetComponent<Slider>().value = this.SliderObjSet[1].GetComponent<Slider>().value;
			}
		}
		this.prevFloat[0] = this.SliderObjSet[0].GetComponent<Slider>().value;
		this.prevFloat[1] = this.SliderObjSet[1].GetComponent<Slider>().value;
		this.MasterVol.SetFloat("Master", 0.5f * this.SliderObjSet[4].GetComponent<Slider>().value - 45f);
		if (staticUIsystem.ToggleSet != null)
		{
			// Screen sleep and background running follow their toggles; a missing key counts as
			// off.
			if (staticUIsystem.ToggleSet.ContainsKey("AutoStopScreenSaver") && staticUIsystem.ToggleSet["AutoStopScreenSaver"])
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
		 	else
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
            if(staticUIsystem.ToggleSet.ContainsKey("GameBackEndPlay") && staticUIsystem.ToggleSet["GameBackEndPlay"])
			{
				Application.runInBackground = true;
			}
            else
			{
				Application.runInBackground = false;
			}
			// Cursor hiding: after 5 s the cursor hides and the pointer position is recorded. Any
			// key held, or any pointer movement, shows it again and restarts the timer.
			if (staticUIsystem.ToggleSet.ContainsKey("HideCursol") && staticUIsystem.ToggleSet["HideCursol"])
			{
				this.MouseHideTime += Time.deltaTime;
				if (this.MouseHideTime > 5f && Cursor.visible)
				{
					Cursor.visible = false;
					this.LastMousePosition = Input.mousePosition;
				}
				if ((Input.anyKey || this.LastMousePosition != Input.mousePosition) && !Cursor.visible)
				{
					Cursor.visible = true;
					this.MouseHideTime = 0f;
				}
			}
			else
			{
				Cursor.visible = true;
			}
			// While the config screen is open, control values are copied into the dictionaries
			// every frame, and SoundSys.VolumeChange is started each time.
			if (this.ConfigMode)
			{
				this.ChangeApply();
			}
			// Images 2 and 3 among the menu's children, counting inactive ones, are the skip and
			// auto icons. SkipAutoSprites 0/1 are skip off/on and 2/3 are auto off/on.
			if (base.GetComponent<ADVsys>().SkipMode)
			{
				this.Menu.gameObject.GetComponentsInChildren<Image>(true)[2].sprite = this.SkipAutoSprites[1];
			}
			else
			{
				this.Menu.gameObject.GetComponentsInChildren<Image>(true)[2].sprite = this.SkipAutoSprites[0];
			}
			if (base.GetComponent<ADVsys>().AutoMode)
			{
				this.Menu.gameObject.GetComponentsInChildren<Image>(true)[3].sprite = this.SkipAutoSprites[3];
			}
			else
			{
				this.Menu.gameObject.GetComponentsInChildren<Image>(true)[3].sprite = this.SkipAutoSprites[2];
			}
		}
		// Right-click, unless a confirmation panel is up, closes the config screen (which saves
		// it) and the save/load list. It also closes the extras screens, except while the CG
		// viewer is open, since the viewer handles its own right-click. More than one screen can
		// close on the same click.
		this.CloseFlag = false;
		if (FrameKeyManager.instance.getMouseButtonDown(1) && !base.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
		{
			if (this.ConfigMode)
			{
				this.GetparentSelect(100);
				this.CloseFlag = true;
			}
			if (this.saveloadUI.activeSelf)
			{
				this.SAVELOADClose();
				this.CloseFlag = true;
			}
			if (this.CGmode || this.MEMORYmode || this.BGMmode)
			{
				if (!this.cgPlayed)
				{
					this.Extramode(100);
					this.CloseFlag = true;
				}
			}
			// A right-click that closed nothing is handed to FrameKeyManager.releseMouseButton.
			if (!this.CloseFlag)
			{
				FrameKeyManager.instance.releseMouseButton(1);
			}
		}
		// Wheel up moves back: the previous CG page, or the previous unlocked image inside the
		// viewer, the previous replay page, and the previous BGM page of ten.
		if (Input.GetAxis("Mouse ScrollWheel") > 0f)
		{
			if (this.CGmode)
			{
				if (!this.cgPlayed)
				{
					this.CGbackpage();
				}
				else
				{
					this.SelectChildNumSet("Back");
				}
			}
			if (this.MEMORYmode)
			{
				this.MEMORYbackpage();
			}
			if (this.BGMmode)
			{
				this.ExtraBGMboxBack();
				return;
			}
		}
		else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
		{
			// Wheel down moves forward on the same screens.
			if (this.CGmode)
			{
				if (!this.cgPlayed)
				{
					this.CGnextpage();
				}
				else
				{
					this.SelectChildNumSet("Next");
				}
			}
			if (this.MEMORYmode)
			{
				this.MEMORYnextpage();
			}
			if (this.BGMmode)
			{
				this.ExtraBGMboxNext();
			}
		}
	}

	/// <summary>
	/// Sets window or fullscreen mode in both ToggleSet and toggles 0 and 1, keeping the two
	/// exclusive. Setting isOn also fires the toggles' change events.
	/// </summary>
	public void SetWindowMode(bool mode)
	{
		if (mode)
		{
			staticUIsystem.ToggleSet["Windowmode"] = true;
			staticUIsystem.ToggleSet["Screenmode"] = false;
			this.ToggleObjSet[0].GetComponent<Toggle>().isOn = true;
			this.ToggleObjSet[1].GetComponent<Toggle>().isOn = false;
			return;
		}
		staticUIsystem.ToggleSet["Windowmode"] = false;
		staticUIsystem.ToggleSet["Screenmode"] = true;
		this.ToggleObjSet[0].GetComponent<Toggle>().isOn = false;
		this.ToggleObjSet[1].GetComponent<Toggle>().isOn = true;
	}

	/// <summary>
	/// Types the preview sentence, showing one more character each step. Each step counts to 100
	/// and waits 0.01 s on every count divisible by slider 2 + 1. Slider 9 gives 10 waits (about
	/// 0.1 s) per character, slider 0 gives 100 waits, and 99 or more gives none. Each
	/// WaitForSeconds lasts at least one frame, so low frame rates slow the typing.
	/// </summary>
	public IEnumerator PreviewMessagePlay()
	{
		int num;
		for (int i = 0; i < "プレビューメッセージです。".Length; i = num + 1)
		{
			int num2 = (int)this.SliderObjSet[2].GetComponent<Slider>().value + 1;
			this.PreviewMessage.text = "プレビューメッセージです。".Substring(0, i);
			for (int j = 0; j < 100; j = num + 1)
			{
				if (j % num2 == 0 && num2 < 100)
				{
					yield return new WaitForSeconds(0.01f);
				}
				num = j;
			}
			num = i;
		}
		// After a 0.05 s pause a fresh copy of this coroutine starts and the current one ends, so
		// the preview repeats indefinitely.
		yield return new WaitForSeconds(0.05f);
		base.StartCoroutine(this.PreviewMessagePlay());
		yield break;
	}

	/// <summary>
	/// Sets preview panel opacity from a slider, with alpha = value / 100 (75 gives 0.75). Case 0
	/// updates images 1 and 2 of the base preview from slider 1. Case 1 updates image 1 of the full
	/// preview from slider 0. Image indices include inactive children, and other values of n do
	/// nothing.
	/// </summary>
	public void SliderValueChange(int n)
	{
		switch (n)
		{
			case 0:
				this.BASEMessagePreviewPanel.GetComponentsInChildren<Image>(true)[1].color = new Color(1f, 1f, 1f, 1f * this.SliderObjSet[1].GetComponent<Slider>().value / 100f);
				this.BASEMessagePreviewPanel.GetComponentsInChildren<Image>(true)[2].color = new Color(1f, 1f, 1f, 1f * this.SliderObjSet[1].GetComponent<Slider>().value / 100f);
				return;
			case 1:
				this.ALLMessagePreviewPanel.GetComponentsInChildren<Image>(true)[1].color = new Color(1f, 1f, 1f, 1f * this.SliderObjSet[0].GetComponent<Slider>().value / 100f);
				break;
			default:
				return;
		}
	}

	/// <summary>
	/// Shows the base preview (true) or the full-screen preview (false) and reapplies that panel's
	/// opacity. It also swaps both selector sprites, using sprites 2/1 for the base choice and 0/3
	/// for the full one.
	/// </summary>
	public void MessagePreviewPanelset(bool b)
	{
		if (b)
		{
			this.ALLMessagePreviewPanel.SetActive(false);
			this.BASEMessagePreviewPanel.SetActive(true);
			this.SliderValueChange(0);
			this.PreviewButton[0].sprite = this.PreviewButtonSpr[2];
			this.PreviewButton[1].sprite = this.PreviewButtonSpr[1];
			return;
		}
		this.ALLMessagePreviewPanel.SetActive(true);
		this.BASEMessagePreviewPanel.SetActive(false);
		this.SliderValueChange(1);
		this.PreviewButton[0].sprite = this.PreviewButtonSpr[0];
		this.PreviewButton[1].sprite = this.PreviewButtonSpr[3];
	}

	/// <summary>
	/// One easing step, run each frame the pointer is in the zone. The bar moves halfway to y = 0
	/// and snaps there once above −30. From −100 it goes to −50, then to −25, which snaps to 0.
	/// </summary>
	public void MenuOpen()
	{
		this.Menu.rectTransform.anchoredPosition += (new Vector2(0f, 0f) - this.Menu.rectTransform.anchoredPosition) / 2f;
		if (this.Menu.rectTransform.anchoredPosition.y > -30f)
		{
			this.Menu.rectTransform.anchoredPosition = new Vector2(0f, 0f);
		}
		staticUIsystem.ClickStop = true;
	}

	/// <summary>
	/// One easing step toward y = −100. The bar hides once it is within 30 of that value: from 0 it
	/// goes to −50, then to −75, where it hides without snapping.
	/// </summary>
	public void MenuClose()
	{
		this.Menu.rectTransform.anchoredPosition += (new Vector2(0f, -100f) - this.Menu.rectTransform.anchoredPosition) / 2f;
		staticUIsystem.ClickStop = false;
		if (Mathf.Abs(-100f - this.Menu.rectTransform.anchoredPosition.y) < 30f)
		{
			this.MenuClosing = false;
			this.Menu.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the 100 save slots, one per frame. Existing files are decrypted and passed to
	/// ScreenShotGet; missing ones get an empty slot. The quick save entry is filled last.
	/// </summary>
	private IEnumerator SaveLoadObjLoad()
	{
		string URL = "";
		int SaveExistNum = 1;
		RectTransform rt_sld = this.saveloadPanel.GetComponent<Image>().rectTransform;
		Vector2 sizeD = rt_sld.sizeDelta;
		// The content height fits 50 rows of two slots: 143 × 50 + 17 = 7167.
		sizeD.y = (float)(143 * Mathf.CeilToInt(50f) + 17);
		rt_sld.sizeDelta = sizeD;
		for (int i = 1; i <= 100; i++)
		{
			URL = this.statictemppath + "SAVE" + i.ToString("000") + "ScreenShot.png";
			FileInfo fileInfo = new FileInfo(this.statictemppath + "SAVE" + i.ToString("000") + ".txt");
			if (fileInfo.Exists)
			{
				if (fileInfo.Exists)
				{
					StreamReader streamReader = new StreamReader(fileInfo.OpenRead());
					string value = streamReader.ReadToEnd();
					streamReader.Close();
					// Each save file holds one AES-encrypted JSON SavedataSet. A decryption or
					// JSON error propagates and ends this coroutine.
					ADVsys.SavedataSet savedata = JsonConvert.DeserializeObject<ADVsys.SavedataSet>(JsonAesConvert.DecryptStringFromString_Aes(value));
					this.ScreenShotGet(i, URL, savedata, "LOAD", i);
					SaveExistNum++;
				}
			}
			else
			{
				// Empty slot: the button child is hidden, Type is cleared and the thumbnail is
				// turned off. The label is "No." plus a three-digit number, and the object is
				// named "NEWSAVE".
				GameObject gameObject = this.saveObjs[i - 1];
				RectTransform rectTransform = gameObject.GetComponent<Image>().rectTransform;
				SavePackAssign component = gameObject.GetComponent<SavePackAssign>();
				gameObject.transform.Find("Button").gameObject.SetActive(false);
				component.MainSystem = base.transform.gameObject;
				component.Type = "";
				component.SaveUIno = i.ToString("000");
				component.ScreenShotimg.enabled = false;
				gameObject.transform.SetParent(this.saveloadPanel.transform);
				// Odd slots go in the left column at x −180 and even ones in the right column at x
				// 630. The row is ceil(n / 2) and y = −143 × row + 143, so slots 1–2 sit at 0,
				// slots 3–4 at −143 and slot 100 at −7007.
				if (i % 2 == 1)
				{
					rectTransform.anchoredPosition = new Vector2(-180f, (float)(-143 * Mathf.CeilToInt((float)i * 1f / 2f) + 143));
				}
				else
				{
					rectTransform.anchoredPosition = new Vector2(630f, (float)(-143 * Mathf.CeilToInt((float)i * 1f / 2f) + 143));
				}
				rectTransform.localScale = new Vector3(1f, 1f, 1f);
				component.SaveDataText.text = "No." + i.ToString("000");
				gameObject.transform.name = "NEWSAVE";
			}
			yield return null;
		}
		this.QSAVEObjLoad();
		yield break;
	}

	/// <summary>
	/// Fills the quick save entry from SAVEQSAVE.txt and its screenshot, then shows it. With no
	/// file the entry is left unchanged. LoadImage replaces the 1280×720 texture size with the
	/// PNG's own size when it decodes the image.
	/// </summary>
	public void QSAVEObjLoad()
	{
		string URL = this.statictemppath + "SAVEQSAVEScreenShot.png";
		string path = this.statictemppath + "SAVEQSAVE.txt";
		Debug.LogError(this.statictemppath);
		FileInfo fileInfo = new FileInfo(path);
		if (fileInfo.Exists)
		{
			StreamReader streamReader = new StreamReader(fileInfo.OpenRead());
			string value = streamReader.ReadToEnd();
			streamReader.Close();
			ADVsys.SavedataSet savedataSet = JsonConvert.DeserializeObject<ADVsys.SavedataSet>(JsonAesConvert.DecryptStringFromString_Aes(value));
			GameObject gameObject = this.QSAVEobj;
			gameObject.GetComponent<SavePackAssign>().MainSystem = base.transform.gameObject;
			byte[] data = this.ReadPngFile(URL);
			Texture2D texture2D = new Texture2D(1280, 720, TextureFormat.ARGB32, false);
			ImageConversion.LoadImage(texture2D, data);
			texture2D.filterMode = FilterMode.Trilinear;
			// The label reads "Q.SAVE", the save time, a line break, then the chapter name.
			gameObject.GetComponent<SavePackAssign>().SaveDataText.text = "Q.SAVE " + savedataSet.SAVEtime + "\r\n" + savedataSet.ChapterName;
			gameObject.GetComponent<SavePackAssign>().SaveUIdetailtext = savedataSet.MainText;
			if (texture2D != null)
			{
				gameObject.GetComponent<SavePackAssign>().ScreenShotimg.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new Vector2(0f, 0f));
				gameObject.GetComponent<SavePackAssign>().ScreenShotimg.color = new Color(1f, 1f, 1f, 1f);
			}
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the save or load list. The detail fields are cleared, ADVsys.CheckStop is set and the
	/// flags are saved at once.
	/// </summary>
	private IEnumerator SaveLoadOpenCor(string get)
	{
		this.SaveUIno.text = "";
		this.SaveUIchapter.text = "";
		this.SaveUItime.text = "";
		this.SaveUIdetailtext.text = "";
		this.thumnailDetail.sprite = null;
		this.thumnailDetail.color = new Color(1f, 1f, 1f, 0f);
		base.GetComponent<ADVsys>().CheckStop = true;
		this.StaticFlagSave(true);
		// A TEMP.png screenshot is captured only when the list is not already open and no
		// confirmation panel is up. The capture starts before this call shows the list.
		if (!this.saveloadUI.activeSelf && !base.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
		{
			base.StartCoroutine(base.GetComponent<ADVsys>().CaptureScreenShot(this.statictemppath + "TEMP.png", true));
		}
		this.nowMode = get;
		if (get == "SAVE")
		{
			this.SAVEtitlePanel.SetActive(true);
			this.LOADtitlePanel.SetActive(false);
			this.QSAVEobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("1212/本編/本編/セーブロ―ド/セーブロード画像/クイックセーブロード枠/セーブクイック枠");
			this.QSAVEobj.GetComponent<SavePackAssign>().Type = "SAVE";
			this.SaveScrollbar.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("1212/本編/本編/セーブロ―ド/セーブロード画像/セーブゲージ");
			this.saveloadUI.SetActive(true);
			RectTransform rt = this.saveloadPanel.GetComponent<Image>().rectTransform;
			float num = 0f;
			// The scroll position from the last close in this mode is restored from PlayerPrefs.
			if (PlayerPrefs.HasKey("SAVEPos"))
			{
				num = PlayerPrefs.GetFloat("SAVEPos");
				Vector2 anchoredPosition = rt.anchoredPosition;
				anchoredPosition.y = num;
				rt.anchoredPosition = anchoredPosition;
			}
			this.saveloadcon.gameObject.GetComponent<ScrollRect>().enabled = true;
			this.saveloadcon.UpdatePos();
			this.saveloadcon.played = true;
			// After one frame every slot, empty or not, gets Type "SAVE" and the save hover
			// sprite.
			yield return null;
			for (int i = 1; i <= 100; i++)
			{
				this.saveObjs[i - 1].GetComponent<SavePackAssign>().Type = get;
				SpriteState spriteState = this.saveObjs[i - 1].GetComponent<DoubleClickButton>().spriteState;
				spriteState.highlightedSprite = this.saveloadSprites[0];
				spriteState.pressedSprite = this.saveloadSprites[0];
				spriteState.selectedSprite = this.saveloadSprites[0];
				this.saveObjs[i - 1].GetComponent<DoubleClickButton>().spriteState = spriteState;
			}
		}
		else if (get == "LOAD")
		{
			this.QSAVEobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("1212/本編/本編/セーブロ―ド/セーブロード画像/クイックセーブロード枠/ロードクイック枠");
			this.QSAVEobj.GetComponent<SavePackAssign>().Type = "LOAD";
			this.SaveScrollbar.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("1212/本編/本編/セーブロ―ド/セーブロード画像/ロードゲージ");
			this.SAVEtitlePanel.SetActive(false);
			this.LOADtitlePanel.SetActive(true);
			this.saveloadUI.SetActive(true);
			RectTransform rt = this.saveloadPanel.GetComponent<Image>().rectTransform;
			float num2 = 0f;
			if (PlayerPrefs.HasKey("LOADPos"))
			{
				num2 = PlayerPrefs.GetFloat("LOADPos");
				Vector2 anchoredPosition2 = rt.anchoredPosition;
				anchoredPosition2.y = num2;
				rt.anchoredPosition = anchoredPosition2;
				Debug.LogError(num2);
			}
			this.saveloadcon.gameObject.GetComponent<ScrollRect>().enabled = true;
			this.saveloadcon.UpdateLoadPos();
			this.saveloadcon.played = true;
			yield return null;
			// In load mode only slots with an enabled thumbnail image, meaning slots filled from a
			// file, get Type "LOAD"; empty slots get "".
			for (int i = 1; i <= 100; i++)
			{
				if (this.saveObjs[i - 1].GetComponent<SavePackAssign>().ScreenShotimg.enabled)
				{
					this.saveObjs[i - 1].GetComponent<SavePackAssign>().Type = get;
				}
				else
				{
					this.saveObjs[i - 1].GetComponent<SavePackAssign>().Type = "";
				}
				SpriteState spriteState2 = this.saveObjs[i - 1].GetComponent<DoubleClickButton>().spriteState;
				spriteState2.highlightedSprite = this.saveloadSprites[1];
				spriteState2.pressedSprite = this.saveloadSprites[1];
				spriteState2.selectedSprite = this.saveloadSprites[1];
				this.saveObjs[i - 1].GetComponent<DoubleClickButton>().spriteState = spriteState2;
			}
		}
		// The quick-load menu button is enabled here if a quick save file exists.
		this.QSAVECheck("QSAVE");
		yield break;
	}

	/// <summary>
	/// Closes the config screen first (which saves it), pauses ADVsys through directionStopFlag,
	/// remembers the mode for SAVELOADClose and starts the opening coroutine.
	/// </summary>
	public void SAVELOADOpen(string get)
	{
		if (this.ConfigMode)
		{
			this.GetparentSelect(100);
		}
		base.GetComponent<ADVsys>().directionStopFlag = true;
		this.tempGet = get;
		base.StartCoroutine(this.SaveLoadOpenCor(get));
	}

	/// <summary>
	/// Acts only when the list is open: it resumes ADVsys, hides the list and stores its scroll
	/// position under the mode remembered by SAVELOADOpen.
	/// </summary>
	public void SAVELOADClose()
	{
		if (this.saveloadUI.gameObject.activeSelf)
		{
			base.GetComponent<ADVsys>().directionStopFlag = false;
			base.StopCoroutine("SAVELOADOpen");
			this.saveloadUI.SetActive(false);
			base.GetComponent<ADVsys>().CheckStop = false;
			if (this.tempGet == "SAVE")
			{
				this.saveloadcon.savePos();
				return;
			}
			this.saveloadcon.loadPos();
		}
	}

	/// <summary>
	/// Stores the scroll position for the current mode without closing the list.
	/// </summary>
	public void SAVELOADPosUpdate()
	{
		if (this.tempGet == "SAVE")
		{
			this.saveloadcon.savePos();
			return;
		}
		this.saveloadcon.loadPos();
	}

	/// <summary>
	/// Fills slot get from savedata on the same two-column grid as SaveLoadObjLoad and names it
	/// with tempNo as three digits. The label becomes, for example, "No.007 &lt;time&gt;" with the
	/// chapter on a second line. Time, chapter and text are stored for the detail view. The PNG at
	/// URL becomes the thumbnail with a bottom-left pivot, and the panel is then resized to 1280 ×
	/// 7167.
	/// </summary>
	public void ScreenShotGet(int get, string URL, ADVsys.SavedataSet savedata, string gettype, int tempNo)
	{
		RectTransform rectTransform = this.saveloadPanel.GetComponent<Image>().rectTransform;
		GameObject gameObject;
		if (gettype == "SAVE")
		{
			gameObject = this.saveObjs[get - 1];
		}
		else
		{
			gameObject = this.saveObjs[get - 1];
		}
		RectTransform rectTransform2 = gameObject.GetComponent<Image>().rectTransform;
		SavePackAssign component = gameObject.GetComponent<SavePackAssign>();
		component.MainSystem = base.transform.gameObject;
		gameObject.transform.SetParent(this.saveloadPanel.transform);
		gameObject.transform.name = tempNo.ToString("000");
		component.Type = gettype;
		if (get % 2 == 1)
		{
			rectTransform2.anchoredPosition = new Vector2(-180f, (float)(-143 * Mathf.CeilToInt((float)get * 1f / 2f) + 143));
		}
		else
		{
			rectTransform2.anchoredPosition = new Vector2(630f, (float)(-143 * Mathf.CeilToInt((float)get * 1f / 2f) + 143));
		}
		this.saveObjs[get - 1].GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
		byte[] data = this.ReadPngFile(URL);
		Texture2D texture2D = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		ImageConversion.LoadImage(texture2D, data);
		component.SaveDataText.text = "No." + tempNo.ToString("000") + " " + savedata.SAVEtime + "\r\n" + savedata.ChapterName;
		component.SaveUIno = tempNo.ToString("000");
		component.SaveUItime = savedata.SAVEtime;
		component.SaveUIchapter = savedata.ChapterName;
		component.SaveUIdetailtext = savedata.MainText;
		if (texture2D != null)
		{
			component.ScreenShotimg.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new Vector2(0f, 0f));
		}
		rectTransform.sizeDelta = new Vector2(1280f, (float)(143 * Mathf.CeilToInt(50f) + 17));
	}

	/// <summary>
	/// Reads the whole file. A missing file makes FileStream throw, so callers must pass only
	/// screenshots that exist.
	/// </summary>
	private byte[] ReadPngFile(string path)
	{
		BinaryReader binaryReader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
		byte[] result = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
		binaryReader.Close();
		return result;
	}

	/// <summary>
	/// Writes ConfigSetting.txt in ADVsys's folder as one line: toggles, sliders, voice volumes and
	/// voice mutes, each serialized to JSON and encrypted separately, joined by '／'. Config_LOAD
	/// splits on that character, so the encrypted text must not contain it.
	/// </summary>
	public void Config_SAVE()
	{
		Debug.Log("設定が保存されました");
		// Window mode is switched on when neither screen mode is set, so a saved config always
		// names one of them.
		if (!staticUIsystem.ToggleSet["Windowmode"] && !staticUIsystem.ToggleSet["Screenmode"])
		{
			staticUIsystem.ToggleSet["Windowmode"] = true;
		}
		string toggleText = JsonConvert.SerializeObject(staticUIsystem.ToggleSet);
		string sliderText = JsonConvert.SerializeObject(staticUIsystem.SliderSet);
		string voiceValueText = JsonConvert.SerializeObject(staticUIsystem.IndivisualVoiceValue);
		string voiceMuteText = JsonConvert.SerializeObject(staticUIsystem.IndivisualVoiceMute);
		Debug.LogError(toggleText);
		string path = base.gameObject.GetComponent<ADVsys>().statictemppath + "ConfigSetting.txt";
		toggleText = JsonAesConvert.EncryptStringToString_Aes(toggleText);
		sliderText = JsonAesConvert.EncryptStringToString_Aes(sliderText);
		voiceValueText = JsonAesConvert.EncryptStringToString_Aes(voiceValueText);
		voiceMuteText = JsonAesConvert.EncryptStringToString_Aes(voiceMuteText);
		StreamWriter streamWriter = new StreamWriter(path, false);
		streamWriter.WriteLine(string.Concat(new string[]
		{
			toggleText,
			"／",
			sliderText,
			"／",
			voiceValueText,
			"／",
			voiceMuteText
		}));
		streamWriter.Flush();
		streamWriter.Close();
		Debug.Log(path);
	}

	/// <summary>
	/// Reads ConfigSetting.txt. With four or more sections, the loaded toggles and sliders replace
	/// ToggleSet and SliderSet outright, and each control whose name is present takes its saved
	/// value. Keys missing from the file stay missing until ChangeApply writes them back. Setting
	/// isOn and value fires the controls' change events.
	/// </summary>
	public void Config_LOAD()
	{
		string path = base.gameObject.GetComponent<ADVsys>().statictemppath + "ConfigSetting.txt";
		FileInfo fileInfo = new FileInfo(path);
		if (fileInfo.Exists)
		{
			StreamReader streamReader = new StreamReader(fileInfo.OpenRead());
			string text = streamReader.ReadToEnd();
			streamReader.Close();
			Dictionary<string, bool> toggleSet = new Dictionary<string, bool>();
			Dictionary<string, int> sliderSet = new Dictionary<string, int>();
			Dictionary<string, int> voiceValue = new Dictionary<string, int>();
			Dictionary<string, bool> voiceMute = new Dictionary<string, bool>();
			string[] fields = text.Split(new char[]
			{
				'／'
			});
			// With fewer than four sections, every dictionary is left as it was.
			if (fields.Length >= 4)
			{
				Debug.Log("正常にコンフィグのロードが機能しています//" + path);
				toggleSet = JsonConvert.DeserializeObject<Dictionary<string, bool>>(JsonAesConvert.DecryptStringFromString_Aes(fields[0]));
				sliderSet = JsonConvert.DeserializeObject<Dictionary<string, int>>(JsonAesConvert.DecryptStringFromString_Aes(fields[1]));
				voiceValue = JsonConvert.DeserializeObject<Dictionary<string, int>>(JsonAesConvert.DecryptStringFromString_Aes(fields[2]));
				voiceMute = JsonConvert.DeserializeObject<Dictionary<string, bool>>(JsonAesConvert.DecryptStringFromString_Aes(fields[3]));
				staticUIsystem.ToggleSet = toggleSet;
				staticUIsystem.SliderSet = sliderSet;
				for (int i = 0; i < this.ToggleObjSet.Length; i++)
				{
					if (this.ToggleObjSet[i] == null)
					{
						break;
					}
					if (toggleSet.ContainsKey(this.ToggleObjSet[i].transform.name))
					{
						this.ToggleObjSet[i].GetComponent<Toggle>().isOn = toggleSet[this.ToggleObjSet[i].transform.name];
					}
				}
				for (int j = 0; j < this.SliderObjSet.Length; j++)
				{
					if (this.SliderObjSet[j] == null)
					{
						break;
					}
					if (sliderSet.ContainsKey(this.SliderObjSet[j].transform.name))
					{
						this.SliderObjSet[j].GetComponent<Slider>().value = (float)sliderSet[this.SliderObjSet[j].transform.name];
					}
				}
				staticUIsystem.IndivisualVoiceValue = voiceValue;
				staticUIsystem.IndivisualVoiceMute = voiceMute;
			}
			else
			{
				Debug.Log("データ不足");
			}
		}
		else
		{
			// With no file, the controls are reset to inspector defaults and copied into the
			// dictionaries, but nothing is written.
			this.ConfigReset();
			this.ChangeApply();
		}
		// The window manager's fullscreen state follows Screenmode, or is fullscreen when no
		// settings exist.
		this.AfterLoad = true;
		if (staticUIsystem.ToggleSet != null)
		{
			WindowManager.windowManager.fullScreen = staticUIsystem.ToggleSet["Screenmode"];
		}
		else
		{
			WindowManager.windowManager.fullScreen = true;
		}
		WindowManager.windowManager.first = true;
	}

	/// <summary>
	/// Copies every control up to the first null entry into the dictionaries; the indexer adds any
	/// missing keys. Slider values are truncated, so 72.6 becomes 72. SoundSys.VolumeChange is then
	/// started.
	/// </summary>
	public void ChangeApply()
	{
		for (int i = 0; i < this.ToggleObjSet.Length; i++)
		{
			if (this.ToggleObjSet[i] == null)
			{
				break;
			}
			if (this.ToggleObjSet[i].GetComponent<Toggle>().isOn)
			{
				staticUIsystem.ToggleSet[this.ToggleObjSet[i].transform.name] = true;
			}
			else
			{
				staticUIsystem.ToggleSet[this.ToggleObjSet[i].transform.name] = false;
			}
		}
		for (int j = 0; j < this.SliderObjSet.Length; j++)
		{
			if (this.SliderObjSet[j] == null)
			{
				break;
			}
			staticUIsystem.SliderSet[this.SliderObjSet[j].transform.name] = (int)this.SliderObjSet[j].GetComponent<Slider>().value;
		}
		base.StartCoroutine(base.GetComponent<SoundSys>().VolumeChange());
	}

	/// <summary>
	/// Destroys every child of the save panel. DestroyImmediate removes a child at once, so child 0
	/// is a different object on each pass, and the count is taken beforehand.
	/// </summary>
	public void SaveDataObjDelete()
	{
		int childCount = this.saveloadPanel.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			UnityEngine.Object.DestroyImmediate(this.saveloadPanel.transform.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// Writes FlagSave.txt. A forced call writes at once. An unforced call within 5 s of the last
	/// write defers to DelayStaticFlagSave: after a write at 10 s, a call at 12 s produces a write
	/// on the first frame at or after 15 s.
	/// </summary>
	public void StaticFlagSave(bool absolute = false)
	{
		float time = Time.time;
		if (absolute)
		{
			this.lastFlagSaveTime = time;
		}
		else if (time - this.lastFlagSaveTime < 5f)
		{
			base.StartCoroutine(this.DelayStaticFlagSave());
			return;
		}
		this.lastFlagSaveTime = time;
		// Null dictionaries become empty ones, so each section serializes to an empty JSON object.
		if (staticUIsystem.CGopenFlag == null)
		{
			staticUIsystem.CGopenFlag = new Dictionary<string, string>();
		}
		if (staticUIsystem.MemoryOpenFlag == null)
		{
			staticUIsystem.MemoryOpenFlag = new Dictionary<string, int>();
		}
		if (staticUIsystem.VoiceOpenFlag == null)
		{
			staticUIsystem.VoiceOpenFlag = new Dictionary<string, int>();
		}
		if (staticUIsystem.SoundOpenFlag == null)
		{
			staticUIsystem.SoundOpenFlag = new Dictionary<string, bool>();
		}
		if (staticUIsystem.GlobalFlag == null)
		{
			staticUIsystem.GlobalFlag = new Dictionary<string, bool>();
		}
		if (staticUIsystem.GlobalSystemValue == null)
		{
			staticUIsystem.GlobalSystemValue = new Dictionary<string, string>();
		}
		if (base.GetComponent<ADVsys>().AlreadyReadNum == null)
		{
			base.GetComponent<ADVsys>().AlreadyReadNum = new List<int>();
		}
		Debug.Log("統合フラグがセーブされました");
		string cgText = JsonConvert.SerializeObject(staticUIsystem.CGopenFlag);
		string memoryText = JsonConvert.SerializeObject(staticUIsystem.MemoryOpenFlag);
		Debug.Log(memoryText);
		string voiceText = JsonConvert.SerializeObject(staticUIsystem.VoiceOpenFlag);
		string soundText = JsonConvert.SerializeObject(staticUIsystem.SoundOpenFlag);
		string globalFlagText = JsonConvert.SerializeObject(staticUIsystem.GlobalFlag);
		string alreadyReadText = string.Empty;
		// Each already-read entry becomes "name＊[1,2]＊", and the entries are concatenated;
		// StaticFlagLoad splits them back on '＊'.
		for (int i = 0; i < ADVsys.alreadyLists.Count; i++)
		{
			alreadyReadText = string.Concat(new string[]
			{
				alreadyReadText,
				ADVsys.alreadyLists[i].fileName,
				"＊",
				JsonConvert.SerializeObject(ADVsys.alreadyLists[i].readNum),
				"＊"
			});
		}
		string globalValueText = JsonConvert.SerializeObject(staticUIsystem.GlobalSystemValue);
		string path = base.gameObject.GetComponent<ADVsys>().statictemppath + "FlagSave.txt";
		Debug.LogError("SAVEPATH:" + path);
		Debug.LogError(globalFlagText);
		Debug.LogError(staticUIsystem.GlobalSystemValue);
		cgText = JsonAesConvert.EncryptStringToString_Aes(cgText);
		memoryText = JsonAesConvert.EncryptStringToString_Aes(memoryText);
		voiceText = JsonAesConvert.EncryptStringToString_Aes(voiceText);
		soundText = JsonAesConvert.EncryptStringToString_Aes(soundText);
		globalFlagText = JsonAesConvert.EncryptStringToString_Aes(globalFlagText);
		alreadyReadText = JsonAesConvert.EncryptStringToString_Aes(alreadyReadText);
		globalValueText = JsonAesConvert.EncryptStringToString_Aes(globalValueText);
		// Section order is CG, replay, voice, already-read, global flags, sound, global values.
		// StaticFlagLoad reads the sections by these positions.
		StreamWriter streamWriter = new StreamWriter(path, false);
		streamWriter.WriteLine(string.Concat(new string[]
		{
			cgText,
			"／",
			memoryText,
			"／",
			voiceText,
			"／",
			alreadyReadText,
			"／",
			globalFlagText,
			"／",
			soundText,
			"／",
			globalValueText
		}));
		streamWriter.Flush();
		streamWriter.Close();
	}

	/// <summary>
	/// Only the first deferred request waits; any others end at once. It waits until 5 s have
	/// passed since lastFlagSaveTime, which a forced save in the meantime moves later, and then
	/// forces a write.
	/// </summary>
	private IEnumerator DelayStaticFlagSave()
	{
		if (!this.delaySaveFlag)
		{
			this.delaySaveFlag = true;
			while (Time.time - this.lastFlagSaveTime < 5f)
			{
				yield return null;
			}
			this.StaticFlagSave(true);
			this.delaySaveFlag = false;
		}
		yield break;
	}

	/// <summary>
	/// Reads FlagSave.txt once per component. All unlock dictionaries are emptied first, so with no
	/// file, or fewer than five sections, they stay empty. ADVsys.alreadyLists is replaced only
	/// when the load succeeds.
	/// </summary>
	public void StaticFlagLoad()
	{
		if (!this.flagLoadOnce)
		{
			this.flagLoadOnce = true;
			Debug.Log("統合フラグがロードされました");
			this.TempPathSet();
			staticUIsystem.CGopenFlag = new Dictionary<string, string>();
			staticUIsystem.MemoryOpenFlag = new Dictionary<string, int>();
			staticUIsystem.VoiceOpenFlag = new Dictionary<string, int>();
			staticUIsystem.SoundOpenFlag = new Dictionary<string, bool>();
			staticUIsystem.GlobalFlag = new Dictionary<string, bool>();
			staticUIsystem.GlobalSystemValue = new Dictionary<string, string>();
			FileInfo fileInfo = new FileInfo(base.gameObject.GetComponent<ADVsys>().statictemppath + "FlagSave.txt");
			if (fileInfo.Exists)
			{
				StreamReader streamReader = new StreamReader(fileInfo.OpenRead());
				string value = streamReader.ReadToEnd();
				Debug.Log(value);
				streamReader.Close();

				Dictionary<string, string> cgOpenFlag = new Dictionary<string, string>();

				Dictionary<string, int> memoryOpenFlag = new Dictionary<string, int>();
				Dictionary<string, int> voiceOpenFlag = new Dictionary<string, int>();
				Dictionary<string, bool> soundOpenFlag = new Dictionary<string, bool>();
				List<ADVsys.AlreadyList> alreadyLists = new List<ADVsys.AlreadyList>();
				Dictionary<string, string> globalSystemValue = new Dictionary<string, string>();

				string[] fields = value.Split(new char[]
				{
					'／'
				});
				// Five sections are required. Sound needs a sixth and global values a seventh, so
				// shorter files still load with those dictionaries left empty.
				if (fields.Length >= 5)
				{
					cgOpenFlag = JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonAesConvert.DecryptStringFromString_Aes(fields[0]));
					memoryOpenFlag = JsonConvert.DeserializeObject<Dictionary<string, int>>(JsonAesConvert.DecryptStringFromString_Aes(fields[1]));
					voiceOpenFlag = JsonConvert.DeserializeObject<Dictionary<string, int>>(JsonAesConvert.DecryptStringFromString_Aes(fields[2]));
					if (fields.Length > 5)
					{
						soundOpenFlag = JsonConvert.DeserializeObject<Dictionary<string, bool>>(JsonAesConvert.DecryptStringFromString_Aes(fields[5]));
					}
					// Parts alternate between a name and a JSON list. "a＊[1,2]＊b＊[3]＊" splits into
					// five parts, read as (a, [1,2]) and (b, [3]); the empty part after the last
					// '＊' has no partner and is dropped.
					string[] alreadyReadParts = JsonAesConvert.DecryptStringFromString_Aes(fields[3]).Split(new char[]
					{
						'＊'
					});
					for (int i = 0; i + 1 < alreadyReadParts.Length; i += 2)
					{
						ADVsys.AlreadyList item = new ADVsys.AlreadyList();
						item.fileName = alreadyReadParts[i];
						item.readNum = JsonConvert.DeserializeObject<List<int>>(alreadyReadParts[i + 1]);
						alreadyLists.Add(item);
					}
					Dictionary<string, bool> globalFlag = JsonConvert.DeserializeObject<Dictionary<string, bool>>(JsonAesConvert.DecryptStringFromString_Aes(fields[4]));
					if (fields.Length > 6)
					{
						globalSystemValue = JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonAesConvert.DecryptStringFromString_Aes(fields[6]));
					}
					staticUIsystem.CGopenFlag = cgOpenFlag;
					staticUIsystem.MemoryOpenFlag = memoryOpenFlag;
					staticUIsystem.VoiceOpenFlag = voiceOpenFlag;
					staticUIsystem.SoundOpenFlag = soundOpenFlag;
					ADVsys.alreadyLists = alreadyLists;
					staticUIsystem.GlobalFlag = globalFlag;
					Debug.LogError("グローバルフラグロード");
					Debug.LogError(JsonAesConvert.DecryptStringFromString_Aes(fields[4]));
					foreach (object obj in staticUIsystem.GlobalFlag)
					{
						Debug.LogError(obj);
					}
					Debug.LogError(JsonAesConvert.DecryptStringFromString_Aes(fields[4]));
					staticUIsystem.GlobalSystemValue = globalSystemValue;
					return;
				}
				Debug.Log("データ不足");
			}
		}
	}

	/// <summary>
	/// Switches the extras screens: 0 CG, 1 replay, 2 BGM, 99 toggles CG and 100 closes all of
	/// them. The blocks after the mode change open or hide each panel from the resulting flags.
	/// </summary>
	public void Extramode(int get)
	{
		if (get == 0)
		{
			this.CGmode = true;
			this.MEMORYmode = false;
			this.BGMmode = false;
		}
		if (get == 1)
		{
			this.CGmode = false;
			this.MEMORYmode = true;
			this.BGMmode = false;
		}
		if (get == 2)
		{
			this.CGmode = false;
			this.MEMORYmode = false;
			this.BGMmode = true;
		}
		if (get == 99)
		{
			if (!this.CGmode)
			{
				this.CGmode = true;
				this.MEMORYmode = false;
				this.BGMmode = false;
			}
			else
			{
				this.CGmode = false;
				this.MEMORYmode = false;
				this.BGMmode = false;
			}
		}
		// Closing stops BGM01 and clears the track selection. On the title screen it also marks
		// the extras track as off and restarts title music if channel 0 is silent.
		if (get == 100)
		{
			this.CGmode = false;
			this.MEMORYmode = false;
			this.BGMmode = false;
			this.playFirst = false;
			base.GetComponent<SoundSys>().BGM01.Stop();
			if (base.GetComponent<ADVsys>().isTitle)
			{
				OnePlayDataManager.me.SetBoolList("ExtraBgm", false);
				if (!base.GetComponent<SoundSys>().BgmPlayingCheck(0))
				{
					UnityEngine.Object.FindObjectOfType<TITLEsys>().BgmRestart();
				}
			}
			this.SetSelectBGM(null);
			this.PlayOrStop = true;
			this.UIjacketTitle.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			this.UIjacketSprite.GetComponent<Image>().sprite = null;
			this.SelectBGMcode = "";
			this.SelectedBGMbutton = null;
		}
		// Opening CG restarts title music if nothing is playing. The page count is floor(entries /
		// 15) + 1, so 31 entries give 3 pages.
		if (this.CGmode)
		{
			if (!base.GetComponent<SoundSys>().BGM01.isPlaying && !base.GetComponent<SoundSys>().BgmPlayingCheck(0))
			{
				UnityEngine.Object.FindObjectOfType<TITLEsys>().BgmRestart();
			}
			this.BreakPointMem = CSVDataManager.instance.listCg.Count - 1;
			this.CGpageNum = 0;
			this.TextCGpageText.text = (this.SelectParentCGNum + 1).ToString() + "/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
			base.StartCoroutine(this.CgOpenCor());
		}
		else
		{
			this.CGmodePanel.SetActive(false);
		}
		if (this.MEMORYmode)
		{
			// When returning from a replay that interrupted an extras track, that clip resumes at
			// its saved time, once.
			if (OnePlayDataManager.me.GetBoolList("replay"))
			{
				if (OnePlayDataManager.me.GetBoolList("ExtraBgm"))
				{
					base.StartCoroutine(base.GetComponent<SoundSys>().BgmStop(0));
					this.playFirst = true;
					base.GetComponent<SoundSys>().BGM01.clip = OnePlayDataManager.me.ExtraBgm;
					base.GetComponent<SoundSys>().BGM01.time = OnePlayDataManager.me.GetFloatList("extraBgmTime");
					base.GetComponent<SoundSys>().BGM01.Play();
					OnePlayDataManager.me.SetBoolList("replay", false);
				}
			}
			if (!base.GetComponent<SoundSys>().BGM01.isPlaying && !base.GetComponent<SoundSys>().BgmPlayingCheck(0))
			{
				UnityEngine.Object.FindObjectOfType<TITLEsys>().BgmRestart();
			}
			this.MEMORYpageNum = 0;
			base.StartCoroutine(this.MemoryOpenCor2());
		}
		else
		{
			this.MEMORYmodePanel.SetActive(false);
		}
		// Opening BGM sets the play/stop icon to match whether BGM01 is playing and stops channel
		// 0 music. A track stored in ExtraBgmNo is reselected without playing.
		if (this.BGMmode)
		{
			this.ExtraStopDelta.gameObject.SetActive(false);
			this.ExtraPlayDelta.gameObject.SetActive(true);
			this.BGMmodePanel.SetActive(true);
			if (base.GetComponent<SoundSys>().BGM01.isPlaying)
			{
				this.ExtraStopDelta.gameObject.SetActive(true);
				this.ExtraPlayDelta.gameObject.SetActive(false);
			}
			base.StartCoroutine(base.GetComponent<SoundSys>().BgmStop(0));
			if (OnePlayDataManager.me.GetintList("ExtraBgmNo") != -1)
			{
				this.BGMpack[OnePlayDataManager.me.GetintList("ExtraBgmNo")].GetComponent<ExtraBGM>().MainSystem = base.gameObject;
				this.BGMpack[OnePlayDataManager.me.GetintList("ExtraBgmNo")].GetComponent<ExtraBGM>().SelectNotPlay();
			}
			this.Check();
			return;
		}
		// For any mode other than BGM, the browsed index resets to 0 before Check redraws.
		this.BGMmodePanel.SetActive(false);
		this.NowSelectBGMnum = 0;
		this.Check();
	}

	/// <summary>
	/// Moves the CG grid one page (1550 units) left and loads that page. The next arrow hides on
	/// the last page, whose index is floor(entries / 15). The back arrow hides only when the grid
	/// is at x 0.
	/// </summary>
	public void CGnextpage()
	{
		if (this.CG_BOX.GetComponent<Image>().rectTransform.anchoredPosition.x == 0f)
		{
			this.CGbackButtondelta.SetActive(false);
		}
		if (this.CGpageNum < Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f))
		{
			this.CGpageNum++;
			this.CG_BOX.GetComponent<Image>().rectTransform.anchoredPosition += new Vector2(-1550f, 0f);
			this.CGbackButtondelta.SetActive(true);
			if (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) == this.CGpageNum)
			{
				this.CGnextButtondelta.SetActive(false);
			}
			base.StartCoroutine(this.CgPageUpdate());
		}
		this.TextCGpageText.text = (this.CGpageNum + 1).ToString() + "/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
	}

	/// <summary>
	/// Moves back one page if the grid is at least one page to the left, reloading that page. The
	/// back arrow hides at x 0.
	/// </summary>
	public void CGbackpage()
	{
		if (this.CG_BOX.GetComponent<Image>().rectTransform.anchoredPosition.x <= -1550f)
		{
			this.CG_BOX.GetComponent<Image>().rectTransform.anchoredPosition += new Vector2(1550f, 0f);
			this.CGpageNum--;
			this.CGnextButtondelta.SetActive(true);
			base.StartCoroutine(this.CgPageUpdate());
		}
		if (this.CG_BOX.GetComponent<Image>().rectTransform.anchoredPosition.x == 0f)
		{
			this.CGbackButtondelta.SetActive(false);
		}
		this.TextCGpageText.text = (this.CGpageNum + 1).ToString() + "/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
	}

	/// <summary>
	/// Replay version of CGnextpage. It also reads BreakPointMem, which the replay grid sets from
	/// listReplay.
	/// </summary>
	public void MEMORYnextpage()
	{
		if (this.MEMORY_BOX.GetComponent<Image>().rectTransform.anchoredPosition.x == 0f)
		{
			this.MEMORYbackButtondelta.SetActive(false);
		}
		if (this.MEMORYpageNum < Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f))
		{
			this.MEMORYpageNum++;
			this.MEMORY_BOX.GetComponent<Image>().rectTransform.anchoredPosition += new Vector2(-1550f, 0f);
			this.MEMORYbackButtondelta.SetActive(true);
			if (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) == this.MEMORYpageNum)
			{
				this.MEMORYnextButtondelta.SetActive(false);
			}
			base.StartCoroutine(this.MemoryPageUpdate());
		}
		this.TextMEMORYpageText.text = (this.MEMORYpageNum + 1).ToString() + "/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
	}

	/// <summary>
	/// Replay version of CGbackpage.
	/// </summary>
	public void MEMORYbackpage()
	{
		if (this.MEMORY_BOX.GetComponent<Image>().rectTransform.anchoredPosition.x <= -1550f)
		{
			this.MEMORY_BOX.GetComponent<Image>().rectTransform.anchoredPosition += new Vector2(1550f, 0f);
			this.MEMORYpageNum--;
			this.MEMORYnextButtondelta.SetActive(true);
			base.StartCoroutine(this.MemoryPageUpdate());
		}
		if (this.MEMORY_BOX.GetComponent<Image>().rectTransform.anchoredPosition.x == 0f)
		{
			this.MEMORYbackButtondelta.SetActive(false);
		}
		this.TextMEMORYpageText.text = (this.MEMORYpageNum + 1).ToString() + "/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
	}

	/// <summary>
	/// Opens the viewer on CG get, using the last listCg row whose column 0 equals get, or row 0 if
	/// none matches. The CG must have a CGopenFlag entry at least as long as its number of image
	/// columns, or indexing throws.
	/// </summary>
	public IEnumerator CGmodePlay(string get)
	{
		int index = 0;
		for (int j = 1; j < CSVDataManager.instance.listCg.Count; j++)
		{
			if (CSVDataManager.instance.listCg[j][0] == get)
			{
				index = j;
			}
		}
		this.SelectParentCGNum = index;
		bool test = false;
		this.SelectChildNum = -1;
		this.CGPanal.gameObject.SetActive(true);
		string tempData = staticUIsystem.CGopenFlag["CG" + CSVDataManager.instance.listCg[index][0]];
		// Image column i pairs with mask character i − 2; only '1' images become scroll panels.
		for (int i = 2; i < CSVDataManager.instance.listCg[index].Count; i++)
		{
			if (tempData[i - 2] == '1')
			{
				Sprite sprite = SpriteLoad("cgimage/" + CSVDataManager.instance.listCg[index][i]);
				UnityEngine.Object.Instantiate<GameObject>(this.CGprefab, this.cgScrollTransform).GetComponent<Image>().sprite = sprite;
			}
		}
		this.CGPanal.GetComponent<SimpleScrollSnap>().Setup();
		// Panels were made for the unlocked images alone, so the locked images' '0's are dropped
		// from the mask. Old number buttons are destroyed before new ones are built. Each new
		// button takes the next mask character, and '1' makes it interactable. The first such
		// button becomes the shown image.
		tempData = tempData.Replace("0", "");
		for (int k = 0; k < this.NumberBox.transform.childCount; k++)
		{
			UnityEngine.Object.Destroy(this.NumberBox.transform.GetChild(k).gameObject);
		}
		for (int l = 0; l < this.cgScrollTransform.childCount; l++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.NumberButton, new Vector3(0f, 0f, 0f), Quaternion.identity);
			gameObject.transform.name = get + "_" + l.ToString("00");
			gameObject.transform.SetParent(this.NumberBox.transform);
			gameObject.GetComponent<NumberButton>().MainSystem = base.transform.gameObject;
			gameObject.GetComponent<NumberButton>().OwnNumber = l;
			gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
			if (tempData[0] == '1')
			{
				gameObject.GetComponent<Button>().interactable = true;
				if (this.SelectChildNum == -1)
				{
					this.SelectChildNum = l;
					this.CGPanal.GetComponent<SimpleScrollSnap>().GoToPanel(this.SelectChildNum);
					this.cgPlayBack.SetActive(false);
					this.cgPlayNext.SetActive(false);
				}
				else
				{
					this.cgPlayNext.SetActive(true);
				}
			}
			tempData = tempData.Remove(0, 1);
			base.StartCoroutine(gameObject.GetComponent<NumberButton>().CheckSelectNum());
		}
		// After one frame, the loop waits for a right-click or CGplayClose, then removes every
		// panel and hides the viewer.
		this.cgPlayed = true;
		yield return null;
		while (!test)
		{
			Debug.Log("操作で閉じる");
			if (Input.GetMouseButtonDown(1) || this.CGplayCloseCheck)
			{
				this.CGplayCloseCheck = false;
				break;
			}
			yield return null;
		}
		int num = this.cgScrollTransform.childCount;
		int num2;
		for (int i = 0; i < num; i = num2 + 1)
		{
			this.CGPanal.GetComponent<SimpleScrollSnap>().RemoveFromFront();
			num2 = i;
		}
		this.CGPanal.gameObject.SetActive(false);
		this.cgPlayed = false;
		yield break;
	}

	public void CGplayClose()
	{
		this.CGplayCloseCheck = true;
	}

	/// <summary>
	/// Steps the viewer to the next or previous interactable number button, staying in place at
	/// either end. The first and last interactable positions bound the walk: with 0, 2 and 3
	/// interactable and 0 shown, Next skips 1 and lands on 2. The arrows hide at those bounds.
	/// </summary>
	public void SelectChildNumSet(string get)
	{
		int firstEnabled = 100;
		int lastEnabled = -200;
		for (int i = 0; i < this.NumberBox.transform.childCount; i++)
		{
			if (this.NumberBox.transform.GetChild(i).gameObject.GetComponent<Button>().interactable)
			{
				if (firstEnabled > i)
				{
					firstEnabled = i;
				}
				if (lastEnabled < i)
				{
					lastEnabled = i;
				}
			}
		}
		if (get == "Next")
		{
			do
			{
				this.SelectChildNum++;
				if (this.SelectChildNum > lastEnabled)
				{
					this.SelectChildNum--;
					break;
				}
			}
			while (!this.NumberBox.transform.GetChild(this.SelectChildNum).gameObject.GetComponent<Button>().interactable);
			this.cgPlayBack.SetActive(true);
		}
		else
		{
			do
			{
				this.SelectChildNum--;
				if (this.SelectChildNum < firstEnabled)
				{
					this.SelectChildNum++;
					break;
				}
			}
			while (!this.NumberBox.transform.GetChild(this.SelectChildNum).gameObject.GetComponent<Button>().interactable);
			this.cgPlayNext.SetActive(true);
		}
		if (this.SelectChildNum == firstEnabled)
		{
			this.cgPlayBack.SetActive(false);
		}
		else
		{
			this.cgPlayBack.SetActive(true);
		}
		if (lastEnabled == this.SelectChildNum)
		{
			this.cgPlayNext.SetActive(false);
		}
		else
		{
			this.cgPlayNext.SetActive(true);
		}
		this.CGPanal.GetComponent<SimpleScrollSnap>().GoToPanel(this.SelectChildNum);
	}

	/// <summary>
	/// After a drag, takes the nearest scroll panel as the current image and shows or hides the
	/// arrows by comparing it with the first and last interactable buttons.
	/// </summary>
	public void SetNumber()
	{
		int firstEnabled = 100;
		int lastEnabled = -200;
		for (int i = 0; i < this.NumberBox.transform.childCount; i++)
		{
			if (this.NumberBox.transform.GetChild(i).gameObject.GetComponent<Button>().interactable)
			{
				if (firstEnabled > i)
				{
					firstEnabled = i;
				}
				if (lastEnabled < i)
				{
					lastEnabled = i;
				}
			}
		}
		int nearestPanel = this.CGPanal.GetComponent<SimpleScrollSnap>().GetNearestPanel();
		this.SelectChildNum = nearestPanel;
		if (nearestPanel == firstEnabled)
		{
			this.cgPlayBack.SetActive(false);
		}
		else
		{
			this.cgPlayBack.SetActive(true);
		}
		if (nearestPanel == lastEnabled)
		{
			this.cgPlayNext.SetActive(false);
			return;
		}
		this.cgPlayNext.SetActive(true);
	}

	/// <summary>
	/// Builds or refreshes the character voice grid: two blocks of 4 rows × 5 columns, with slot
	/// num = block × 20 + row × 5 + column, stopping at the character count and below 99. The first
	/// call creates the children in slot order. Later calls reuse child num, so the child order
	/// must still match.
	/// </summary>
	public void SoundIndivisualVoiceSetUp()
	{
		string lastVoice = PlayerPrefs.GetString("lastVoice", "kazu");
		if (this.VoiceBox.transform.childCount <= 0)
		{
			for (int i = 0; i < 2; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					for (int k = 0; k < 5; k++)
					{
						int num = i * 20 + j * 5 + k;
						if (num >= 0)
						{
							if (num >= this.CharacterDataTableSet.Count || num >= 99)
							{
								break;
							}
							GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.VoiceSumnail, new Vector3(0f, 0f, 0f), Quaternion.identity);
							gameObject.transform.SetParent(this.VoiceBox.transform);
							gameObject.transform.name = this.CharacterDataTableSet[num.ToString()].CodeNAME;
							// Slot 27 (block 1, row 1, column 2) sits at x −450 + 450 + 1125 =
							// 1125 and y 80 − 130 = −50.
							gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)(-450 + 225 * k + 1125 * i), (float)(80 - j * 130));
							gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
							gameObject.GetComponent<IndiVisualVoiceSys>().MainSystem = base.transform.gameObject;
							gameObject.GetComponent<IndiVisualVoiceSys>().CharaName = this.CharacterDataTableSet[num.ToString()].NameOne;
							gameObject.GetComponent<IndiVisualVoiceSys>().VoiceTestFile = Resources.Load<AudioClip>("VoiceSumnailPack/CharaVoice" + num.ToString("00"));
							// Each character with a stored volume sets slider 11 and its label, so
							// the last such character in grid order wins.
							if (staticUIsystem.IndivisualVoiceValue.ContainsKey(gameObject.transform.name))
							{
								this.SliderObjSet[11].GetComponent<Slider>().value = (float)staticUIsystem.IndivisualVoiceValue[gameObject.transform.name];
								this.SelectedCharaVol.text = staticUIsystem.IndivisualVoiceValue[gameObject.transform.name].ToString();
							}
							if (staticUIsystem.VoiceOpenFlag.ContainsKey("VoiceOpen" + this.CharacterDataTableSet[num.ToString()].CodeNAME))
							{
								// Last digit 0 means locked and shows the locked-state sprite; any
								// other digit shows the character (see VoiceOpenFlag). Every
								// thumbnail stays clickable, and unknownFlag tells the two states
								// apart.
								if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num.ToString()].CodeNAME] % 10 != 0)
								{
									if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num.ToString()].CodeNAME] % 10 == 1)
									{
										gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネキャラ/サムネキャラ" + this.CharacterDataTableSet[num.ToString()].CodeNAME);
									}
									else
									{
										gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネキャラ/サムネキャラ" + this.CharacterDataTableSet[num.ToString()].CodeNAME + "2");
									}
									if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num.ToString()].CodeNAME] % 10 == 1)
									{
										gameObject.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/" + this.CharacterDataTableSet[num.ToString()].CodeNAME);
									}
									else if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num.ToString()].CodeNAME] % 10 == 2)
									{
										gameObject.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/" + this.CharacterDataTableSet[num.ToString()].CodeNAME + "2");
									}
									gameObject.GetComponent<IndiVisualVoiceSys>().CharaName = this.CharacterDataTableSet[num.ToString()].NameOne;
									gameObject.GetComponent<Button>().interactable = true;
									gameObject.GetComponent<IndiVisualVoiceSys>().unknownFlag = false;
									// The character saved as lastVoice in PlayerPrefs is selected
									// and becomes NowSelectVoiceObj. The refresh path below only
									// reselects it.
									if (gameObject.transform.name == lastVoice)
									{
										gameObject.GetComponent<IndiVisualVoiceSys>().SelectVoiceChara();
										staticUIsystem.NowSelectVoiceObj = gameObject;
									}
								}
								else
								{
									gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネUNK/サムネ白影" + this.CharacterDataTableSet[num.ToString()].CodeNAME);
									gameObject.GetComponent<Button>().interactable = true;
									gameObject.GetComponent<IndiVisualVoiceSys>().unknownFlag = true;
								}
							}
							else
							{
								gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネUNK/サムネ白影" + this.CharacterDataTableSet[num.ToString()].CodeNAME);
								gameObject.GetComponent<Button>().interactable = true;
								gameObject.GetComponent<IndiVisualVoiceSys>().unknownFlag = true;
							}
						}
					}
				}
			}
			return;
		}
		for (int l = 0; l < 2; l++)
		{
			for (int m = 0; m < 4; m++)
			{
				for (int n = 0; n < 5; n++)
				{
					int num2 = l * 20 + m * 5 + n;
					if (num2 >= 0)
					{
						if (num2 >= this.CharacterDataTableSet.Count || num2 >= 99)
						{
							break;
						}
						GameObject gameObject2 = this.VoiceBox.transform.GetChild(num2).gameObject;
						if (staticUIsystem.VoiceOpenFlag.ContainsKey("VoiceOpen" + this.CharacterDataTableSet[num2.ToString()].CodeNAME))
						{
							if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num2.ToString()].CodeNAME] % 10 != 0)
							{
								if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num2.ToString()].CodeNAME] % 10 == 1)
								{
									gameObject2.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネキャラ/サムネキャラ" + this.CharacterDataTableSet[num2.ToString()].CodeNAME);
								}
								else
								{
									gameObject2.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネキャラ/サムネキャラ" + this.CharacterDataTableSet[num2.ToString()].CodeNAME + "2");
								}
								if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num2.ToString()].CodeNAME] % 10 == 1)
								{
									gameObject2.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/" + this.CharacterDataTableSet[num2.ToString()].CodeNAME);
								}
								else if (staticUIsystem.VoiceOpenFlag["VoiceOpen" + this.CharacterDataTableSet[num2.ToString()].CodeNAME] % 10 == 2)
								{
									gameObject2.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/名前/" + this.CharacterDataTableSet[num2.ToString()].CodeNAME + "2");
								}
								gameObject2.GetComponent<IndiVisualVoiceSys>().CharaName = this.CharacterDataTableSet[num2.ToString()].NameOne;
								gameObject2.GetComponent<Button>().interactable = true;
								gameObject2.GetComponent<IndiVisualVoiceSys>().unknownFlag = false;
								if (gameObject2.transform.name == lastVoice)
								{
									Debug.LogError("adawdasdw");
									gameObject2.GetComponent<IndiVisualVoiceSys>().SelectVoiceChara();
								}
							}
							else
							{
								gameObject2.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネUNK/サムネ白影" + this.CharacterDataTableSet[num2.ToString()].CodeNAME);
								gameObject2.GetComponent<Button>().interactable = true;
								gameObject2.GetComponent<IndiVisualVoiceSys>().unknownFlag = true;
							}
						}
						else
						{
							gameObject2.GetComponent<Image>().sprite = Resources.Load<Sprite>("0930/コンフィグボイス/圧縮したもの/サムネUNK/サムネ白影" + this.CharacterDataTableSet[num2.ToString()].CodeNAME);
							gameObject2.GetComponent<Button>().interactable = true;
							gameObject2.GetComponent<IndiVisualVoiceSys>().unknownFlag = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops the previous test clip and any pending start. It then schedules a new test when the
	/// selection differs from the last one played or is not playing. NowSelectVoiceObj must be set.
	/// </summary>
	public void IndivisualTestVoice()
	{
		if (this.tempPrevPlayObj != null)
		{
			this.tempPrevPlayObj.GetComponent<AudioSource>().Stop();
			if (this.testVoiceCor != null)
			{
				base.StopCoroutine(this.testVoiceCor);
			}
		}
		if (this.tempPrevPlayObj != staticUIsystem.NowSelectVoiceObj || (!staticUIsystem.NowSelectVoiceObj.GetComponent<AudioSource>().isPlaying && this.tempPrevPlayObj == staticUIsystem.NowSelectVoiceObj))
		{
			staticUIsystem.NowSelectVoiceObj.GetComponent<AudioSource>().Stop();
			this.testVoiceCor = base.StartCoroutine(this.IndivisualTestVoiceCor());
			this.corflag = true;
		}
	}

	/// <summary>
	/// After 0.3 s, plays the test clip only if it is still flagged and the selection equals the
	/// name stored by SavePushName.
	/// </summary>
	private IEnumerator IndivisualTestVoiceCor()
	{
		yield return new WaitForSeconds(0.3f);
		if (this.corflag && this.NowSelectIndivisualVoiceChara == this.pushButtonName)
		{
			staticUIsystem.NowSelectVoiceObj.GetComponent<AudioSource>().Stop();
			staticUIsystem.NowSelectVoiceObj.GetComponent<IndiVisualVoiceSys>().TestPlay();
			this.tempPrevPlayObj = staticUIsystem.NowSelectVoiceObj;
			TESTSpriteChange.vParent = staticUIsystem.NowSelectVoiceObj;
		}
		this.corflag = false;
		yield break;
	}

	public void IndivisualTestVoiceVolumeChange()
	{
		staticUIsystem.NowSelectVoiceObj.GetComponent<IndiVisualVoiceSys>().VolumeChange();
	}

	/// <summary>
	/// Stores slider 11 as the selected character's volume, applies it to that thumbnail, and
	/// writes the config file on every change. The label updates only for characters already in the
	/// dictionary.
	/// </summary>
	public void IndivisualVoiceValueChange()
	{
		if (staticUIsystem.IndivisualVoiceValue != null && !this.ChangeLock)
		{
			if (staticUIsystem.IndivisualVoiceValue.ContainsKey(this.NowSelectIndivisualVoiceChara))
			{
				staticUIsystem.IndivisualVoiceValue[this.NowSelectIndivisualVoiceChara] = (int)this.SliderObjSet[11].GetComponent<Slider>().value;
				this.SelectedCharaVol.text = ((int)this.SliderObjSet[11].GetComponent<Slider>().value).ToString();
			}
			else
			{
				staticUIsystem.IndivisualVoiceValue.Add(this.NowSelectIndivisualVoiceChara, (int)this.SliderObjSet[11].GetComponent<Slider>().value);
			}
			if (staticUIsystem.NowSelectVoiceObj != null)
			{
				staticUIsystem.NowSelectVoiceObj.GetComponent<IndiVisualVoiceSys>().VolumeChange();
			}
			this.Config_SAVE();
		}
	}

	public void IndivisualVoiceToggleChange()
	{
		base.StartCoroutine(this.IndivisualVoiceToggleChangeCor());
	}

	/// <summary>
	/// Waits one frame so toggle 16 shows its new state, then stores it as the selected character's
	/// mute. It is written to disk on the next Config_SAVE.
	/// </summary>
	private IEnumerator IndivisualVoiceToggleChangeCor()
	{
		yield return null;
		if (staticUIsystem.IndivisualVoiceMute.ContainsKey(this.NowSelectIndivisualVoiceChara))
		{
			staticUIsystem.IndivisualVoiceMute[this.NowSelectIndivisualVoiceChara] = this.ToggleObjSet[16].GetComponent<Toggle>().isOn;
		}
		else
		{
			staticUIsystem.IndivisualVoiceMute.Add(this.NowSelectIndivisualVoiceChara, this.ToggleObjSet[16].GetComponent<Toggle>().isOn);
		}
		yield break;
	}

	/// <summary>
	/// Makes BGM button id fully visible and clickable. SoundOpenFlag is not changed.
	/// </summary>
	public void BgmOpenByID(int id)
	{
		GameObject gameObject = this.BGMbox.transform.GetChild(id).gameObject;
		gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		gameObject.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Builds the BGM screen from the sound CSV: one button per track, up to 10 pages of 10, one
	/// button per frame, plus one page marker per page.
	/// </summary>
	public IEnumerator BGMSetExtra()
	{
		this.playFirst = false;
		yield return null;
		this.BGMpack = new List<GameObject>();
		this.BGMbuttonpack = new List<GameObject>();
		this.extraOstCsv = CSVReader.ParseCSV(Resources.Load<TextAsset>("Data/sound").ToString());
		Resources.LoadAll<AudioClip>("BGMpack");
		Resources.LoadAll<Sprite>("BGMpack");
		for (int x = 0; x < 10; x++)
		{
			for (int y = 0; y < 10; y++)
			{
				// Track index = page × 10 + row. The loop stops at the track count, which is the
				// row count minus the header.
				if (x * 10 + y >= this.extraOstCsv.Count - 1)
				{
					break;
				}
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.BGMpackObj, new Vector3(0f, 0f, 0f), Quaternion.identity);
				gameObject.transform.SetParent(this.BGMbox.transform);
				// Page x is placed at x = 1000 × x, and row y at y = 322 − 63 × y.
				gameObject.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(1000 * x), (float)(322 - 63 * y));
				gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
				gameObject.GetComponent<Image>().sprite = this.titleSpritesOff[x * 10 + y];
				SpriteState spriteState = gameObject.GetComponent<Button>().spriteState;
				spriteState.highlightedSprite = this.titleSpritesOn[x * 10 + y];
				spriteState.pressedSprite = this.titleSpritesOn[x * 10 + y];
				spriteState.selectedSprite = this.titleSpritesOn[x * 10 + y];
				gameObject.GetComponent<Button>().spriteState = spriteState;
				gameObject.GetComponent<ExtraBGM>().UIjacketSprite = this.UIjacketSprite;
				gameObject.GetComponent<ExtraBGM>().UIjacketTitle = this.UIjacketTitle;
				gameObject.GetComponent<ExtraBGM>().NameSprite = this.BGMTitleSprite[x * 10 + y];
				// Both branches give the button its clip, jacket and code. A track missing from
				// SoundOpenFlag is also dimmed to 25% black and made unclickable.
				if (staticUIsystem.SoundOpenFlag.ContainsKey(this.extraOstCsv[x * 10 + y + 1][0]))
				{
					Debug.LogError("EXTRA_OST/" + Path.ChangeExtension(this.extraOstCsv[x * 10 + y + 1][1], null));
					gameObject.GetComponent<ExtraBGM>().OwnBGMdata = Resources.Load<AudioClip>("EXTRA_OST/" + Path.ChangeExtension(this.extraOstCsv[x * 10 + y + 1][1], null));
					gameObject.GetComponent<ExtraBGM>().OwnJacketPNG = this.SpriteLoad("thumbnail/bgm/" + this.extraOstCsv[x * 10 + y + 1][2]);
					gameObject.GetComponent<ExtraBGM>().SelectBGMcode = this.extraOstCsv[x * 10 + y + 1][0];
					gameObject.GetComponent<ExtraBGM>().MainSystem = base.transform.gameObject;
				}
				else
				{
					Debug.LogError("EXTRA_OST/" + Path.ChangeExtension(this.extraOstCsv[x * 10 + y + 1][1], null));
					gameObject.GetComponent<ExtraBGM>().OwnBGMdata = Resources.Load<AudioClip>("EXTRA_OST/" + Path.ChangeExtension(this.extraOstCsv[x * 10 + y + 1][1], null));
					gameObject.GetComponent<ExtraBGM>().OwnJacketPNG = this.SpriteLoad("thumbnail/bgm/" + this.extraOstCsv[x * 10 + y + 1][2]);
					gameObject.GetComponent<ExtraBGM>().SelectBGMcode = this.extraOstCsv[x * 10 + y + 1][0];
					gameObject.GetComponent<ExtraBGM>().MainSystem = base.transform.gameObject;
					gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.25f);
					gameObject.GetComponent<Button>().interactable = false;
				}
				this.BGMpack.Add(gameObject);
				yield return null;
			}
			if (x * 10 < this.extraOstCsv.Count - 1)
			{
				GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.BGMbuttonSliderObj, new Vector3(0f, 0f, 0f), Quaternion.identity);
				gameObject2.transform.SetParent(this.BGMbuttonbox.transform);
				// Markers sit 50 apart, shifted left by 25 × (tracks / 6) in integer division. 25
				// tracks give a shift of 100, so the markers sit at −60, −10 and 40. Marker 0
				// keeps its prefab sprite.
				gameObject2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(40 + 50 * x - Mathf.FloorToInt((float)((this.extraOstCsv.Count - 1) / 6)) * 25), -112f);
				gameObject2.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
				gameObject2.transform.name = x.ToString("00");
				gameObject2.GetComponent<ExtraBGM>().MainSystem = base.transform.gameObject;
				this.BGMbuttonpack.Add(gameObject2);
				if (x != 0)
				{
					gameObject2.GetComponent<Image>().sprite = gameObject2.GetComponent<ExtraBGM>().SliderButton[0];
				}
			}
		}
		this.Check();
		yield break;
	}

	/// <summary>
	/// Pauses BGM01. When PlayOrStop is false and a track is selected, it plays that button's clip
	/// and records it in OnePlayDataManager so a replay can resume it later. The volume check runs
	/// and ExtraBgmNo is stored in either case.
	/// </summary>
	public void ExtraBGMPlay()
	{
		base.GetComponent<SoundSys>().BGM01.Pause();
		if (!this.PlayOrStop && this.SelectedBGMbutton != null)
		{
			base.GetComponent<SoundSys>().BGM01.clip = this.SelectedBGMbutton.GetComponent<AudioSource>().clip;
			base.GetComponent<SoundSys>().BGM01.Play();
			Debug.LogError("BGM01");
			OnePlayDataManager.me.SetBoolList("ExtraBgm", true);
			OnePlayDataManager.me.ExtraBgm = base.GetComponent<SoundSys>().BGM01.clip;
			this.ExtraStopDelta.gameObject.SetActive(true);
			this.ExtraPlayDelta.gameObject.SetActive(false);
			this.playFirst = true;
		}
		if (this.SelectedBGMbutton != null)
		{
			base.StartCoroutine(this.SelectedBGMbutton.GetComponent<ExtraBGM>().VolumeCheck());
		}
		OnePlayDataManager.me.SetIntList("ExtraBgmNo", this.NowPlayngBGMnum);
	}

	/// <summary>
	/// Pauses the track and stores the playback time for resuming after a replay.
	/// </summary>
	public void ExtraBGMStop()
	{
		this.ExtraStopDelta.gameObject.SetActive(false);
		this.ExtraPlayDelta.gameObject.SetActive(true);
		base.GetComponent<SoundSys>().BGM01.Pause();
		OnePlayDataManager.me.SetBoolList("ExtraBgm", false);
		OnePlayDataManager.me.SetFloatList("extraBgmTime", base.GetComponent<SoundSys>().BGM01.time);
	}

	/// <summary>
	/// Moves to the next clickable track, wrapping around: at the last index i becomes −1, and the
	/// loop's i++ makes it 0. With 10 tracks, current track 9 and track 0 locked, it tries 0 and
	/// settles on 1.
	/// </summary>
	public void ExtraBGMNext()
	{
		if (this.SelectedBGMbutton == null)
		{
			return;
		}
		for (int i = (this.NowPlayngBGMnum + 1) % this.BGMpack.Count; i < this.BGMpack.Count; i++)
		{
			if (this.BGMpack[i].GetComponent<Button>().interactable)
			{
				this.NowSelectBGMnum = i;
				this.NowPlayngBGMnum = i;
				this.BGMpack[i].GetComponent<ExtraBGM>().SelectNotPlay();
				break;
			}
			if(i == this.BGMpack.Count - 1)
			{
				i = -1;
			}
		}
		this.CheckNowPlayng();
	}

	/// <summary>
	/// Moves to the previous clickable track. At index 0, i is set to the count, so the loop's i--
	/// gives the last index.
	/// </summary>
	public void ExtraBGMBack()
	{
		if (this.SelectedBGMbutton == null)
		{
			return;
		}
		for (int i = (this.NowPlayngBGMnum + this.BGMpack.Count - 1) % this.BGMpack.Count; i >= 0; i--)
		{
			if (this.BGMpack[i].GetComponent<Button>().interactable)
			{
				this.NowSelectBGMnum = i;
				this.NowPlayngBGMnum = i;
				this.BGMpack[i].GetComponent<ExtraBGM>().SelectNotPlay();
				break;
			}
			if(i == 0)
			{
				i = this.BGMpack.Count;
			}
		}
		this.CheckNowPlayng();
	}

	/// <summary>
	/// Jumps ten tracks ahead; Check clamps the result, so 35 + 10 with 37 tracks becomes 36.
	/// </summary>
	public void ExtraBGMboxNext()
	{
		this.NowSelectBGMnum += 10;
		Debug.LogError(this.NowSelectBGMnum);
		this.Check();
	}

	public void ExtraBGMboxBack()
	{
		this.NowSelectBGMnum -= 10;
		this.Check();
	}

	/// <summary>
	/// Clamps the browsed index, sets BGM01's volume, scrolls to the index's page, and sets the
	/// arrows and markers. Volume = BGMvol% × 0.3 × MASTERvol%, so 80 and 80 give 0.192.
	/// </summary>
	public void Check()
	{
		if (this.NowSelectBGMnum >= this.BGMpack.Count)
		{
			this.NowSelectBGMnum = this.BGMpack.Count - 1;
		}
		if (this.NowSelectBGMnum < 0)
		{
			this.NowSelectBGMnum = 0;
		}
		base.GetComponent<SoundSys>().BGM01.volume = (float)staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * ((float)staticUIsystem.SliderSet["MASTERvol"] * 0.01f);
		// Page = index / 10 in integer maths, before the float cast. Index 23 is page 2, so the
		// box moves to 50 − 2000 = −1950.
		this.BGMbox.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(50 - 1000 * Mathf.FloorToInt((float)(this.NowSelectBGMnum / 10))), 0f);
		if (Mathf.FloorToInt((float)(this.NowSelectBGMnum / 10)) >= Mathf.FloorToInt((float)(this.BGMpack.Count / 10)))
		{
			if (this.NowSelectBGMnum >= this.BGMpack.Count)
			{
				this.BGMNextDelta.SetActive(false);
			}
			else
			{
				this.BGMNextDelta.SetActive(true);
			}
			this.BGMNextboxDelta.SetActive(false);
		}
		else
		{
			this.BGMNextDelta.SetActive(true);
			this.BGMNextboxDelta.SetActive(true);
		}
		if (Mathf.FloorToInt((float)(this.NowSelectBGMnum / 10)) < 0)
		{
			if (this.NowSelectBGMnum <= 0)
			{
				this.BGMBackDelta.SetActive(false);
			}
			else
			{
				this.BGMBackDelta.SetActive(true);
			}
			this.BGMBackboxDelta.SetActive(false);
		}
		else
		{
			this.BGMBackDelta.SetActive(true);
			this.BGMBackboxDelta.SetActive(true);
		}
		for (int i = 0; i < this.BGMbuttonpack.Count; i++)
		{
			this.BGMbuttonpack[i].GetComponent<Image>().sprite = this.BGMbuttonpack[i].GetComponent<ExtraBGM>().SliderButton[0];
		}
		this.BGMbuttonpack[Mathf.FloorToInt((float)(this.NowSelectBGMnum / 10))].GetComponent<Image>().sprite = this.BGMbuttonpack[Mathf.FloorToInt((float)(this.NowSelectBGMnum / 10))].GetComponent<ExtraBGM>().SliderButton[1];
		// Page 0 hides the back-page arrow and page 5 hides the next-page arrow, overriding the
		// settings above; any other page shows both.
		int page = Mathf.FloorToInt((float)(this.NowSelectBGMnum / 10));
		if (page == 0)
		{
			this.BGMBackboxDelta.SetActive(false);
			return;
		}
		if (page == 5)
		{
			this.BGMNextboxDelta.SetActive(false);
			return;
		}
		this.BGMBackboxDelta.SetActive(true);
		this.BGMNextboxDelta.SetActive(true);
	}

	/// <summary>
	/// Does the same as Check, but for the playing index instead of the browsed one.
	/// </summary>
	public void CheckNowPlayng()
	{
		if (this.NowPlayngBGMnum >= this.BGMpack.Count)
		{
			this.NowPlayngBGMnum = this.BGMpack.Count - 1;
		}
		if (this.NowPlayngBGMnum < 0)
		{
			this.NowPlayngBGMnum = 0;
		}
		base.GetComponent<SoundSys>().BGM01.volume = (float)staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * ((float)staticUIsystem.SliderSet["MASTERvol"] * 0.01f);
		this.BGMbox.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(50 - 1000 * Mathf.FloorToInt((float)(this.NowPlayngBGMnum / 10))), 0f);
		if (Mathf.FloorToInt((float)(this.NowPlayngBGMnum / 10)) >= Mathf.FloorToInt((float)(this.BGMpack.Count / 10)))
		{
			if (this.NowPlayngBGMnum >= this.BGMpack.Count)
			{
				this.BGMNextDelta.SetActive(false);
			}
			else
			{
				this.BGMNextDelta.SetActive(true);
			}
			this.BGMNextboxDelta.SetActive(false);
		}
		else
		{
			this.BGMNextDelta.SetActive(true);
			this.BGMNextboxDelta.SetActive(true);
		}
		if (Mathf.FloorToInt((float)(this.NowPlayngBGMnum / 10)) < 0)
		{
			if (this.NowPlayngBGMnum <= 0)
			{
				this.BGMBackDelta.SetActive(false);
			}
			else
			{
				this.BGMBackDelta.SetActive(true);
			}
			this.BGMBackboxDelta.SetActive(false);
		}
		else
		{
			this.BGMBackDelta.SetActive(true);
			this.BGMBackboxDelta.SetActive(true);
		}
		for (int i = 0; i < this.BGMbuttonpack.Count; i++)
		{
			this.BGMbuttonpack[i].GetComponent<Image>().sprite = this.BGMbuttonpack[i].GetComponent<ExtraBGM>().SliderButton[0];
		}
		this.BGMbuttonpack[Mathf.FloorToInt((float)(this.NowPlayngBGMnum / 10))].GetComponent<Image>().sprite = this.BGMbuttonpack[Mathf.FloorToInt((float)(this.NowPlayngBGMnum / 10))].GetComponent<ExtraBGM>().SliderButton[1];
		int page = Mathf.FloorToInt((float)(this.NowPlayngBGMnum / 10));
		if (page == 0)
		{
			this.BGMBackboxDelta.SetActive(false);
			return;
		}
		if (page == 5)
		{
			this.BGMNextboxDelta.SetActive(false);
			return;
		}
		this.BGMBackboxDelta.SetActive(true);
		this.BGMNextboxDelta.SetActive(true);
	}

	/// <summary>
	/// Null resets both indices to 0. Otherwise both become go's index in BGMpack, and BGM01 is
	/// stopped if it is not already playing.
	/// </summary>
	public void SetSelectBGM(GameObject go)
	{
		if (null == go)
		{
			this.NowSelectBGMnum = 0;
			this.NowPlayngBGMnum = 0;
			return;
		}
		for (int i = 0; i < this.BGMpack.Count; i++)
		{
			if (this.BGMpack[i] == go)
			{
				if (!base.GetComponent<SoundSys>().BGM01.isPlaying)
				{
					base.GetComponent<SoundSys>().BGM01.Stop();
				}
				this.NowSelectBGMnum = i;
				this.NowPlayngBGMnum = i;
			}
		}
	}

	public void ExtraCloseClass(GameObject CloseTarget)
	{
	}

	/// <summary>
	/// Clears ADVsys.OnMemoryPlay and starts the return to the title.
	/// </summary>
	public void TILTEbackButtonClass()
	{
		ADVsys.OnMemoryPlay = false;
		base.StartCoroutine(this.TITLEback());
	}

	/// <summary>
	/// Saves flags and config. Outside a replay it can show confirmation sprite 4 and wait for the
	/// panel to close. It proceeds when confirmation is off or the panel closed with CheckStop
	/// false. From a replay it returns without asking.
	/// </summary>
	public IEnumerator TITLEback()
	{
		this.StaticFlagSave(true);
		this.Config_SAVE();
		yield return null;
		if (!SceneManagementSys.SAVENAME.StartsWith("MEMORY"))
		{
			if (staticUIsystem.ToggleSet["GoBackTitleCheckMessage"])
			{
				base.GetComponent<ADVsys>().CheckStop = true;
				base.GetComponent<ADVsys>().CheckStopUIpanel.SetActive(true);
				base.GetComponent<ADVsys>().CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(4);
			}
			while (base.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
			{
				yield return null;
			}
			if (!staticUIsystem.ToggleSet["GoBackTitleCheckMessage"] || !base.GetComponent<ADVsys>().CheckStop)
			{
				yield return base.StartCoroutine(base.GetComponent<ADVsys>().BK_FADEIN(100, Color.black, false));
				Debug.LogError("TitleBack");
				// LoadScene completes on the next frame, so the resets below act on the current
				// scene. Start then runs again, reseeding the settings while keeping the flags
				// already in memory.
				SceneManager.LoadScene("TITLE");
				this.toTitleReset();
				this.TitleObj.SetActive(true);
				this.TitleObj.GetComponent<TITLEsys>().Start();
				this.Start();
			}
		}
		else
		{
			yield return base.StartCoroutine(base.GetComponent<ADVsys>().BK_FADEIN(100, Color.black, false));
			Debug.LogError("TitleBack");
			SceneManager.LoadScene("TITLE");
			this.toTitleReset();
			this.TitleObj.SetActive(true);
			this.TitleObj.GetComponent<TITLEsys>().Start();
			this.Start();
		}
		base.GetComponent<ADVsys>().CheckStop = false;
		yield break;
	}

	/// <summary>
	/// Stops ADVsys's coroutines and records in OnePlayDataManager whether a replay is being left;
	/// Extramode uses that to resume an extras track. It then closes save/load and config (saving
	/// config) and puts ADVsys into title state with CheckStop set, which TITLEback clears at the
	/// end.
	/// </summary>
	public void toTitleReset()
	{
		base.GetComponent<ADVsys>().StopAllCoroutines();
		if (SceneManagementSys.SAVENAME.StartsWith("MEMORY"))
		{
			OnePlayDataManager.me.SetBoolList("replay", true);
		}
		else
		{
			OnePlayDataManager.me.SetBoolList("replay", false);
		}
		this.SAVELOADClose();
		this.GetparentSelect(100);
		base.GetComponent<ADVsys>().ALLMessagePanel.SetActive(false);
		base.GetComponent<ADVsys>().BaseMessagePanel.SetActive(false);
		base.GetComponent<ADVsys>().isTitle = true;
		base.GetComponent<ADVsys>().isChoiced = false;
		base.GetComponent<ADVsys>().AutoMode = false;
		base.GetComponent<ADVsys>().SkipMode = false;
		base.GetComponent<ADVsys>().CanMenu = true;
		base.GetComponent<ADVsys>().directionStopFlag = false;
		base.GetComponent<ADVsys>().CheckStop = true;
		base.GetComponent<ADVsys>().ifflag = false;
		base.GetComponent<ADVsys>().AllmodeActive = false;
		base.GetComponent<ADVsys>().PreMessage = "";
		base.GetComponent<ADVsys>().AllImgReset();
		base.GetComponent<SoundSys>().SoundReset();
		base.GetComponent<ADVsys>().SceneReset();
		base.StartCoroutine(base.GetComponent<ADVsys>().Bar_Del(0f));
	}

	/// <summary>
	/// Hovering over a tab that is not current turns its normal and highlight colours black; the
	/// current tab is left unchanged.
	/// </summary>
	public void ParentButtonMouseOn(GameObject get)
	{
		if ((!this.ParentWindowUI && get == this.parentUIset[6]) || (!this.ParentTextUI && get == this.parentUIset[7]) || (!this.ParentSoundUI && get == this.parentUIset[8]) || (!this.ParentSystemUI && get == this.parentUIset[9]))
		{
			ColorBlock colors = get.GetComponent<Button>().colors;
			colors.normalColor = new Color(0f, 0f, 0f, 1f);
			colors.highlightedColor = new Color(0f, 0f, 0f, 1f);
			get.GetComponent<Button>().colors = colors;
		}
	}

	/// <summary>
	/// Restores white on a tab that is not current.
	/// </summary>
	public void ParentButtonMouseOff(GameObject get)
	{
		if ((!this.ParentWindowUI && get == this.parentUIset[6]) || (!this.ParentTextUI && get == this.parentUIset[7]) || (!this.ParentSoundUI && get == this.parentUIset[8]) || (!this.ParentSystemUI && get == this.parentUIset[9]))
		{
			ColorBlock colors = get.GetComponent<Button>().colors;
			colors.normalColor = new Color(1f, 1f, 1f, 1f);
			colors.highlightedColor = new Color(1f, 1f, 1f, 1f);
			get.GetComponent<Button>().colors = colors;
		}
	}

	public void GameEndButton()
	{
		Application.Quit();
	}

	/// <summary>
	/// Handles a quit request and stops auto and skip modes. With no confirmation panel up, flags
	/// and config are saved. The first time with QuitCheckMessage on, the quit is cancelled, the
	/// movie paused and confirmation sprite 5 shown, and GameEndCo waits for the answer; otherwise
	/// the game quits. With a panel already up, the quit is cancelled.
	/// </summary>
	public void GameEnd()
	{
		base.GetComponent<ADVsys>().AutoMode = false;
		base.GetComponent<ADVsys>().SkipMode = false;
		if (!base.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
		{
			this.StaticFlagSave(true);
			this.Config_SAVE();
			if (!this.endOnce)
			{
				if (staticUIsystem.ToggleSet["QuitCheckMessage"])
				{
					base.GetComponent<ADVsys>().PauseMovie(false);
					Debug.LogError("EndC");
					base.GetComponent<ADVsys>().CheckStop = true;
					base.GetComponent<ADVsys>().CheckStopUIpanel.SetActive(true);
					base.GetComponent<ADVsys>().CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(5);
					Application.CancelQuit();
					base.StartCoroutine(this.GameEndCo());
				}
				else
				{
					Application.Quit();
				}
			}
			else
			{
				Application.Quit();
			}
		}
		else
		{
			Application.CancelQuit();
		}
	}

	/// <summary>
	/// Quits if the panel closed with CheckStop false, and sets endOnce so any later GameEnd quits
	/// directly. CheckStop is cleared in either case.
	/// </summary>
	public IEnumerator GameEndCo()
	{
        while (base.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
        {
			yield return null;
        }
		if (!base.GetComponent<ADVsys>().CheckStop)
		{
			base.GetComponent<ADVsys>().CheckStop = false;
			this.endOnce = true;
			Application.Quit();
		}
		base.GetComponent<ADVsys>().CheckStop = false;
		yield break;
	}

	/// <summary>
	/// Puts inspector defaults into the controls up to the first null entry, firing their change
	/// events. The dictionaries change only when ChangeApply runs.
	/// </summary>
	public void ConfigReset()
	{
		Debug.LogError("コンフィグのリセット");
		for (int i = 0; i < this.ToggleObjSet.Length; i++)
		{
			if (this.ToggleObjSet[i] == null)
			{
				break;
			}
			this.ToggleObjSet[i].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[i];
			Debug.LogError(this.ToggleObjSet[i].GetComponent<Toggle>().isOn);
		}
		for (int j = 0; j < this.SliderObjSet.Length; j++)
		{
			if (this.SliderObjSet[j] == null)
			{
				break;
			}
			this.SliderObjSet[j].GetComponent<Slider>().value = this.SliderObjsDefault[j];
		}
	}

	/// <summary>
	/// Restores defaults for the group in openedPage: 0 resets toggles 0–2; 1 toggle 3 and sliders
	/// 0–1; 2 toggles 4–5 and sliders 2–3; 3 toggles 6–14; 4 toggle 15, toggles 25–31 and sliders
	/// 4–10; 5 the voice controls plus every stored character volume and mute; 6 toggles 17–24 and
	/// 32–34. Other values do nothing.
	/// </summary>
	public void PressConfigResetButton()
	{
		Debug.LogError(this.openedPage);
		switch (this.openedPage)
		{
			case 0:
				for (int i = 0; i < 3; i++)
				{
					this.ToggleObjSet[i].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[i];
				}
				return;
			case 1:
				this.ToggleObjSet[3].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[3];
				for (int i = 0; i < 2; i++)
				{
					this.SliderObjSet[i].GetComponent<Slider>().value = this.SliderObjsDefault[i];
				}
				return;
			case 2:
				for (int i = 4; i < 6; i++)
				{
					this.ToggleObjSet[i].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[i];
				}
				for (int i = 2; i < 4; i++)
				{
					this.SliderObjSet[i].GetComponent<Slider>().value = this.SliderObjsDefault[i];
				}
				return;
			case 3:
				for (int i = 6; i < 15; i++)
				{
					this.ToggleObjSet[i].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[i];
				}
				return;
			case 4:
				this.ToggleObjSet[15].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[15];
				for (int i = 25; i < 32; i++)
				{
					this.ToggleObjSet[i].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[i];
				}
				for (int i = 4; i < 11; i++)
				{
					this.SliderObjSet[i].GetComponent<Slider>().value = this.SliderObjsDefault[i];
				}
				return;
			case 5:
				this.ToggleObjSet[16].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[16];
				this.SliderObjSet[11].GetComponent<Slider>().value = this.SliderObjsDefault[11];
				// The keys are copied to a list first, so values can be rewritten without
				// enumerating the live dictionary.
				foreach (string text in Enumerable.ToList<string>(staticUIsystem.IndivisualVoiceValue.Keys))
				{
					Debug.LogError(text);
					staticUIsystem.IndivisualVoiceValue[text] = (int)this.SliderObjsDefault[11];
				}
				foreach (string key in Enumerable.ToList<string>(staticUIsystem.IndivisualVoiceMute.Keys))
				{
					staticUIsystem.IndivisualVoiceMute[key] = this.ToggleObjsDefault[16];
				}
				return;
			case 6:
				for (int i = 17; i < 25; i++)
				{
					this.ToggleObjSet[i].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[i];
				}
				this.ToggleObjSet[32].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[32];
				this.ToggleObjSet[33].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[33];
				this.ToggleObjSet[34].GetComponent<Toggle>().isOn = this.ToggleObjsDefault[34];
				return;
			default:
				return;
		}
	}

	/// <summary>
	/// Enables the quick-load menu button if the save file for getSAVEnum exists; it never disables
	/// it. The folder is resolved here the same way Start does, not taken from statictemppath.
	/// </summary>
	public void QSAVECheck(string getSAVEnum)
	{
		string s = "";
		string text = "";
		RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\SelreVik\\EveBethel", false);
		if (registryKey == null)
		{
			text = Application.dataPath + "/SaveData/";
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}
		}
		else
		{
			string text2 = (string)registryKey.GetValue("SaveDataPath");
			registryKey.Close();
			if (text2 == null)
			{
				text = Application.dataPath;
				text += "/SaveData/";
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
			}
			else
			{
				text = text2 + "/諦観のイヴ・ベセル/SaveData/";
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
			}
		}
		s = text;
		string savePath = "";
		// "QSAVE" and "QSavePack" map to SAVEQSAVE.txt. Names starting with "MEMORY" and longer
		// than six characters map to themselves plus .txt. Other names not starting with "ME" map
		// to SAVE plus the name, so "007" gives SAVE007.txt. Any other name shorter than two
		// characters makes Substring throw.
		if (getSAVEnum != "QSAVE" && getSAVEnum != "QSavePack" && getSAVEnum.Substring(0, 2) != "ME")
		{
			savePath = s + "SAVE" + getSAVEnum + ".txt";
		}
		else if (getSAVEnum == "QSAVE" || getSAVEnum == "QSavePack")
		{
			savePath = s + "SAVEQSAVE.txt";
		}
		else if (getSAVEnum.Length > 6 && getSAVEnum.Substring(0, 6) == "MEMORY")
		{
			savePath = s + getSAVEnum + ".txt";
		}
		if (new FileInfo(savePath).Exists)
		{
			Debug.Log("クイックセーブあり");
			this.MenuQSAVEbutton.GetComponent<Button>().interactable = true;
			this.MenuQSAVEbutton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			return;
		}
		Debug.Log("クイックセーブなし");
	}

	/// <summary>
	/// Loads a sprite from Resources, which takes paths without extensions: "thumbnail/cg/ev01.png"
	/// becomes "thumbnail/cg/ev01". Replace removes every occurrence of the extension text, not
	/// only the last one.
	/// </summary>
	public Sprite SpriteLoad(string path)
	{
		string extension = Path.GetExtension(path);
		path = path.Replace(extension, string.Empty);
		return Resources.Load<Sprite>(path);
	}

	/// <summary>
	/// Loads an image file from StreamingAssets into a new sprite with a bottom-left pivot. If the
	/// file is missing, an alert is shown and then ReadAllBytes throws.
	/// </summary>
	public Sprite SpriteLoadPath(string path)
	{
		string text = Application.streamingAssetsPath + "/" + path;
		if (!File.Exists(text))
		{
			MyDialog.Alert(path + "が存在しません。", null);
		}
		byte[] data = File.ReadAllBytes(text);
		Texture2D texture2D = new Texture2D(2, 2);
		ImageConversion.LoadImage(texture2D, data);
		Rect rect = new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height);
		Vector2 pivot = Vector2.zero;
		return Sprite.Create(texture2D, rect, pivot);
	}

	/// <summary>
	/// Leaves statictemppath as ADVsys's folder; the first assignment is overwritten.
	/// </summary>
	public void TempPathSet()
	{
		this.statictemppath = this.BuildSavePath;
		this.statictemppath = base.gameObject.GetComponent<ADVsys>().statictemppath;
	}

	/// <summary>
	/// Loads a clip asynchronously from Resources at filetype + filename, without the extension.
	/// The clip is the coroutine's last yielded value, so a caller gets it by stepping the
	/// enumerator and reading Current; StartCoroutine does not return it.
	/// </summary>
	public IEnumerator GetAudio(string filename, string filetype)
	{
		ResourceRequest resourceRequest = Resources.LoadAsync<AudioClip>(PathUtil.WithoutExtention(filetype + filename));
		while (!resourceRequest.isDone)
		{
			yield return null;
		}
		yield return resourceRequest.asset as AudioClip;
		yield break;
	}

	/// <summary>
	/// Counts the direct children of UICanvas that are themselves active, ignoring whether their
	/// parents are active.
	/// </summary>
	public int GetActiveUiCount()
	{
		int activeCount = 0;
		for (int i = 0; i < this.UICanvas.transform.childCount; i++)
		{
			if (this.UICanvas.transform.GetChild(i).gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		return activeCount;
	}

	/// <summary>
	/// Enables the per-character voice controls (true), or disables and dims them (false);
	/// disabling also sets the slider to zero. It first stops any pending test voice and clears two
	/// CallWaitTime flags.
	/// </summary>
	public void UnknownProcess(bool b)
	{
		this.callTime.isOnce = false;
		this.callTime.textureTime = false;
		if (this.testVoiceCor != null)
		{
			base.StopCoroutine(this.testVoiceCor);
		}
		if (b)
		{
			this.UnknownObjects[0].GetComponent<Slider>().interactable = true;
			this.UnknownObjects[1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			this.UnknownObjects[2].GetComponent<Toggle>().interactable = true;
			this.UnknownObjects[3].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			this.UnknownObjects[4].GetComponent<Button>().interactable = true;
			this.UnknownObjects[4].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			this.UnknownObjects[5].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			this.UnknownObjects[6].SetActive(true);
			this.UnknownObjects[7].SetActive(true);
			return;
		}
		this.UnknownObjects[0].GetComponent<Slider>().interactable = false;
		this.UnknownObjects[0].GetComponent<Slider>().value = 0f;
		this.UnknownObjects[1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		this.UnknownObjects[2].GetComponent<Toggle>().interactable = false;
		this.UnknownObjects[3].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		this.UnknownObjects[4].GetComponent<Button>().interactable = false;
		this.UnknownObjects[4].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		this.UnknownObjects[5].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		this.UnknownObjects[6].SetActive(false);
		this.UnknownObjects[7].SetActive(false);
	}

	/// <summary>
	/// Captures the current selection for the check in IndivisualTestVoiceCor.
	/// </summary>
	public void SavePushName()
	{
		this.pushButtonName = this.NowSelectIndivisualVoiceChara;
	}

	/// <summary>
	/// Forces a flag write and a config write when the application quits.
	/// </summary>
	private void OnApplicationQuit()
	{
		this.StaticFlagSave(true);
		this.Config_SAVE();
	}

	/// <summary>
	/// Fills the first CG page, one row per frame. It reuses CG_BOX's children when the box has
	/// any, and then needs at least as many as the page shows; otherwise it instantiates CG_pack.
	/// The next arrow is shown only when there are more than 15 entries.
	/// </summary>
	private IEnumerator CgOpenCor()
	{
		Vector2 anchoredPosition = this.CG_BOX.GetComponent<RectTransform>().anchoredPosition;
		anchoredPosition.x = 0f;
		this.CG_BOX.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		this.BreakPointMem = CSVDataManager.instance.listCg.Count - 1;
		this.CGmodePanel.SetActive(true);
		this.CGbackButtondelta.SetActive(false);
		this.CGnextButtondelta.SetActive(false);
		if (this.CG_BOX.transform.childCount > 0)
		{
			for (int i = 0; i < 1; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					for (int k = 0; k < 5; k++)
					{
						if (i * 15 + j * 5 + k >= this.BreakPointMem)
						{
							break;
						}
						GameObject gameObject = this.CG_BOX.transform.GetChild(i * 15 + j * 5 + k).gameObject;
						gameObject.transform.name = CSVDataManager.instance.listCg[i * 15 + j * 5 + k + 1][0];
						gameObject.transform.GetChild(1).transform.name = CSVDataManager.instance.listCg[i * 15 + j * 5 + k + 1][0];
						gameObject.transform.SetParent(this.CG_BOX.transform);
						// The cell at column k, row j sits at x = 310 × k, y = −163 − 194 × j, so
						// column 4, row 2 is at (1240, −551). Entry n reads listCg row n + 1, past
						// the header.
						gameObject.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(k * 310 + i * 310 * 5), (float)(-163 - j * 194));
						gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
						gameObject.transform.GetChild(1).GetComponent<CGbutton>().MainSystem = base.transform.gameObject;
						// Unlocked cells get their thumbnail from column 1, an enabled button and
						// child 0's image shown. Locked cells are darkened and disabled.
						if (staticUIsystem.CGopenFlag.ContainsKey("CG" + CSVDataManager.instance.listCg[i * 15 + j * 5 + k + 1][0]))
						{
							Sprite sprite = this.SpriteLoad("thumbnail/cg/" + CSVDataManager.instance.listCg[i * 15 + j * 5 + k + 1][1]);
							gameObject.transform.GetChild(1).GetComponent<Button>().interactable = true;
							gameObject.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
							gameObject.transform.GetChild(1).GetComponent<Image>().sprite = sprite;
							gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
						}
						else
						{
							gameObject.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
							gameObject.transform.GetChild(1).GetComponent<Button>().interactable = false;
							gameObject.transform.GetChild(0).GetComponent<Image>().enabled = false;
						}
					}
					yield return null;
				}
			}
		}
		else
		{
			for (int l = 0; l < 1; l++)
			{
				for (int m = 0; m < 3; m++)
				{
					for (int n = 0; n < 5; n++)
					{
						if (l * 15 + m * 5 + n >= this.BreakPointMem)
						{
							break;
						}
						GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.CG_pack, new Vector3(0f, 0f, 0f), Quaternion.identity);
						gameObject2.transform.name = CSVDataManager.instance.listCg[l * 15 + m * 5 + n + 1][0];
						gameObject2.transform.GetChild(1).transform.name = CSVDataManager.instance.listCg[l * 15 + m * 5 + n + 1][0];
						gameObject2.transform.SetParent(this.CG_BOX.transform);
						gameObject2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(n * 310 + l * 310 * 5), (float)(-163 - m * 194));
						gameObject2.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
						gameObject2.transform.GetChild(1).GetComponent<CGbutton>().MainSystem = base.transform.gameObject;
						if (staticUIsystem.CGopenFlag.ContainsKey("CG" + CSVDataManager.instance.listCg[l * 15 + m * 5 + n + 1][0]))
						{
							Sprite sprite2 = this.SpriteLoad("thumbnail/cg/" + CSVDataManager.instance.listCg[l * 15 + m * 5 + n + 1][1]);
							gameObject2.transform.GetChild(1).GetComponent<Button>().interactable = true;
							gameObject2.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
							gameObject2.transform.GetChild(1).GetComponent<Image>().sprite = sprite2;
							gameObject2.transform.GetChild(0).GetComponent<Image>().enabled = true;
						}
						else
						{
							gameObject2.transform.GetChild(1).GetComponentInChildren<Button>().interactable = false;
							gameObject2.transform.GetChild(0).GetComponent<Image>().enabled = false;
						}
					}
					yield return null;
				}
			}
		}
		this.CGnextButtondelta.SetActive(true);
		if (this.BreakPointMem <= 15)
		{
			this.CGnextButtondelta.SetActive(false);
		}
		this.TextCGpageText.text = "1/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
		yield break;
	}

	/// <summary>
	/// Replay version of CgOpenCor, built from listReplay. Cells are named by two-digit position
	/// ("00", "01", ...) and unlocked by the matching "MEMORY" key. Thumbnails come from column 1.
	/// </summary>
	private IEnumerator MemoryLoadCor()
	{
		Debug.LogError("MemoryLoad");
		Vector2 anchoredPosition = this.MEMORY_BOX.GetComponent<RectTransform>().anchoredPosition;
		anchoredPosition.x = 0f;
		this.MEMORY_BOX.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		this.BreakPointMem = CSVDataManager.instance.listReplay.Count - 1;
		this.TextMEMORYpageText.text = (this.SelectParentMEMORYNum + 1).ToString() + "/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
		yield return null;
		if (this.MEMORY_BOX.transform.childCount > 0)
		{
			for (int i = 0; i < 1; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					for (int k = 0; k < 5; k++)
					{
						if (i * 15 + j * 5 + k >= this.BreakPointMem)
						{
							break;
						}
						int num = i * 15 + j * 5 + k;
						string text = num.ToString("00");
						GameObject gameObject = this.MEMORY_BOX.transform.GetChild(i * 15 + j * 5 + k).gameObject;
						gameObject.transform.name = text;
						gameObject.transform.GetChild(0).transform.name = text;
						gameObject.transform.SetParent(this.MEMORY_BOX.transform);
						gameObject.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(k * 310 + i * 310 * 5), (float)(-163 - j * 194));
						gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
						gameObject.transform.GetChild(0).GetComponent<MEMORYbutton>().MainSystem = base.transform.gameObject;
						Debug.Log("MEMORY" + text);
						if (staticUIsystem.MemoryOpenFlag.ContainsKey("MEMORY" + text))
						{
							Sprite sprite = this.SpriteLoad("thumbnail/replay/" + CSVDataManager.instance.listReplay[i * 15 + j * 5 + k + 1][1]);
							gameObject.transform.GetChild(0).GetComponent<Button>().interactable = true;
							gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
							gameObject.transform.GetChild(0).GetComponent<Image>().sprite = sprite;
						}
						else
						{
							gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
							gameObject.transform.GetChild(0).GetComponent<Button>().interactable = false;
						}
					}
					yield return null;
				}
			}
		}
		else
		{
			for (int l = 0; l < 1; l++)
			{
				for (int m = 0; m < 3; m++)
				{
					for (int n = 0; n < 5; n++)
					{
						if (l * 15 + m * 5 + n >= this.BreakPointMem)
						{
							break;
						}
						int num2 = l * 15 + m * 5 + n;
						string text2 = num2.ToString("00");
						GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.MEMORY_pack, new Vector3(0f, 0f, 0f), Quaternion.identity);
						gameObject2.transform.name = text2;
						gameObject2.transform.GetChild(0).transform.name = text2;
						gameObject2.transform.SetParent(this.MEMORY_BOX.transform);
						gameObject2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(n * 310 + l * 310 * 5), (float)(-163 - m * 194));
						gameObject2.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
						gameObject2.transform.GetChild(0).GetComponent<MEMORYbutton>().MainSystem = base.transform.gameObject;
						Debug.Log("MEMORY" + text2);
						if (staticUIsystem.MemoryOpenFlag.ContainsKey("MEMORY" + text2))
						{
							Sprite sprite2 = this.SpriteLoad("thumbnail/replay/" + CSVDataManager.instance.listReplay[l * 15 + m * 5 + n + 1][1]);
							gameObject2.transform.GetChild(0).GetComponent<Button>().interactable = true;
							gameObject2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
							gameObject2.transform.GetChild(0).GetComponent<Image>().sprite = sprite2;
						}
						else
						{
							gameObject2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
							gameObject2.transform.GetChild(0).GetComponent<Button>().interactable = false;
						}
					}
					yield return null;
				}
			}
		}
		this.MEMORYnextButtondelta.SetActive(true);
		if (this.BreakPointMem <= 15)
		{
			this.MEMORYnextButtondelta.SetActive(false);
		}
		this.TextMEMORYpageText.text = "1/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
		yield break;
	}

	/// <summary>
	/// Keeps the replay grid across a scene load. Its rect values go into statics, and it is
	/// detached to the root because DontDestroyOnLoad applies only to root objects. It then becomes
	/// MemoryTempObject.
	/// </summary>
	public void MemoryTransion()
	{
		RectTransform component = this.MEMORY_BOX.GetComponent<RectTransform>();
		staticUIsystem.temp_memory_pos = component.anchoredPosition;
		staticUIsystem.temp_memory_size = component.sizeDelta;
		staticUIsystem.temp_memory_scale = component.localScale;
		this.MEMORY_BOX.transform.SetParent(null);
		UnityEngine.Object.DontDestroyOnLoad(this.MEMORY_BOX);
		staticUIsystem.MemoryTempObject = this.MEMORY_BOX;
	}

	/// <summary>
	/// Shows the replay screen. With no kept grid it builds one. With a kept grid other than the
	/// current box, it moves the kept grid under the current box's parent, destroys the scene's box
	/// and restores the saved rect, because reparenting keeps world position rather than anchored
	/// values. If the kept grid is already MEMORY_BOX, nothing is rebuilt.
	/// </summary>
	private IEnumerator MemoryOpenCor2()
	{
		this.MEMORYmodePanel.SetActive(true);
		this.MEMORYnextButtondelta.SetActive(false);
		if (MemoryTempObject == null)
		{
			base.StartCoroutine(this.MemoryLoadCor());
		}
		else if(MemoryTempObject != MEMORY_BOX)
		{
			MemoryTempObject.transform.SetParent(MEMORY_BOX.transform.parent);
			UnityEngine.Object.DestroyImmediate(this.MEMORY_BOX);
			this.MEMORY_BOX = MemoryTempObject;
			RectTransform component = MEMORY_BOX.GetComponent<RectTransform>();
			component.anchoredPosition = temp_memory_pos;
            component.sizeDelta = temp_memory_size;
            component.localScale = temp_memory_scale;
        }
		yield return null;
		yield break;
	}

	/// <summary>
	/// Builds the replay grid like MemoryLoadCor and shows the replay panel, then hides the fade
	/// panel if it is up.
	/// </summary>
	private IEnumerator MemoryOpenCor()
	{
		this.MEMORYmodePanel.SetActive(true);
		this.MEMORYnextButtondelta.SetActive(false);
		Vector2 anchoredPosition = this.MEMORY_BOX.GetComponent<RectTransform>().anchoredPosition;
		anchoredPosition.x = 0f;
		this.MEMORY_BOX.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		this.BreakPointMem = CSVDataManager.instance.listReplay.Count - 1;
		this.TextMEMORYpageText.text = (this.SelectParentMEMORYNum + 1).ToString() + "/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
		yield return null;
		if (this.MEMORY_BOX.transform.childCount > 0)
		{
			for (int i = 0; i < 1; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					for (int k = 0; k < 5; k++)
					{
						if (i * 15 + j * 5 + k >= this.BreakPointMem)
						{
							break;
						}
						int num = i * 15 + j * 5 + k;
						string text = num.ToString("00");
						GameObject gameObject = this.MEMORY_BOX.transform.GetChild(i * 15 + j * 5 + k).gameObject;
						gameObject.transform.name = text;
						gameObject.transform.GetChild(0).transform.name = text;
						gameObject.transform.SetParent(this.MEMORY_BOX.transform);
						gameObject.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(k * 310 + i * 310 * 5), (float)(-163 - j * 194));
						gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
						gameObject.transform.GetChild(0).GetComponent<MEMORYbutton>().MainSystem = base.transform.gameObject;
						Debug.Log("MEMORY" + text);
						if (staticUIsystem.MemoryOpenFlag.ContainsKey("MEMORY" + text))
						{
							Sprite sprite = this.SpriteLoad("thumbnail/replay/" + CSVDataManager.instance.listReplay[i * 15 + j * 5 + k + 1][1]);
							gameObject.transform.GetChild(0).GetComponent<Button>().interactable = true;
							gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
							gameObject.transform.GetChild(0).GetComponent<Image>().sprite = sprite;
						}
						else
						{
							gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
							gameObject.transform.GetChild(0).GetComponent<Button>().interactable = false;
						}
					}
					yield return null;
				}
			}
		}
		else
		{
			for (int l = 0; l < 1; l++)
			{
				for (int m = 0; m < 3; m++)
				{
					for (int n = 0; n < 5; n++)
					{
						if (l * 15 + m * 5 + n >= this.BreakPointMem)
						{
							break;
						}
						int num2 = l * 15 + m * 5 + n;
						string text2 = num2.ToString("00");
						GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.MEMORY_pack, new Vector3(0f, 0f, 0f), Quaternion.identity);
						gameObject2.transform.name = text2;
						gameObject2.transform.GetChild(0).transform.name = text2;
						gameObject2.transform.SetParent(this.MEMORY_BOX.transform);
						gameObject2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(n * 310 + l * 310 * 5), (float)(-163 - m * 194));
						gameObject2.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
						gameObject2.transform.GetChild(0).GetComponent<MEMORYbutton>().MainSystem = base.transform.gameObject;
						Debug.Log("MEMORY" + text2);
						if (staticUIsystem.MemoryOpenFlag.ContainsKey("MEMORY" + text2))
						{
							Sprite sprite2 = this.SpriteLoad("thumbnail/replay/" + CSVDataManager.instance.listReplay[l * 15 + m * 5 + n + 1][1]);
							gameObject2.transform.GetChild(0).GetComponent<Button>().interactable = true;
							gameObject2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
							gameObject2.transform.GetChild(0).GetComponent<Image>().sprite = sprite2;
						}
						else
						{
							gameObject2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
							gameObject2.transform.GetChild(0).GetComponent<Button>().interactable = false;
						}
					}
					yield return null;
				}
			}
		}
		this.MEMORYnextButtondelta.SetActive(true);
		if (this.BreakPointMem <= 15)
		{
			this.MEMORYnextButtondelta.SetActive(false);
		}
		this.TextMEMORYpageText.text = "1/" + (Mathf.FloorToInt(1f * (float)this.BreakPointMem / 15f) + 1).ToString();
		if (base.GetComponent<ADVsys>().BK_FADEpanel.gameObject.activeSelf)
		{
			base.GetComponent<ADVsys>().BK_FADE_OFF();
		}
		yield break;
	}

	/// <summary>
	/// Fills CG page CGpageNum, one row per frame. It reuses children when the box already has more
	/// than page × 15 of them and instantiates otherwise. Cells are offset by 1550 × page, so
	/// column 0 of page 1 sits at x 1550 and comes into view once CG_BOX moves to −1550.
	/// </summary>
	private IEnumerator CgPageUpdate()
	{
		this.BreakPointMem = CSVDataManager.instance.listCg.Count - 1;
		if (this.CG_BOX.transform.childCount > this.CGpageNum * 15)
		{
			for (int j = 0; j < 3; j++)
			{
				for (int k = 0; k < 5; k++)
				{
					if (this.CGpageNum * 15 + j * 5 + k >= this.BreakPointMem)
					{
						break;
					}
					GameObject gameObject = this.CG_BOX.transform.GetChild(this.CGpageNum * 15 + j * 5 + k).gameObject;
					gameObject.transform.name = CSVDataManager.instance.listCg[this.CGpageNum * 15 + j * 5 + k + 1][0];
					gameObject.transform.GetChild(1).transform.name = CSVDataManager.instance.listCg[this.CGpageNum * 15 + j * 5 + k + 1][0];
					gameObject.transform.SetParent(this.CG_BOX.transform);
					gameObject.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(k * 310 + this.CGpageNum * 310 * 5), (float)(-163 - j * 194));
					gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
					gameObject.transform.GetChild(1).GetComponent<CGbutton>().MainSystem = base.transform.gameObject;
					if (staticUIsystem.CGopenFlag.ContainsKey("CG" + CSVDataManager.instance.listCg[this.CGpageNum * 15 + j * 5 + k + 1][0]))
					{
						Sprite sprite = this.SpriteLoad("thumbnail/cg/" + CSVDataManager.instance.listCg[this.CGpageNum * 15 + j * 5 + k + 1][1]);
						gameObject.transform.GetChild(1).GetComponent<Button>().interactable = true;
						gameObject.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
						gameObject.transform.GetChild(1).GetComponent<Image>().sprite = sprite;
						gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
					}
					else
					{
						gameObject.transform.GetChild(1).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
						gameObject.transform.GetChild(1).GetComponent<Button>().interactable = false;
						gameObject.transform.GetChild(0).GetComponent<Image>().enabled = false;
					}
				}
				yield return null;
			}
		}
		else
		{
			for (int l = 0; l < 3; l++)
			{
				for (int m = 0; m < 5; m++)
				{
					if (this.CGpageNum * 15 + l * 5 + m >= this.BreakPointMem)
					{
						break;
					}
					GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.CG_pack, new Vector3(0f, 0f, 0f), Quaternion.identity);
					gameObject2.transform.name = CSVDataManager.instance.listCg[this.CGpageNum * 15 + l * 5 + m + 1][0];
					gameObject2.transform.GetChild(1).transform.name = CSVDataManager.instance.listCg[this.CGpageNum * 15 + l * 5 + m + 1][0];
					gameObject2.transform.SetParent(this.CG_BOX.transform);
					gameObject2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(m * 310 + this.CGpageNum * 310 * 5), (float)(-163 - l * 194));
					gameObject2.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
					gameObject2.transform.GetChild(1).GetComponent<CGbutton>().MainSystem = base.transform.gameObject;
					if (staticUIsystem.CGopenFlag.ContainsKey("CG" + CSVDataManager.instance.listCg[this.CGpageNum * 15 + l * 5 + m + 1][0]))
					{
						Sprite sprite2 = this.SpriteLoad("thumbnail/cg/" + CSVDataManager.instance.listCg[this.CGpageNum * 15 + l * 5 + m + 1][1]);
						gameObject2.transform.GetChild(1).GetComponent<Button>().interactable = true;
						gameObject2.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
						gameObject2.transform.GetChild(1).GetComponent<Image>().sprite = sprite2;
						gameObject2.transform.GetChild(0).GetComponent<Image>().enabled = true;
					}
					else
					{
						gameObject2.transform.GetChild(1).GetComponentInChildren<Button>().interactable = false;
						gameObject2.transform.GetChild(0).GetComponent<Image>().enabled = false;
					}
				}
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// Replay version of CgPageUpdate, naming cells by two-digit position.
	/// </summary>
	private IEnumerator MemoryPageUpdate()
	{
		this.BreakPointMem = CSVDataManager.instance.listReplay.Count - 1;
		if (this.MEMORY_BOX.transform.childCount > this.MEMORYpageNum * 15)
		{
			for (int j = 0; j < 3; j++)
			{
				for (int k = 0; k < 5; k++)
				{
					if (this.MEMORYpageNum * 15 + j * 5 + k >= this.BreakPointMem)
					{
						break;
					}
					int num = this.MEMORYpageNum * 15 + j * 5 + k;
					string text = num.ToString("00");
					GameObject gameObject = this.MEMORY_BOX.transform.GetChild(this.MEMORYpageNum * 15 + j * 5 + k).gameObject;
					gameObject.transform.name = text;
					gameObject.transform.GetChild(0).transform.name = text;
					gameObject.transform.SetParent(this.MEMORY_BOX.transform);
					gameObject.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(k * 310 + this.MEMORYpageNum * 310 * 5), (float)(-163 - j * 194));
					gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
					gameObject.transform.GetChild(0).GetComponent<MEMORYbutton>().MainSystem = base.transform.gameObject;
					Debug.Log("MEMORY" + text);
					if (staticUIsystem.MemoryOpenFlag.ContainsKey("MEMORY" + text))
					{
						Sprite sprite = this.SpriteLoad("thumbnail/replay/" + CSVDataManager.instance.listReplay[this.MEMORYpageNum * 15 + j * 5 + k + 1][1]);
						gameObject.transform.GetChild(0).GetComponent<Button>().interactable = true;
						gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
						gameObject.transform.GetChild(0).GetComponent<Image>().sprite = sprite;
					}
					else
					{
						gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
						gameObject.transform.GetChild(0).GetComponent<Button>().interactable = false;
					}
				}
				yield return null;
			}
		}
		else
		{
			for (int l = 0; l < 3; l++)
			{
				for (int m = 0; m < 5; m++)
				{
					if (this.MEMORYpageNum * 15 + l * 5 + m >= this.BreakPointMem)
					{
						break;
					}
					int num2 = this.MEMORYpageNum * 15 + l * 5 + m;
					string text2 = num2.ToString("00");
					GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.MEMORY_pack, new Vector3(0f, 0f, 0f), Quaternion.identity);
					gameObject2.transform.name = text2;
					gameObject2.transform.GetChild(0).transform.name = text2;
					gameObject2.transform.SetParent(this.MEMORY_BOX.transform);
					gameObject2.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2((float)(m * 310 + this.MEMORYpageNum * 310 * 5), (float)(-163 - l * 194));
					gameObject2.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);
					gameObject2.transform.GetChild(0).GetComponent<MEMORYbutton>().MainSystem = base.transform.gameObject;
					Debug.Log("MEMORY" + text2);
					if (staticUIsystem.MemoryOpenFlag.ContainsKey("MEMORY" + text2))
					{
						Sprite sprite2 = this.SpriteLoad("thumbnail/replay/" + CSVDataManager.instance.listReplay[this.MEMORYpageNum * 15 + l * 5 + m + 1][1]);
						gameObject2.transform.GetChild(0).GetComponent<Button>().interactable = true;
						gameObject2.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
						gameObject2.transform.GetChild(0).GetComponent<Image>().sprite = sprite2;
					}
					else
					{
						gameObject2.transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.75f);
						gameObject2.transform.GetChild(0).GetComponent<Button>().interactable = false;
					}
				}
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// Toggles the viewer's child overlay on and off.
	/// </summary>
	public void ClickCG()
	{
		if (this.cgPlayChild.activeSelf)
		{
			this.cgPlayChild.SetActive(false);
			return;
		}
		this.cgPlayChild.SetActive(true);
	}

	public void UIPatternChange(bool b)
	{
	}

	/// <summary>
	/// One character row. CodeNAME, from column 1, keys sprites, voice flags and per-character
	/// settings. NameOne, from column 2, is shown on thumbnails. Columns 3 and 4 fill the other two
	/// names.
	/// </summary>
	public class CharacterDataTableClass
	{
		public string CodeNAME;

		public string NameOne;

		public string NameTwo;

		public string NameThree;
	}

	[Serializable]
	public class CharaVoiceSettingData
	{
		private string Code;

		private string Name;

		private bool mute;

		private int voicevol;
	}

	/// <summary>
	/// One BGM row: num is the record number as two digits ("01" for the first), BGMcode comes from
	/// column 1 and BGMtitle from column 2.
	/// </summary>
	public class BGMdata
	{
		public string num;

		public string BGMcode;

		public string BGMtitle;
	}
}

/*
 * Runs a scripted visual-novel scene. Awake works out the save folder, unlocks menu buttons and
 * starts reading a scenario into MessageData, then starts a save load if one was requested. Start
 * merges the stored global flags and system values into Values, applies the configured fonts and
 * launches CrossUpdate, which restarts itself every frame to fade the "text finished" marks.
 * Update polls keys and the mouse for shortcuts (config, save, load, log, auto, skip), hides or
 * shows the message panel, and moves the keyboard highlight among choice buttons. Flags such as
 * SkipMode, AutoMode, MessagePanelClose, PreMessage and NowPlayCode are shared state read and
 * written by several of these paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;

using UnityEngine.SceneManagement;

using UnityEngine.Video;

using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.Events;


public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by every instance. It is set to this GameObject only at the
    /// end of SetUp or SetUpText, after MessageData has been filled.
    /// </summary>
    public static GameObject MainSystem;

    public static bool OnMemoryPlay;

    public bool CanMenu;

    /// <summary>
    /// Set to true on every frame that LeftShift or LeftControl is held, and set back to false when
    /// the key is released, unless the log panel is open. A click also clears it when toggle 6 is
    /// on.
    /// </summary>
    public bool SkipMode;
    /// <summary>
    /// Cleared by a click or Return when toggle 11 is on, outside the config and save/load screens.
    /// </summary>
    public bool AutoMode;
    public bool HmuteMode;
    public bool HighSkip; //押してる間高速スキップ
    public bool MessageStop; //文章表示停止

    public bool Allmode; //加速モード管理
    public bool AllmodeActive; //加速モード管理

    public bool BranchFlag; //直前に分岐コードがあったかを確認

    public bool ifflag;
    public int ifCount;
    public int ifCountActive;

    public int CallNo;

    //プレハブ、ゲームオブジェクトをアタッチ
    public GameObject ChoicePrefab;
    public Transform ChoiceWindow;


    public bool isChoiced;
    public bool firstChoice;


    public Text BarText;

    //CSVファイルをアタッチする用
    public TextAsset CSVtextdata;
    public Vector2 ScreenSize;
    public Sprite[] CharacterSprite;
    public Sprite[] BGSprite;
    public Sprite[] RuleSprite;
    public Sprite[] EffectSprite;
    //Imageコンポーネントを追加し
    //変数を用意する
    public Image Rchara;
    public Image RRchara;
    public Image Lchara;
    public Image LLchara;
    public Image CTRchara;
    public string RcharaStorage="";
    public string RRcharaStorage="";
    public string LcharaStorage="";
    public string LLcharaStorage="";
    public string CTRcharaStorage="";
    public GameObject BaseMessagePanel;
    public GameObject BaseMessageWaku;
    public GameObject BaseMessageWaku2;
    public TextMeshProUGUI NameUI;
    public TextMeshProUGUI MaintextUI;

    public GameObject ALLMessagePanel;
    public GameObject ALLMessageWaku;
    public TextMeshProUGUI ALLNameUI;
    public TextMeshProUGUI ALLMaintextUI;

    //変更点
    public Image ShakeBack;
    public Image BG01;
    public Image BG02;

    public int NowPlayCode; //CoreScriptの現在のセリフ番号
    public string ChapterName; //CoreScriptのチャプター番号
    public string ScenarioFileName;
    public bool NoWait; //待機中に次のセリフへ進ませない　ティシオ戦などで使用
    public Image[] EffectLayorA;
    public Image[] EffectLayorB;
    public GameObject ImgEffectPrefab;
    public GameObject BlurEffectPrefab;
    public GameObject ShockEffectPrefab;

    public GameObject CharaShockEffectPrefab;

    public GameObject CGPrefab;

    public Image BlurPanel;
    public Image ShockPanel;
    public Image GlowPanel; //使ってない

    public RenderTexture ShockTexture;

    public RenderTexture TotalRenderTexture;

    public Camera SumnailCamera;

    public Camera TRTCamera;

    public Camera ShockCamera;

    public Image ZoomPanel; //ズーム処理で使用。チャプター変更など一部シーンで用いるマスク。

    public Image BK_FADEpanel; //終了処理で使用。世界が閉じる、パキッみたいなやつ

    public IEnumerator m_nowFadeCor; //フェード処理

    /// <summary>
    /// Replaced as a whole by SetUp or SetUpText. Each entry is one scenario line: its code, name,
    /// text, event and staging values.
    /// </summary>
    [SerializeField] List<CustumMessageClass> MessageData;

    public List<int> AlreadyReadNum;

    bool prevFlag;
    public bool BETHEL_FLAG; 

    [SerializeField]
    Image[] checkCross;

    bool nextLogFlag;
    public bool directionStopFlag;

    /// <summary>
    /// Index into ChoiceWindow's children. The arrow keys keep it between 0 and the child count
    /// minus one. A negative value skips both the PointerOff call and the Return handling.
    /// </summary>
    int selectChoice;

    bool FirstWait;

    public bool isTitle;

    private bool disableButton; //CLICKした瞬間のボタン入力を防ぐフラグ

    private bool debug_window = false;

    private bool ctrl_press = false;
    private bool shift_press = false;

    // スキップ解除直後に再度スキップされてしまうのを防ぐフラグ
    private bool skipCancelOnce = false;

    public Button[] shortcutButtons = null;

    /// <summary>
    /// True while the message panel is hidden by right-click or Space. While it is true, the L and
    /// S shortcuts do nothing.
    /// </summary>
    private bool rightClickFlag;

    public float AutoDelay;

    /// <summary>
    /// CrossUpdate treats the message as fully shown when MaintextUI's text length equals this
    /// string's length, or this length plus 23 when alreadyTextFlag is set.
    /// </summary>
    public string PreMessage;
    public string tempMassega;
    public string tempName;

    /// <summary>
    /// Timer for the check-mark fade. CrossUpdate adds Time.deltaTime to it each frame and sets it
    /// back to 0 once it passes 2 seconds.
    /// </summary>
    public float MessageEndDelta;

    public int charNum;

    IEnumerator targetCoroutine;

    public VideoPlayer videoPlayer;

    bool alreadyTextFlag;

  

    bool voiceLink;


    
    bool voiceplayingCheckFlag;

    int voiceMeCount;

    /// <summary>
    /// Turns the check-mark animation on. While it is false, CrossUpdate keeps both checkCross
    /// images fully transparent on every frame.
    /// </summary>
    bool crossFlag;


    

    

    

    bool cont;

    private int CharaShownCount;
    private bool shakeResetFlag;
    //変更点
    private bool isShaked;

    private bool waitFlag;

    [SerializeField]
    Image BarFrame;
    [SerializeField]
    Image BarDay;
    [SerializeField]
    Image BarMonth;
    [SerializeField]
    Image BarDays;
    [SerializeField]
    Image BarMonths;
    private const float defBlurValue = 1.25f; // ブラーの初期値
    [SerializeField]
    private Material blurValueMaterial; // ブラーのマテリアル
    private bool fadeFlag;
    [SerializeField]
    private Material[] charaMaterials;

    [NonSerialized]
    public bool movieSkiped;
    bool movieChoiced;

    [NonSerialized]
    public bool moviePlayed;

    public GameObject MemoryPanel;
    public Image MemoryArea;
    [SerializeField] List<GameObject> MenuBacks;

    /// <summary>
    /// Flipped together with directionStopFlag and rightClickFlag when right-click or Space hides
    /// or shows the message panel.
    /// </summary>
    public bool MessagePanelClose;

    public bool CheckStop;

    public GameObject CheckStopUIpanel;

    public bool InEditor;

    public string BuildSavePath;

    /// <summary>
    /// Folder in which Awake looks for SAVEQSAVE.txt to decide whether menu button 1 is enabled.
    /// </summary>
    public string statictemppath;

    public bool SaveDelay;

    public RenderTexture test;
    public Camera mainCamera;
    public RenderTexture SumnailTexture;

      // タブ (仮)
      public GameObject LogBoxUIPanel;
    //コンテンツ
    public GameObject LogBoxContentPanel;
    //ログ
    public GameObject LogBlock;
    public int LogCount;
    public int LogCountbyALL;

    GameObject prevLog;

    GameObject prevTextLogObj;

    [SerializeField] GameObject logTextPrefab;
    bool spaceFlag;
    int insertNum;

    /// <summary>
    /// Calls the same GameEnd routine that Escape triggers in Update.
    /// </summary>
    void OnApplicationQuit()
    {
        //change
        GetComponent<staticUIsystem>().GameEnd();
    }

    /// <summary>
    /// Order matters here. The culture is set before any number is parsed, the save path is fixed
    /// before the quick-save file check, and the scenario coroutine is started before Load, so Load
    /// begins with MessageData already filled.
    /// </summary>
    public void Awake()
    {
        // The scenarios, saves and settings write numbers with a decimal point, whatever the
        // player's locale.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        prevText = "";


        BuildSavePath = "";

        // Outside the editor, the save folder comes from a current-user registry value. If the key
        // or the value is missing, it falls back to Application.dataPath + "/SaveData/". The
        // folder is created if it does not exist. For example, a value of "D:/Saves" gives
        // "D:/Saves/" + the fixed title folder + "/SaveData/".
        if (!InEditor)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SelreVik\EveBethel");
            if (key == null) {
                BuildSavePath = Application.dataPath;
                BuildSavePath = BuildSavePath + "/" + "SaveData" + "/";
                if (!Directory.Exists(BuildSavePath))
                {
                    Directory.CreateDirectory(BuildSavePath);
                }
            }
            else
            {
                string saveDataPath = (string)key.GetValue("SaveDataPath");
                // The key is closed right after reading, so no registry handle stays open while
                // the paths below are built.
                key.Close();
                // An existing key without a SaveDataPath value is treated the same as a missing
                // key.
                if (saveDataPath == null) {
                    BuildSavePath = Application.dataPath;
                    BuildSavePath = BuildSavePath + "/" + "SaveData" + "/";
                    if (!Directory.Exists(BuildSavePath))
                    {
                        Directory.CreateDirectory(BuildSavePath);
                    }
                }
                else
                {

                    BuildSavePath = saveDataPath + "/" + "諦観のイヴ・ベセル" + "/" + "SaveData" + "/";
                    if (!Directory.Exists(BuildSavePath))
                    {
                        Directory.CreateDirectory(BuildSavePath);
                    }
                }


            }
        }

        if (InEditor)
        {
            statictemppath = "Assets/SampleADVsystem/Resources/SaveData/";
        }
        else
        {
            statictemppath = BuildSavePath;
        }
        // The last assignment wins, so statictemppath always ends up equal to BuildSavePath, which
        // is empty when InEditor is true.
        statictemppath = BuildSavePath;
        // Enables each menu button and makes it opaque white. Index 1 is the only exception: it
        // stays as it was configured unless SAVEQSAVE.txt exists in the save folder.
        for (int i = 0; i < GetComponent<staticUIsystem>().MenuButtons.Length; i++)
        {
            if (i == 1)
            {
                var QSAVEpath = statictemppath + "SAVEQSAVE.txt";
                Debug.LogError(statictemppath);
                var QSAVEfileInfo = new System.IO.FileInfo(QSAVEpath);
                if (QSAVEfileInfo.Exists == false)
                {
                    continue;
                }
            }

            GetComponent<staticUIsystem>().MenuButtons[i].interactable = true;
            GetComponent<staticUIsystem>().MenuButtons[i].gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

        // Save name "BETHEL" starts start_eve.ks. Any other save name starts start.ks unless
        // BETHEL_FLAG is set, in which case Awake starts no scenario.
        if (SceneManagementSys.SAVENAME == "BETHEL")
        {

            // StartCoroutine runs SetUpText up to its first yield before it returns, so
            // MessageData is already filled when the next lines and Load run.
            StartCoroutine(SetUpText("start_eve.ks"));
            LoadScenario = "start_eve.ks";
        }
        else
        {
            //CSV形式のテキストをMessageクラス型のリストに変換。
            if (!BETHEL_FLAG)
            {
                StartCoroutine(SetUpText("start.ks"));
                LoadScenario = "start.ks";
            }
        }

        // The request flag is cleared before Load starts, so one request causes exactly one load,
        // even if Awake runs again in a later scene.
        if (SceneManagementSys.LOADdatacheck == "loaddata")
        {
            SceneManagementSys.LOADdatacheck = "";
            StartCoroutine(Load(SceneManagementSys.SAVENAME));
        }
        UpdateAlreadyReadNum();




    }

    /// <summary>
    /// Loads the global flags, adds every flag name from listFlag with the value false when it is
    /// missing, and saves them again. Row 0 of listFlag is never read, because the loop starts at
    /// 1.
    /// </summary>
    public void Start()
    {

        GetComponent<staticUIsystem>().StaticFlagLoad();
        Debug.LogError("ADVシステム、グローバルフラグロード");
        Debug.LogError(JsonConvert.SerializeObject(staticUIsystem.GlobalFlag));

        for (int i = 1; i < CSVDataManager.instance.listFlag.Count; i++)
        {
            if (!staticUIsystem.GlobalFlag.ContainsKey(CSVDataManager.instance.listFlag[i][0])) staticUIsystem.GlobalFlag.Add(CSVDataManager.instance.listFlag[i][0], false);
        }
        GetComponent<staticUIsystem>().StaticFlagSave(true);

        // Keeps the display from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        MyDialog.SetTransform(transform.parent.Find("UICanvas"));

        //保存されているシステムボリューム
        foreach (var Skey in staticUIsystem.GlobalSystemValue.Keys) {
            // System values overwrite any existing Values entry. Flags below are only added when
            // absent, so a value already in Values wins over the stored flag.
            if (Values.ContainsKey(Skey)) {
                Values[Skey] = staticUIsystem.GlobalSystemValue[Skey];
            } else {
                Values.Add(Skey,staticUIsystem.GlobalSystemValue[Skey]);
            }
        }
        //保存されているフラグ
        foreach (var Fkey in staticUIsystem.GlobalFlag.Keys) {
            if (!Values.ContainsKey("sf."+Fkey))
            {
                // Flags are stored under an "sf." prefix as bool text. For example, a stored flag
                // "x" that is true becomes Values["sf.x"] = "True".
                Values.Add("sf."+Fkey, staticUIsystem.GlobalFlag[Fkey].ToString());
            }
        }

        foreach (var keyValue in FontManager.instance.m_fonts) {
            // Only the BaseMainText and AllMainText font entries are used; the switch ignores
            // every other key.
            switch (keyValue.Key) {
                case "BaseMainText":
                    // Every TextMeshPro child of the panel, shown or hidden, gets the font, the name label included.
                    var BaseMainTexts = BaseMessagePanel.GetComponentsInChildren<TextMeshProUGUI>(true);
                    for(var i = 0; i < BaseMainTexts.Length; i++){
                        BaseMainTexts[i].font = keyValue.Value;
                    }
                    break;
                case "AllMainText":
                    var AllMainTexts = ALLMessagePanel.GetComponentsInChildren<TextMeshProUGUI>(true);
                    for (var i = 0; i < AllMainTexts.Length; i++)
                    {
                        AllMainTexts[i].font = keyValue.Value;
                    }
                    break;
            }
        }

        GetComponent<staticUIsystem>().MemoryBackSpriteChange();

        // Started only once. After that, CrossUpdate keeps itself running by starting a new copy
        // every frame.
        StartCoroutine(CrossUpdate());

        // ゲーム起動時に不要アセットを解放
        Resources.UnloadUnusedAssets();
    }

    //文字を進めたり文字のスピードを調整したり
    //テキスト送り
    void Update()
    {

        // Toggle 33 is mirrored into tempColorFlag. The four text colours are rewritten only on
        // the frame the toggle changes: yellow when on, white when off.
        if (tempColorFlag != GetComponent<staticUIsystem>().ToggleObjSet[33].GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            tempColorFlag = GetComponent<staticUIsystem>().ToggleObjSet[33].GetComponent<UnityEngine.UI.Toggle>().isOn;
            if (!tempColorFlag)
            {
                MaintextUI.color = Color.white;
                ALLMaintextUI.color = Color.white;
                NameUI.color = Color.white;
                ALLNameUI.color = Color.white;
            }
            else {
                MaintextUI.color = Color.yellow;
                ALLMaintextUI.color = Color.yellow;
                NameUI.color = Color.yellow;
                ALLNameUI.color = Color.yellow;
            }
        }

        // Escape ends the game unless the confirmation panel or the closing fade panel is already
        // showing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!(CheckStopUIpanel.activeSelf || BK_FADEpanel.gameObject.activeSelf))
            {
                GetComponent<staticUIsystem>().GameEnd();
            }

        }


        // All other shortcuts work only outside the title screen and only while no movie is
        // playing.
        if (!isTitle)
        {

            if (!moviePlayed) {


                // C passes 99 to GetparentSelect when ConfigMode is off and 100 when it is on. It
                // is ignored while the confirmation, log or fade panel is showing.
                if (Input.GetKeyDown("c"))
                {
                    if (!(CheckStopUIpanel.activeSelf || LogBoxUIPanel.activeSelf || BK_FADEpanel.gameObject.activeSelf))
                    {
                        if (GetComponent<staticUIsystem>().ConfigMode == false)
                        {
                            GetComponent<staticUIsystem>().GetparentSelect(99);
                        }
                        else
                        {
                            GetComponent<staticUIsystem>().GetparentSelect(100);
                        }
                    }
                }

                // Pressing L again while the load screen is open closes it. Pressing L while the
                // save screen is open switches it to load. Memory saves and a hidden message panel
                // block the key.
                if (Input.GetKeyDown("l") && !SceneManagementSys.SAVENAME.Contains("MEMORY") && !CheckStopUIpanel.activeSelf && !LogBoxUIPanel.activeSelf && !BK_FADEpanel.gameObject.activeSelf && !rightClickFlag)
                {
                    if (GetComponent<staticUIsystem>().saveloadUI.activeSelf)
                    {
                        if (GetComponent<staticUIsystem>().nowMode == "LOAD")
                        {
                            GetComponent<staticUIsystem>().SAVELOADClose();
                        }
                        else
                        {
                            GetComponent<staticUIsystem>().SAVELOADOpen("LOAD");
                        }
                    }
                    else
                    {
                        GetComponent<staticUIsystem>().SAVELOADOpen("LOAD");
                    }
                }

                // Same toggle rule as L, but for the save screen.
                if (Input.GetKeyDown("s") && !SceneManagementSys.SAVENAME.Contains("MEMORY") && !CheckStopUIpanel.activeSelf && !LogBoxUIPanel.activeSelf && !BK_FADEpanel.gameObject.activeSelf && !rightClickFlag)
                {
                    if (GetComponent<staticUIsystem>().saveloadUI.activeSelf)
                    {
                        if (GetComponent<staticUIsystem>().nowMode == "SAVE")
                        {
                            GetComponent<staticUIsystem>().SAVELOADClose();
                        }
                        else
                        {
                            GetComponent<staticUIsystem>().SAVELOADOpen("SAVE");
                        }
                    }
                    else
                    {
                        GetComponent<staticUIsystem>().SAVELOADOpen("SAVE");
                    }
                }

                  if (Input.GetKeyDown("b") && !CheckStopUIpanel.activeSelf && !GetComponent<staticUIsystem>().ConfigMode && !GetComponent<staticUIsystem>().saveloadUI.activeSelf && !BK_FADEpanel.gameObject.activeSelf)
                {
                    LogOpenClose();

                }
                // Each press starts a new AUTO coroutine; presses are not filtered by whether one
                // is already running.
                if (Input.GetKeyDown("a") && !CheckStopUIpanel.activeSelf && !LogBoxUIPanel.activeSelf)
                {
                    StartCoroutine(AUTO());
                }

                #region ホールドショートカット
                // GetKey is checked first, so the GetKeyUp branch runs only on the frame the key
                // is released, and that release clears skipCancelOnce for the next hold. While the
                // log is open, the release leaves SkipMode as it was.
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    if (!CheckStopUIpanel.activeSelf && !LogBoxUIPanel.activeSelf && !skipCancelOnce)
                    {
                        SkipMode = true;
                        //change 
                        shift_press = true;
                    }
                }
                else if (Input.GetKeyUp(KeyCode.LeftShift))
                {
                    skipCancelOnce = false;
                    if (!LogBoxUIPanel.activeSelf)
                    {
                        SkipMode = false;
                        shift_press = false;
                    }
                }

                if (Input.GetKey(KeyCode.LeftControl))
                {
                    if (!CheckStopUIpanel.activeSelf && !LogBoxUIPanel.activeSelf && !skipCancelOnce)
                    {
                        SkipMode = true;
                        //change
                        ctrl_press = true;
                    }
                }
                else if (Input.GetKeyUp(KeyCode.LeftControl))
                {
                    skipCancelOnce = false;
                    if (!LogBoxUIPanel.activeSelf)
                    {
                        SkipMode = false;
                        ctrl_press = false;
                    }
                }
                #endregion

                // The click counts only inside the screen area given by IsMouseInScreen(0, 100)
                // and not over a menu. Return counts only when FrameKeyManager reports the key for
                // this frame. Outside the log and choice screens, either input stops auto and skip
                // if their toggles allow it, and sets disableButton until the mouse button is
                // released.
                if ((Input.GetMouseButtonDown(0) && MousePosUtil.IsMouseInScreen(0, 100) && !PointerMenuCheck()) || (Input.GetKeyDown(KeyCode.Return) && FrameKeyManager.instance.getFrameKey(KeyCode.Return)))
                {
                    if (!(LogBoxUIPanel.activeSelf || ChoiceWindow.gameObject.activeSelf))
                    {
                        if (AutoMode && GetComponent<staticUIsystem>().ToggleObjSet[11].GetComponent<Toggle>().isOn && !GetComponent<staticUIsystem>().ConfigMode && !GetComponent<staticUIsystem>().saveloadUI.activeSelf)
                        {
                            AutoMode = false;
                            disableButton = true;
                        }

                        if (SkipMode && GetComponent<staticUIsystem>().ToggleObjSet[6].GetComponent<Toggle>().isOn && !GetComponent<staticUIsystem>().ConfigMode && !GetComponent<staticUIsystem>().saveloadUI.activeSelf)
                        {
                            SkipMode = false;
                            disableButton = true;
                        }
                    }
                }
                if (Input.GetMouseButtonUp(0)) disableButton = false;

                // Scrolling up opens the log when no other panel or video is showing. Because of
                // the else-if, a right-click is not handled here on a frame that scrolls up.
                // Otherwise a right-click closes the open log, or gives button 1 back through
                // releseMouseButton.
                if (Input.GetAxis("Mouse ScrollWheel") > 0f && !LogBoxUIPanel.activeSelf && MousePosUtil.IsMouseInScreen() && !GetComponent<staticUIsystem>().saveloadUI.activeSelf && !CheckStopUIpanel.activeSelf && !videoPlayer.gameObject.activeSelf)
                {

                    LogOpenClose();

                }
                else if (FrameKeyManager.instance.getMouseButtonDown(1))
                {
                    if (LogBoxUIPanel.activeSelf && MousePosUtil.IsMouseInScreen() && !CheckStopUIpanel.activeSelf && !GetComponent<staticUIsystem>().saveloadUI.activeSelf)
                    {
                        LogClose();
                    }
                    else
                    {
                        FrameKeyManager.instance.releseMouseButton(1);
                    }
                }

                //右クリックでUI全体を表示非表示
                if ((FrameKeyManager.instance.getMouseButtonDown(1) && MousePosUtil.IsMouseInScreen()) || Input.GetKeyDown(KeyCode.Space))
                {
                    // With no overlay open, the choice window is hidden or shown only if it has
                    // children. The message panel is toggled only if the main text is not empty,
                    // and Allmode decides which panel is used. If an overlay is open, button 1 is
                    // released instead.
                    if (!(LogBoxUIPanel.activeSelf || GetComponent<staticUIsystem>().saveloadUI.activeSelf || GetComponent<staticUIsystem>().ConfigMode || CheckStopUIpanel.activeSelf))
                    {
                        if (ChoiceWindow.gameObject.activeSelf && ChoiceWindow.childCount > 0)
                        {
                            ChoiceWindow.gameObject.SetActive(false);
                        }
                        else if (!ChoiceWindow.gameObject.activeSelf && ChoiceWindow.childCount > 0)
                        {
                            ChoiceWindow.gameObject.SetActive(true);
                        }

                        if (MaintextUI.text.Length > 0)
                        {
                            if (!MessagePanelClose)
                            {
                                MessagePanelClose = true;

                                directionStopFlag = true;

                                rightClickFlag = true;
                            }
                            else
                            {
                                MessagePanelClose = false;
                                directionStopFlag = false;

                                rightClickFlag = false;
                            }

                            if (Allmode)
                            {
                                if (ALLMessagePanel.activeSelf)
                                {
                                    ALLMessagePanel.SetActive(false);
                                }
                                else
                                {
                                    ALLMessagePanel.SetActive(true);
                                }
                            }
                            else
                            {
                                if (BaseMessagePanel.activeSelf)
                                {
                                    BaseMessagePanel.SetActive(false);
                                }
                                else
                                {
                                    BaseMessagePanel.SetActive(true);
                                }
                            }
                        }
                    }
                    else
                    {
                        FrameKeyManager.instance.releseMouseButton(1);
                    }
                }

                // Down moves the selection forward and stops at the last child. For example, with
                // 3 choices at index 2, Down gives 3 and is pulled back to 2. Up stops at 0.
                // moveFlag is set even when the index is clamped, so the current button is
                // highlighted again.
                if (isChoiced)
                {
                    int ChoiceCount = ChoiceWindow.childCount;
                    int beforeIndex = selectChoice;
                    bool moveFlag = false;

                    if (ChoiceCount > 0)
                    {
                        // サブミットの名称がわかんなかったので下矢印キー
                        if (Input.GetKeyDown(KeyCode.DownArrow))
                        {
                            selectChoice++;
                            if (ChoiceCount <= selectChoice)
                            {
                                selectChoice--;
                            }
                            moveFlag = true;
                        }

                        // キャンセルの名称がわかんなかったので上矢印キー
                        if (Input.GetKeyDown(KeyCode.UpArrow))
                        {
                            selectChoice--;
                            if (0 > selectChoice)
                            {
                                selectChoice = 0;
                            }
                            moveFlag = true;
                        }

                        if (moveFlag)
                        {
                            if (beforeIndex >= 0) ChoiceWindow.GetChild(beforeIndex).gameObject.GetComponent<ChoiceButton>().PointerOff();
                            ChoiceWindow.GetChild(selectChoice).gameObject.GetComponent<Button>().Select();
                            ChoiceWindow.GetChild(selectChoice).gameObject.GetComponent<ChoiceButton>().PointerOn();
                        }

                        // Return is passed to PushKey before the button's onClick runs. A Return
                        // used to pick a choice goes through FrameKeyManager first.
                        if (Input.GetKeyDown(KeyCode.Return) && FrameKeyManager.instance.getFrameKey(KeyCode.Return) && selectChoice >= 0)
                        {
                            FrameKeyManager.instance.PushKey(KeyCode.Return);
                            ChoiceWindow.GetChild(selectChoice).gameObject.GetComponent<Button>().onClick.Invoke();
                        }

                    }
                }
            
            }
        }
    }



    /// <summary>
    /// Each CSV row needs at least 13 columns, mapped in the order of the assignments below. Empty
    /// optional numbers keep their defaults, and IMGscale defaults to 1. A row whose number fails
    /// to parse throws FormatException and is skipped. A shorter row throws an out-of-range error
    /// that is not caught and ends the coroutine.
    /// </summary>
    public IEnumerator SetUp(string ConvertedCSV)
    {
        MessageData = new List<CustumMessageClass>();
        var result = CSVReader.ParseCSV(ConvertedCSV);
        //ゲーム開始時にText_Dataから台詞読み込む

        //ゲーム開始時少し時間を待たせる
        //Imageちらつき防げる
        yield return null;

        foreach (List<string> data in result)
        {

            try
            {
                CustumMessageClass c = new CustumMessageClass();
                // Numbers are parsed with the culture Awake set to invariant, so "1.5" reads as
                // one and a half on every machine. Column 0 must be an integer, or the row is
                // dropped.
                c.Code = int.Parse(data[0]);
                c.Name = data[1];
                c.MainText = data[2];
                c.Event = data[3];

                if (data[4] != "")
                {
                    c.VoiceNum = int.Parse(data[4]);
                }

                if (data[5] != "")
                {
                    c.CharaIMGnum = int.Parse(data[5]);
                }

                c.PosCode = data[6];

                if (data[7] != "")
                {
                    c.TimeScale = float.Parse(data[7]);
                }
                if (data[8] != "")
                {
                    c.posX = float.Parse(data[8]);
                }

                if (data[9] != "")
                {
                    c.posY = float.Parse(data[9]);
                }

                if (data[10] != "")
                {
                    c.IMGscale = float.Parse(data[10]);
                }
                else
                {
                    c.IMGscale = 1f;
                }

                if (data[11] != "")
                {
                    // bool.Parse accepts "true" or "false" in any letter case; any other text
                    // drops the row.
                    c.EventWait = bool.Parse(data[11]);
                }
                else
                {
                    c.EventWait = false;
                }

                if (data[12] != "")
                {
                    c.TargetLayor = data[12];
                }

                MessageData.Add(c);
            }
            catch (System.FormatException)
            {
            }

        }
        //テキスト読み込み終了
        MainSystem = gameObject.transform.gameObject;
    }

    /// <summary>
    /// Unlike SetUp, ScenarioReader builds the whole list in one call before the first yield.
    /// LoadScenario is recorded here, so callers that also assign it get the same value.
    /// </summary>
    public IEnumerator SetUpText(string path)
    {

        MessageData = ScenarioReader.ReadScenario(path);
        LoadScenario = path;
        //ゲーム開始時に新スクリプトから台詞読み込む

        //ゲーム開始時少し時間を待たせる
        //Imageちらつき防げる
        yield return null;

        //テキスト読み込み終了
        MainSystem = gameObject.transform.gameObject;
    }

    /// <summary>
    /// Each run handles one frame, then starts a new copy of itself after the yield, so exactly one
    /// copy is active at any time. MessageEndDelta keeps growing every frame while crossFlag is
    /// set, whether or not the text is complete.
    /// </summary>
    private IEnumerator CrossUpdate()
    {
        if (crossFlag)
        {

            MessageEndDelta += Time.deltaTime;

            // With no braces, this if covers only the next statement. && binds tighter than ||, so
            // the check is (not already-read and lengths equal) or (already-read and length is 23
            // longer).
            if (NowPlayCode >= 0)
                if (!alreadyTextFlag && MaintextUI.text.Length == PreMessage.Length || alreadyTextFlag && MaintextUI.text.Length == (PreMessage.Length + 23))
                {
                    // Makes the marks fade in and out on a 2-second cycle. Alpha rises with the
                    // timer over the first second and falls as 2 - timer over the next. For
                    // example, 1.25 s gives alpha 0.75. Past 2 s the timer resets to 0.
                    if (MessageEndDelta > 2)
                    {
                        MessageEndDelta = 0;
                    }
                    else if (MessageEndDelta > 1)
                    {
                        // The alpha is read from the first mark and written to both marks, so the
                        // two stay in step.
                        Color c = checkCross[0].color;
                        c.a = 2 - MessageEndDelta;
                        checkCross[0].color = c;
                        checkCross[1].color = c;
                    }
                    else
                    {
                        Color c = checkCross[0].color;
                        c.a = MessageEndDelta;
                        checkCross[0].color = c;
                        checkCross[1].color = c;
                    }
                }

        }
        else
        {

            Color c = checkCross[0].color;
            c.a = 0;
            checkCross[0].color = c;
            checkCross[1].color = c;
        }



        yield return null;
        // Starting a new coroutine instead of looping means stopping this component's coroutines
        // ends the chain.
        StartCoroutine(CrossUpdate());
    }
}

/*
 * Collects the current scene state into a SavedataSet: dialogue and name text, backgrounds, BGM
 * and BGS channels, the five standing portraits, 15 effect slots on each of layers A and B, zoom,
 * choices, the newest log entry and SoundSys loop times. Unity's ToString text for vectors and
 * colours is stored as strings, and the static helpers parse those strings back. CaptureScreenShot
 * renders the main camera into a render texture and writes it out as a PNG. LOGmake builds the
 * backlog and keeps prevLog, prevTextLog, prevTextLogTag and prevTextLogObj between calls, so each
 * new entry either extends the previous block or starts a new one. Opening and closing the log
 * sets CheckStop, which the QSAVE and QLOAD coroutines wait on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using System.IO;
using System;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.Video;
using TMPro;

public partial class ADVsys : MonoBehaviour
{

    // セーブデータをセットする
    public SavedataSet NowSceneSaveADataBack()
    {
        // A new SavedataSet is built on every call, so any field that is not assigned below keeps
        // whatever default SavedataSet gives it. For example, BG01 stays unset when no background
        // sprite is shown.
        SavedataSet data = new SavedataSet();
        //セーブSLOT増やす場合はここを変える
        data.SAVEnumber = 0;

        data.SaveNowPlayCode = NowPlayCode;

        //セーブ時間を記録
        data.SAVEtime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

        data.ChapterName = ChapterName;

        data.LabelName = nowLabel;

        data.Hmute = HmuteMode;

        data.fileName = LoadScenario;
        data.CallScenario = CallScenario;
        data.CallNo = CallNo;
        Debug.LogError("SaveText:" + tempMassega);
        // MainText gets tempMassega only for now; the Allmode branch further down overwrites it
        // with the text actually shown, while saveTempMessage keeps the raw tempMassega value.
        data.MainText = tempMassega;
        data.saveTempMessage = tempMassega;
        data.prevFlag = prevFlag;
        data.prevText = prevText;
        

        // The speaker name is read from what the name box currently displays, not from a tracked
        // field.
        data.TalkName = NameUI.text;

        data.charadates = characterDates;

        data.Values = Values;

        data.allmode_b = Allmode;
        
        data.message_b = MessagePanelClose;
        
        data.isWaiting = waitFlag;

        // 基礎情報 = ダイアログ・ボイス・画像背景
        // キャラデータ = 立ち絵情報
        // エフェクト = エフェクト各位置情報

        // 背景データ
        //背景が表示されてる時
        if (BG01.sprite)
        {
            //表示名
            data.BG01 = BG01.sprite.name;
            //表示透明度
            data.BG01alpha = BG01.color.a.ToString();
        }
        //背景が表示されてる時
        if (BG02.sprite)
        {
            data.BG02 = BG02.sprite.name;
            // Alpha is written with float.ToString() in the current culture, so reading it back
            // needs the same culture's decimal separator.
            data.BG02alpha = BG02.color.a.ToString();
        }

        // BGM 状態情報
        for (int i = 0; i < 10; i++)
        {
            // The loop covers exactly 10 channels, so every storage and volume array here needs at
            // least 10 entries. A BGM slot is saved whenever a name is stored, but a BGS slot is
            // saved only while its AudioSource is playing, so stopped ambient sounds are left out.
            if (BGMstorage[i] != null && BGMstorage[i] != "")
            {
                data.BGMs[i] = BGMstorage[i];
                data.BGMVolumes[i] = this.GetComponent<SoundSys>().BGMVolumes[i];
            }
            if (BGSstorage[i] != null && BGSstorage[i] != "" && this.GetComponent<SoundSys>().BGSAudioSource[i].isPlaying)
            {
                data.BGSs[i] = BGSstorage[i];
                data.BGSVolumes[i] = this.GetComponent<SoundSys>().BGSVolumes[i];
            }
        }

        // 立ち絵 座標
        data.LLpos = LLchara.rectTransform.anchoredPosition.ToString();
        // Unity formats each Vector2 as "(x, y)" text, the form that StringToVector2 strips and
        // splits on load.
        data.Lpos = Lchara.rectTransform.anchoredPosition.ToString();
        data.Rpos = Rchara.rectTransform.anchoredPosition.ToString();
        data.RRpos = RRchara.rectTransform.anchoredPosition.ToString();
        data.CTRpos = CTRchara.rectTransform.anchoredPosition.ToString();

        // 立ち絵 サイズ
        data.LLSize = LLchara.rectTransform.sizeDelta.ToString();
        data.LSize = Lchara.rectTransform.sizeDelta.ToString();
        data.RSize = Rchara.rectTransform.sizeDelta.ToString();
        data.RRSize = RRchara.rectTransform.sizeDelta.ToString();
        data.CTRSize = CTRchara.rectTransform.sizeDelta.ToString();

        // 立ち絵 順番
        data.LLindex = LLchara.transform.GetSiblingIndex();
        // Sibling indices record the drawing order under the shared parent; in Unity UI a later
        // sibling draws on top, so restoring these indices restores the layering.
        data.Lindex = Lchara.transform.GetSiblingIndex();
        data.Rindex = Rchara.transform.GetSiblingIndex();
        data.RRindex = RRchara.transform.GetSiblingIndex();
        data.CTRindex = CTRchara.transform.GetSiblingIndex();
        
        // 立ち絵 画像名と立ち絵の名前
        if (LLchara.sprite)
        {
            data.LLimgname = LLcharaStorage;
            // charaNames is indexed LL=0, L=1, CTR=2, R=3, RR=4, so the centre portrait uses slot
            // 2, between L and R, not in the order the portraits are listed here.
            data.LLname = charaNames[0];//キャラ名をセーブ
        }
        //立ち絵Lの画像があるとき
        if (Lchara.sprite)
        {
            data.Limgname = LcharaStorage;
            data.Lname = charaNames[1];//キャラ名をセーブ
        }
        //立ち絵Rの画像があるとき
        if (Rchara.sprite)
        {
            data.Rimgname = RcharaStorage;
            data.Rname = charaNames[3];//キャラ名をセーブ
        }
        //立ち絵RRの画像があるとき
        if (RRchara.sprite)
        {
            data.RRimgname = RRcharaStorage;
            data.RRname = charaNames[4];//キャラ名をセーブ
            Debug.Log(RRcharaStorage);
        }
        //立ち絵CTRの画像があるとき
        if (CTRchara.sprite)
        {
            data.CTRimgname = CTRcharaStorage;
            data.CTRname = charaNames[2];//キャラ名をセーブ
        }

        
        // The saved MainText comes from whichever text UI is in use: ALLMaintextUI when Allmode is
        // on, otherwise MaintextUI.
        if (Allmode)
        {
            data.MainText = ALLMaintextUI.text;
        }
        else
        {
            data.MainText = MaintextUI.text;
        }

        //背景エフェクト
        data.EffectPosA = new string[15];
        // Each index matches the same slot in EffectLayorA or EffectLayorB, and empty slots stay
        // null. The loop below needs both layer arrays to hold at least 15 entries.
        data.EffectPosB = new string[15];
        data.EffectLocalScaleA = new string[15];
        data.EffectLocalScaleB = new string[15];
        data.EffectNumA = new string[15];
        data.EffectNumB = new string[15];
        data.EffectACOLOR = new string[15];
        data.EffectBCOLOR = new string[15];
        data.EffectArule = new string[15];
        data.EffectBrule = new string[15];
        data.EffectAImg = new string[15];
        data.EffectBImg = new string[15];
        // A slot is saved only when its layer has a child, and only the first child (GetChild(0))
        // is recorded.
        for (int i = 0; i < 15; i++)
        {
            // effect位置情報
            if (EffectLayorA[i].gameObject.transform.childCount > 0)//エフェクトAの子がいる場合
            {
                // ぼかしエフェクトの場合
                if (EffectLayorA[i].gameObject.transform.name == "BlurEffect") 
                {
                    // ブラーエフェクト ぼかしエフェクト の加工やセーブデータの作成方法が特殊

                    // エフェクトの名前 EffectNumA[]と EffectNumB[]
                    data.EffectNumA[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.transform.name;
                }
                else
                {
                    // A layer named "BlurEffect" saves only its child's name. Any other layer also
                    // saves anchoredPosition3D, the x component of localScale (so only a uniform
                    // scale can be rebuilt), Image.color as "RGBA(...)" text for StringToColor,
                    // and the image name. The effect id is the child's object name for plain
                    // effects and EffectStatus.EffectNum when the layer name contains "ImgEffect".
                    if (!EffectLayorA[i].gameObject.transform.name.Contains("ImgEffect"))
                    {
                        // イメージを使ったエフェクトでもなく
                        // ブラーエフェクトでもない普通のエフェクトの場合

                        // 紐付いたエフェクト名格納
                        data.EffectNumA[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.transform.name;

                        // エフェクト座標情報格納
                        data.EffectPosA[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.anchoredPosition3D.ToString();

                        // エフェクトスケール情報
                        data.EffectLocalScaleA[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.localScale.x.ToString();

                        // エフェクトの時に選択したエフェクトルール番号を保存する

                        if (EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>())
                        {
                            // The rule number is saved only when the child has an EffectStatus;
                            // otherwise EffectArule[i] stays null.
                            data.EffectArule[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>().RuleNum.ToString();//ルール番
                        }


                        // 設定したカラー情報の保存
                        data.EffectACOLOR[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color.ToString();
                    }
                    else
                    {
                        // エフェクトイメージ情報格納

                        // エフェクト座標情報格納
                        data.EffectPosA[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.anchoredPosition3D.ToString();

                        // エフェクトスケール情報
                        data.EffectLocalScaleA[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.localScale.x.ToString();

                        // エフェクトの時に選択したエフェクトルール番号を保存する

                        if (EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>())
                        {
                            // Without an EffectStatus, an image effect slot keeps its position,
                            // scale and colour but gets no effect number.
                            data.EffectNumA[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>().EffectNum.ToString();//エフェクト番
                            data.EffectArule[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>().RuleNum.ToString();//ルール番
                        }

                        // 設定したカラー情報の保存
                        data.EffectACOLOR[i] = EffectLayorA[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color.ToString();
                    }

                    // エフェクトイメージ情報格納(画像のエフェクトも作られる)
                    data.EffectAImg[i] = EffectImgNameA[i];
                }


            }
            // Layer B repeats layer A step for step; a change to one branch needs the same change
            // in the other so A and B save data keep the same shape.
            if (EffectLayorB[i].gameObject.transform.childCount > 0)//エフェクトBの子がいる場合
            {
                if (EffectLayorB[i].gameObject.transform.name == "BlurEffect")
                {
                    // エフェクトの名前 EffectNumA[]と EffectNumB[]
                    data.EffectNumB[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.transform.name;
                }
                else
                {
                    if (!EffectLayorB[i].gameObject.transform.name.Contains("ImgEffect"))
                    {
                        //紐づいたエフェクト名格納
                        data.EffectNumB[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.transform.name;

                        // エフェクト座標情報格納
                        data.EffectPosB[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.anchoredPosition3D.ToString();

                        // エフェクトスケール情報格納
                        data.EffectLocalScaleB[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.localScale.x.ToString();

                        // エフェクトの時に選択したエフェクトルール番号を保存する
                        if (EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>())
                        {
                            data.EffectBrule[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>().RuleNum.ToString();//ルール番
                        }


                        // 設定したカラー情報の保存
                        data.EffectBCOLOR[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color.ToString();
                    }
                    else
                    {
                        // エフェクトイメージ情報格納

                        // エフェクト座標情報格納
                        data.EffectPosB[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.anchoredPosition3D.ToString();

                        // エフェクトスケール情報格納
                        data.EffectLocalScaleB[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().rectTransform.localScale.x.ToString();

                        // エフェクトの時に選択したエフェクトルール番号を保存する
                        if (EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>())
                        {
                            data.EffectNumB[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>().EffectNum.ToString();//エフェクト番
                            data.EffectBrule[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<EffectStatus>().RuleNum.ToString();//ルール番
                        }


                        // 設定したカラー情報の保存
                        data.EffectBCOLOR[i] = EffectLayorB[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Image>().color.ToString();
                    }

                    //エフェクトイメージ情報格納(画像のエフェクトも作られる)
                    data.EffectBImg[i] = EffectImgNameB[i];
                }
            }
        }

        //ズーム移動座標
        data.ZommData = ZoomPanel.rectTransform.anchoredPosition3D.ToString();
        // The full localScale Vector3 is stored here, unlike the effects, which keep only x.
        data.ZommDataScale = ZoomPanel.rectTransform.localScale.ToString();

        // 選択肢は複数持つ場合があるため、リストで保持してデータ呼び出して選択肢を設定する
        for (int i = 0; i < ChoiceList.Count; i++)
        {
            // data.Choices must already be a list when SavedataSet is created, since entries are
            // added to it one by one.
            data.Choices.Add(ChoiceList[i]);
        }
        Debug.Log("選択肢数：" + data.Choices.Count);

        // 最終ログを格納
        if (LogBoxContentPanel.transform.childCount > 0)
        {
            // Text components are listed in hierarchy order and include inactive ones because of
            // true; index 1 is taken as the message and index 0 as the name, matching LOGmake's
            // layout where child 0 holds the name. A block with fewer than two Texts would throw
            // here.
            data.lastLog = LogBoxContentPanel.transform.GetChild(LogBoxContentPanel.transform.childCount - 1).GetComponentsInChildren<Text>(true)[1].text;
            data.lastLogName = LogBoxContentPanel.transform.GetChild(LogBoxContentPanel.transform.childCount - 1).GetComponentsInChildren<Text>(true)[0].text;
        }
        
        data.loopStartTime = this.GetComponent<SoundSys>().loop_start;
        data.loopEndTime = this.GetComponent<SoundSys>().loop_end;

        data.playStartTime = this.GetComponent<SoundSys>().play_start;

        data.preMessage = PreMessage;

        return data;
    }

    /// <summary>
    /// Parses the "(x, y, z)" text from Vector3.ToString(). The brackets are removed only when both
    /// are present, and float.Parse accepts the space left after each comma. Example: "(1.5, -2.0,
    /// 0.0)" becomes ["1.5"," -2.0"," 0.0"], giving (1.5, -2, 0). Fewer than three parts throws,
    /// and extra parts are ignored.
    /// </summary>
    public static Vector3 StringToVector3(string sVector)
    {
        //カッコを外す処理
        if (sVector.StartsWith("(") && sVector.EndsWith(")"))
        {
            sVector = sVector.Substring(1, sVector.Length - 2);
        }

        //　分解
        string[] sArray = sVector.Split(',');

        //vector型に戻す
        Vector3 result = new Vector3(
            float.Parse(sArray[0]),
            float.Parse(sArray[1]),
            float.Parse(sArray[2]));

        return result;
    }

    /// <summary>
    /// Same parsing as StringToVector3 with two parts; a three-part string also parses, and its z
    /// is dropped.
    /// </summary>
    public static Vector2 StringToVector2(string sVector)
    {
        //カッコを外す処理
        if (sVector.StartsWith("(") && sVector.EndsWith(")"))
        {
            sVector = sVector.Substring(1, sVector.Length - 2);
        }

        //　分解
        string[] sArray = sVector.Split(',');

        //vector型に戻す
        Vector2 result = new Vector2(
            float.Parse(sArray[0]),
            float.Parse(sArray[1]));

        return result;
    }

    /// <summary>
    /// Every ")" is removed, not only the last one. Example: "RGBA(0.000, 0.000, 1.000, 1.000)"
    /// becomes "0.000, 0.000, 1.000, 1.000", which splits into four floats for opaque blue. Fewer
    /// than four parts throws.
    /// </summary>
    public static Color StringToColor(string colorString)
    {
        //"RGBA(0.000, 0.000, 1.000, 1.000)"から"RGBA(",")"を取る
        colorString = colorString.Replace("RGBA(", "").Replace(")", "");

        //"0.000, 0.000, 1.000, 1.000"にしたら、","で区切る
        string[] sArray = colorString.Split(',');

        // それぞれ分解してfloatに変換して、カラーのRGBAに入れる
        float R = float.Parse(sArray[0]);
        float G = float.Parse(sArray[1]);
        float B = float.Parse(sArray[2]);
        float A = float.Parse(sArray[3]);
        Color color = new Color(R, G, B, A);
        return color;
    }

    /// <summary>
    /// Yields one frame at a time while CheckStop is set and CheckStopUIpanel is active, then
    /// finishes without doing anything else. A coroutine that yields on it resumes once either
    /// condition clears.
    /// </summary>
    public IEnumerator QSAVEplaydata()
    {
        while (CheckStop && CheckStopUIpanel.activeSelf)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Waits exactly as QSAVEplaydata does.
    /// </summary>
    public IEnumerator QLOADplaydata()
    {
        while (CheckStop && CheckStopUIpanel.activeSelf)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Waits one frame, sizes SumnailTexture, points both canvases at mainCamera and hides the
    /// save/load UI and menu. It then captures the render texture test to a PNG at filePath and
    /// restores Camera.main on the canvases. The menu is always shown again, but the save/load UI
    /// only when uiPossible is true.
    /// </summary>
    public IEnumerator CaptureScreenShot(string filePath, bool uiPossible = true)
    {
        yield return null;
        // Unity does not allow resizing a render texture that is already created, so it is
        // released before width and height change and is created again afterwards.
        SumnailTexture.Release();

        //必要画像サイズ決める
        double screenSizeAspectX = 16.0;
        double screenSizeAspectY = 9.0;
        double screenSizeAspect = screenSizeAspectX / screenSizeAspectY;

        // Chooses the 16:9 size that changes the screen least. Example: for 1920x1200, needX =
        // round(1200*16/9) = 2133 and needY = round(1920/(16/9)) = 1080; diffX = 213 and diffY =
        // 120, so the else branch gives 1920x1080.
        int needScreenSourceXbyHaveScreenY = (int)System.Math.Round(Screen.height * screenSizeAspect);
        int needScreenSourceYbyHaveScreenX = (int)System.Math.Round(Screen.width / screenSizeAspect);
        int screenMathAbsX = System.Math.Abs(Screen.width - needScreenSourceXbyHaveScreenY);
        int screenMathAbsY = System.Math.Abs(Screen.height - needScreenSourceYbyHaveScreenX);

        if (screenMathAbsX < screenMathAbsY)
        {
            SumnailTexture.width = needScreenSourceXbyHaveScreenY;
            SumnailTexture.height = Screen.height;
        }
        else
        {
            SumnailTexture.width = Screen.width;
            SumnailTexture.height = needScreenSourceYbyHaveScreenX;
        }
        SumnailTexture.Create();
        this.GetComponent<staticUIsystem>().ImageCanvas.worldCamera = mainCamera;
        this.GetComponent<staticUIsystem>().UICanvas.worldCamera = mainCamera;
        this.GetComponent<staticUIsystem>().saveloadUI.SetActive(false);
        this.GetComponent<staticUIsystem>().Menu.gameObject.SetActive(false);

        Texture2D captureImg = new Texture2D(mainCamera.pixelWidth, mainCamera.pixelHeight, TextureFormat.ARGB32, false);
        Destroy(captureImg);
        captureImg = CreateTexture2D(test);
        // WriteAllBytes overwrites any existing file and throws if the path cannot be written.
        File.WriteAllBytes(filePath, captureImg.EncodeToPNG());
        // Textures are Unity objects whose native memory is freed only by Destroy, not by garbage
        // collection.
        Destroy(captureImg);
        this.GetComponent<staticUIsystem>().ImageCanvas.worldCamera = Camera.main;
        this.GetComponent<staticUIsystem>().UICanvas.worldCamera = Camera.main;
        if (uiPossible)
        {
            this.GetComponent<staticUIsystem>().saveloadUI.SetActive(true);
        }
        this.GetComponent<staticUIsystem>().Menu.gameObject.SetActive(true);


    }

    /// <summary>
    /// Renders mainCamera once into rt and copies the pixels into a new Texture2D of the same size,
    /// which the caller owns and must Destroy. Afterwards mainCamera keeps targeting
    /// SumnailTexture, not its previous target.
    /// </summary>
    private Texture2D CreateTexture2D(RenderTexture rt)
    {
        Texture2D captureImg = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false, false);

        mainCamera.targetTexture = rt;
        mainCamera.Render();
        // ReadPixels reads from RenderTexture.active, so rt has to be made active before the read.
        RenderTexture.active = rt;
        captureImg.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        // Apply uploads the pixels just read; EncodeToPNG itself works from the CPU copy.
        captureImg.Apply();
        mainCamera.targetTexture = SumnailTexture;
        RenderTexture.active = null;

        return captureImg;
    }

    public void LogOpenClose()
    {
        // Toggling is ignored while a fade or a wait is running, so the log cannot open or close
        // in the middle of either.
        if (fadeFlag || waitFlag) return;

        if (!LogBoxUIPanel.activeSelf)//ログが閉じている時
        {//開く操作
            CanMenu = true;
            this.LogBoxUIPanel.SetActive(true);//ログ欄を開く
            // 0 is the bottom of the scroll range, where the newest blocks sit because LOGmake
            // appends them last.
            LogBoxUIPanel.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
            //メインシナリオを動かないようにする処理
            CheckStop = true;
            // CheckStop and directionStopFlag hold the scenario and its staging while the log is
            // open; closing clears both and starts SoundSys.LogVoiceStop.
            directionStopFlag = true;
        }
        else
        {
            //閉じる操作
            CanMenu = false;
            this.LogBoxUIPanel.SetActive(false);//ログ閉じる
            CheckStop = false;//シナリオ止めない
            directionStopFlag = false;
            StartCoroutine(GetComponent<SoundSys>().LogVoiceStop());
        }
    }

    /// <summary>
    /// Does the same as the closing branch of LogOpenClose but skips the fade and wait guard.
    /// </summary>
    public void LogClose()
    {
        CanMenu = false;
        this.LogBoxUIPanel.SetActive(false);//ログ閉じる
        CheckStop = false;//シナリオ止めない
        directionStopFlag = false;
        StartCoroutine(GetComponent<SoundSys>().LogVoiceStop());
    }

    /// <summary>
    /// Count indexes MessageData. getevent selects ALLmode handling when it contains "ALLmode" and
    /// decides which counter goes up. addFlag asks to extend the previous block, but the checks
    /// below can turn it off.
    /// </summary>
    public void LOGmake(int Count, string getname, string getmaintext, int getvoicecode, string getevent, bool addFlag, string tagText = "")
    {
        if (prevTextLogTag != null)
        {
            // If the previous line's raw tag text contained "[cm]", this entry always starts a new
            // block.
            if (prevTextLogTag.Contains("[cm]"))
            {
                addFlag = false;
            }
        }

        // nextLogFlag forces a new block once and is then cleared.
        if (nextLogFlag)
        {
            addFlag = false;
            nextLogFlag = false;
        }

        GameObject preLog;
        if (addFlag && prevLog != null)
        {
            preLog = prevLog;
        }
        else
        {
            preLog = Instantiate(LogBlock, new Vector3(0, 0, 0), Quaternion.identity);
        }


        GameObject prelogtext;
        // Each call adds one body Text under child 1 of the block, so an extended block collects
        // one Text per line.
        prelogtext = Instantiate(logTextPrefab, preLog.transform.GetChild(1));


        // SetParent keeps the world transform by default, which alters the local scale; it is set
        // back to 1 just below.
        preLog.transform.SetParent(LogBoxContentPanel.transform);


        // Keeps at most 100 blocks by destroying the oldest one. Destroy is deferred to the end of
        // the frame, so childCount still counts that block during this call.
        if (LogBoxContentPanel.transform.childCount > 100)
        {
            Destroy(LogBoxContentPanel.transform.GetChild(0).gameObject);
        }

        preLog.GetComponent<Image>().rectTransform.localScale = new Vector3(1f, 1f, 1f);

        preLog.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = getname;
        // The header height is 70 when a name is shown; with no name the body is moved up to 20
        // below the top and the header counts as 20. This value feeds the block height for new
        // blocks.
        float blockDeleteSizeY = 70;
        if (getname != null && getname != "")
        {
            // This trims the stored MessageData entry's name in place; the displayed text was
            // already set from getname.
            MessageData[Count].Name = MessageData[Count].Name.TrimEnd();
        }
        else
        {
            preLog.transform.GetChild(1).GetComponent<RectTransform>().offsetMax = new Vector2(11.4f, -20);
            blockDeleteSizeY = 20;
        }


        // When a character entry matches getname by either name or jname, the log shows that
        // entry's jname, whichever key the scenario used.
        if (characterDates.Find(n => n.jname == getname || n.name == getname) != null)
        {
            UnityEngine.Color newCol = UnityEngine.Color.white;
            UnityEngine.ColorUtility.TryParseHtmlString(characterDates.Find(n => n.name == getname || n.jname == getname).color, out newCol);
            preLog.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = characterDates.Find(n => n.name == getname || n.jname == getname).jname;
        }

        string getmaintexDelter = string.Empty;

        bool allModeCheck = getevent.Contains("ALLmode");
        // 差分表示の為ログ作成
        if (addFlag && getmaintext.Length > prevTextLog.Length && prevTextLog.Length > 0)
        {
            if (allModeCheck)
            {
                getmaintexDelter = getmaintext.Remove(0, prevTextLog.Length - 1).Replace("\r", "").Replace("\n", "\n").Replace("\n\u3000", "\n\u3000").Replace("\n ", "\n ");
                if (getmaintexDelter.StartsWith("\n")) {
                    getmaintexDelter = getmaintexDelter.Remove(0,1);
                }
            }
            else
            {
                // 会話文は「」を含めて差分を取得する
                if(getmaintext.StartsWith("「"))
                    getmaintexDelter = getmaintext.Remove(0, prevTextLog.Length - 2).Replace("\r", "").Replace("\n\u3000\n", "\n\u3000").Replace("\n \n", "\n ");
                else
                    getmaintexDelter = getmaintext.Remove(0, prevTextLog.Length - 1).Replace("\r", "").TrimStart('\n', '\r').Replace("\n\u3000\n", "\n\u3000").Replace("\n \n", "\n ");
            }
        }
        else
        {
            // A new block logs the whole text with \r removed and doubled newlines collapsed;
            // ALLmode also trims leading newlines.
            if (allModeCheck)
                getmaintexDelter = getmaintext.Replace("\r", "").TrimStart('\n', '\r').Replace("\n\n", "\n").Replace("\n\u3000\n", "\n\u3000").Replace("\n \n", "\n ");
            else
                getmaintexDelter = getmaintext.Replace("\r", "").Replace("\n\n", "\n").Replace("\n\u3000\n", "\n\u3000").Replace("\n \n", "\n ");
        }

        
        // A voiced line turns its name and text yellow and becomes clickable for replay. The 10
        // voice slots move into VoiceReplay and are then emptied so the next line does not reuse
        // them; the prefab's VoiceReplay arrays need at least 10 entries.
        if (voiceStorage[0] != "")
        {
            //Colorize the log if the voice is playing.
            preLog.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 0, 1.0f);
            prelogtext.GetComponent<Text>().color = new Color(1, 1, 0, 1.0f);
            
            prelogtext.GetComponent<VoiceReplay>().MainSystem = this.transform.gameObject;
            prelogtext.GetComponent<Text>().raycastTarget = true;
            for (int i = 0; i < 10; i++)
            {
                prelogtext.GetComponent<VoiceReplay>().storage[i] = voiceStorage[i];
                prelogtext.GetComponent<VoiceReplay>().CharaName[i] = volumeNames[i];
                voiceStorage[i] = string.Empty;
                volumeNames[i] = string.Empty;
            }
        }

        if (addFlag && prevLog != null)
        {
            prelogtext.GetComponent<Text>().text = getmaintexDelter;
            // The difference counts the newlines left after doubled pairs collapse, and each
            // counts 45 units of height. Example: "ab\ncd\n" gives 6 - 4 = 2, so the text is 90
            // tall; text with no newline falls back to 45.
            if ((getmaintexDelter.Replace("\n\n", "\n").Length - getmaintexDelter.Replace("\n", "").Length) != 0)
            {
                prelogtext.GetComponent<RectTransform>().sizeDelta = new Vector2(920, (getmaintexDelter.Replace("\n\n", "\n").Length - getmaintexDelter.Replace("\n", "").Length) * 45);
            }
            else
            {
                prelogtext.GetComponent<RectTransform>().sizeDelta = new Vector2(920, 45);
            }
            preLog.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1520, prelogtext.GetComponent<RectTransform>().sizeDelta.y + preLog.GetComponent<Image>().rectTransform.sizeDelta.y);
            //前テキストで[r]も[cm]もない場合は前のログの行に続けて表示する
            if (!TextTagRemoveExcludeR(prevTextLogTag).Replace("\n", "").TrimEnd().Contains("[r]") && !prevTextLogTag.Contains("[cm]"))
            {
                // With neither [r] nor [cm] before it, the text continues the previous line. The
                // block gives back one 45-unit line, the text moves under prevTextLogObj, and that
                // object grows by this text's height minus 45.
                preLog.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1520, preLog.GetComponent<Image>().rectTransform.sizeDelta.y - 45);
                prelogtext.transform.SetParent(prevTextLogObj.transform);

                Vector2 sideSize = prevTextLogObj.GetComponent<RectTransform>().sizeDelta;
                float BeforeY = sideSize.y;
                sideSize.y = sideSize.y + (prelogtext.GetComponent<RectTransform>().sizeDelta.y - 45);
                prevTextLogObj.GetComponent<RectTransform>().sizeDelta = sideSize;

                //Posを変える
                prelogtext.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
                prelogtext.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
                Vector2 posty = prelogtext.GetComponent<RectTransform>().anchoredPosition;
                // The text sits one 39-unit step below the top per existing 45-unit line after the
                // first. Example: BeforeY 90 gives y = -((90/45) - 1) * 39 = -39.
                posty.y = -(((BeforeY / 45) - 1) * 39);
                prelogtext.GetComponent<RectTransform>().anchoredPosition = posty;

                //前回のログの最終行の文字数だけ、先頭に全角スペースを入れる
                string[] spaceLineSearch = prevTextLog.Split(new char[] {'\n'});// 配列で改行ごとに格納(前回のログから)
                // Pads the start with one full-width space per character of the last non-blank
                // line of prevTextLog. Example: a last line "こんにちは" adds five U+3000 spaces.
                for (int i = spaceLineSearch.Length - 1; i >= 0; i--)// 後ろから前にみていって空でない行を探す
                {
                    if (spaceLineSearch[i].Trim().Length > 0)
                    {
                        StringBuilder sb = new StringBuilder(prelogtext.GetComponent<Text>().text);
                        sb.Insert(0, "\u3000", spaceLineSearch[i].Trim().Length); // 文字列を格納し
                        prelogtext.GetComponent<Text>().text = sb.ToString();// 代入
                        break;
                    }
                }
            }
            else
            {
                // Text that starts its own line becomes the anchor that later continuations attach
                // to.
                prevTextLogObj = prelogtext;
            }

            // prevTextLog keeps the whole message, not the cut part, so the next call's Length
            // arithmetic works; prevTextLogTag keeps the raw tag text for the [r] and [cm] checks.
            prevTextLog = getmaintext;
            prevTextLogTag = MessageData[Count].MainText;

        }
        else
        {
            // 改行対応
            prelogtext.GetComponent<Text>().text = getmaintexDelter;
            // The line count is the number of newlines plus one, minus one when exactly one
            // newline ends the text. Example: "ab\ncd\n" gives 2 + 1 - 1 = 2 lines, so it is 90
            // tall, and the block is 90 + 70 + 15 = 175 with a name shown.
            int brCount = getmaintexDelter.Length - getmaintexDelter.Replace("\n", "").Length + 1;
            if(getmaintexDelter.Length - getmaintexDelter.TrimEnd('\n').Length == 1) // 末尾が改行なら一行マイナス
                brCount--;

            prelogtext.GetComponent<UnityEngine.RectTransform>().sizeDelta = new Vector2(920, brCount * 45);

            preLog.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1520, prelogtext.GetComponent<RectTransform>().sizeDelta.y + blockDeleteSizeY + 15);

            prevTextLog = getmaintext;
            prevTextLogObj = prelogtext;
            prevTextLogTag = MessageData[Count].MainText;
        }

        // Runs only when no earlier block is remembered; the content panel is then sized to this
        // block plus 200 and shifted up by the same amount.
        if (prevLog == null || (prevLog == null & addFlag))
        {
            LogBoxContentPanel.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1280, preLog.GetComponent<RectTransform>().sizeDelta.y + 200);
            LogBoxContentPanel.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, preLog.GetComponent<Image>().rectTransform.sizeDelta.y + 200);
        }

        // Only new blocks are counted: getevent exactly "BASEmode" raises LogCount, and any other
        // value raises LogCountbyALL.
        if (!addFlag)
        {
            if (getevent == "BASEmode")
            {
                LogCount += 1;
            }
            else
            {
                LogCountbyALL += 1;
            }
        }

        // The block is kept so the next call with addFlag can extend it.
        prevLog = preLog;
    }

	/// <summary>
	/// Resources.Load needs a path relative to a Resources folder without the file extension, so
	/// the extension is stripped first; the result is null when no matching sprite exists.
	/// </summary>
	public Sprite SpriteLoad( string path ) {
		return Resources.Load<Sprite>( PathUtil.WithoutExtention( path ) );
	}
}

/*
 * Runs screen transitions, video playback, the memory panel, menu-button handling and play-data
 * saving for the ADVsys component. The fade, zoom and slide coroutines change a UI value in fixed
 * steps or over elapsed time. When HighSkip and SkipMode are both true they skip their waits, so
 * the whole animation finishes within one frame. Menu strings start the skip/auto toggles or the
 * quick save/load coroutines. A confirmation panel sets CheckStop, and the waiting coroutines read
 * it once the panel has been hidden. SAVEplaydata turns the current scene state into JSON,
 * encrypts it, writes it under statictemppath and copies a screenshot next to it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Video;
using Newtonsoft.Json;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using UnityEngine.Networking;
public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// Moves and scales ZoomPanel toward a target over 100 steps, each closing 1/20 of the
    /// remaining gap, so after 100 steps about 0.6% of the starting gap is left. Example: getCenter
    /// (0.5, -0.2) with Zoom 2 gives a scale of (3, 3, 2) and a target position of (-0.25 ×
    /// ScreenSize.x, 0.1 × ScreenSize.y).
    /// </summary>
    public IEnumerator ZoomOUT(Vector2 getCenter, float Zoom)
    {
        yield return null;
        // The scale grows with the larger of the two offsets from the centre, plus 1, so a centred
        // zoom (0, 0) scales by Zoom alone.
        Vector3 Size = new Vector3(1 + Mathf.Max(Mathf.Abs(getCenter.x), Mathf.Abs(getCenter.y)), 1 + Mathf.Max(Mathf.Abs(getCenter.x), Mathf.Abs(getCenter.y)), 1) * Zoom;
        getCenter = new Vector3(-getCenter.x * ScreenSize.x / 2, -getCenter.y * ScreenSize.y / 2);
        for (int i = 0; i < 100; i++)
        {
            ZoomPanel.rectTransform.anchoredPosition += (getCenter - ZoomPanel.rectTransform.anchoredPosition) / 20;
            ZoomPanel.rectTransform.localScale += (Size - ZoomPanel.rectTransform.localScale) / 20;
            // With high skip active nothing yields, so all 100 steps run in the same frame and the
            // panel jumps almost to the target.
            if (!(HighSkip == true && SkipMode == true))
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
    }
    /// <summary>
    /// Toggles the fade panel. If it has any alpha, it fades out over TimeScaleCount steps of 0.01
    /// s and is deactivated. Otherwise it fades in, using color's RGB in both directions. Example:
    /// a count of 50 raises alpha through 0, 0.02 … 0.98.
    /// </summary>
    public IEnumerator BK_FADE(int TimeScaleCount, Color color)
    {
        LogClose();
        Color temp = color;
        if (BK_FADEpanel.color.a > 0)
        {
            BK_FADEpanel.transform.gameObject.SetActive(true);
            for (int i = 0; i < TimeScaleCount; i++)
            {
                temp.a = (1 - 1.0f * i / TimeScaleCount);
                BK_FADEpanel.color = temp;
                if (!(HighSkip == true && SkipMode == true))
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            BK_FADEpanel.transform.gameObject.SetActive(false);
            temp.a = (0);
            BK_FADEpanel.color = temp;
        }
        else
        {
            BK_FADEpanel.transform.gameObject.SetActive(true);
            for (int i = 0; i < TimeScaleCount; i++)
            {
                temp.a = (1.0f * i / TimeScaleCount);
                BK_FADEpanel.color = temp;
                if (!(HighSkip == true && SkipMode == true))
                {
                    yield return WaitForSecondsCache.Wait(0.01f);

                }
            }
            // The fade-in ends at the caller's own color alpha, which need not be 1.
            BK_FADEpanel.color = color;
        }
    }
    /// <summary>
    /// Fades the panel in over time, not steps: TimeScaleCount is in hundredths of a second, so 50
    /// means 0.5 s of frame time. The fade only starts when the panel is hidden, unless
    /// absoluteFlag forces it.
    /// </summary>
    public IEnumerator BK_FADEIN(int TimeScaleCount, Color color, bool absoluteFlag = false)
    {
        if (!BK_FADEpanel.transform.gameObject.activeSelf || absoluteFlag == true)
        {
            float elapsedTime = 0f; // 経過時間
            float targetTime = TimeScaleCount / 100f; // 目標時間
            // fadeFlag stays true for the whole fade and is cleared only at the end.
            fadeFlag = true;
            Color temp = color;
            // Before the panel is activated, its alpha is kept as it was, or set to 0 if it was
            // hidden, so activation does not first show the full alpha of color.
            temp.a = BK_FADEpanel.color.a;
            if (!BK_FADEpanel.gameObject.activeSelf) { temp.a = 0; }
            BK_FADEpanel.color = temp;
            BK_FADEpanel.transform.gameObject.SetActive(true);


            while (elapsedTime < targetTime)
            {
                temp.a = EasingFloat.Linear(elapsedTime, targetTime, 0, 1);
                BK_FADEpanel.color = temp;
                elapsedTime += Time.deltaTime;
                // Without yielding, the loop finishes within a single frame because Time.deltaTime
                // does not change during it.
                if (!(HighSkip == true && SkipMode == true))
                {
                    yield return null;
                }
            }

            // The loop can stop short of full opacity, so the exact target color is assigned
            // afterward.
            BK_FADEpanel.color = color;
            fadeFlag = false;
        }
    }
    /// <summary>
    /// Fades the panel out over TimeScaleCount hundredths of a second. It runs only if the panel is
    /// active or absoluteFlag is set, and it always leaves the panel deactivated with alpha 0.
    /// </summary>
    public IEnumerator BK_FADEOUT(int TimeScaleCount, bool absoluteFlag = false)
    {
        if ((BK_FADEpanel.transform.gameObject.activeSelf || absoluteFlag == true))
        {
            float elapsedTime = 0f; // 経過時間
            float targetTime = TimeScaleCount / 100f; // 目標時間
            fadeFlag = true;
            Color temp = BK_FADEpanel.color;
            if (!BK_FADEpanel.gameObject.activeSelf)
            {
                temp.a = 1;
            }
            Debug.Log(TimeScaleCount - (int)(temp.a * TimeScaleCount));
            BK_FADEpanel.transform.gameObject.SetActive(true);


            while (elapsedTime < targetTime)
            {
                temp.a = EasingFloat.Linear(elapsedTime, targetTime, 1, 0);
                BK_FADEpanel.color = temp;
                elapsedTime += Time.deltaTime;
                if (!(HighSkip == true && SkipMode == true))
                {
                    yield return null;
                }
            }

            BK_FADEpanel.transform.gameObject.SetActive(false);
            temp.a = (0);
            BK_FADEpanel.color = temp;
            fadeFlag = false;
        }
    }
    /// <summary>
    /// Shows the fade panel at once at full opacity, keeping its current RGB.
    /// </summary>
    public void BK_FADE_ON()
    {
        Debug.LogError("ssss");
        Color temp = BK_FADEpanel.color;
        temp.a = (1);
        BK_FADEpanel.color = temp;
        BK_FADEpanel.transform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the fade panel at once and sets its alpha to 0, so a later BK_FADE takes the fade-in
    /// branch.
    /// </summary>
    public void BK_FADE_OFF()
    {
        Debug.LogError("sss");
        Color temp = BK_FADEpanel.color;
        temp.a = (0);
        BK_FADEpanel.color = temp;
        BK_FADEpanel.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits until time seconds of frame time have passed, yielding once per frame.
    /// </summary>
    public IEnumerator BaseMessageFade(bool fade, float time)
    {
        float elapsedTime = 0f; // 開始からの経過時間（秒）
        while (elapsedTime < time)
        {
            elapsedTime += UnityEngine.Time.deltaTime;
            yield return null;
        }
    }



    /// <summary>
    /// parameterNames and parameters are parallel lists, and a value is found through the index of
    /// its name. "skip" must parse as a bool, or bool.Parse throws. "choices" in "option" enables
    /// the overlay toggle in VideoCliked. "storage" is required, because a missing name gives index
    /// -1.
    /// </summary>
    public void PlayMovie(List<string> parameterNames, List<string> parameters)
    {
        //変数の初期化
        if (parameterNames.Contains("skip"))
        {
            movieSkiped = bool.Parse(parameters[parameterNames.IndexOf("skip")]);
        }
        else
        {
            movieSkiped = false;
        }

        if (parameterNames.Contains("option"))
        {
            if (parameters[parameterNames.IndexOf("option")] == "choices")
            {
                movieChoiced = true;
            }
            else
            {
                movieChoiced = false;
            }
        }
        else
        {
            movieChoiced = false;
        }

        // Resources.Load takes paths without file extensions, so the clip name under video/ goes
        // through PathUtil.WithoutExtention first.
        videoPlayer.clip = Resources.Load<VideoClip>(PathUtil.WithoutExtention("video/" + parameters[parameterNames.IndexOf("storage")]));
        videoPlayer.gameObject.SetActive(true);
        // Child 0 is the overlay that VideoCliked toggles, and it starts hidden for each clip.
        videoPlayer.transform.GetChild(0).gameObject.SetActive(false);
        // isChoiced stays true while the movie plays and is cleared by LoopPointReached;
        // selectChoice is reset to -1.
        isChoiced = true;
        selectChoice = -1;
        // Removing the handler before adding it keeps repeated PlayMovie calls from running
        // LoopPointReached several times per clip end.
        videoPlayer.loopPointReached -= LoopPointReached;
        videoPlayer.loopPointReached += LoopPointReached;
        int mv = 1;
        {
            if (staticUIsystem.ToggleSet["MASTERvolmute"]) { mv = 0; };
            if (staticUIsystem.ToggleSet["BGMvolmute"]) { mv = 0; };
            // Volume is the BGM slider scaled by 0.01 and 0.3, and set to zero if master or BGM
            // mute is on. Example: a slider value of 80 gives 0.24 on audio track 0.
            videoPlayer.SetDirectAudioVolume(0, staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * mv);
        }
        videoPlayer.Play();
        moviePlayed = true;
    }
    /// <summary>
    /// mode false pauses and mode true resumes; both do nothing unless a movie is playing.
    /// </summary>
    public void PauseMovie(bool mode)
    {
        if (moviePlayed)
        {
            if (!mode)
            {
                videoPlayer.Pause();
            }
            else
            {
                videoPlayer.Play();
            }
        }
    }

    /// <summary>
    /// Shared teardown for a clip that reached its end and for user skips: it stops and hides the
    /// player, releases its render texture and clears isChoiced.
    /// </summary>
    public void LoopPointReached(VideoPlayer vp)
    {
        videoPlayer.Stop();
        moviePlayed = false;
        videoPlayer.gameObject.SetActive(false);
        videoPlayer.targetTexture.Release();
        isChoiced = false;
    }

    /// <summary>
    /// Clicks do nothing unless skipping was allowed. Without choices a click ends the movie; with
    /// choices it shows or hides the child-0 overlay.
    /// </summary>
    public void VideoCliked()
    {
        if (movieSkiped)
        {
            if (!movieChoiced)
            {
                LoopPointReached(videoPlayer);
            }
            else
            {
                if (!videoPlayer.transform.GetChild(0).gameObject.activeSelf)
                {
                    videoPlayer.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    videoPlayer.transform.GetChild(0).gameObject.SetActive(false);
                }

            }

        }
    }


    public void VideoSkipClick()
    {
        if (movieSkiped)
        {
            LoopPointReached(videoPlayer);
        }
    }

    public void MemoryMode()
    {

        StartCoroutine(MemoryPanelOpenClose());
    }

    /// <summary>
    /// Acts only when the CanvasGroup alpha is exactly 0 (open) or exactly 1 (close), so a call
    /// made while a fade is running is ignored.
    /// </summary>
    public IEnumerator MemoryPanelOpenClose()
    {
        if (MemoryPanel.GetComponent<CanvasGroup>().alpha == 0)
        {
            // Pointing TRTCamera at TotalRenderTexture for one frame renders a single frame into
            // that texture before the camera goes back to the screen.
            TRTCamera.targetTexture = TotalRenderTexture;
            yield return null;
            TRTCamera.targetTexture = null;
            MemoryPanel.SetActive(true);
            // 24 steps of 0.01 s raise alpha to 23/24, and the line after the loop sets it to
            // exactly 1.
            for (int i = 0; i < 24; i++)
            {
                MemoryPanel.GetComponent<CanvasGroup>().alpha = (1.0f * i / 24.0f);
                if (!(HighSkip == true && SkipMode == true))
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            MemoryPanel.GetComponent<CanvasGroup>().alpha = (1);
        }
        else if (MemoryPanel.GetComponent<CanvasGroup>().alpha == 1)
        {
            for (int i = 0; i < 24; i++)
            {
                MemoryPanel.GetComponent<CanvasGroup>().alpha = (1 - 1.0f * i / 24.0f);
                if (!(HighSkip == true && SkipMode == true))
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            MemoryPanel.GetComponent<CanvasGroup>().alpha = (0);
            MemoryPanel.SetActive(false);
        }
    }
    public void NextMemory()
    {
        StartCoroutine(NextMemoryC());
    }
    /// <summary>
    /// 48 steps of 20.833334 move MemoryArea 1000 units to the right in total. Calls started while
    /// one is running add their movement on top.
    /// </summary>
    public IEnumerator NextMemoryC()
    {
        for (int i = 0; i < 48; i++)
        {
            MemoryArea.rectTransform.anchoredPosition += new Vector2(20.833334f, 0);
            if (!(HighSkip == true && SkipMode == true))
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
    }
    public void BackMemory()
    {

        StartCoroutine(BackMemoryC());
    }
    /// <summary>
    /// Mirror of NextMemoryC, moving MemoryArea 1000 units to the left.
    /// </summary>
    public IEnumerator BackMemoryC()
    {
        for (int i = 0; i < 48; i++)
        {
            MemoryArea.rectTransform.anchoredPosition -= new Vector2(20.833334f, 0);
            if (!(HighSkip == true && SkipMode == true))
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
    }


    /// <summary>
    /// Sends a menu command string to its action. SKIP and AUTO are blocked while disableButton is
    /// set. SAVE and LOAD only open the confirmation panel when their check-message toggle is on.
    /// Sprite indices 0–3 pick the panel's save, quick-save, load and quick-load image.
    /// </summary>
    public void MenuButton(string get)
    {
        if (get == "SKIP")
        {
            if (!disableButton)
            {
                StartCoroutine(SKIP());

            }
        }
        else if (get == "AUTO")
        {
            if (!disableButton)
            {
                StartCoroutine(AUTO());
            }

        }
        else if (get == "QSAVE")
        {
            StartCoroutine(QSAVE_Cor());
        }
        else if (get == "QLOAD")
        {
            StartCoroutine(QLOAD_Cor());
        }
        else if (get == "SAVE")
        {
            if (staticUIsystem.ToggleSet["SaveCheckMessage"])
            {
                CheckStop = true;
                CheckStopUIpanel.SetActive(true);
                CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(0);

                // For SAVE, the already-read list is updated and the static flags are saved as
                // soon as the panel opens, before any answer.
                UpdateAlreadyList();
                GetComponent<staticUIsystem>().StaticFlagSave(true);
            }
        }
        else if (get == "LOAD")
        {
            if (staticUIsystem.ToggleSet["LoadCheckMessage"])
            {
                CheckStop = true;
                CheckStopUIpanel.SetActive(true);
                CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(2);
            }

        }
        else if (get == "LOG")
        {
            LogOpenClose();
        }
        else if (get == "CLOSE")
        {
            // CLOSE only works while main text is shown. It flips MessagePanelClose and shows or
            // hides the ALL or base message panel, depending on Allmode.
            if (MaintextUI.text.Length > 0)
            {
                if (MessagePanelClose == false)
                {
                    MessagePanelClose = true;
                }
                else
                {
                    MessagePanelClose = false;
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
    }
    /// <summary>
    /// With confirmation on, it waits until CheckStopButton hides the panel; CheckStop false at
    /// that point means "yes". Either path re-enables the quick-save button and starts the save,
    /// then saves the read list and static flags.
    /// </summary>
    IEnumerator QSAVE_Cor()
    {
        if (staticUIsystem.ToggleSet["QSaveCheckMessage"])
        {
            CheckStop = true;
            CheckStopUIpanel.SetActive(true);
            CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(1);
            yield return new WaitUntil(() => !CheckStopUIpanel.activeSelf);
            if (!CheckStop)
            {
                GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Button>().interactable = true;

                GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                StartCoroutine(SAVEplaydata(false, "QSAVE"));

                UpdateAlreadyList();
                GetComponent<staticUIsystem>().StaticFlagSave(true);
            }
            // CheckStop is cleared after either answer so it does not block SKIP, AUTO or later
            // saves.
            CheckStop = false;
        }
        else
        {
            GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Button>().interactable = true;
            GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            StartCoroutine(SAVEplaydata(false, "QSAVE"));

            UpdateAlreadyList();
            GetComponent<staticUIsystem>().StaticFlagSave(true);
        }
    }
    /// <summary>
    /// Same confirmation flow as QSAVE_Cor, but a "yes" loads the quick-save slot through
    /// TitleToLoad.
    /// </summary>
    IEnumerator QLOAD_Cor()
    {
        if (staticUIsystem.ToggleSet["QLoadCheckMessage"])
        {
            CheckStop = true;
            CheckStopUIpanel.SetActive(true);
            CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(3);
            yield return new WaitUntil(() => !CheckStopUIpanel.activeSelf);
            if (!CheckStop)
            {
                GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Button>().interactable = true;

                GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                StartCoroutine(SceneManagementSys.OwnManagementSys.TitleToLoad("QSAVE"));
            }
            CheckStop = false;
        }
        else
        {
            GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Button>().interactable = true;
            GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            StartCoroutine(SceneManagementSys.OwnManagementSys.TitleToLoad("QSAVE"));
        }
    }

    /// <summary>
    /// get true confirms (CheckStop false) and false cancels (CheckStop true). Any paused movie
    /// resumes, the panel closes, and Return is pushed to FrameKeyManager.instance.
    /// </summary>
    public void CheckStopButton(bool get)
    {
        if (get)
        {
            CheckStop = false;
        }
        else
        {
            CheckStop = true;
        }
        PauseMovie(true);
        CheckStopUIpanel.SetActive(false);
        FrameKeyManager.instance.PushKey(KeyCode.Return);
    }

    /// <summary>
    /// The while body runs at most once because of the break, and only when no confirmation is
    /// pending. Turning skip on also turns auto off.
    /// </summary>
    public IEnumerator SKIP()
    {
        while (!CheckStop && !CheckStopUIpanel.activeSelf)
        {
            if (SkipMode == false)
            {
                SkipMode = true;
                AutoMode = false;
            }
            else
            {
                SkipMode = false;
            }
            break;
        }
        yield return null;
    }

    /// <summary>
    /// Same guard as SKIP. Turning auto on also turns skip off.
    /// </summary>
    public IEnumerator AUTO()
    {
        while (!CheckStop && !CheckStopUIpanel.activeSelf)
        {
            if (AutoMode == false)
            {

                AutoMode = true;
                SkipMode = false;
            }
            else
            {
                Debug.LogError("Autoc");
                AutoMode = false;
            }
            break;
        }
        yield return null;
    }



    #region playdata
    /// <summary>
    /// getSAVEnum picks the slot. "QSAVE" is the quick save, a string starting with "MEMORY" is a
    /// recollection point (such as "MEMORY03" written to MEMORY03.txt), and anything else is a
    /// numbered slot. The method first waits while a confirmation is pending, except for "MEMORY"
    /// itself.
    /// </summary>
    public IEnumerator SAVEplaydata(bool NEWSAVE, string getSAVEnum)
    {
        Debug.LogError("Save");
        Debug.LogError(MessageData[NowPlayCode].Event);
        Debug.LogError(prevText);
        while (CheckStop && CheckStopUIpanel.activeSelf)
        {
            if (getSAVEnum == "MEMORY") { break; }
            yield return null;
        }
        string mode = "BASE";

        if (getSAVEnum == "QSAVE")
        {
            mode = "QSAVE";
        }
        if (getSAVEnum.Length >= 6 && getSAVEnum.Substring(0, 6) == "MEMORY") { mode = "MEMORY"; }

        if (mode == "BASE")
        {
            // A normal save is written only if the confirmation panel has closed.
            if (!CheckStopUIpanel.activeSelf)
            {
                Debug.Log("プレイデータが保存されました");
                string SCPath = "";

                if (NEWSAVE)
                {
                    for (int i = 1; i <= 100; i++)
                    {
                        SCPath = statictemppath + "SAVE" + getSAVEnum + "ScreenShot.png";
                        if (new FileInfo(statictemppath + "SAVE" + getSAVEnum + ".txt").Exists == false)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // The screenshot name pads the slot to three digits, so "7" gives
                    // SAVE007ScreenShot.png. A slot that is not numeric makes int.Parse throw.
                    SCPath = statictemppath + "SAVE" + int.Parse(getSAVEnum).ToString("000") + "ScreenShot.png";
                }
                #region SaveData

                Debug.LogError(NowPlayCode);
                var saveData = NowSceneSaveADataBack();
                Debug.LogError(saveData.prevText);
                var saveText = JsonConvert.SerializeObject(saveData);

                // The JSON is encrypted before writing, and StreamWriter with false overwrites any
                // existing file in the slot.
                saveText = JsonAesConvert.EncryptStringToString_Aes(saveText);
                StreamWriter writer;
                writer = new StreamWriter(statictemppath + "SAVE" + getSAVEnum + ".txt", false);
                writer.WriteLine(saveText);
                writer.Flush();
                writer.Close();
                #endregion

                Debug.Log(statictemppath + "///" + SCPath);
                // TEMP.png must already exist, or File.Copy throws; any existing screenshot is
                // overwritten.
                File.Copy(statictemppath + "TEMP.png", SCPath, true);
            }
        }
        else if (mode == "MEMORY")
        {
            Debug.Log("回想スタート地点が記録されました");
            #region SaveData
            var Data = NowSceneSaveADataBack();
            // A recollection point stores a fixed chapter label and no screenshot.
            Data.ChapterName = "回想名";
            var saveText = JsonConvert.SerializeObject(Data);
            string path2 = statictemppath + getSAVEnum + ".txt";
            saveText = JsonAesConvert.EncryptStringToString_Aes(saveText);
            StreamWriter writer;
            writer = new StreamWriter(path2, false);
            writer.WriteLine(saveText);
            writer.Flush();
            writer.Close();
            #endregion
        }
        else if (mode == "QSAVE")
        {
            // The quick save goes ahead only with no confirmation pending and the panel closed.
            if (!CheckStop && !CheckStopUIpanel.activeSelf)
            {
                // CaptureScreenShot runs as its own coroutine, and the one-frame yield after
                // writing gives it a frame before TEMP.png is copied.
                StartCoroutine(CaptureScreenShot(statictemppath + "TEMP.png", false));
                string CheckScreeShot = "";
                string savedataPath = statictemppath + "SAVEQSAVE.txt";
                CheckScreeShot = statictemppath + "SAVEQSAVEScreenShot.png";
                #region SaveData
                Debug.LogError(NowPlayCode);
                var saveText = JsonConvert.SerializeObject(NowSceneSaveADataBack());

                saveText = JsonAesConvert.EncryptStringToString_Aes(saveText);
                StreamWriter writer;
                writer = new StreamWriter(savedataPath, false);
                writer.WriteLine(saveText);
                writer.Flush();
                writer.Close();
                #endregion
                yield return null;
                File.Copy(statictemppath + "TEMP.png", CheckScreeShot, true);
                // After the copy, staticUIsystem's QSAVEObjLoad is called.
                GetComponent<staticUIsystem>().QSAVEObjLoad();
            }
        }
    }

    #endregion
}

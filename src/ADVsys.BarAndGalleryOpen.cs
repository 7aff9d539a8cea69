/*
 * Shows a dated calendar bar, handles the return from a choice, records unlock flags and
 * crossfades the background for the scenario player. BarShow reads name/value pairs into a date
 * and a frame style, then fades five bar images in, holds them and fades them out. Bar_Del can cut
 * that short through the stored barShow coroutine. ReplayOpen, FlagOpen, SoundOpen and
 * SystemValueWrite write into static dictionaries on staticUIsystem; on a first-time add they
 * refresh the already list and save with StaticFlagSave(false). BGChange alternates between BG01
 * and BG02, loading the new sprite into whichever one is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System;
using System.Linq;

public partial class ADVsys : MonoBehaviour
{
    // The running BarShow, so that Bar_Del can stop it.
    IEnumerator barShow;

    /// <summary>
    /// parameterNames and parameters are parallel lists, so entry i of one pairs with entry i of
    /// the other. Unknown names are ignored, and a repeated name overwrites the earlier value. time
    /// is the hold in seconds.
    /// </summary>
    public IEnumerator BarShow(float time, List<string> parameterNames, List<string> parameters) {
        float elapsedTime = 0.0f;
        string monthText = "0";
        string dayText = "0";
        string dweekText = "0";
        bool isHoliday = false;
        bool isEvent = false;
        // Index 0 is UNKNOWN so that dweek 1 to 7 maps to MON to SUN. A missing dweek stays "0"
        // and becomes UNKNOWN, and any value outside 0 to 7 throws at the lookup below.
        string[] dweekTextString = new string[8] { "UNKNOWN","MON", "TUE", "WED", "THU", "FRI", "SAT", "SUN" };

        float fadeinTime = 0.5f;
        float fadeoutTime = 0.5f;

        for (int i = 0; i < parameterNames.Count; i++)
        {
            if (parameterNames[i] == "month")
            {
                monthText = parameters[i];
            }
            if (parameterNames[i] == "day")
            {
                dayText = parameters[i];
            }
            if (parameterNames[i] == "dweek")
            {
                dweekText = parameters[i];
            }
            if (parameterNames[i] == "holiday")
            {
                isHoliday = bool.Parse(parameters[i]);
            }
            if (parameterNames[i] == "event")
            {
                isEvent = bool.Parse(parameters[i]);
            }
            if (parameterNames[i] == "fadein")
            {
                // fadein and fadeout are given in milliseconds, so "250" becomes 0.25 seconds.
                fadeinTime = float.Parse(parameters[i]) / 1000;
            }
            if (parameterNames[i] == "fadeout")
            {
                fadeoutTime = float.Parse(parameters[i]) / 1000;
            }
        }
        Debug.Log(dweekText);
        // An unset month becomes "U" and an unset day becomes "32", and these strings are then
        // loaded as sprite names from the date folder.
        if (monthText == "0") { monthText = "U"; }
        if (dayText == "0") { dayText = "32"; }

        dweekText = dweekTextString[int.Parse(dweekText)];
        string allText = monthText + "月" + dayText + "日 " + dweekText;

        string[] targetFiles = {
            "0930/日付/圧縮後/平日曜日別ベース/",
            "0930/日付/圧縮後/平日イベ曜日別ベース/",
            "0930/日付/圧縮後/休日曜日別ベース/",
            "0930/日付/圧縮後/休日イベ曜日別ベース/"
    };

        // 使用するファイルのインデックスを計算
        int index = 0;
        // Holiday adds 2 and event adds 1 to the index. For example, holiday true with event false
        // gives index 2, the third folder.
        if (isHoliday && isEvent) index = 3;
        else if (isHoliday && !isEvent) index = 2;
        else if (!isHoliday && isEvent) index = 1;
        // デフォルトは0

        Color tempColor = new Color(1, 1, 1, 0);

        // The frame sprite is named by the weekday text inside the chosen folder, for example the
        // first folder plus "WED".
        BarFrame.sprite = Resources.Load<Sprite>(targetFiles[index] + dweekText);
        BarDay.sprite = Resources.Load<Sprite>("1212/本編/本編/カレンダー/日付/" + dayText);
        BarMonth.sprite = Resources.Load<Sprite>("1212/本編/本編/カレンダー/日付/" + monthText);

        // All five images are made transparent before BarText is activated, so nothing shows at
        // full alpha on the first frame.
        BarFrame.color = tempColor;
        BarDay.color = tempColor;
        BarMonth.color = tempColor;
        BarDays.color = tempColor;
        BarMonths.color = tempColor;

        BarText.gameObject.SetActive(true);


        while (elapsedTime < fadeinTime)
        {

            // SineIn receives the elapsed time, the duration and the 0 and 1 endpoints; the same
            // colour is then applied to every bar image.
            tempColor.a = EasingFloat.SineIn(elapsedTime
                        , fadeinTime, 0, 1);
            BarFrame.color = tempColor;
            BarDay.color = tempColor;
            BarMonth.color = tempColor;
            BarDays.color = tempColor;
            BarMonths.color = tempColor;

            // Time is advanced after the colour is set, so the first frame uses an elapsed time of
            // 0.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop stops before the end value is reached, so full alpha is set explicitly. A
        // fadeinTime of zero or less skips the loop and the bar snaps straight to opaque.
        tempColor.a = 1;
        BarFrame.color = tempColor;
        BarDay.color = tempColor;
        BarMonth.color = tempColor;
        BarDays.color = tempColor;
        BarMonths.color = tempColor;
        //配置待ち
        elapsedTime = 0f;

        // The hold phase is measured in seconds, unlike the millisecond fade parameters.
        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        //終了時
        elapsedTime = 0f;

        while (elapsedTime < fadeoutTime)
        {

            tempColor.a = EasingFloat.SineIn(elapsedTime
                        , fadeoutTime, 1, 0);
            BarFrame.color = tempColor;
            BarDay.color = tempColor;
            BarMonth.color = tempColor;
            BarDays.color = tempColor;
            BarMonths.color = tempColor;

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        tempColor.a = 0;
        BarFrame.color = tempColor;
        BarDay.color = tempColor;
        BarMonth.color = tempColor;
        BarDays.color = tempColor;
        BarMonths.color = tempColor;

        // After the final alpha of 0, BarText is hidden again.
        BarText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits time seconds, then stops barShow if it is set and forces every bar image to
    /// transparent, whatever phase BarShow is in. StopCoroutine only works if barShow holds the
    /// same IEnumerator instance that was passed to StartCoroutine.
    /// </summary>
    public IEnumerator Bar_Del(float time)
    {
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        if (barShow != null) StopCoroutine(barShow);
        BarFrame.color = new Color(1, 1, 1, 0);
        BarDay.color = new Color(1, 1, 1, 0);
        BarMonth.color = new Color(1, 1, 1, 0);
        BarDays.color = new Color(1, 1, 1, 0);
        BarMonths.color = new Color(1, 1, 1, 0);
        BarText.gameObject.SetActive(false);

    }

    #region ChoiceRelated
    //コールバック部分
    public void ChoiceBack(string storage, string target, string exp) {
        // With an empty storage the current MessageData is kept. The already-read list is not
        // updated while the save name contains MEMORY.
        if (storage != "")
        {
            MessageData = ScenarioReader.ReadScenario(storage);
            LoadScenario = storage;
            if (!SceneManagementSys.SAVENAME.Contains("MEMORY"))
            {
                UpdateAlreadyReadNum();
            }
        }

        if (target != "") {
            NowPlayCode = LabelSearch(target);
            // alreadyTextFlag becomes false when the label's code is already in AlreadyReadNum and
            // true otherwise. An empty target restarts at code 0.
            if (AlreadyReadNum.Contains(NowPlayCode))
            {
                alreadyTextFlag = false;
            }
            else {
                alreadyTextFlag = true;
            }
        }
        else {
            NowPlayCode = 0;
        }

        // EvalProcess runs after the jump, and only then is the choice state reset.
        EvalProcess(exp);
        isChoiced = false;
        ChoiceList.Clear();
    }

    #endregion
    /// <summary>
    /// 再生フラグON
    /// </summary>
    /// <param name="no"></param>
    public void ReplayOpen(string no) {
        // The key is "MEMORY" plus a two-digit number, so "3" becomes "MEMORY03". A non-numeric no
        // throws.
        Debug.Log("MEMORY" + int.Parse(no).ToString("00"));
        // A key that is already open returns early, so only the first unlock refreshes and saves.
        if (staticUIsystem.MemoryOpenFlag.ContainsKey("MEMORY" + int.Parse(no).ToString("00"))) {
            Debug.Log("ng");
            return;
        }
        Debug.Log("OK");
        staticUIsystem.MemoryOpenFlag.Add("MEMORY" + int.Parse(no).ToString("00"), 1);

        UpdateAlreadyList();

        GetComponent<staticUIsystem>().StaticFlagSave(false);
    }

    /// <summary>
    /// CG解放フラグ
    /// </summary>
    /// <param name="no"></param>
    public void CgOpen(string no, int imageNo)
    {
        // Each CG key stores one '0' or '1' character per image. An imageNo of -1 unlocks every
        // image.
        Debug.Log("CG" + no);
        if (staticUIsystem.CGopenFlag.ContainsKey("CG" + no))
        {
            Debug.Log("ng");
            if(imageNo == -1)
            {
                // The image count is the entry count of listCg row no+1 minus 2. For example, 5
                // entries give Num 3 and the string "111". Num of 1 or less still gives "1".
                int Num = CSVDataManager.instance.listCg[int.Parse(no) + 1].Count - 2;
                string imageFlags = "1";
                for (int i = 0; i < Num - 1; i++)
                {
                    imageFlags = imageFlags + "1";
                }
                staticUIsystem.CGopenFlag["CG" + no] = imageFlags;
            }
            else
            {
                // Pads with '0' up to imageNo and sets character imageNo-1 to '1', keeping the
                // other characters. For example, "10" with imageNo 4 becomes "1001". An imageNo of
                // 0 leaves the string unchanged.
                string imageFlags = staticUIsystem.CGopenFlag["CG" + no];
                for (int i = 0; i < imageNo; i++)
                {
                    if (imageFlags.Count() < i + 1)
                    {
                        imageFlags = imageFlags + '0';
                    }
                    if (i == imageNo - 1)
                    {
                        imageFlags = imageFlags.Remove(i, 1);
                        imageFlags = imageFlags.Insert(i, "1");
                    }
                }
                staticUIsystem.CGopenFlag["CG" + no] = imageFlags;
            }
            // This branch returns without calling UpdateAlreadyList or StaticFlagSave, and the
            // new-key branches below do not call them either.
            return;
        }
        Debug.Log("OK");
        if (imageNo == -1)
        {
            int Num = CSVDataManager.instance.listCg[int.Parse(no) + 1].Count - 2;
            string imageFlags = "1";
            for (int i = 0; i < Num - 1; i++)
            {
                imageFlags = imageFlags + "1";
            }
            staticUIsystem.CGopenFlag.Add("CG" + no, imageFlags);
        }
        else
        {
            // For a new key this builds Num zeros and sets position imageNo-1. For example, Num 3
            // with imageNo 2 gives "010". An imageNo above Num gives all zeros.
            int Num = CSVDataManager.instance.listCg[int.Parse(no) + 1].Count - 2;
            string imageFlags = "";
            for (int i = 0; i < Num; i++)
            {
                if (imageFlags.Count() < i + 1)
                {
                    imageFlags = imageFlags + '0';
                }
                if (i == imageNo - 1)
                {
                    imageFlags = imageFlags.Remove(i, 1);
                    imageFlags = imageFlags.Insert(i, "1");
                }
            }
            staticUIsystem.CGopenFlag.Add("CG" + no, imageFlags);
        }
    }

    public void FlagOpen(string no) {
        Debug.Log(no);
        // A key that already exists is set to true and returns without refreshing or saving.
        if (staticUIsystem.GlobalFlag.ContainsKey(no))
        {
            Debug.Log("既に保存されている");
            staticUIsystem.GlobalFlag[no] = true;
            return;
        }
        Debug.Log("OK");
        staticUIsystem.GlobalFlag.Add(no,true);

        UpdateAlreadyList();

        GetComponent<staticUIsystem>().StaticFlagSave(false);

    }

    /// <summary>
    /// 音楽開放フラグ
    /// </summary>
    /// <param name="no"></param>
    public void SoundOpen(string no) {
        Debug.Log(no);
        if (staticUIsystem.SoundOpenFlag.ContainsKey(no))
        {
            Debug.Log("既に保存されている");
            staticUIsystem.SoundOpenFlag[no] = true;
            return;
        }
        Debug.Log("OK");
        staticUIsystem.SoundOpenFlag.Add(no, true);
        // The BGM is unlocked by the numeric id only on the first unlock.
        GetComponent<staticUIsystem>().BgmOpenByID(int.Parse(no));

        UpdateAlreadyList();

        GetComponent<staticUIsystem>().StaticFlagSave(false);
    }

    /// <summary>
    /// システム変数を記録する
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SystemValueWrite(string key,string value) {

        // Overwriting an existing key skips the refresh and the save; only a new key triggers
        // them.
        if (staticUIsystem.GlobalSystemValue.ContainsKey(key))
        {
            staticUIsystem.GlobalSystemValue[key] = value;
            return;
        }
        staticUIsystem.GlobalSystemValue.Add(key, value);

        UpdateAlreadyList();

        GetComponent<staticUIsystem>().StaticFlagSave(false);
    }



    /// <summary>
    /// Each call flips NoWait.
    /// </summary>
    public void NoWaitMode() {
        if (!NoWait)
        {
            NoWait = true;
        }
        else {
            NoWait = false;
        }
    }

    /// <summary>
    /// The image with a null sprite receives the new one and fades in while the other fades out, in
    /// 20 steps of 0.05 seconds, about one second. If neither image is empty, nothing changes.
    /// </summary>
    public IEnumerator BGChange(int GetCode) {
        if (BG01.sprite == null)
        {
            BG01.sprite = BGSprite[GetCode];
            for (int i = 0; i < 20; i++)
            {
                BG01.color = new Color(1, 1, 1, 0 + 1 * i / 20f);
                BG02.color = new Color(1, 1, 1, 1 - 1 * i / 20f);
                // The wait is skipped only when HighSkip and SkipMode are both true, and then the
                // whole fade finishes within one frame.
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.05f);
                }
            }
            // The loop's last step reaches only 0.95, so the end alphas are set here. Clearing the
            // outgoing sprite makes this image the target of the next call.
            BG01.color = new Color(1, 1, 1, 1);
            BG02.color = new Color(1, 1, 1, 0);
            BG02.sprite = null;
        }
        else if (BG02.sprite == null)
        {
            BG02.sprite = BGSprite[GetCode];
            for (int i = 0; i < 20; i++)
            {
                BG01.color = new Color(1, 1, 1, 1 - 1 * i / 20f);
                BG02.color = new Color(1, 1, 1, 0 + 1 * i / 20f);
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.05f);
                }
            }
            BG01.color = new Color(1, 1, 1, 0);
            BG02.color = new Color(1, 1, 1, 1);
            BG01.sprite = null;
        }
    }

}

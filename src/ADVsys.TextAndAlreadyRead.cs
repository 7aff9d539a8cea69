/*
 * Accumulates scenario text for the message window, records which message codes have been read,
 * wraps text to the window width, and rebuilds the message log after a load. TextUpdate appends
 * each piece to tempMassega until the held text contains [cm], which starts a new page. It also
 * sets alreadyTextFlag and insertNum, which InsertColorText later uses to colour the unread tail
 * white. Read codes for the current scenario live in AlreadyReadNum and are mirrored in the static
 * alreadyLists, keyed by LoadScenario. UpdateAlreadyList writes the current list out and
 * UpdateAlreadyReadNum loads it back, so the write has to come before LoadScenario changes if the
 * marks are to be kept.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;


//テキスト送りとか

public partial class ADVsys : MonoBehaviour
{
    public string CallScenario = "";
    /// <summary>
    /// Key used to find this scenario's entry in alreadyLists.
    /// </summary>
    public string LoadScenario = "";
    /// <summary>
    /// Static, so every ADVsys instance shares one set of per-scenario read lists for the life of
    /// the process.
    /// </summary>
    public static List<AlreadyList> alreadyLists = new List<AlreadyList>();

    private string[] charaNames = new string[5];
    public Dictionary<string, string> Values = new Dictionary<string, string>();//保存用のイベント保存変数
    public string[] BGMstorage = new string[10];//現在再生してるBGMのstorage
    public string[] BGSstorage = new string[10];//現在再生してるBGSのstorage
    private List<List<string>> ChoiceList = new List<List<string>>();//livechoice系で使うリスト
    private List<CharacterDate> characterDates = new List<CharacterDate>();

    private string prevText = "";
    private bool cmFlag = true;
    private string nowLabel = "";//現在のラベルに[ct]タグが含まれるか確認するときに判定で使う
    private bool tempColorFlag = true;//テキストのカラー

    /// <summary>
    /// Slot N-1 holds the file named by a "storageN" parameter of a VOICE_PLAY event, as filled in
    /// by LogMakeAfterLoad.
    /// </summary>
    public string[] voiceStorage = new string[10];//VOICE_PLAYイベント用の音声データ保存配列
    public string[] volumeNames = new string[10];//上の音声のボリューム格納用

    private string prevEvent = "";
    private List<string> PosiLists = new List<string>();

    private string[] EffectImgNameA = new string[15];
    private string[] EffectImgNameB = new string[15];

    //ログ関連
    private string prevTextLog = "";
    private string prevTextLogTag = "";

    //テキスト送り-----------------------------------------------------------------------
    public void TextUpdate(string text)
    {
        Debug.LogError("textUpdateeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeee");
        Debug.LogError(text);
        Debug.LogError(NowPlayCode);
        Debug.LogError(insertNum);
        Debug.LogError("lastcode");
        Debug.LogError(AlreadyReadNum.LastOrDefault());
        Debug.LogError(tempMassega);
        //[cm]タグはクリア
        if (tempMassega.IndexOf("[cm]") != -1 || tempMassega == "")//temptextに現在引数のtextが持つ[cm]が含まれているかどうか
        {
            // Runs when the held text contains [cm] or is empty: the new piece replaces it and
            // counters restart at 0. The text counts as unread (flag true) only when NowPlayCode
            // is not yet in AlreadyReadNum.
            tempMassega = text;
            charNum = 0;
            insertNum = 0;
            if (!AlreadyReadNum.Contains(NowPlayCode))
            {
                alreadyTextFlag = true;
            }
            else
            {
                alreadyTextFlag = false;
            }
        }
        else
        {
            // After a [l] wait, charNum jumps to the tag-stripped length of what is already held,
            // so display resumes after the text already shown.
            if (prevText.IndexOf("[l]") != -1)
            {
                charNum = TextTagRemove(tempMassega).Length;
            }
            // Only the first unread piece on a page sets the colour start; once alreadyTextFlag is
            // true, later pieces keep the earlier insertNum.
            if (!alreadyTextFlag && !AlreadyReadNum.Contains(NowPlayCode))//現在の文字列が既読だった場合
            {
                Debug.LogError(AlreadyReadNum.Count);
                alreadyTextFlag = true;
                // Example: held text of 10 characters (under 68 bytes, so unwrapped) gives
                // insertNum 9; an empty held text gives -1, which is clamped to 0.
                insertNum = TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))).Length - 1;
                if (insertNum < 0)
                {
                    insertNum = 0;
                }
                if (prevText.IndexOf("[l]") == -1)
                {
                    // This subtraction can push insertNum below zero, and InsertColorText then
                    // skips colouring.
                    insertNum -= TextMaxLegthSetByte(TextEmptySet(TextTagRemove(prevText))).Length;
                }
            }
            // Appending happens after insertNum is computed, so the offset points into the text
            // held before this piece.
            tempMassega += text;
        }
        Debug.LogError(insertNum);
        Debug.LogError(tempMassega);
        Debug.LogError(alreadyTextFlag);

    }
    public string GetTextUpdate(string text, string updateText)
    {
        string get = text;
        //[cm]タグはクリア
        if (text.IndexOf("[cm]") != -1)//temptextに現在引数のtextが持つ[cm]が含まれているかどうか
        {
            // The [cm] test is on the text already held, not on the new piece: "A[cm]" + "B" gives
            // "B", while "A" + "B[cm]" gives "AB[cm]".
            get = updateText;
        }
        else
        {
            get += updateText;
        }
        return get;

    }
    //プレイヤーが見える文章のサイズに文字数を手打ちで調整する
    //前処理--現在保存されている文章から特定の記号の消去## 半角登録の場合は[h]が[l]や[r]に変更される
    public string TextTagRemove(string text)
    {
        //改行タグの場合 \n に文字列変更
        return text.Replace("[cm]", "").Replace("[l]", "").Replace("[r]", "\n");
    }
    /// <summary>
    /// Keeps [r] literal so callers that handle [r] themselves can still see it.
    /// </summary>
    public string TextTagRemoveExcludeR(string text)//上記に\n変換すると[r]系が処理きかないため、別途メソット
    {
        return text.Replace("[cm]", "").Replace("[l]", "");
    }
    //前処理--文字列の特定文言削除、Tag含む文字列の文言をタグに変更
    public string TextEmptySet(string text)//※ルビー含む場合、用途次第で
    {
        // Returns the text unchanged; it sits in the chain TextTagRemove → TextEmptySet →
        // TextMaxLegthSetByte.
        return text;
    }
    //------以下ほぼ一連の流れ---------------------
    //-----　文字列入力の段階から文章最大文字数で改行入力後、文章の文頭で”や『が入力された場合
    //-----　メッセージウィンドウに記載する際に改行の後にスペースを追加してる。
    public string TextEmptyRemove(string text)//
    {
        // Returns the text unchanged.
        return text;
    }
    //---------上記のようなケースを分終始するための処理--前略
    public string TextMaxLegthSet(string text)
    {
        // Wraps by character count at 34 per line; text of 34 characters or fewer comes back with
        // only \r removed and no trailing newline.
        string get = string.Empty;
        //34文字を超える文字列の場合
        if (text.Length > 34)
        {
            // Each line is cut into at most three pieces: an 80-character line gives 34, 34 and
            // 12. Anything past 68 characters all stays in the third piece, however long.
            string[] str = text.Split('\n');
            List<string> strs = new List<string>();
            for (int i = 0; i < str.Length; i++)
            {
                str[i] = str[i].Replace("\r", "");
                if (str[i].Length < 35)
                {
                    strs.Add(str[i]);
                }
                else
                {
                    strs.Add(str[i].Substring(0, 34));
                    if (str[i].Remove(0, 34).Length > 34)
                    {
                        strs.Add(str[i].Remove(0, 34).Substring(0, 34));
                        strs.Add(str[i].Remove(0, 68));
                    }
                    else
                    {
                        strs.Add(str[i].Remove(0, 34));
                    }
                }
            }
            //改行挿入を実施
            for (int i = 0; i < strs.Count; i++)
            {
                // The 「 test looks at the first piece only, so when it opens with 「 every later
                // piece is indented, outside Allmode.
                if (i > 0 && strs[0].StartsWith("「") && !Allmode)//文頭が開き括弧で始まっている場合かつ最初の文章ではない場合の処理
                {
                    strs[i] = " " + strs[i];
                }
                strs[i] += "\n";
                strs[i] = strs[i].Replace("\r", "");
                get += strs[i];
            }
        }
        else
        {
            get = text.Replace("\r", "");
        }
        return get;
    }

    //こちらは文字数ではなくバイト数を用いた方法（フォント変更したらバイト数も調整する）
    public string TextMaxLegthSetByte(string text)
    {
        // Wraps by Shift_JIS byte count at 68 per line, where a full-width character takes 2 bytes
        // and a half-width one 1. Longer text comes back with a newline after every line,
        // including the last.
        string get = string.Empty;

        Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");

        //68バイトを超える文字列の場合
        if (sjisEnc.GetByteCount(text) > 68)
        {
            // Example: a 40-character full-width line (80 bytes) becomes a 34-character piece (68
            // bytes) and a 6-character piece. An empty line passes through as an empty piece.
            string[] str = text.Split('\n');
            List<string> strs = new List<string>();
            for (int i = 0; i < str.Length; i++)
            {
                str[i] = str[i].Replace("\r", "");

                string allString = str[i];
                while (true)
                {
                    if (sjisEnc.GetByteCount(allString) < 69)
                    {
                        strs.Add(allString);
                        break;
                    }
                    strs.Add(GetByteSubstr(allString, 68));
                    allString = GetByteRemStr(allString, 68);
                }

            }
            //改行挿入を実施
            for (int i = 0; i < strs.Count; i++)
            {
                if (i > 0 && strs[0].StartsWith("「") && !Allmode)//文頭が開き括弧で始まっている場合かつ最初の文章ではない場合の処理
                {
                    // A full-width space is used here, unlike the half-width space in
                    // TextMaxLegthSet.
                    strs[i] = "　" + strs[i];
                }
                strs[i] += "\n";
                strs[i] = strs[i].Replace("\r", "");
                get += strs[i];
            }
        }
        else
        {
            get = text.Replace("\r", "");
        }
        return get;
    }
    /// <summary>
    /// Same wrapping as TextMaxLegthSetByte, step for step; a change to one is not carried over to
    /// the other.
    /// </summary>
    public string TextMaxLegthSetByteLog(string text)
    {
        string get = string.Empty;

        Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");

        //68バイトを超える文字列の場合
        if (sjisEnc.GetByteCount(text) > 68)
        {
            string[] str = text.Split('\n');
            List<string> strs = new List<string>();
            for (int i = 0; i < str.Length; i++)
            {
                str[i] = str[i].Replace("\r", "");

                string allString = str[i];
                while (true)
                {
                    if (sjisEnc.GetByteCount(allString) < 69)
                    {
                        strs.Add(allString);
                        break;
                    }
                    strs.Add(GetByteSubstr(allString, 68));
                    allString = GetByteRemStr(allString, 68);
                }

            }
            //改行挿入を実施
            for (int i = 0; i < strs.Count; i++)
            {
                if (i > 0 && strs[0].StartsWith("「") && !Allmode)//文頭が開き括弧で始まっている場合かつ最初の文章ではない場合の処理
                {
                    strs[i] = "　" + strs[i];
                }
                strs[i] += "\n";
                strs[i] = strs[i].Replace("\r", "");
                get += strs[i];
            }
        }
        else
        {
            get = text.Replace("\r", "");
        }
        return get;
    }
    /// <summary>
    /// Returns the longest prefix of at most byteCount Shift_JIS bytes that does not split a
    /// two-byte character, or the whole string if it already fits.
    /// </summary>
    private string GetByteSubstr(string str, int byteCount)
    {
        var encoding = System.Text.Encoding.GetEncoding("Shift_JIS");

        if (encoding.GetByteCount(str) <= byteCount)
        {
            return str;
        }
        var bytes = encoding.GetBytes(str);

        encoding.GetString(bytes, 0, byteCount);

        encoding.GetString(bytes, 0, byteCount + 1);

        //2バイト目も1バイト目と同じ値を取るため、先頭から文字ごとに進めて切る位置が2バイト文字の途中かを調べる
        int lead = 0;
        // Steps through character starts, counting 2 for a byte in 128–159 or 224–255 (a two-byte
        // lead) and 1 otherwise, until the position reaches byteCount.
        while (lead < byteCount)
        {
            lead += (bytes[lead] >= 128 && bytes[lead] <= 159) || (bytes[lead] >= 224 && bytes[lead] <= 255) ? 2 : 1;
        }
        // An overshoot means byte byteCount-1 begins a two-byte character. Example: 33 full-width
        // characters (66 bytes) plus "a" reach 67; the next lead jumps to 69, so the cut moves
        // back to 67 bytes.
        if (lead > byteCount)
        {
            return encoding.GetString(bytes, 0, byteCount - 1);
        }
        else
        {
            return encoding.GetString(bytes, 0, byteCount);
        }
    }
    /// <summary>
    /// Returns what follows GetByteSubstr's cut, using the same boundary walk, so the two calls
    /// split the string at the same place.
    /// </summary>
    private string GetByteRemStr(string str, int byteCount)
    {
        var encoding = System.Text.Encoding.GetEncoding("Shift_JIS");

        if (encoding.GetByteCount(str) <= byteCount)
        {
            return str;
        }
        var bytes = encoding.GetBytes(str);

        encoding.GetString(bytes, 0, byteCount);

        encoding.GetString(bytes, 0, byteCount + 1);

        //2バイト目も1バイト目と同じ値を取るため、先頭から文字ごとに進めて切る位置が2バイト文字の途中かを調べる
        int lead = 0;
        while (lead < byteCount)
        {
            lead += (bytes[lead] >= 128 && bytes[lead] <= 159) || (bytes[lead] >= 224 && bytes[lead] <= 255) ? 2 : 1;
        }
        if (lead > byteCount)
        {
            // The character count of the decoded prefix is removed from the front of the original
            // string.
            return str.Remove(0, encoding.GetString(bytes, 0, byteCount - 1).Length);
        }
        else
        {
            return str.Remove(0, encoding.GetString(bytes, 0, byteCount).Length);
        }
    }
    //上記-----------------------------------------------------------------------------


    //メモリーを開始したときにCodeをクリップ
    public int FindStartMemory()
    {
        // Gives -1 when no entry has the REPLAY_START event.
        return MessageData.FindIndex(n => n.Event == "REPLAY_START");
    }

    //既読のCodeをセーブ
    public void UpdateAlreadyList()
    {
        var index = alreadyLists.FindIndex(x => x.fileName == LoadScenario);
        if (index == -1)
        {
            var aList = new AlreadyList();
            aList.fileName = LoadScenario;
            // A new entry holds the same list object as AlreadyReadNum, so codes added afterwards
            // also show up in the entry.
            aList.readNum = AlreadyReadNum;
            alreadyLists.Add(aList);
        }
        else
        {
            // An existing entry gets a new, duplicate-free copy, which no longer shares the list
            // object with AlreadyReadNum.
            alreadyLists[index].readNum = AlreadyReadNum.Distinct().ToList();
        }
    }
    //既読を確定する
    public void UpdateAlreadyReadNum()
    {
        var index = alreadyLists.FindIndex(x => x.fileName == LoadScenario);
        if (index == -1)
        {
            // A scenario with no entry starts with an empty read list.
            AlreadyReadNum = new List<int>();
            return;
        }
        else
        {
            // The stored list itself becomes AlreadyReadNum, so later additions change the stored
            // entry directly.
            AlreadyReadNum = alreadyLists[index].readNum;
        }
    }
    //既読クリア
    public void ClearAlreadyReadList()
    {
        // Clears the static lists for every scenario as well as the current one.
        alreadyLists.Clear();
        AlreadyReadNum.Clear();
    }
    //文字列から文字を白くする
    private string InsertColorText(string text, bool alreadyFlag = false)
    {
        string TmpText = text;
        Debug.LogError("----------------------------Color");
        Debug.LogError(alreadyTextFlag);
        Debug.LogError(insertNum);
        Debug.LogError(alreadyFlag);
        Debug.LogError(text);
        // Colours only when the page is unread, insertNum is non-negative, the text is non-empty,
        // the save name lacks "MEMORY" and the caller did not pass alreadyFlag.
        if (alreadyTextFlag && insertNum > -1 && text.Length > 0 && !SceneManagementSys.SAVENAME.Contains("MEMORY") && !alreadyFlag)
        {
            Debug.LogError("white");
            Debug.LogError(SceneManagementSys.SAVENAME);
            Debug.LogError(alreadyFlag);
            Debug.LogError(alreadyTextFlag);
            //色変更に必要なタグを追加
            var st = 0;
            //文字数/文字大きさ/バイトの関係で保存している文面よりinsertNumが大きい場合、挿入位置を文字列の長さまで下げる
            while (TmpText.Length < insertNum - st)
            {
                st++;
            }
            // Example: text of length 5 with insertNum 8 ends the loop with st 3, so the tag goes
            // in at index 5, the end of the text.
            TmpText = TmpText.Insert(insertNum - st, "<color=#FFFFFF>");
            // Everything from the insert point to the end is white, and the name labels turn white
            // to match.
            TmpText = TmpText + "</color>";
            NameUI.color = Color.white;
            ALLNameUI.color = Color.white;
        }
        else if ((!alreadyTextFlag || SceneManagementSys.SAVENAME.Contains("MEMORY")) | alreadyFlag && tempColorFlag)
        {
            // Here | binds tighter than &&, so tempColorFlag gates the whole condition: yellow
            // needs tempColorFlag plus either unread-false, memory mode or alreadyFlag.
            NameUI.color = Color.yellow;
            ALLNameUI.color = Color.yellow;
        }
        return TmpText;

    }
    //文字列から文字を白くするタグを削除
    private string RemoveColorCode(string text)
    {
        // Also removes any other </color> closing tag that is in the text.
        return text.Replace("<color=#FFFFFF>", "").Replace("</color>", "");
    }

    //ここから↓はログ用のメソット
    
    //ログのコンポーネントを作成（履歴再生の場合）
    private IEnumerator LogMakeAfterLoad()
    {
        // This local shadows the Allmode field; the wrapping methods called below still read the
        // field, not this value.
        var Allmode = false;
        string allText = "";
        // The walk runs from entry 0 through NowPlayCode inclusive. Being a do-while, it reads
        // entry 0 even when NowPlayCode is below 0.
        int displayLength = 0;
        prevFlag = false;
        Debug.LogError(NowPlayCode);
        do
        {
            //メモ　LOADからALLにモードチェンジイベントになるから、その時だけ判定を'ALL'にする。
            Debug.LogError(MessageData.Count);
            Debug.LogError(MessageData[displayLength].MainText);
            if (MessageData[displayLength].Event == "ALLmode")
            {
                Allmode = true;
            }
            else if (MessageData[displayLength].Event == "BASEmode")
            {
                Allmode = false;
            }
            if (MessageData[displayLength].Event == "VOICE_PLAY")
            {
                for (int p = 0; p < MessageData[displayLength].EventParameterNames.Count; p++)
                {
                    if (MessageData[displayLength].EventParameterNames[p].StartsWith("storage"))
                    {
                        var storVoice = MessageData[displayLength].EventParameters[p];
                        // The number after "storage" is a 1-based slot: "storage2" writes slot 1
                        // and looks for a matching "volume2" parameter.
                        var voiceint = int.Parse(MessageData[displayLength].EventParameterNames[p].Remove(0, 7)) - 1; ;

                        var volumenum = MessageData[displayLength].EventParameterNames.IndexOf("volume" + MessageData[displayLength].EventParameterNames[p].Remove(0, 7));
                        if (volumenum != -1)
                        {
                            volumeNames[voiceint] = MessageData[displayLength].EventParameters[volumenum];
                        }
                        voiceStorage[voiceint] = storVoice;
                    }
                }
            }
            if (MessageData[displayLength].MainText != null)
            {
                // Pages build up the same way as in live play, so log entries match what was
                // shown.
                allText = GetTextUpdate(allText, MessageData[displayLength].MainText);
                Debug.LogError(allText);
                // prevFlag was set false before the loop and is not changed inside it, so each
                // piece containing [l] adds one log entry of the page text so far.
                if (MessageData[displayLength].MainText.IndexOf("[l]") != -1 && !prevFlag)
                {
                    //LOGメソット
                    if (Allmode)
                    {
                        LOGmake(displayLength, MessageData[displayLength].Name, TextMaxLegthSetByte(TextEmptySet(TextTagRemove(allText))),  MessageData[displayLength].VoiceNum, "ALLmode", true,"");
                    }
                    else
                    {
                        // Outside ALL mode the flag passed is true only when no [cm] came since
                        // the last log entry and prevText is non-empty.
                        LOGmake(displayLength, MessageData[displayLength].Name, TextMaxLegthSetByte(TextEmptySet(TextTagRemove(allText))), MessageData[displayLength].VoiceNum, "BASEmode", ((!cmFlag && prevText != "")), "");
                    }
                    // A [cm] in the same piece sets cmFlag back to true just below, after the
                    // entry is made.
                    cmFlag = false;
                }

                if (MessageData[displayLength].MainText.Contains("[cm]"))
                {
                    cmFlag = true;
                }
            }
            displayLength += 1;

        } while (displayLength <= NowPlayCode);
        // The whole walk finishes within one frame before this single yield.
        yield return null;
    }

    //メッセージログ用のオブジェクトを削除
    private IEnumerator LogDeleteAfterLoad()
    {
        // Stops before the last child, so one child of the panel remains. Destroy takes effect at
        // end of frame, so childCount holds steady during the loop.
        for (int i = 0; LogBoxContentPanel.transform.childCount - 1 > i; i++)
        {
            Destroy(LogBoxContentPanel.transform.GetChild(i).gameObject);
        }
        yield return null;
    }
    /// <summary>
    /// Destroys every child of the log panel.
    /// </summary>
    public void LogAllDelete()
    {
        for (int i = 0; LogBoxContentPanel.transform.childCount > i; i++)
        {
            Destroy(LogBoxContentPanel.transform.GetChild(i).gameObject);
        }
    }
    //-----------------------------------------------------------------------

    public void BackClick()
    {
    }
    public void SceneReset()
    {
        ChoiceList = new List<List<string>>();
        alreadyTextFlag = false;
        PosiLists = new List<string>();
        // A shake whose coroutine was stopped never clears this itself.
        isShaked = false;
    }
    /// <summary>
    /// Returns true only on the frame the left button goes down, and only if a UI raycast at the
    /// mouse hits one of the MenuBacks objects itself; hits on their children do not count.
    /// </summary>
    public bool PointerMenuCheck()//指定したパネルをクリック/タップしたかを検出する関数
    {
        bool isHit = false;//戻り値格納用変数

        if (Input.GetMouseButtonDown(0))
        {
            //左クリック発生場所
            var pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            List<RaycastResult> results = new List<RaycastResult>();

            //マウス位置
            EventSystem.current.RaycastAll(pointer, results);
            foreach (GameObject backPanel in MenuBacks)//リストの数だけ繰り返し
            {
                isHit = results.Exists(r => r.gameObject == backPanel);//該当のパネルかを判定
                if (isHit)
                {
                    break;//判定がTrueならループを終了
                }

            }
        }
        return isHit;
    }

    [System.Serializable]
    public class CustumMessageClass
    {
        public int Code;
        public string Name;
        public string MainText;
        public string Event;
        public int VoiceNum;
        public int CharaIMGnum;
        public string PosCode;
        public float TimeScale;
        public float posX;
        public float posY;
        public float IMGscale;
        public bool EventWait;
        public string TargetLayor;
        /// <summary>
        /// Parallel to EventParameters: a name at index p pairs with the value at the same index.
        /// </summary>
        public List<string> EventParameterNames = new List<string>();
        public List<string> EventParameters = new List<string>();
    }

    [System.Serializable]
    public class CharacterDate
    {
        public string name;
        public string strage;
        public float width;
        public float height;
        public string jname;
        public string color = "";
    }

    [System.Serializable]
    public class AlreadyList
    {
        /// <summary>
        /// Matched against LoadScenario.
        /// </summary>
        public string fileName;
        public List<int> readNum;
    }

    public class SavedataSet
    {
        public int SAVEnumber;
        public int SaveNowPlayCode;
        public bool Hmute;
        public Dictionary<string, bool> EventFlag;
        public List<CharacterDate> charadates;
        public string saveTempMessage;
        public string BG01;
        public string BG02;
        public string BG01alpha;
        public string BG02alpha;
        public string BGM01;
        public string BGM02;
        public string LLpos;
        public string Lpos;
        public string Rpos;
        public string RRpos;
        public string CTRpos;
        public string LLSize;
        public string LSize;
        public string RSize;
        public string RRSize;
        public string CTRSize;
        public string LLimgname;
        public string Limgname;
        public string Rimgname;
        public string RRimgname;
        public string CTRimgname;
        public string LLname;
        public string Lname;
        public string Rname;
        public string RRname;
        public string CTRname;
        public int LLindex;
        public int Lindex;
        public int Rindex;
        public int RRindex;
        public int CTRindex;
        public string SAVEtime;
        public string ChapterName;
        public string LabelName;
        public string MainText;
        public string TalkName;
        public bool allmode_b;
        public bool message_b;
        public string[] EffectNumA;
        public string[] EffectPosA;
        public string[] EffectLocalScaleA;
        public string[] EffectACOLOR;
        public string[] EffectArule;
        public string[] EffectAImg;
        public string[] EffectNumB;
        public string[] EffectPosB;
        public string[] EffectLocalScaleB;
        public string[] EffectBCOLOR;
        public string[] EffectBrule;
        public string[] EffectBImg;
        public string ZommData;
        public string ZommDataScale;
        public bool prevFlag;
        public string prevText;
        public string lastLog;
        public string lastLogName;
        public float loopStartTime;
        public float loopEndTime;
        public float playStartTime;
        public bool isWaiting;
        public string preMessage;
        public string fileName = string.Empty;
        public string CallScenario = "";
        public int CallNo;
        public Dictionary<string, string> Values = new Dictionary<string, string>();
        /// <summary>
        /// Ten slots, the same size as the BGMstorage and BGSstorage fields.
        /// </summary>
        public string[] BGMs = new string[10];
        public string[] BGSs = new string[10];
        public bool[] BGMVolumes = new bool[10];
        public bool[] BGSVolumes = new bool[10];
        public List<List<string>> Choices = new List<List<string>>();
    }
}

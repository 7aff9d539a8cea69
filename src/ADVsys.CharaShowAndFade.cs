/*
 * Runs the character appearance and disappearance coroutines for the five stage slots (LL, L, CTR,
 * R, RR), each an Image field on ADVsys. CharaShow parses script parameters, waits its turn on a
 * slot through the shared PosiLists token list, loads the sprite, sets layering and size, then
 * fades and slides the image in. CharaFadeIN_TR and CharaFadeOUT fade a slot in or out with
 * offsets given as fractions of ScreenSize. Each step waits 0.01 seconds unless HighSkip and
 * SkipMode are both set, in which case the whole fade finishes within one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public partial class ADVsys : MonoBehaviour {
    /// <summary>
    /// Shows character name on the slot PosObj, which should be one of the five slot images. Calls
    /// on the same slot are queued so that they run one at a time. time is a step count, not
    /// seconds: with time 30 the image takes 30 steps of 0.01 seconds to fade in. wait is not read
    /// here.
    /// </summary>
    public IEnumerator CharaShow(UnityEngine.UI.Image PosObj, string name, float time, bool wait, List<string> parameterNames, List<string> parameters) {

        // Stays raised for the whole coroutine and is lowered as its last step, so it counts the
        // shows still running.
        CharaShownCount++;

        float posY = 0;
        float posX = 0;
        string strage = string.Empty;
        // Used as the sibling index for a character new to the stage, even when no zindex
        // parameter is given.
        int zindex = 4; //兎に角数字多い方に
        // Stays true unless zindex parses. While true, a character already on stage takes the
        // layer of the slot it was in.
        bool sorting = true;
        float width = 0;
        float height = 0;
        // Selects the slide-in start point: "r", "l", or "that_place" for no slide.
        string side = "that_place";//falll,r,l
        // This call's place in the queue for its slot: 1 means it may run, and 2 means one show is
        // ahead of it.
        int meCount = 0;

        // parameterNames and parameters are parallel lists. Unknown names are ignored, and a
        // repeated name keeps its last value.
        for (int i = 0 ; i < parameterNames.Count ; i++) {
            if (parameterNames[i] == "storage") { //指定ファイル。
                strage = parameters[i];
            }
            else if (parameterNames[i] == "zindex") {
                // On a parse failure zindex keeps its default and sorting stays true, so a bad
                // zindex falls back to automatic layering.
                if (int.TryParse(parameters[i], out int parsedZindex))
                {
                    zindex = parsedZindex;
                    sorting = false;
                }
                else {
                    MyDialog.Alert("キャラ表示：zindexの値が不適切です。"); //false はエラぁー
                }
            }
            else if (parameterNames[i] == "width") {
                // On failure, TryParse writes 0 into width, and 0 later counts as unset, so a bad
                // width falls back to the character data or the sprite size.
                if (!float.TryParse(parameters[i], out width)) {
                    MyDialog.Alert("キャラ表示：widthの値が不適切です。"); //false はエラぁー
                }
            }
            else if (parameterNames[i] == "height") {
                if (!float.TryParse(parameters[i], out height)) {
                    MyDialog.Alert("キャラ表示：heightの値が不適切です。"); //false はエラぁー
                }
            }
            else if (parameterNames[i] == "left") {
                // A failed parse leaves posX at 0, so the character sits exactly on the slot's
                // base point.
                if (!float.TryParse(parameters[i], out posX)) //falseはエラー時。判定として使うよ。
                {
                    MyDialog.Alert("キャラ表示：leftの値が不適切です。"); //false はエラぁー
                }
            }
            else if (parameterNames[i] == "top") {
                if (!float.TryParse(parameters[i], out posY)) //falseはエラー時。判定として使うよ。
                {
                    MyDialog.Alert("キャラ表示：topの値が不適切です。"); //false はエラぁー
                }
            }
            else if (parameterNames[i] == "side") {
                side = parameters[i];
            }

        }
        #region !call用予約キャラ消滅処理
        // Each call appends its slot code, and the count after appending is its queue place.
        // Example: three shows on R in a row get meCount 1, 2 and 3.
        string tempPosCode = "";
        if (PosObj == Rchara) {
            PosiLists.Add("R");
            meCount = PosiLists.Count(item => item == "R");
            tempPosCode = "R";
        }
        if (PosObj == Lchara) {
            PosiLists.Add("L");
            meCount = PosiLists.Count(item => item == "L");
            tempPosCode = "L";
        }
        if (PosObj == RRchara) {
            PosiLists.Add("RR");
            meCount = PosiLists.Count(item => item == "RR");
            tempPosCode = "RR";
        }
        if (PosObj == LLchara) {
            PosiLists.Add("LL");
            meCount = PosiLists.Count(item => item == "LL");
            tempPosCode = "LL";
        }
        if (PosObj == CTRchara) {
            PosiLists.Add("CTR");
            meCount = PosiLists.Count(item => item == "CTR");
            tempPosCode = "CTR";
        }
        // A waiting call moves up one place for each "<code>_RM" token it takes. A finishing show
        // adds one token per remaining entry, so after the first of three finishes, the second
        // reaches 1 and runs, while the third drops to 2.
        while (meCount != 1) //Call品用処理
        {
            //2 3捕まえましたー強制終了させます。
            if (PosiLists.Count(item => item == tempPosCode + "_RM") > 0) {
                meCount--;
                PosiLists.Remove(tempPosCode + "_RM");
            }
            // Checks once per frame so that the running show can finish and post its tokens.
            yield return null;
        }
        #endregion

        #region 画像スプライト適用処理 storage取得
        string spritePath;
        // With no storage parameter, the default image file recorded in the character data for
        // this name is used.
        if (strage == string.Empty) {
            PosObj.sprite = SpriteLoad("fgimage/" + name + "/" + characterDates.Find(n => n.name == name).strage); //準備
            spritePath = "fgimage/" + name + "/" + characterDates.Find(n => n.name == name).strage;
            Debug.Log(spritePath);
        }
        else {
            PosObj.sprite = SpriteLoad("fgimage/" + name + "/" + strage);
            spritePath = "fgimage/" + name + "/" + strage;
            Debug.Log(spritePath);
        }
        // Size precedence is the script value, then the character data, then the sprite's own
        // size. Zero counts as unset, and so does a name that is not in the character data.
        if ((characterDates.Find(n => n.name == name)?.width ?? 0) != 0 && width == 0) width = characterDates.Find(n => n.name == name).width;
        if ((characterDates.Find(n => n.name == name)?.height ?? 0) != 0 && height == 0) height = characterDates.Find(n => n.name == name).height;

        #endregion

        #region Zindex からの！ Transform.ZindexIsReplace
        // charaNames holds the name in each slot by index (0 LL, 1 L, 2 CTR, 3 R, 4 RR). A result
        // of -1 means the character is not currently on stage.
        int charaIndex = Array.IndexOf(charaNames, name);
        // Made fully transparent before it is moved or resized, so the fade starts from invisible.
        PosObj.color = new Color(1, 1, 1, 0);
        // Without zindex, a character already shown in another slot takes that slot's sibling
        // index, so its layering carries over to the new slot.
        if (sorting == true) {
            if (charaIndex == 0) PosObj.transform.SetSiblingIndex(LLchara.transform.GetSiblingIndex()); //キャラ0 LL側
            if (charaIndex == 1) PosObj.transform.SetSiblingIndex(Lchara.transform.GetSiblingIndex());  //キャラ1 L側
            if (charaIndex == 2) PosObj.transform.SetSiblingIndex(CTRchara.transform.GetSiblingIndex());  //キャラ2 CTR側
            if (charaIndex == 3) PosObj.transform.SetSiblingIndex(Rchara.transform.GetSiblingIndex());   //キャラ3 R側
            if (charaIndex == 4) PosObj.transform.SetSiblingIndex(RRchara.transform.GetSiblingIndex());  //キャラ4 RR側
        }

        #endregion

        #region Position 処理 Prepare
        //イージング移動先
        Vector2 StartPos = PosObj.rectTransform.anchoredPosition;
        Vector2 TargetPos = PosObj.rectTransform.anchoredPosition;
        float sideOffset = 0;
        // The start x is sideOffset * 5, so any value other than "r" or "l" gives 0 unless it is
        // "that_place".
        if (side != null) // r か l かfall
        {
            switch (side) {
                case "that_place":
                    break;

                case "r":
                    // With ScreenSize.x 1920, sideOffset is 240, and the start x (sideOffset * 5)
                    // is 1200, off to the right.
                    sideOffset = 1 * ScreenSize.x / 8;
                    break;

                case "l":
                    sideOffset = -1f * ScreenSize.x / 8;
                    break;

                // Any other side value leaves sideOffset 0, so the slide starts from x = 0. Only
                // "that_place" starts at the target point.
                default:
                    break;
            }
        }

        //ここから位置調整 Position取得
        if (PosObj == Rchara) {
            // Records the name and sprite path for this slot, which the charaIndex lookup reads on
            // later calls.
            charaNames[3] = name;
            RcharaStorage = spritePath;
            // A newcomer, or any call with a valid zindex, is placed at sibling index zindex. A
            // higher index draws above its siblings.
            if (charaIndex == -1 || sorting == false) Rchara.transform.SetSiblingIndex(zindex);
            // The sprite's own pixel size is the base size, and it is replaced per axis only where
            // the width or height value is nonzero.
            var RcharaSca = new Vector2(PosObj.sprite.rect.width, PosObj.sprite.rect.height);
            if (width != 0) RcharaSca.x = width; //大きさ指定ある時置き換え
            if (height != 0) RcharaSca.y = height; //大きさ指定ある時置き換え
            Rchara.rectTransform.sizeDelta = RcharaSca; //画像読み込み時、サイズ調整
            // With ScreenSize.x 1920, the R target is x = 240 + posX and y = 450 + posY. The slot
            // x positions are -720 for LL, -240 for L, 0 for CTR, 240 for R and 720 for RR.
            TargetPos = new Vector2((1 * ScreenSize.x / 8) + posX + 0f, 450f + posY);
            StartPos = new Vector2(sideOffset * 5, 450 + posY);

            // "that_place" starts at the target, so the character only fades in without moving.
            if (side == "that_place") StartPos = new Vector2((1 * ScreenSize.x / 8) + posX + 0f, 450f + posY);
            //Targetへ移動 //レート調整
            Rchara.rectTransform.anchoredPosition = StartPos;
        }

        if (PosObj == Lchara) {
            charaNames[1] = name;
            LcharaStorage = spritePath;
            if (charaIndex == -1 || sorting == false) Lchara.transform.SetSiblingIndex(zindex);
            var LcharaSca = new Vector2(PosObj.sprite.rect.width, PosObj.sprite.rect.height);
            if (width != 0) LcharaSca.x = width; //大きさ指定ある時置き換え
            if (height != 0) LcharaSca.y = height; //大きさ指定ある時置き換え
            Lchara.rectTransform.sizeDelta = LcharaSca; //画像読み込み時、サイズ調整

            TargetPos = new Vector2((-1 * ScreenSize.x / 8) + posX - 0f, 450f + posY);
            StartPos = new Vector2(sideOffset * 5, 450 + posY);
            if (side == "that_place") StartPos = new Vector2((-1 * ScreenSize.x / 8) + posX - 0f, 450f + posY);
            Lchara.rectTransform.anchoredPosition = StartPos;
        }

        if (PosObj == RRchara) {
            charaNames[4] = name;
            RRcharaStorage = spritePath;
            if (charaIndex == -1 || sorting == false) RRchara.transform.SetSiblingIndex(zindex);
            var RRcharaSca = new Vector2(PosObj.sprite.rect.width, PosObj.sprite.rect.height);
            if (width != 0) RRcharaSca.x = width; //大きさ指定ある時置き換え
            if (height != 0) RRcharaSca.y = height; //大きさ指定ある時置き換え
            RRchara.rectTransform.sizeDelta = RRcharaSca; //画像読み込み時、サイズ調整

            TargetPos = new Vector2((1 * ScreenSize.x / 8) * 3 + posX + 0f, 450f + posY);
            StartPos = new Vector2(sideOffset * 5, 450 + posY);
            if (side == "that_place") StartPos = new Vector2((1 * ScreenSize.x / 8) * 3 + posX + 0f, 450f + posY);
            RRchara.rectTransform.anchoredPosition = StartPos;
        }

        if (PosObj == LLchara) {
            charaNames[0] = name;
            LLcharaStorage = spritePath;
            if (charaIndex == -1 || sorting == false) LLchara.transform.SetSiblingIndex(zindex);
            var LLcharaSca = new Vector2(PosObj.sprite.rect.width, PosObj.sprite.rect.height);
            if (width != 0) LLcharaSca.x = width; //大きさ指定ある時置き換え
            if (height != 0) LLcharaSca.y = height; //大きさ指定ある時置き換え
            LLchara.rectTransform.sizeDelta = LLcharaSca; //画像読み込み時、サイズ調整

            TargetPos = new Vector2((-1 * ScreenSize.x / 8) * 3 + posX - 0f, 450f + posY);
            StartPos = new Vector2(sideOffset * 5, 450 + posY);
            if (side == "that_place") StartPos = new Vector2((-1 * ScreenSize.x / 8) * 3 + posX - 0f, 450f + posY);
            LLchara.rectTransform.anchoredPosition = StartPos;
        }
        if (PosObj == CTRchara) {
            charaNames[2] = name;
            CTRcharaStorage = spritePath;
            if (charaIndex == -1 || sorting == false) CTRchara.transform.SetSiblingIndex(zindex);
            var CTRcharaSca = new Vector2(PosObj.sprite.rect.width, PosObj.sprite.rect.height);
            if (width != 0) CTRcharaSca.x = width; //大きさ指定ある時置き換え
            if (height != 0) CTRcharaSca.y = height; //大きさ指定ある時置き換え
            CTRchara.rectTransform.sizeDelta = CTRcharaSca; //画像読み込み時、サイズ調整

            TargetPos = new Vector2((0 * ScreenSize.x / 8) + posX - 0f, 450f + posY);
            StartPos = new Vector2(sideOffset * 5, 450 + posY);
            if (side == "that_place") StartPos = new Vector2((0 * ScreenSize.x / 8) + posX - 0f, 450f + posY);
            CTRchara.rectTransform.anchoredPosition = StartPos;
        }
        #endregion #region

        #region イージング系処理
        // time is a float, so the loop runs ceil(time) steps: 2.5 gives steps 0, 1 and 2. Alpha
        // rises as i/time and never reaches 1 inside the loop, and time 0 skips straight to the
        // final state.
        for (int i = 0 ; i < time ; i++) {
            PosObj.color = new Color(1, 1, 1, 1f * i / time);
            // Resets the scale to 1 on every step, which clears any mirroring left by
            // CharaFadeIN_TR.
            PosObj.rectTransform.localScale = new Vector3(1, 1, 1);

            if (PosObj == Rchara) {
                if (SkipMode) {
                    // In skip mode, the running show (meCount 1) stops early when another show for
                    // the same slot is waiting. The code after the loop still snaps it to full
                    // opacity and its target.
                    if (PosiLists.Count(item => item == "R") > 1 && meCount == 1) break;
                }
                //線形の利用
                Rchara.rectTransform.anchoredPosition = EasingVector2.Linear(i, time, StartPos, TargetPos);
            }
            if (PosObj == Lchara) {
                if (SkipMode) {
                    if (PosiLists.Count(item => item == "L") > 1 && meCount == 1) break;
                }
                Lchara.rectTransform.anchoredPosition = EasingVector2.Linear(i, time, StartPos, TargetPos);
            }
            if (PosObj == RRchara) {
                if (SkipMode) {
                    if (PosiLists.Count(item => item == "RR") > 1 && meCount == 1) break;
                }
                RRchara.rectTransform.anchoredPosition = EasingVector2.Linear(i, time, StartPos, TargetPos);
            }
            if (PosObj == LLchara) {
                if (SkipMode) {
                    if (PosiLists.Count(item => item == "LL") > 1 && meCount == 1) break;
                }
                LLchara.rectTransform.anchoredPosition = EasingVector2.Linear(i, time, StartPos, TargetPos);
            }
            if (PosObj == CTRchara) {
                if (SkipMode) {
                    if (PosiLists.Count(item => item == "CTR") > 1 && meCount == 1) break;
                }
                CTRchara.rectTransform.anchoredPosition = EasingVector2.Linear(i, time, StartPos, TargetPos);
            }

            // Without this wait all steps run in one frame, which is how a high-speed skip
            // completes the fade instantly.
            if (!HighSkip || !SkipMode) {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
        #endregion #region
        #region 終了時予約処理

        // Sets the exact end state, because the loop stops short of alpha 1 and may have broken
        // early.
        PosObj.color = new Color(1, 1, 1, 1);
        PosObj.rectTransform.localScale = new Vector3(1, 1, 1);


        if (PosObj == Rchara) {
            // Frees the slot by removing one entry, then posts one release token for each show
            // still queued on it. The loop adds "_RM" tokens, so the count it checks does not
            // change while it runs.
            PosiLists.Remove("R");
            for (int i = 0 ; i < PosiLists.Count(item => item == "R") ; i++) PosiLists.Add("R_RM");
            // Uses the same formula as TargetPos, so the character ends exactly on target even if
            // the slide was cut off.
            Rchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) + posX + 0f, 450f + posY);
        }
        if (PosObj == Lchara) {
            PosiLists.Remove("L");
            for (int i = 0 ; i < PosiLists.Count(item => item == "L") ; i++) PosiLists.Add("L_RM");
            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) + posX - 0f, 450f + posY);
        }
        if (PosObj == RRchara) {
            PosiLists.Remove("RR");
            for (int i = 0 ; i < PosiLists.Count(item => item == "RR") ; i++) PosiLists.Add("RR_RM");
            RRchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 3 + posX + 0f, 450f + posY);
        }
        if (PosObj == LLchara) {
            PosiLists.Remove("LL");
            for (int i = 0 ; i < PosiLists.Count(item => item == "LL") ; i++) PosiLists.Add("LL_RM");
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 3 + posX - 0f, 450f + posY);
        }
        if (PosObj == CTRchara) {
            PosiLists.Remove("CTR");
            for (int i = 0 ; i < PosiLists.Count(item => item == "CTR") ; i++) PosiLists.Add("CTR_RM");
            CTRchara.rectTransform.anchoredPosition = new Vector2((0 * ScreenSize.x / 8) + posX - 0f, 450f + posY);
        }
        #endregion
        CharaShownCount--;
    }


    /// <summary>
    /// Fades in sprite CharacterSprite[CharaCode] at a slot, with no queueing and no PosiLists or
    /// CharaShownCount bookkeeping. posX and posY are fractions of the screen size, TimeScaleCount
    /// is the number of steps, and IMGscale is a uniform scale.
    /// </summary>
    public IEnumerator CharaFadeIN_TR(UnityEngine.UI.Image PosObj, int CharaCode, int TimeScaleCount, float posX, float posY, float IMGscale) {

        PosObj.sprite = CharacterSprite[CharaCode];

        if (PosObj == Rchara) {
            // Example with ScreenSize 1920 x 1080, posX 0.1 and posY 0.05: x = 240 + 192 = 432 and
            // y = 450 + 54 = 504.
            Rchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) + (ScreenSize.x * posX) + 0f, 450f + ScreenSize.y * posY);
        }
        if (PosObj == Lchara) {

            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) + (ScreenSize.x * posX) - 0f, 450f + ScreenSize.y * posY);
        }
        if (PosObj == RRchara) {
            RRchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 3 + (ScreenSize.x * posX) + 0f, 450f + ScreenSize.y * posY);
        }
        if (PosObj == LLchara) {
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 3 + (ScreenSize.x * posX) - 0f, 450f + ScreenSize.y * posY);
        }
        if (PosObj == CTRchara) {
            CTRchara.rectTransform.anchoredPosition = new Vector2((-1f * posX) - 0f, 450f + ScreenSize.y * posY);
        }

        //ここから予約処理
        for (int i = 0 ; i < TimeScaleCount ; i++) {
            PosObj.color = new Color(1, 1, 1, 1f * i / TimeScaleCount);
            PosObj.rectTransform.localScale = new Vector3(IMGscale, IMGscale, IMGscale);

            if (!HighSkip || !SkipMode) {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
        PosObj.color = new Color(1, 1, 1, 1);
        //左なら一旦左に反転
        if (PosObj == Lchara || PosObj == LLchara) {
            PosObj.rectTransform.localScale = new Vector3(-IMGscale, IMGscale, IMGscale);
        }
        else   //それ以外は通常の表示
        {
            PosObj.rectTransform.localScale = new Vector3(IMGscale, IMGscale, IMGscale);
        }

    }




    /// <summary>
    /// Slides a slot from its current position to its base point plus fractional offsets while
    /// fading it out, then clears its sprite. charaNames and the storage fields are left as they
    /// were.
    /// </summary>
    public IEnumerator CharaFadeOUT(UnityEngine.UI.Image PosObj, int TimeScaleCount, float posX, float posY) {
        Vector2 StartPos = PosObj.rectTransform.anchoredPosition;

        for (int i = 0 ; i < TimeScaleCount ; i++) {
            if (PosObj == Rchara) {
                // Each step adds one equal share of the total distance, so after TimeScaleCount
                // steps the image reaches the target. Example: from x 240 to 1200 in 20 steps
                // moves 48 per step. TimeScaleCount 0 skips the loop, so no division by zero
                // happens.
                Rchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) + (ScreenSize.x * posX), 450f + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            }

            if (PosObj == Lchara) {
                Lchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) + (ScreenSize.x * posX), 450f + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            }
            if (PosObj == RRchara) {
                RRchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 3 + (ScreenSize.x * posX), 450f + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            }

            if (PosObj == LLchara) {
                LLchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 3 + (ScreenSize.x * posX), 450f + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            }

            if (PosObj == CTRchara) {
                CTRchara.rectTransform.anchoredPosition += (new Vector2(-1f * posX, 450f + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            }


            // A slot with no sprite only moves, and its alpha is not changed inside the loop.
            if (PosObj.sprite) {
                PosObj.color = new Color(1, 1, 1, 1 - 1f * i / TimeScaleCount); //始動デフォ
            }



            if (!HighSkip || !SkipMode) {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }


        // Alpha 0 and a null sprite leave the slot empty and ready for the next show.
        PosObj.color = new Color(1, 1, 1, 0);
        PosObj.sprite = null;
    }
}

/*
 * Animates the scene: coroutines slide, flip and resize character images, shake the zoom panel,
 * ease a blur material in and out, and remove effect objects, while AllImgReset clears everything
 * at once. Most animations add equal shares of the start-to-target gap over TimeScaleCount steps.
 * Each step waits 0.01 s unless HighSkip and SkipMode are both set. The blur pair instead runs on
 * frame time. Shared class state includes the five character images, ScreenSize, both effect-layer
 * arrays and blurValueMaterial, plus the isShaked and shakeResetFlag pair through which ShakeReset
 * ends a running Shake.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// Removes or fades out the first child of one effect layer. TargetLayor is a letter then an
    /// index, so "A3" picks EffectLayorA[3] and "B12" picks EffectLayorB[12]. A code starting with
    /// any other letter leaves temp null, and the GetChild call then throws. Which branch runs
    /// depends only on the child's name.
    /// </summary>
    public IEnumerator EffectDEL(int TimeScaleCount, string PosCode, string TargetLayor, float posX, float posY, bool EventWait, float IMGscale)
    {
        GameObject temp = null;
        //エフェクトのオブジェクトを機能設計情報から取得

        if (TargetLayor.Substring(0, 1) == "A")
        {
            temp = EffectLayorA[int.Parse(TargetLayor.Substring(1))].gameObject;
        }
        else if (TargetLayor.Substring(0, 1) == "B")
        {
            temp = EffectLayorB[int.Parse(TargetLayor.Substring(1))].gameObject;
        }
        
        // Only child 0 is examined; any later children of the layer stay in place.
        temp = temp.transform.GetChild(0).gameObject;

        if (temp.transform.name == "ShockEffect")
        {
            // DestroyImmediate removes the object now rather than at the end of the frame, so a
            // command run later in the same frame no longer finds it under the layer.
            DestroyImmediate(temp.gameObject);
        }
        else if (temp.transform.name == "BlurEffect") //ブラー効果（イベント待機あり）の場合は、イベントを待機する
        {
            if (EventWait)
            {
                // Waiting on the nested coroutine holds the caller until the blur has eased to
                // zero. The else branch starts it and returns at once, letting the script continue
                // while the blur fades.
                yield return StartCoroutine(BLURcancel(TimeScaleCount));
            }
            else
            {
                StartCoroutine(BLURcancel(TimeScaleCount));
            }
        }
        else if (temp.transform.name.Substring(0, 9) == "ImgEffect") //画像エフェクト関係（小麦畑など）の場合
        {
            // Reached only by a child whose name starts with ImgEffect; a name of nine or more
            // characters that matches none of the three tests leaves the object in place. Start
            // position and scale are captured once so every step adds the same increment.
            Vector2 StartPos = temp.GetComponent<Image>().rectTransform.anchoredPosition;
            Vector3 StartSize = temp.GetComponent<Image>().rectTransform.localScale;
            for (int i = 0; i < TimeScaleCount; i++)
            {
                // Each step adds 1/TimeScaleCount of the gap between the start and a target given
                // as a fraction of ScreenSize, so the last step lands on the target. Example:
                // ScreenSize.x 1920, posX 0.25, start x 0 and TimeScaleCount 10 give a target of
                // 480 and 48 per step.
                temp.GetComponent<Image>().rectTransform.anchoredPosition += (new Vector2(ScreenSize.x * posX, ScreenSize.y * posY) - StartPos) * 1 / TimeScaleCount;
                temp.GetComponent<Image>().rectTransform.localScale += ((new Vector3(IMGscale, IMGscale, IMGscale) - StartSize) / TimeScaleCount);
                // Progress falls from 1 at i = 0 to 1/TimeScaleCount on the last step, since i
                // never reaches TimeScaleCount; the object is destroyed right after.
                temp.GetComponent<Image>().material.SetFloat("Progress", 1f - 1f * i / TimeScaleCount);

                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    // With both HighSkip and SkipMode on, no step waits, so the whole loop
                    // finishes within one frame.
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            // No final snap to the target is made before removal, so the last position is whatever
            // the summed increments reached.
            DestroyImmediate(temp.gameObject);
        }
    }

    //キャラを移動させるイベント（主にキャラの左右を入れ替えるイベント）
    public IEnumerator MOVE(Image PosObj, int TimeScaleCount,
        float posX, float posY, float IMGscale)
    {
        //開始時の座標と大きさを取得
        Vector2 start = PosObj.rectTransform.anchoredPosition;
        Vector3 startSize = PosObj.rectTransform.localScale;

        //左右のキャラなら反転
        int LRreverce = 1;
        // Lchara and LLchara get a negative x scale target, which mirrors their image
        // horizontally; every other image, CTRchara included, keeps a positive scale.
        if (PosObj == Lchara || 
            PosObj == LLchara)
        {
            LRreverce = -1;
        }

        for (int i = 0; i < TimeScaleCount; i++)
        {
            PosObj.rectTransform.localScale += ((new Vector3(IMGscale * LRreverce, IMGscale, IMGscale) - startSize) / TimeScaleCount);
            // The 0 * ScreenSize.x / 8 term adds nothing, so the target x is ScreenSize.x * posX
            // and the target y is 450 plus ScreenSize.y * posY, both relative to the anchor. With
            // ScreenSize.y 1080 and posY 0.1 the target y is 558.
            PosObj.rectTransform.anchoredPosition += (new Vector2((0 * ScreenSize.x / 8) + (ScreenSize.x * posX), 450 + (ScreenSize.y * posY)) - start) / TimeScaleCount;
            
            //スキップモード・オートモードでもスキップしないか判定
            if (!HighSkip || !SkipMode)
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
        // Snapping to the exact target after the loop removes float drift from summing increments.
        // It also makes a TimeScaleCount of zero or less jump straight to the target without
        // waiting.
        PosObj.rectTransform.localScale = new Vector3(IMGscale * LRreverce, IMGscale, IMGscale);
        PosObj.rectTransform.anchoredPosition = new Vector2((0 * ScreenSize.x / 8) + (ScreenSize.x * posX), 450 + (ScreenSize.y * posY));
    }

    /// <summary>
    /// Bobs ZoomPanel up and down on a sine wave, then leaves it at its start position. Only
    /// "SHAKE" stretches the run by time * 10; every other type, both fade profiles included, uses
    /// a multiplier of 1. The fade profiles ramp the amplitude and time their waits from StanTime,
    /// while any other type keeps amplitude posY and waits 0.01 s per step.
    /// </summary>
    public IEnumerator Shake(string gettype, int TimeScaleCount, float posY, float time)
    {
        // A Shake started while another one runs returns at once without shaking. isShaked is
        // cleared when the running one ends, including after a reset break, and by Load and
        // SceneReset, which stop it.
        if (!isShaked)
        {
            isShaked = true;
            //前フレームにあると、起動時に実行されない
            yield return null;

            //片方しかない場合があるので、どちらがスプライトを参照しているか、判定
            if (BG01.sprite) ShakeBack.sprite = BG01.sprite;
            // BG02 is checked last, so when both backgrounds hold a sprite ShakeBack takes BG02's.
            if (BG02.sprite) ShakeBack.sprite = BG02.sprite;
            Vector2 StartPos = ZoomPanel.rectTransform.anchoredPosition;
            int count = TimeScaleCount;
            // Base wait per step for the fade profiles: time spread over count * 10 steps, so time
            // 0.3 and count 3 give 0.01 s.
            float StanTime = time / (count * 10);
            //振動時間
            float tempTime = time * 10;

            //振動が一回のものは *1
            if (gettype != "SHAKE") tempTime = 1;
            // One sine period lasts 360 / sinRate = 10 * tempTime steps and the loop runs count *
            // 10 * tempTime steps, so every profile makes count full swings. Example: "SHAKE" with
            // count 3 and time 0.5 gives tempTime 5, 150 steps and 7.2 degrees per step; any other
            // type gives 30 steps of 36 degrees.
            for (int i = 0; i < count * 10 * tempTime; i++)
            {
                float tempY = 0;
                float tempTime2 = 0.01f;
                float sinRate = 36 / tempTime;
                //振動を徐々に変化させる場合は処理追加
                if (gettype == "SHAKEfadeBig")
                {
                    // Amplitude grows with i / (count * 10). Because the fade types fix tempTime
                    // at 1, i stays below count * 10, and for a positive posY the ramp term is
                    // always the smaller one in the Min.
                    tempY = Mathf.Sin(i * sinRate * Mathf.Deg2Rad) * Mathf.Min(posY * (i * 1f / (1f * count * 10)), posY);
                    tempTime2 = StanTime - 0.0015f;
                    // The wait starts 0.0015 s below StanTime and adds EasingFloat.SineIn of
                    // progress i over count * 10, scaled by 0.003.
                    tempTime2 += EasingFloat.SineIn(i, count * 10, 0, 1) * 0.003f;
                }
                else if (gettype == "SHAKEfadeSmall")
                {
                    tempY = Mathf.Sin(i * sinRate * Mathf.Deg2Rad) * Mathf.Min(posY * (1f - (i * 1f / (1f * count * 10))), posY);
                    tempTime2 = StanTime - 0.0015f;
                    // Here the wait falls linearly from StanTime + 0.0015 at i = 0 toward StanTime
                    // - 0.0015, while the amplitude shrinks from posY toward zero.
                    tempTime2 += 0.003f - ((1f * i) / (1f * count * 10)) * 0.003f;
                }
                else
                {
                    tempY = Mathf.Sin(i * sinRate * Mathf.Deg2Rad) * posY;
                }
                ZoomPanel.rectTransform.anchoredPosition = StartPos + (new Vector2(0, tempY));
                Debug.Log(ZoomPanel.rectTransform.anchoredPosition);
                //スキップ・オートモードでのスキップ判定を実施
                if (shakeResetFlag)
                {
                    // The flag is consumed here, so each ShakeReset stops only one shake. A flag
                    // raised while no shake runs stays set and stops the next shake at its first
                    // step.
                    shakeResetFlag = false;
                    ZoomPanel.rectTransform.anchoredPosition = StartPos;
                    break;
                }
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(tempTime2);
                }
                // The panel returns to StartPos after each wait, so it is offset only while that
                // wait lasts. With skipping on, no offset survives to the end of a frame.
                ZoomPanel.rectTransform.anchoredPosition = StartPos;
            }
            ZoomPanel.rectTransform.anchoredPosition = StartPos;
            isShaked = false;
        }
    }

    /// <summary>
    /// Raises shakeResetFlag after an optional delay in seconds; a time of zero or less raises it
    /// at once. ZoomPanel is not touched here, leaving Shake to restore StartPos when it next
    /// checks the flag.
    /// </summary>
    IEnumerator ShakeReset(float time)
    {
        if (time > 0)
        {
            yield return WaitForSecondsCache.Wait(time);
        }
        shakeResetFlag = true;
    }

    /// <summary>
    /// Slides the occupied slots into a layout chosen by which of LLchara, Lchara, Rchara and
    /// RRchara hold a sprite. Targets are multiples of one eighth of ScreenSize.x at y 450; with a
    /// width of 1920 an eighth is 240, so -3/8 is -720. Combinations not tested below fall through
    /// and nothing moves, such as a lone character, Rchara with RRchara only, all four or none.
    /// CTRchara is never moved.
    /// </summary>
    public IEnumerator SORT(int TimeScaleCount)
    {
        if (LLchara.sprite && Lchara.sprite && (!Rchara.sprite && !RRchara.sprite))
        {
            Vector2 StartLLPos = LLchara.rectTransform.anchoredPosition;
            Vector2 StartLPos = Lchara.rectTransform.anchoredPosition;
            //左寄せ
            for (int i = 0; i < TimeScaleCount; i++)
            {
                // LLchara goes to -3/8 and Lchara to -1/8 of the width; the start positions stay
                // fixed so each step adds the same share of the gap.
                LLchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 3, 450) - StartLLPos) / TimeScaleCount;
                Lchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 1, 450) - StartLPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            // Snapping to the exact targets after the loop removes rounding drift; every branch
            // ends this way.
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 3, 450);
            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 1, 450);
        }
        else if (LLchara.sprite && Lchara.sprite && Rchara.sprite && !RRchara.sprite)
        {
            Vector2 StartLLPos = LLchara.rectTransform.anchoredPosition;
            Vector2 StartLPos = Lchara.rectTransform.anchoredPosition;
            Vector2 StartRPos = Rchara.rectTransform.anchoredPosition;
            //左中寄せ
            for (int i = 0; i < TimeScaleCount; i++)
            {
                LLchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 3, 450) - StartLLPos) / TimeScaleCount;
                Lchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 1, 450) - StartLPos) / TimeScaleCount;
                // With three characters leaning left, Rchara takes +2/8, while LLchara and Lchara
                // keep the left-pair slots.
                Rchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 2, 450) - StartRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 3, 450);
            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 1, 450);
            Rchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 2, 450);
        }
        else if (LLchara.sprite && Lchara.sprite && !Rchara.sprite && RRchara.sprite)
        {
            Vector2 StartLLPos = LLchara.rectTransform.anchoredPosition;
            Vector2 StartLPos = Lchara.rectTransform.anchoredPosition;
            Vector2 StartRRPos = RRchara.rectTransform.anchoredPosition;
            //左右寄せ
            for (int i = 0; i < TimeScaleCount; i++)
            {
                LLchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 3, 450) - StartLLPos) / TimeScaleCount;
                Lchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 1, 450) - StartLPos) / TimeScaleCount;
                RRchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 2, 450) - StartRRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 3, 450);
            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 1, 450);
            RRchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 2, 450);
        }
        else if (LLchara.sprite && !Lchara.sprite && !Rchara.sprite && RRchara.sprite)
        {
            Vector2 StartLPos = LLchara.rectTransform.anchoredPosition;
            Vector2 StartRPos = RRchara.rectTransform.anchoredPosition;
            //左右寄参考せず最大限左右に寄せる
            for (int i = 0; i < TimeScaleCount; i++)
            {
                // Two characters are spread to the symmetric -2/8 and +2/8 slots whatever their
                // slot names, as in the next three branches.
                LLchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 2, 450) - StartLPos) / TimeScaleCount;
                RRchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 2, 450) - StartRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 2, 450);
            RRchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 2, 450);
        }
        else if (!LLchara.sprite && Lchara.sprite && Rchara.sprite && !RRchara.sprite)
        {
            Vector2 StartLPos = Lchara.rectTransform.anchoredPosition;
            Vector2 StartRPos = Rchara.rectTransform.anchoredPosition;

            //左中寄参考せず最大限左右に寄せる
            for (int i = 0; i < TimeScaleCount; i++)
            {
                Lchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 2, 450) - StartLPos) / TimeScaleCount;
                Rchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 2, 450) - StartRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 2, 450);
            Rchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 2, 450);
        }
        else if (LLchara.sprite && !Lchara.sprite && Rchara.sprite && !RRchara.sprite)
        {
            Vector2 StartLLPos = LLchara.rectTransform.anchoredPosition;
            Vector2 StartRPos = Rchara.rectTransform.anchoredPosition;

            //左中寄参考せず最大限左右に寄せる
            for (int i = 0; i < TimeScaleCount; i++)
            {
                LLchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 2, 450) - StartLLPos) / TimeScaleCount;
                Rchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 2, 450) - StartRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 2, 450);
            Rchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 2, 450);
        }
        else if (!LLchara.sprite && Lchara.sprite && !Rchara.sprite && RRchara.sprite)
        {
            Vector2 StartLPos = Lchara.rectTransform.anchoredPosition;
            Vector2 StartRPos = RRchara.rectTransform.anchoredPosition;


            //左中寄参考せず最大限左右に寄せる
            for (int i = 0; i < TimeScaleCount; i++)
            {
                Lchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 2, 450) - StartLPos) / TimeScaleCount;
                RRchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 2, 450) - StartRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 2, 450);
            RRchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 2, 450);
        }
        else if (LLchara.sprite && !Lchara.sprite && Rchara.sprite && RRchara.sprite)
        {
            Vector2 StartLLPos = LLchara.rectTransform.anchoredPosition;
            Vector2 StartRPos = Rchara.rectTransform.anchoredPosition;
            Vector2 StartRRPos = RRchara.rectTransform.anchoredPosition;

            //左中右かみあわせ最大限左右中央に寄せる
            for (int i = 0; i < TimeScaleCount; i++)
            {
                // These three-character layouts mirror the left-heavy ones: the left occupant goes
                // to -2/8 and the right pair to +1/8 and +3/8.
                LLchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 2, 450) - StartLLPos) / TimeScaleCount;
                Rchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 1, 450) - StartRPos) / TimeScaleCount;
                RRchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 3, 450) - StartRRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            LLchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 2, 450);
            Rchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 1, 450);
            RRchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 3, 450);
        }
        else if (!LLchara.sprite && Lchara.sprite && Rchara.sprite && RRchara.sprite)
        {
            Vector2 StartLPos = Lchara.rectTransform.anchoredPosition;
            Vector2 StartRPos = Rchara.rectTransform.anchoredPosition;
            Vector2 StartRRPos = RRchara.rectTransform.anchoredPosition;

            //左中右かみあわせ最大限左右中央に寄せる
            for (int i = 0; i < TimeScaleCount; i++)
            {
                Lchara.rectTransform.anchoredPosition += (new Vector2((-1 * ScreenSize.x / 8) * 2, 450) - StartLPos) / TimeScaleCount;
                Rchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 1, 450) - StartRPos) / TimeScaleCount;
                RRchara.rectTransform.anchoredPosition += (new Vector2((1 * ScreenSize.x / 8) * 3, 450) - StartRRPos) / TimeScaleCount;
                //スキップモード・オートモードでもスキップしないか判定
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            Lchara.rectTransform.anchoredPosition = new Vector2((-1 * ScreenSize.x / 8) * 2, 450);
            Rchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 1, 450);
            RRchara.rectTransform.anchoredPosition = new Vector2((1 * ScreenSize.x / 8) * 3, 450);
        }
    }

    /// <summary>
    /// Clears the stage at once without animation: effect-layer children, choice buttons, the
    /// pending message, and all five character images and names. It then restores the default draw
    /// order. Exactly 15 layers are walked in each array, so both arrays need at least 15 entries.
    /// </summary>
    public void AllImgReset()
    {
        for (int l = 0; l < 15; l++)
        {
            for (int i = EffectLayorA[l].transform.childCount - 1; i >= 0; i--)
            {
                // Destroy is deferred to the end of the frame, so the children remain present for
                // the rest of this frame; walking backwards keeps each index valid either way.
                Destroy(EffectLayorA[l].transform.GetChild(i).gameObject);
            }
            for (int i = EffectLayorB[l].transform.childCount - 1; i >= 0; i--)
            {
                Destroy(EffectLayorB[l].transform.GetChild(i).gameObject);
            }
        }

        for (int i = ChoiceWindow.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(ChoiceWindow.transform.GetChild(i).gameObject);
        }

        ChoiceWindow.gameObject.SetActive(false);

        tempMassega = "";
        MessageData = null;

        // Alpha 0 hides each image, and the null sprites make SORT see every slot as empty until
        // new sprites are set.
        Rchara.color = new Color(1, 1, 1, 0);
        Lchara.color = new Color(1, 1, 1, 0);
        RRchara.color = new Color(1, 1, 1, 0);
        LLchara.color = new Color(1, 1, 1, 0);
        CTRchara.color = new Color(1, 1, 1, 0);
        Rchara.sprite = null;
        Lchara.sprite = null;
        RRchara.sprite = null;
        LLchara.sprite = null;
        CTRchara.sprite = null;

        charaNames[3] = string.Empty;
        charaNames[1] = string.Empty;
        charaNames[4] = string.Empty;
        charaNames[0] = string.Empty;
        charaNames[2] = string.Empty;

        // Later siblings draw on top in a UI canvas, so this order stacks LLchara at the back and
        // RRchara at the front, with CTRchara in the middle.
        RRchara.transform.SetSiblingIndex(4);
        Rchara.transform.SetSiblingIndex(3);
        CTRchara.transform.SetSiblingIndex(2);
        Lchara.transform.SetSiblingIndex(1);
        LLchara.transform.SetSiblingIndex(0);
    }

    //キャラの大きさを変更するイベントを処理する
    public IEnumerator SIZEchange(string EVENT, Image PosObj, int TimeScaleCount, string SIZE)
    {
        // Scales one character toward a preset over TimeScaleCount steps: "big" uses defBlurValue,
        // "large" 1.5, "small" 0.75 and "normal" 1, each mirrored in x for Lchara and LLchara. No
        // snap follows the loop, and an unknown SIZE still waits out every step without scaling.
        // Example: scale 1 to "small" over 5 steps subtracts 0.05 per step.
        Vector3 StartSize = PosObj.rectTransform.localScale;

        //左右のキャラなら反転
        int LRreverce = 1;
        if (PosObj == Lchara || 
            PosObj == LLchara)
        {
            LRreverce = -1;
        }

        //指定された種類に応じて大きさを変更
        for (int i = 0; i < TimeScaleCount; i++)
        {
            //大きくする
            if (SIZE == "big")
            {
                PosObj.rectTransform.localScale += ((new Vector3(defBlurValue * LRreverce, defBlurValue, defBlurValue) - StartSize) / TimeScaleCount);
            }
            //さらに大きくする
            if (SIZE == "large")
            {
                PosObj.rectTransform.localScale += ((new Vector3(1.5f * LRreverce, 1.5f, 1.5f) - StartSize) / TimeScaleCount);
            }
            //小さくする
            if (SIZE == "small")
            {
                PosObj.rectTransform.localScale += ((new Vector3(0.75f * LRreverce, 0.75f, 0.75f) - StartSize) / TimeScaleCount);
            }
            //通常の大きさに戻す
            if (SIZE == "normal")
            {
                PosObj.rectTransform.localScale += ((new Vector3(1 * LRreverce, 1, 1) - StartSize) / TimeScaleCount);
            }
            //スキップモード・オートモードでもスキップしないか判定
            if (!HighSkip || !SkipMode)
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
    }

    //ブラーエフェクト
    public IEnumerator BLUR(int TimeScaleCount, float degree)
    {
        //目標時間を100で割ってデルタタイムに合わせる
        float targetTime = TimeScaleCount / 100f;
        // TimeScaleCount is read as hundredths of a second here, so 50 gives 0.5 s, while
        // BLURcancel reads its count as thousandths. The ramp runs on real frame time and ignores
        // the skip flags; a count of zero or less skips the loop and sets degree at once.
        float elapsedTime = 0.0f;
        //ブラーパラメータを0にする
        blurValueMaterial.SetFloat("_offset", 0);
        //書かれた値にパラメータを変更する
        while (elapsedTime < targetTime)
        {
            //変動値を線形補完
            float _offset = EasingFloat.Linear(elapsedTime, targetTime, 0, degree);
            //マテリアルに反映させる
            blurValueMaterial.SetFloat("_offset", _offset);
            // elapsedTime advances after the SetFloat, so the last value set inside the loop comes
            // from a time below targetTime; the SetFloat after the loop lands exactly on degree.
            elapsedTime += Time.deltaTime;

            yield return null;
        }
        //指定された値に変更
        blurValueMaterial.SetFloat("_offset", degree);
    }

    public IEnumerator BLURcancel(int TimeScaleCount)
    {
        //目標時間設定はミリ秒なので1000で割ってデルタタイムに合わせる
        float targetTime = TimeScaleCount / 1000f;
        // Eases _offset from its current value to zero, with 500 giving 0.5 s. It then removes
        // BlurPanel and puts charaMaterials[0] back on the five character images and on the Images
        // under all effect layers.
        float elapsedTime = 0.0f;

        //現在のブラーパラメータから補完する
        float start_DEFINE = blurValueMaterial.GetFloat("_offset");
        //ブラーパラメータを0にする
        while (elapsedTime < targetTime)
        {
            //変動値を線形補完
            float _offset = EasingFloat.Linear(elapsedTime, targetTime, start_DEFINE, 0);
            //マテリアルに反映させる
            blurValueMaterial.SetFloat("_offset", _offset);
            elapsedTime += Time.deltaTime;

            yield return null;
        }

        //ブラー解除
        blurValueMaterial.SetFloat("_offset", 0);
        //使っていたブラーの解除
        if (BlurPanel != null) DestroyImmediate(BlurPanel.gameObject);

        //材質情報を元に戻す
        Lchara.material = charaMaterials[0];
        LLchara.material = charaMaterials[0];
        Rchara.material = charaMaterials[0];
        RRchara.material = charaMaterials[0];
        CTRchara.material = charaMaterials[0];

        //エフェクトレイヤーの材質情報も元に戻す
        for (int l = 15; l > -16; l--)
        {
            // l runs from 15 down to -15. Positive l covers EffectLayorA[14] down to [0], negative
            // l covers EffectLayorB[0] up to [14], and l = 0 matches neither branch, so each layer
            // is visited once.
            if (l > 0)
            {
                // GetComponentsInChildren without includeInactive returns only active Images,
                // including one on the layer object itself. Images under inactive objects keep
                // their current material.
                foreach (var ii in EffectLayorA[l - 1].gameObject.GetComponentsInChildren<Image>())
                {
                    ii.material = charaMaterials[0];
                }
            }
            else if (l < 0)
            {
                foreach (var ii in EffectLayorB[Mathf.Abs(l) - 1].gameObject.GetComponentsInChildren<Image>())
                {
                    ii.material = charaMaterials[0];
                }
            }
        }
    }
}

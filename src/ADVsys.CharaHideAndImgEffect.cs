/*
 * Animates the scene's character portrait slots and image effects as Unity coroutines. Hiding a
 * slot fades its Image to transparent, optionally sliding it sideways, then clears its sprite and
 * its entry in charaNames. CharaHideALL does this for all five slots at once. The shared PosiLists
 * list acts as a per-slot queue: each hide adds the slot code and waits until it is first. When it
 * finishes, it removes its code and posts one code+"_RM" marker per waiter, and each waiter takes
 * one to move up. Chara_new records a character definition, Jump bobs an image up and back, and
 * EffectIMGSet creates, moves or flashes an effect image on a numbered layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Networking;
using System.Runtime.CompilerServices;

public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// Fades PosObj to transparent over time steps while moving it from its anchored position to a
    /// horizontal target. Side "r" or "l" sends it to that side, "that_place" keeps it where it is,
    /// and any other value targets x 0. PosObj must be one of the five slot images for the queue
    /// wait below to finish, since meCount otherwise stays 0.
    /// </summary>
    public IEnumerator CharaHide(Image PosObj ,float time, bool pos_mode, string side)
    {
        Vector2 StartPos = PosObj.rectTransform.anchoredPosition;

        // One eighth of the screen width, signed by side. For ScreenSize.x 1920 and "r" this is
        // 240, so TargetPos.x becomes 1200. Any other side leaves 0.
        float psosidePowor = 0;
        int meCount = 0;
        switch (side)
        {
            case "r":
                psosidePowor = 1 * ScreenSize.x / 8 ;
                break;
            case "l":
                psosidePowor = -1 * ScreenSize.x / 8 ;
                break;
        }

        // Only x changes; y keeps StartPos.y, so the slide is horizontal.
        var TargetPos = new Vector2(psosidePowor * 5, StartPos.y);

        string tempPosCode = "";

        // Enqueue this slot's code. meCount is this request's 1-based position among hides of the
        // same slot, so a second pending hide on R gets 2 and must wait.
        if (PosObj == Rchara)
        {
            tempPosCode = "R";
            PosiLists.Add("R");
            meCount = PosiLists.Count(item => item == "R");
        }
        if (PosObj == Lchara)
        {
            tempPosCode = "L";
            PosiLists.Add("L");
            meCount = PosiLists.Count(item => item == "L");

            Debug.LogError("Lはじめだよ");
            Debug.LogError(meCount);
        }
        if (PosObj == RRchara)
        {
            tempPosCode = "RR";
            PosiLists.Add("RR");
            meCount = PosiLists.Count(item => item == "RR");
        }
        if (PosObj == LLchara)
        {
            tempPosCode = "LL";
            PosiLists.Add("LL");
            meCount = PosiLists.Count(item => item == "LL");
        }
        if (PosObj == CTRchara)
        {
            tempPosCode = "CTR";
            PosiLists.Add("CTR");
            meCount = PosiLists.Count(item => item == "CTR");
        }

        //表示の順番待ち
        while(meCount != 1)
        {
            // A finishing hide of the same slot posts one marker per request still queued, and
            // taking one moves this request up a place. Example: three R hides queued at 1, 2 and
            // 3; when the first ends it posts two markers, and the others drop to 1 and 2.
            if (PosiLists.Count(item => item == tempPosCode + "_RM") > 0)
            {
                meCount--;
                PosiLists.Remove(tempPosCode + "_RM");
            }
            yield return null;
        }

        // that_place overrides the side offset, so the image only fades.
        if (side == "that_place")
        {
            TargetPos = StartPos;
        }

        // time is a step count, not seconds. With time 50 the loop runs 50 steps, each normally
        // waiting about 0.01 s.
        for (int num = 0; num < time; num++)
        {   
            //目的の捜査
            if (PosObj == Rchara)
            {          
                //読み飛ばし
                if (SkipMode)
                {
                    // While skipping, a newer hide queued for the same slot cuts this fade short.
                    // The image is still cleared and released after the loop, so the newer hide
                    // can start.
                    if (PosiLists.Count(item => item == "R") > 1 && meCount == 1)
                    {
                        break;
                    }
                }

                Rchara.rectTransform.anchoredPosition = EasingVector2.Linear(num, time, StartPos, TargetPos);
                // Slot-to-index map for charaNames used throughout: LL 0, L 1, CTR 2, R 3, RR 4.
                charaNames[3] =string.Empty;
            }
            if (PosObj == Lchara)
            {
                //読み飛ばし
                if (SkipMode)
                {
                    if (PosiLists.Count(item => item == "L") > 1 && meCount == 1)
                    {
                        break;
                    }
                }

                Lchara.rectTransform.anchoredPosition = EasingVector2.Linear(num, time, StartPos, TargetPos);
                //左か右かで表示が別れる
                charaNames[1] =  string.Empty;
            }
            if (PosObj == RRchara)
            {

                if (SkipMode)
                {
                    if (PosiLists.Count(item => item == "RR") > 1 && meCount == 1)
                    {
                        break;
                    }
                }


                RRchara.rectTransform.anchoredPosition = EasingVector2.Linear(num, time, StartPos, TargetPos);
                charaNames[4] =  string.Empty;
            }
            if (PosObj == LLchara)
            {

                if (SkipMode)
                {
                    if (PosiLists.Count(item => item == "LL") > 1 && meCount == 1)
                    {
                        break;
                    }
                }


                LLchara.rectTransform.anchoredPosition = EasingVector2.Linear(num, time, StartPos, TargetPos);
                charaNames[0] = string.Empty;
            }
            if (PosObj == CTRchara)
            {

                if (SkipMode)
                {
                    if (PosiLists.Count(item => item == "CTR") > 1 && meCount == 1)
                    {
                        break;
                    }
                }


                CTRchara.rectTransform.anchoredPosition = EasingVector2.Linear(num, time, StartPos, TargetPos);
                charaNames[2] = string.Empty;
            }



            if (PosObj.sprite)
            {
            // 1 * num is an int, but dividing by the float time gives a fraction; num 25 of time
            // 50 gives alpha 0.5. The last step leaves alpha at 1/time, so it is set to 0 after
            // the loop. An image with no sprite keeps its color.
            PosObj.color = new Color(1,1, 1, 1 - (1 * num / time));
            }


            //読み飛ばし
            if (!HighSkip || !SkipMode)
            {
                // With both HighSkip and SkipMode on there is no yield, and the whole fade
                // finishes within one frame.
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }

        //消える
        PosObj.color = new Color(1, 1, 1, 0);
        // A null sprite marks the slot as empty; CharaHideALL uses sprite presence to decide which
        // slots to fade.
        PosObj.sprite = null;
        //キャラが消えることを伝える
        if (PosObj == Rchara)
        {

            // Release this request by dropping one code, then post one marker per same-slot hide
            // still queued so each waiter moves up one place. The loop bound counts codes, which
            // adding markers does not change.
            PosiLists.Remove("R");
            for (int i = 0; i < PosiLists.Count(item => item == "R"); i++)
            {
                PosiLists.Add("R_RM");
            }
        }
        if (PosObj == Lchara)
        {

            PosiLists.Remove("L");
            for (int i = 0; i < PosiLists.Count(item => item == "L"); i++)
            {
                PosiLists.Add("L_RM");
            }
        }
        if (PosObj == RRchara)
        {

            PosiLists.Remove("RR");
            for (int i = 0; i < PosiLists.Count(item => item == "RR"); i++)
            {
                PosiLists.Add("RR_RM");
            }
        }
        if (PosObj == LLchara)
        {

            PosiLists.Remove("LL");
            for (int i = 0; i < PosiLists.Count(item => item == "LL"); i++)
            {
                PosiLists.Add("LL_RM");
            }
        }
        if (PosObj == CTRchara)
        {

            PosiLists.Remove("CTR");
            for (int i = 0; i < PosiLists.Count(item => item == "CTR"); i++)
            {
                PosiLists.Add("CTR_RM");
            }
        }

    }

    /// <summary>
    /// Fades every slot that has a sprite at once, then empties all five slots and their names and
    /// resets their stacking order. It joins each shown slot's PosiLists queue as CharaHide does
    /// and waits to be first in all of them before fading. time is a step count as in CharaHide,
    /// and there is no slide.
    /// </summary>
    public IEnumerator CharaHideALL(float time)
    {

        Vector2 StartPosR = Rchara.rectTransform.anchoredPosition;
        Vector2 StartPosL = Lchara.rectTransform.anchoredPosition;
        Vector2 StartPosRR = RRchara.rectTransform.anchoredPosition;
        Vector2 StartPosLL = LLchara.rectTransform.anchoredPosition;
        Vector2 StartPosCTR = CTRchara.rectTransform.anchoredPosition;

        // Queue position per slot in the order R, L, RR, LL, CTR; slots without a sprite stay 0.
        var meCounts = new int[5];
        // queued marks which slots added a code to PosiLists, so the release at the end removes a
        // code for each of them.
        var queued = new bool[5];

        int targetCount = 0;

        //足して右キャラが立ち絵が行くか、もしくは1以上であれば
        if (Rchara.sprite)
        {
            Debug.LogError("HideR" + PosiLists.Count(item => item == "R"));
            PosiLists.Add("R");
            meCounts[0] = PosiLists.Count(item => item == "R");
            targetCount++;
            queued[0] = true;
        }
        if (Lchara.sprite)
        {
            PosiLists.Add("L");
            meCounts[1] = PosiLists.Count(item => item == "L");
            targetCount++;
            queued[1] = true;
        }
        if (RRchara.sprite)
        {
            PosiLists.Add("RR");
            meCounts[2] = PosiLists.Count(item => item == "RR");
            targetCount++;
            queued[2] = true;
        }
        if (LLchara.sprite)
        {
            PosiLists.Add("LL");
            meCounts[3] = PosiLists.Count(item => item == "LL");
            targetCount++;
            queued[3] = true;
        }
        if (CTRchara.sprite)
        {
            PosiLists.Add("CTR");
            meCounts[4] = PosiLists.Count(item => item == "CTR");
            targetCount++;
            queued[4] = true;
        }


        // Proceeds once every queued slot is at position 1; unqueued slots hold 0 and never count.
        // Example: R and CTR queued at 1 and 2 give targetCount 2, and the loop waits until a
        // CTR_RM marker drops CTR to 1.
        while (meCounts.Count(item => item == 1) != targetCount)
        {
            // A slot keeps taking its markers while it still shows a sprite or is behind in its
            // queue, even if another hide cleared the sprite meanwhile.
            if (Rchara.sprite ||meCounts[0] > 1)
            {
                if (PosiLists.Count(item => item == "R_RM") > 0)
                {
                    meCounts[0]--;
                    PosiLists.Remove("R_RM");
                }
            }
            if (Lchara.sprite || meCounts[1] > 1)
            {
                if (PosiLists.Count(item => item == "L_RM") > 0)
                {
                    meCounts[1]--;
                    PosiLists.Remove("L_RM");
                }
            }
            if (RRchara.sprite || meCounts[2] > 1)
            {
                if (PosiLists.Count(item => item == "RR_RM") > 0)
                {
                    meCounts[2]--;
                    PosiLists.Remove("RR_RM");
                }
            }
            if (LLchara.sprite || meCounts[3] > 1)
            {
                if (PosiLists.Count(item => item == "LL_RM") > 0)
                {
                    meCounts[3]--;
                    PosiLists.Remove("LL_RM");
                }
            }
            if (CTRchara.sprite || meCounts[4] > 1)
            {
                if (PosiLists.Count(item => item == "CTR_RM") > 0)
                {
                    meCounts[4]--;
                    PosiLists.Remove("CTR_RM");
                }
            }
            yield return null;
        }

        for (int num = 0; num < time; num++)
        {   
            //目的の捜査✩
            if (Rchara.sprite)
            {          
                // Same alpha step as CharaHide. A slot whose sprite another coroutine clears
                // during the fade stops being updated.
                Rchara.color = new Color(1,1, 1, 1 - (1 * num / time));
            }
            if (Lchara.sprite)
            {
                Lchara.color = new Color(1,1, 1, 1 - (1 * num / time));
            }
            if (RRchara.sprite)
            {
                RRchara.color = new Color(1,1, 1, 1 - (1 * num / time));
            }
            if (LLchara.sprite)
            {
                LLchara.color = new Color(1,1, 1, 1 - (1 * num / time));
            }
            if (CTRchara.sprite)
            {
                CTRchara.color = new Color(1,1, 1, 1 - (1 * num / time));
            }
            //読み飛ばし
            if (!HighSkip || !SkipMode)
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }

        // Release each queue this call joined, posting markers for waiters as CharaHide does.
        if (Rchara.sprite || queued[0])

        {
            PosiLists.Remove("R");
            for (int i = 0; i < PosiLists.Count(item => item == "R"); i++)
            {
                PosiLists.Add("R_RM");
            }
        }
        if (Lchara.sprite || queued[1])
        {
            PosiLists.Remove("L");
            for (int i = 0; i < PosiLists.Count(item => item == "L"); i++)
            {
                PosiLists.Add("L_RM");
            }
        }
        if (RRchara.sprite || queued[2])
        {
            PosiLists.Remove("RR");
            for (int i = 0; i < PosiLists.Count(item => item == "RR"); i++)
            {
                PosiLists.Add("RR_RM");
            }
        }
        if (LLchara.sprite || queued[3])
        {
            //キャラが消えることを伝える
            PosiLists.Remove("LL");
            for (int i = 0; i < PosiLists.Count(item => item == "LL"); i++)
            {
                PosiLists.Add("LL_RM");
            }
        }
        if (CTRchara.sprite || queued[4])
        {
            //キャラが消えることを伝える
            PosiLists.Remove("CTR");
            for (int i = 0; i < PosiLists.Count(item => item == "CTR"); i++)
            {
                PosiLists.Add("CTR_RM");
            }
        }

        Debug.LogError("はいどおーる" + PosiLists.Count);

        foreach(string temp in PosiLists)
        {
            Debug.Log(temp);
        }

        // Every slot is forced transparent and empty, including slots that had no sprite at the
        // start.
        Rchara.color = new Color(1,1, 1,0);
        Lchara.color = new Color(1,1, 1, 0);
        RRchara.color =new Color(1,1, 1, 0);
        LLchara.color = new Color(1,1, 1, 0);
        CTRchara.color = new Color(1,1, 1, 0);

        Rchara.sprite =null;
        Lchara.sprite =null;
        RRchara.sprite = null;
        LLchara.sprite = null;
        CTRchara.sprite = null;

        charaNames[3] = string.Empty;
        charaNames[1] =string.Empty;
        charaNames[4] = string.Empty;
        charaNames[0] = string.Empty;
        charaNames[2] = string.Empty;


        //重なり順調整
        RRchara.transform.SetSiblingIndex(4);
        // With RR placed at index 4 first, setting the rest from 3 down to 0 orders them back to
        // front as LL, L, CTR, R, RR. In a uGUI canvas later siblings draw over earlier ones, so
        // RR ends on top.
        Rchara.transform.SetSiblingIndex(3);
        CTRchara.transform.SetSiblingIndex(2);
        Lchara.transform.SetSiblingIndex(1);
        LLchara.transform.SetSiblingIndex(0);

    }

    /// <summary>
    /// Builds a CharacterDate from parallel lists, where parameterNames[i] names parameters[i], and
    /// appends it to characterDates. Recognised keys are storage, width, height, color and jname;
    /// other keys are ignored, and a repeated key keeps its last value. parameters must be at least
    /// as long as parameterNames. The entry is added on the coroutine's first step, before its
    /// single yield.
    /// </summary>
    public IEnumerator Chara_new(string name, List<string> parameterNames, List<string> parameters)
    {
        var temp = new CharacterDate();
        temp.name = name;


        for (int i = 0; i < parameterNames.Count; i++)
        {
            if (parameterNames[i] == "storage")
            {
                temp.strage = parameters[i];
            }

            if (parameterNames[i] == "width")
            {
                // float.Parse uses the current culture's number format and throws FormatException
                // on text that is not a number.
                temp.width = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "height")
            {
                temp.height = float.Parse(parameters[i]);
            }

            if (parameterNames[i] == "color")
            {
                temp.color = parameters[i];
            }
            if (parameterNames[i] == "jname")
            {
                temp.jname = parameters[i];
            }
        }


        characterDates.Add(temp);



        yield return null;
    }


        /// <summary>
        /// Raises PosObj by ScreenSize.y * posY in TimeScaleCount equal steps, snaps it to the
        /// peak, then lowers it by the same number of steps. Example: ScreenSize.y 1080, posY 0.05
        /// and 6 steps move 9 px per step, 54 px in all. With TimeScaleCount 0 both loops are
        /// skipped and the image stays at the peak.
        /// </summary>
        public IEnumerator Jump(Image PosObj, int CharaCode, int TimeScaleCount, float posX, float posY, float IMGscale)
    {
        Vector2 StartPos = PosObj.rectTransform.anchoredPosition;
        for (int i = 0; i < TimeScaleCount; ++i)
        {
            Debug.Log(PosObj.rectTransform.anchoredPosition);
            PosObj.rectTransform.anchoredPosition +=
                (new Vector2(StartPos.x, StartPos.y + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            Debug.Log((new Vector2(StartPos.x, StartPos.y + ScreenSize.y * posY) - StartPos) / TimeScaleCount);

            if (!HighSkip || !SkipMode)
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }

        Debug.Log("aaaaaa");

        // Snapping to the exact peak gives the descent a fixed start, StartPos2, for its step
        // size.
        PosObj.rectTransform.anchoredPosition = new Vector2(StartPos.x, StartPos.y + ScreenSize.y * posY);
        Vector2 StartPos2 = PosObj.rectTransform.anchoredPosition;
        for (int i = 0; i < TimeScaleCount; ++i)
        {
            // Each step adds an equal share of the drop from StartPos2 back to StartPos's height.
            PosObj.rectTransform.anchoredPosition +=
                (new Vector2(StartPos.x, StartPos.y + 0) - StartPos2) / TimeScaleCount;

            if (!HighSkip || !SkipMode)
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }

        Debug.Log("aaaaaa");
    }


    /// <summary>
    /// Shows EffectSprite[EffectIMGcode] on an effect layer chosen by TargetLayor. If the layer's
    /// first child is an image effect, PosCode "SHOCK" plays a temporary flash copy over it, and
    /// any other PosCode tweens it to the new position and scale. On an empty layer a new effect is
    /// made from ImgEffectPrefab and revealed through a rule texture chosen by PosCode. posX and
    /// posY are fractions of ScreenSize.
    /// </summary>
    public IEnumerator EffectIMGSet(int EffectIMGcode, int TimeScaleCount, string PosCode, string TargetLayor, float posX, float posY, float IMGscale)
    {
        // Waits one frame first, unless both skip flags are on.
        if (!HighSkip || !SkipMode)
        {
            yield return null;
        }

        Debug.Log(PosCode);
        Image Target = null;
        var IMGsrc = EffectSprite[EffectIMGcode];


        //どっちのレイヤー何だ?
        if (TargetLayor.Substring(0, 1) == "A")
        {

            // TargetLayor is a layer letter plus an index; for example, "B2" picks
            // EffectLayorB[2]. It must start with A or B, since Target is used without a null
            // check below.
            Target = EffectLayorA[int.Parse(TargetLayor.Substring(1))];
        }
        else if (TargetLayor.Substring(0, 1) == "B")
        {
            Target = EffectLayorB[int.Parse(TargetLayor.Substring(1))];
        }

        GameObject Check = null;
        // Only the layer's first child is treated as the existing effect.
        if(Target.transform.childCount > 0)
        {
            Check = Target.transform.GetChild(0).gameObject;
        }

        //同じエフェクトがある場合は変形のみ
        // Image effects are named "ImgEffect" and their code, so the code is not compared.
        if (Check != null&& Check.transform.name.StartsWith("ImgEffect"))
        {


            if (PosCode == "SHOCK")
            {
                // SHOCK clones the current effect rather than the prefab, so the flash starts from
                // its look and position while the original stays untouched.
                GameObject TempShock = Instantiate(Check, new Vector3(0, 0, 0), Quaternion.identity);


                // ToString("00") pads the code to two digits, so 7 gives ImgEffect07.
                TempShock.name = "ImgEffect" + EffectIMGcode.ToString("00");
                //レイヤーに親オブジェクト入れる
                TempShock.gameObject.transform.SetParent(Target.gameObject.transform);
                //元と同じ位置に
                TempShock.GetComponent<Image>().rectTransform.anchoredPosition = Check.GetComponent<Image>().rectTransform.anchoredPosition;
                //元と同じ大きさに
                TempShock.GetComponent<Image>().rectTransform.localScale = Check.GetComponent<Image>().rectTransform.localScale;
                //元と同じマテリアル
                TempShock.GetComponent<Image>().material = new Material(TempShock.GetComponent<Image>().material);
                // The material copy belongs to the clone alone, so setting ShockIMG to the new
                // sprite's texture and clearing Rule affects only the flash.
                TempShock.GetComponent<Image>().material.SetTexture("ShockIMG", IMGsrc.texture);
                TempShock.GetComponent<Image>().material.SetTexture("Rule", null);


                Vector3 StartSize = TempShock.GetComponent<Image>().rectTransform.localScale;

                for (int i = 0; i < TimeScaleCount; ++i)
                {
                    TempShock.GetComponent<Image>().rectTransform.localScale +=
                        (new Vector3(IMGscale, IMGscale, IMGscale) - StartSize) / TimeScaleCount;

                    // Over the steps, Progress falls from 1 toward 1/TimeScaleCount while
                    // BlurPower rises from 0 toward 0.005. With 10 steps the last frame has
                    // Progress 0.1 and BlurPower 0.0045.
                    TempShock.GetComponent<Image>().material.SetFloat("Progress", 1 - (1f * i / TimeScaleCount));
                    TempShock.GetComponent<Image>().material.SetFloat("BlurPower", 0.005f * (1f * i / TimeScaleCount));


                    if (!HighSkip || !SkipMode)
                    {
                        yield return WaitForSecondsCache.Wait(0.01f);
                    }
                }

                // The clone's material copy is destroyed explicitly before the clone itself is
                // removed at once.
                Destroy(TempShock.GetComponent<Image>().material);
                DestroyImmediate(TempShock.gameObject);
            }
            else
            {
                // The existing effect is moved and scaled in place; its sprite and material are
                // not changed here, so EffectIMGcode is not applied to it.
                Vector2 StartPos = Check.GetComponent<Image>().rectTransform.anchoredPosition;

                Vector3 StartSize = Check.GetComponent<Image>().rectTransform.localScale;

                for (int i = 0; i < TimeScaleCount; ++i)
                {
                    // Each step adds 1/TimeScaleCount of the total offset from the start, so the
                    // target is reached on the last step. posX 0.25 with ScreenSize.x 1920 ends at
                    // x 480.
                    Check.GetComponent<Image>().rectTransform.anchoredPosition +=
                        (new Vector2(ScreenSize.x * posX, ScreenSize.y * posY) - StartPos) / TimeScaleCount;

                    Check.GetComponent<Image>().rectTransform.localScale +=
                        (new Vector3(IMGscale, IMGscale, IMGscale) - StartSize) / TimeScaleCount;

                    if (!HighSkip || !SkipMode)
                    {
                        yield return WaitForSecondsCache.Wait(0.01f);
                    }
                }
            }
        }
        else if (Check == ImgEffectPrefab || Check == null)
        {
            //インスタンスん作る
            GameObject temp = Instantiate(ImgEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);


            // A first child that is neither an image effect nor ImgEffectPrefab matches no branch,
            // and nothing is shown. Otherwise the new instance gets its own material copy, with
            // blur starting at 0.
            temp.GetComponent<Image>().material = new Material(temp.GetComponent<Image>().material);
            temp.GetComponent<Image>().material.SetFloat("BlurPower", 0);
            temp.name = "ImgEffect" + EffectIMGcode.ToString("00");
            // EffectStatus keeps the effect code, and below the rule index, on the instance.
            temp.GetComponent<EffectStatus>().EffectNum = EffectIMGcode;

            //レイヤーに親オブジェクト入れる
            temp.gameObject.transform.SetParent(Target.gameObject.transform);

            // The new effect starts at scale 1; IMGscale is used only when an existing effect is
            // tweened.
            temp.GetComponent<Image>().rectTransform.anchoredPosition3D =
                new Vector3(ScreenSize.x * posX, ScreenSize.y * posY, 0);;

            temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);


            temp.GetComponent<Image>().material.SetTexture("ShockIMG", IMGsrc.texture);

            //侵攻の方向
            int ruleNum = 0;
            // PosCode picks the RuleIMG texture from BGSprite: LR 0, RL 1, UD 2, DU 3, DLUR 4,
            // DRUL 5, ULDR 6, URDL 7. Any other code falls back to 2, the same as UD.
            switch (PosCode)
            {
                case "LR":
                    ruleNum = 0;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);
                    break;

                case "RL":
                    ruleNum = 1;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);

                    break;

                case "UD":
                    ruleNum = 2;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);

                    break;

                case "DU":
                    ruleNum = 3;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);

                    break;

                case "DLUR":
                    ruleNum = 4;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);

                    break;


                case "DRUL":
                    ruleNum = 5;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);
                    break;

                case "ULDR":
                    ruleNum = 6;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);

                    break;

                case "URDL":
                    ruleNum = 7;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);

                    break;

                default:
                    ruleNum = 2;
                    temp.GetComponent<Image>().material.SetTexture("RuleIMG", BGSprite[ruleNum].texture);

                    break;

            }

            temp.GetComponent<EffectStatus>().RuleNum = ruleNum;

            for (int i = 0; i < TimeScaleCount; ++i)

            {
                // Progress runs from 0 over the TimeScaleCount steps and is set to 1 after them.
                temp.GetComponent<Image>().material.SetFloat("Progress", 1f * i / TimeScaleCount);

                //読み飛ばし
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            // With TimeScaleCount 0 the loop is skipped and this is the only Progress set, so the
            // effect appears fully at once.
            temp.GetComponent<Image>().material.SetFloat("Progress", 1f);
        }
        
    }

}

/*
 * Coroutines on the partial ADVsys MonoBehaviour that play short visual effects over UI images: a
 * blur overlay, flash-and-grow copies of the shown character sprites, a single-sprite version of
 * that on a given image or background, a whole-screen flash captured from a camera, and an eased
 * pan-and-zoom. EffectMakeAndLayorSet first turns a signed layer number string into a parent
 * Image, then branches on the effect name. The two shake branches spawn copies of
 * CharaShockEffectPrefab, grow and fade them over `time` steps, then destroy them. The blur
 * overlay stays in place, and BlurPanel keeps a reference to it. SkipMode, and HighSkip in ZoomIN,
 * remove the waits so a loop can finish within one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ADVsys : MonoBehaviour
{

    /// <summary>
    /// **********************************************
    /// **********************************************
    /// エフェクトメーカー メソッド
    /// **********************************************
    /// **********************************************
    /// </summary>


    public IEnumerator EffectMakeAndLayorSet(string Effectname, Image PosObj, string TargetLayor, int time)
    {

        // targ is the parent for anything spawned below. A positive layer string indexes
        // EffectLayorA from 1 and a negative one indexes EffectLayorB from -1. For example, "3"
        // gives EffectLayorA[2] and "-2" gives EffectLayorB[1].
        Image targ = null;

        if (TargetLayor != null)
        {

            if (int.Parse(TargetLayor) > 0)
            {
                targ = EffectLayorA[int.Parse(TargetLayor) - 1];
            }
            else if (int.Parse(TargetLayor) < 0)
            {
                targ = EffectLayorB[Mathf.Abs(int.Parse(TargetLayor)) - 1];
            }

            // The parent becomes the first Image that GetComponentInChildren finds under the
            // chosen layer, which is the layer's own Image if it has one, since Unity checks the
            // object itself before its children.
            targ = targ.transform.GetComponentInChildren<Image>();

        }
        else if (TargetLayor == null)
        {

            // With no layer given, the fifteenth A layer is used. This matches the start value of
            // 15 that the blur loop uses when TargetLayor is null.
            targ = EffectLayorA[14];

        }


        // temp holds the spawned object in the BlurMake and CharaShockMake branches. For BlurMake
        // it is read again after the switch to set BlurPanel.
        GameObject temp = null;


        // The effect name picks the branch. Only the shake branches wait between steps and clean
        // up after themselves; BlurMake returns at once and leaves its overlay.
        switch (Effectname)
        {

            //背景ぼかし
            case "BlurMake":
                //一度開始時に値を0に戻しておく
                blurValueMaterial.SetFloat("_offset", 0.0f);

                //ブラーエフェクトの追加
                temp = Instantiate(BlurEffectPrefab, new Vector3(0, 0, -1), Quaternion.identity);

                //ネーミング
                temp.transform.name = "BlurEffect";

                //キャラクターのマテリアルをセット
                Lchara.material = charaMaterials[1];
                LLchara.material = charaMaterials[1];
                Rchara.material = charaMaterials[1];
                RRchara.material = charaMaterials[1];
                CTRchara.material = charaMaterials[1];

                ///----------------
                /// 仕組みを使用。手動でブラーさせる。
                /// その場合キャラじゃなくて、描画された他の物もブラーさせないといけない
                ///----------------

                for (int i = TargetLayor != null ? int.Parse(TargetLayor) : 15; i > -16; i--)
                {
                    // The loop runs from the target layer number, or 15 when none is given, down
                    // to -15. So every A layer at or below the target and all fifteen B layers get
                    // the blur material, while i == 0 matches neither branch and is skipped. For
                    // example, target "3" visits A[2], A[1], A[0], then B[0] through B[14].
                    // GetComponentsInChildren with no argument leaves inactive children unchanged.
                    if (i > 0)
                    {
                        //レイヤー内にマテリアルを差し込む
                        foreach (Image itemC in EffectLayorA[i - 1].gameObject.GetComponentsInChildren<Image>())
                        {
                            itemC.material = charaMaterials[1];
                        }
                    }
                    else if (i < 0)
                    {
                        foreach (Image itemC in EffectLayorB[Mathf.Abs(i) - 1].gameObject.GetComponentsInChildren<Image>())
                        {
                            itemC.material = charaMaterials[1];
                        }
                    }
                }

                //再表示処理
                temp.gameObject.transform.SetParent(targ.gameObject.transform);
                // Putting the overlay at the parent's origin with unit scale and opaque white
                // makes it sit exactly over the layer it was parented to.
                temp.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
                temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);
                temp.GetComponent<Image>().color = new Color(1, 1, 1, 1);

                //終了処理は他で行う。


                break;



            //背景シェイク
            case "ShockMake":


                //シェイク用キャラクター素材
                GameObject[] tempCharas = new GameObject[5];

                // Each of the five character slots gets a copy only when it has a sprite. The
                // slots map as 0 LL, 1 L, 2 CTR, 3 R, 4 RR, and the step loop below uses the same
                // sprite checks to decide which array entries to touch.
                if (LLchara.sprite != null)
                {

                    tempCharas[0] = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    tempCharas[0].transform.name = "CharaShockEffectLL";

                    // The sprite's texture is handed to the copy's material under the "ShockIMG"
                    // property, and the sprite is also set on the Image.
                    tempCharas[0].GetComponent<Image>().material.SetTexture("ShockIMG", LLchara.sprite.texture);
                    tempCharas[0].GetComponent<Image>().sprite = LLchara.sprite;
                    tempCharas[0].gameObject.transform.SetParent(targ.gameObject.transform);

                    tempCharas[0].GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２

                    // Position, size and scale are copied so the flash starts exactly over the
                    // character. This includes a negative x scale on a mirrored character.
                    tempCharas[0].GetComponent<Image>().rectTransform.anchoredPosition3D = LLchara.rectTransform.anchoredPosition3D;
                    tempCharas[0].GetComponent<Image>().rectTransform.sizeDelta = LLchara.rectTransform.sizeDelta;
                    tempCharas[0].GetComponent<Image>().rectTransform.localScale = LLchara.rectTransform.localScale;

                }

                if (Lchara.sprite != null)
                {

                    tempCharas[1] = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    tempCharas[1].transform.name = "CharaShockEffectL";

                    tempCharas[1].GetComponent<Image>().material.SetTexture("ShockIMG", Lchara.sprite.texture);
                    tempCharas[1].GetComponent<Image>().sprite = Lchara.sprite;
                    tempCharas[1].gameObject.transform.SetParent(targ.gameObject.transform);

                    tempCharas[1].GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２

                    tempCharas[1].GetComponent<Image>().rectTransform.anchoredPosition3D = Lchara.rectTransform.anchoredPosition3D;
                    tempCharas[1].GetComponent<Image>().rectTransform.sizeDelta = Lchara.rectTransform.sizeDelta;
                    tempCharas[1].GetComponent<Image>().rectTransform.localScale = Lchara.rectTransform.localScale;

                }

                if (CTRchara.sprite != null)
                {

                    tempCharas[2] = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    tempCharas[2].transform.name = "CharaShockEffectCTR";


                    tempCharas[2].GetComponent<Image>().material.SetTexture("ShockIMG", CTRchara.sprite.texture);
                    tempCharas[2].GetComponent<Image>().sprite = CTRchara.sprite;
                    tempCharas[2].gameObject.transform.SetParent(targ.gameObject.transform);

                    tempCharas[2].GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２

                    tempCharas[2].GetComponent<Image>().rectTransform.anchoredPosition3D = CTRchara.rectTransform.anchoredPosition3D;
                    tempCharas[2].GetComponent<Image>().rectTransform.sizeDelta = CTRchara.rectTransform.sizeDelta;
                    tempCharas[2].GetComponent<Image>().rectTransform.localScale = CTRchara.rectTransform.localScale;

                }

                if (Rchara.sprite != null)
                {

                    tempCharas[3] = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    tempCharas[3].transform.name = "CharaShockEffectR";

                    tempCharas[3].GetComponent<Image>().material.SetTexture("ShockIMG", Rchara.sprite.texture);
                    tempCharas[3].GetComponent<Image>().sprite = Rchara.sprite;
                    tempCharas[3].gameObject.transform.SetParent(targ.gameObject.transform);

                    tempCharas[3].GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２

                    tempCharas[3].GetComponent<Image>().rectTransform.anchoredPosition3D = Rchara.rectTransform.anchoredPosition3D;
                    tempCharas[3].GetComponent<Image>().rectTransform.sizeDelta = Rchara.rectTransform.sizeDelta;
                    tempCharas[3].GetComponent<Image>().rectTransform.localScale = Rchara.rectTransform.localScale;
                }

                if (RRchara.sprite != null)
                {

                    tempCharas[4] = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    tempCharas[4].transform.name = "CharaShockEffectRR";

                    tempCharas[4].GetComponent<Image>().material.SetTexture("ShockIMG", RRchara.sprite.texture);
                    tempCharas[4].GetComponent<Image>().sprite = RRchara.sprite;
                    tempCharas[4].gameObject.transform.SetParent(targ.gameObject.transform);

                    tempCharas[4].GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２

                    tempCharas[4].GetComponent<Image>().rectTransform.anchoredPosition3D = RRchara.rectTransform.anchoredPosition3D;
                    tempCharas[4].GetComponent<Image>().rectTransform.sizeDelta = RRchara.rectTransform.sizeDelta;
                    tempCharas[4].GetComponent<Image>().rectTransform.localScale = RRchara.rectTransform.localScale;

                }


                //仕掛け
                for (int i = 0; i < time; i++)
                {

                    //WinやMacの場合、0.01fより早くされるとスケールが崩れる場合が
                    //Android(60FPS)の場合、0.01fより早くなると、シェイクが崩れる

                    if (LLchara.sprite != null)
                    {
                        // The step direction depends on whether the original character's x scale
                        // is negative (mirrored). For a mirrored character, x is pushed further
                        // negative so that the copy's magnitude grows in step with y; for example,
                        // -1 becomes -1.01 after one step. After `time` steps the magnitude has
                        // grown by 0.01 × time, e.g. 1 to 1.5 for time 50.
                        if (LLchara.rectTransform.localScale.x < 0)
                        {

                            tempCharas[0].GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);

                        }
                        else
                        {

                            tempCharas[0].GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

                        }

                        // RGB rises from 1 toward 2 while alpha falls from 1 toward 0, so the copy
                        // brightens as it fades. With time 50 and i 25, RGB is 1.5 and alpha 0.5.
                        // The last step is i = time - 1, so alpha ends just above 0 before the
                        // copy is destroyed. 1f * i makes the division floating-point.
                        tempCharas[0].GetComponent<Image>().color = new Color(1f + 1f * i / time, 1f + 1f * i / time, 1f + 1f * i / time, 1f - 1f * i / time);


                    }

                    if (Lchara.sprite != null)
                    {
                        if (Lchara.rectTransform.localScale.x < 0)
                        {

                            tempCharas[1].GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);

                        }
                        else
                        {

                            tempCharas[1].GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

                        }

                        tempCharas[1].GetComponent<Image>().color = new Color(1f + 1f * i / time, 1f + 1f * i / time, 1f + 1f * i / time, 1f - 1f * i / time);


                    }

                    if (CTRchara.sprite != null)
                    {
                        if (CTRchara.rectTransform.localScale.x < 0)
                        {

                            tempCharas[2].GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);

                        }
                        else
                        {

                            tempCharas[2].GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

                        }

                        tempCharas[2].GetComponent<Image>().color = new Color(1f + 1f * i / time, 1f + 1f * i / time, 1f + 1f * i / time, 1f - 1f * i / time);


                    }

                    if (Rchara.sprite != null)
                    {
                        if (Rchara.rectTransform.localScale.x < 0)
                        {

                            tempCharas[3].GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);

                        }
                        else
                        {

                            tempCharas[3].GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

                        }

                        tempCharas[3].GetComponent<Image>().color = new Color(1f + 1f * i / time, 1f + 1f * i / time, 1f + 1f * i / time, 1f - 1f * i / time);


                    }

                    if (RRchara.sprite != null)
                    {
                        if (RRchara.rectTransform.localScale.x < 0)
                        {

                            tempCharas[4].GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);

                        }
                        else
                        {

                            tempCharas[4].GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

                        }

                        tempCharas[4].GetComponent<Image>().color = new Color(1f + 1f * i / time, 1f + 1f * i / time, 1f + 1f * i / time, 1f - 1f * i / time);


                    }


                    // Under SkipMode there is no yield, so all steps run at once and the copies
                    // are destroyed in the same frame. Otherwise each step waits 0.01 s, so the
                    // effect lasts about time × 0.01 s or longer.
                    if (SkipMode == false) yield return WaitForSecondsCache.Wait(0.01f);
                }

                // Slots whose character had no sprite stay null and are skipped. DestroyImmediate
                // removes the copies before the coroutine ends rather than at the end of the
                // frame.
                for (int i = 0; i < 5; i++)
                {
                    if (tempCharas[i] != null)
                    {
                        DestroyImmediate(tempCharas[i].gameObject);
                    }
                }

                break;



            //キャラクターシェイク
            case "CharaShockMake":


                //シェイク自体の実装
                temp = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);

                // Only one copy is made here, and its source is chosen in priority order: PosObj,
                // else BG01, else BG02.
                temp.transform.name = "CharaShockEffect";


                // A given image is mirrored like a character, including position, size and scale,
                // but its anchors are not copied.
                if (PosObj != null)
                {
                    //情報の転写
                    temp.GetComponent<Image>().material.SetTexture("ShockIMG", PosObj.sprite.texture);
                    temp.GetComponent<Image>().sprite = PosObj.sprite;
                    temp.gameObject.transform.SetParent(targ.gameObject.transform);

                    temp.GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２


                    temp.GetComponent<Image>().rectTransform.anchoredPosition3D = PosObj.rectTransform.anchoredPosition3D;
                    temp.GetComponent<Image>().rectTransform.sizeDelta = PosObj.rectTransform.sizeDelta;
                    temp.GetComponent<Image>().rectTransform.localScale = PosObj.rectTransform.localScale;


                }
                else if (BG01 != null)
                {

                    //情報の転写
                    temp.GetComponent<Image>().material.SetTexture("ShockIMG", BG01.sprite.texture);
                    temp.GetComponent<Image>().sprite = BG01.sprite;
                    temp.gameObject.transform.SetParent(targ.gameObject.transform);

                    temp.GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２

                    temp.GetComponent<Image>().rectTransform.anchoredPosition3D = BG01.rectTransform.anchoredPosition3D;

                    temp.GetComponent<Image>().rectTransform.anchorMin = BG01.rectTransform.anchorMin;
                    temp.GetComponent<Image>().rectTransform.anchorMax = BG01.rectTransform.anchorMax;
                    temp.GetComponent<Image>().rectTransform.sizeDelta = BG01.rectTransform.sizeDelta;

                    temp.GetComponent<Image>().rectTransform.localScale = BG01.rectTransform.localScale;

                }
                else
                {

                    //情報の転写
                    temp.GetComponent<Image>().material.SetTexture("ShockIMG", BG02.sprite.texture);
                    temp.GetComponent<Image>().sprite = BG02.sprite;
                    temp.gameObject.transform.SetParent(targ.gameObject.transform);

                    temp.GetComponent<EffectStatus>().EffectNum = 102; //シェイクのエフェクト削除番号は１０２

                    temp.GetComponent<Image>().rectTransform.anchoredPosition3D = BG02.rectTransform.anchoredPosition3D;

                    temp.GetComponent<Image>().rectTransform.anchorMin = BG02.rectTransform.anchorMin;
                    temp.GetComponent<Image>().rectTransform.anchorMax = BG02.rectTransform.anchorMax;
                    temp.GetComponent<Image>().rectTransform.sizeDelta = BG02.rectTransform.sizeDelta;

                    temp.GetComponent<Image>().rectTransform.localScale = BG02.rectTransform.localScale;

                }


                //仕掛け
                for (int i = 0; i < time; i++)
                {

                    //WinやMacの場合、0.01fより早くされるとスケールが崩れる場合が
                    //Android(60FPS)の場合、0.01fより早くなると、シェイクが崩れる
                    if (PosObj != null)
                    {
                        // Only a PosObj source can be mirrored. With BG01 or BG02 as the source,
                        // the copy always grows with positive x.
                        if (PosObj.rectTransform.localScale.x < 0)
                        {

                            temp.GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);

                        }
                        else
                        {

                            temp.GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

                        }
                    }
                    else
                    {

                        temp.GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

                    }
                    // Same fade as the multi-character branch: RGB goes from 1 toward 2 and alpha
                    // from 1 toward 0 over `time` steps.
                    temp.GetComponent<Image>().color = new Color(1f + 1f * i / time, 1f + 1f * i / time, 1f + 1f * i / time, 1f - 1f * i / time);

                    if (SkipMode == false) yield return WaitForSecondsCache.Wait(0.01f);
                }

                // The single copy is removed as soon as the loop ends, or in the same frame under
                // SkipMode.
                DestroyImmediate(temp.gameObject);

                break;



            default:
                
                    //キャラクターの上にレイヤーを挿入
                    temp.gameObject.transform.SetParent(targ.gameObject.transform);
                    temp.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, 0);
                    temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);
               
                break;

        }

        // BlurPanel is set only for the blur effect, so it keeps pointing at the live overlay
        // after the coroutine returns.
        if (Effectname == "BlurMake")
        {
            BlurPanel = temp.GetComponent<Image>();
        }


    }


    /// <summary>
    /// Full-screen flash with fixed timing: 40 steps of 0.02 s after a 0.01 s pause.
    /// </summary>
    public IEnumerator Shock()
    {

        // The panel's GameObject is kept so it can be destroyed at the end. After that destroy the
        // ShockPanel field refers to a destroyed component.
        GameObject tempshockObj = ShockPanel.gameObject;
        // GlowPanel is fetched on each call as the Image on ShockPanel's first child, so the panel
        // must have at least one child.
        GlowPanel = ShockPanel.transform.GetChild(0).gameObject.GetComponent<Image>();


        // The panel is hidden first so it does not appear in the capture. The camera then renders
        // into ShockTexture for one frame, and after it is detached the texture keeps that frame.
        ShockPanel.enabled = false;
        ShockCamera.targetTexture = ShockTexture;

        yield return null;

        // Setting targetTexture back to null sends the camera's output to the screen again.
        ShockCamera.targetTexture = null;


        ShockPanel.enabled = true;
        GlowPanel.enabled = true;

        // Both panels start fully opaque white before the fade begins.
        ShockPanel.color = new Color(1, 1, 1, 1);
        GlowPanel.color = new Color(1, 1, 1, 1);

        if (SkipMode == false) yield return WaitForSecondsCache.Wait(0.01f);

        // Each step adds 0.01 to the scale and lowers alpha by 1/40. Over 40 steps a scale of 1
        // grows to 1.4, and alpha falls to 1 - 39/40 = 0.025.
        for (int i = 0; i < 40; i++)
        {


            ShockPanel.rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

            ShockPanel.color = new Color(1, 1, 1, 1f - 1f * i / 40);
            GlowPanel.color = new Color(1, 1, 1, 1f - 1f * i / 40);

            if (SkipMode == false) yield return WaitForSecondsCache.Wait(0.02f);
        }

        // The panel is disabled and its scale and color are reset before its object is destroyed.
        ShockPanel.enabled = false;
        GlowPanel.enabled = false;
        ShockPanel.rectTransform.localScale = new Vector3(1, 1, 1);
        ShockPanel.color = new Color(1, 1, 1, 0);

        DestroyImmediate(tempshockObj.gameObject);



    }
    /// <summary>
    /// Same as the parameterless Shock, but with a 0.1 s pause, `time` steps of 0.01 s, and alpha
    /// falling by 1/time per step. With time 0 the loop is skipped and the panel is hidden right
    /// after the pause.
    /// </summary>
    public IEnumerator Shock(int time)
    {

        GameObject tempshockObj = ShockPanel.gameObject;
        GlowPanel = ShockPanel.transform.GetChild(0).gameObject.GetComponent<Image>();

        ShockPanel.enabled = false;
        ShockCamera.targetTexture = ShockTexture;

        yield return null;

        ShockCamera.targetTexture = null;


        ShockPanel.enabled = true;
        GlowPanel.enabled = true;

        ShockPanel.color = new Color(1, 1, 1, 1);
        GlowPanel.color = new Color(1, 1, 1, 1);

        if (SkipMode == false) yield return WaitForSecondsCache.Wait(0.1f);

        for (int i = 0; i < time; i++)
        {


            // For a panel starting at scale 1, time 30 leaves it at 1.3 when the loop ends.
            ShockPanel.rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);

            ShockPanel.color = new Color(1, 1, 1, 1f - 1f * i / time);
            GlowPanel.color = new Color(1, 1, 1, 1f - 1f * i / time);

            if (SkipMode == false) yield return WaitForSecondsCache.Wait(0.01f);
        }

        ShockPanel.enabled = false;
        GlowPanel.enabled = false;
        ShockPanel.rectTransform.localScale = new Vector3(1, 1, 1);
        ShockPanel.color = new Color(1, 1, 1, 0);

        DestroyImmediate(tempshockObj.gameObject);



    }


    /// <summary>
    /// Eases ZoomPanel toward a scale and offset computed from a center point given in half-screen
    /// units. Each of the 100 steps covers 1/20 of the remaining distance.
    /// </summary>
    public IEnumerator ZoomIN(Vector2 getCenter, float Zoom)
    {

        // Waits one frame before reading anything.
        yield return null;

        // The target scale is (1 + the larger of |x| and |y|) × Zoom, on x and y, with Zoom on z
        // as well. For example, center (0.5, -0.2) and Zoom 2 give a scale of 3.
        Vector3 Size = new Vector3(1f + Mathf.Max(Mathf.Abs(getCenter.x), Mathf.Abs(getCenter.y)), 1f + Mathf.Max(Mathf.Abs(getCenter.x), Mathf.Abs(getCenter.y)), 1) * Zoom;
        // The center is turned into a pixel offset in the opposite direction, using half of
        // ScreenSize on each axis. With ScreenSize (1920, 1080), center (0.5, -0.2) gives (-480,
        // 108), and z is dropped when the value is stored back into the Vector2.
        getCenter = new Vector3(-getCenter.x * ScreenSize.x / 2f, -getCenter.y * ScreenSize.y / 2f);
        for (int i = 0; i < 100; i++)
        {

            // Each step moves 1/20 of the remaining distance. After 100 steps (19/20)^100 ≈ 0.006
            // of the gap is left, so the panel ends very close to, but not exactly on, the target.
            ZoomPanel.rectTransform.anchoredPosition += (getCenter - ZoomPanel.rectTransform.anchoredPosition) / 20;
            // The scale uses the same 1/20 easing as the position, on all three axes, so z also
            // eases toward Zoom.
            ZoomPanel.rectTransform.localScale += (Size - ZoomPanel.rectTransform.localScale) / 20;

            // The wait is dropped only when both HighSkip and SkipMode are true. SkipMode alone
            // still waits here, unlike in the other coroutines.
            if (!HighSkip || !SkipMode) yield return WaitForSecondsCache.Wait(0.01f);
        }



    }



}

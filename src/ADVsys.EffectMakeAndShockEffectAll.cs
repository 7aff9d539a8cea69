/*
 * Builds the visual effects of the scene player as coroutines: a blur overlay, and "shock"
 * flashes. In a shock flash, a copy of a character, a background or a captured frame is placed on
 * an effect layer. Each step grows the copy's scale by 0.01 and fades its alpha, and the copy is
 * destroyed when the steps end. Both methods turn a layer string into a panel the same way:
 * positive numbers pick EffectLayorA, negative ones pick EffectLayorB, and null falls back to
 * EffectLayorA[14]. They read shared scene state: the five character Images, BG01 and BG02,
 * ShockCamera and ShockTexture, and the SkipMode and HighSkip flags, which remove the per-step
 * waits. Both are iterators that yield waits, so each step runs only as the enumerator is
 * advanced, for example by StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Video;
using UnityEngine.EventSystems;
public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// Creates the effect named by Effectname on the layer panel chosen by TargetLayor. "BlurMake"
    /// leaves a lasting blur object and stores it in BlurPanel. "ShockMake" and "CharaShockMake"
    /// play a 40-step grow-and-fade copy and destroy it before the coroutine ends. Only
    /// "CharaShockMake" reads PosObj.
    /// </summary>
    public IEnumerator EffectMakeAndLayorSet(string Effectname, Image PosObj, string TargetLayor)
    {
        Image targetLayorPanel = null;
        // TargetLayor is a signed, 1-based layer number held as text: "2" selects EffectLayorA[1]
        // and "-3" selects EffectLayorB[2]. If int.Parse cannot read the string, it throws
        // FormatException before anything is created.
        if (TargetLayor != null)
        {
            if (int.Parse(TargetLayor) > 0)
            {
                targetLayorPanel = EffectLayorA[(int.Parse(TargetLayor)) - 1];
            }
            else if (int.Parse(TargetLayor) < 0)
            {
                targetLayorPanel = EffectLayorB[(Mathf.Abs(int.Parse(TargetLayor))) - 1];
            }
            // The panel is replaced by the first Image found on it or its children, so effects are
            // parented under that Image. GetComponentInChildren checks the object itself first.
            targetLayorPanel = targetLayorPanel.transform.GetComponentInChildren<Image>();
        }
        else
        {
            // With no layer, the last slot of EffectLayorA is used directly, without the child
            // lookup above. It is the same slot that "15" would pick.
            targetLayorPanel = EffectLayorA[14];
        }
        GameObject temp = null;
        if (Effectname == "BlurMake")
        {
            // The "_offset" value is reset to 0 before the overlay appears, so a new blur starts
            // from 0 whatever earlier code left in blurValueMaterial.
            blurValueMaterial.SetFloat("_offset" , 0f);
            temp = Instantiate(BlurEffectPrefab, new Vector3(0, 0, -1), Quaternion.identity);
            temp.transform.name = "BlurEffect";
            // All five character slots switch to charaMaterials[1], including slots with no
            // sprite. This happens before the layer walk below does the same for the effect-layer
            // Images.
            Lchara.material = charaMaterials[1];
            LLchara.material = charaMaterials[1];
            Rchara.material = charaMaterials[1];
            RRchara.material = charaMaterials[1];
            CTRchara.material = charaMaterials[1];
            // Walks from the target layer down through every negative layer to -15, skipping 0,
            // and gives each Image the blur-side material. For example, "3" covers
            // EffectLayorA[2], [1] and [0], then all of EffectLayorB[0] to [14], so everything at
            // or below the target is drawn with charaMaterials[1]. With no layer it starts at 15.
            for (int i = TargetLayor != null ? int.Parse(TargetLayor) : 15; i > -16; i--)
            {
                if (i > 0)
                {
                    foreach (Image image in EffectLayorA[i - 1].gameObject.GetComponentsInChildren<Image>())
                    {
                        image.material = charaMaterials[1];
                    }
                }
                else if (i < 0)
                {
                    foreach (Image image in EffectLayorB[(Mathf.Abs(i) - 1)].gameObject.GetComponentsInChildren<Image>())
                    {
                        image.material = charaMaterials[1];
                    }
                }
            }
            // By default SetParent keeps the world transform, which changes local position and
            // scale under the new parent. The next lines reset them so the overlay sits at the
            // panel's anchor, at scale 1, with a full white tint.
            temp.gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
            temp.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
            temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);
            temp.GetComponent<Image>().color = new Color(1, 1, 1,1);
        }
        else if (Effectname == "ShockMake")
        {
            // Holds one slot per character position, in the order LL, L, CTR, R, RR. A slot stays
            // null when that position has no sprite, and the later loops test the same sprite to
            // decide which slots to touch.
            GameObject[] tempCharas = new GameObject[5];
            if (LLchara.sprite != null)
            {
                // Each copy takes the character's sprite and also sets it as the material's
                // "ShockIMG" texture. It is tagged EffectNum 102 and copies the character's
                // anchored position, size and scale, so it starts exactly over the character.
                tempCharas[0] = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                tempCharas[0].transform.name = "CharaShockEffectLL";
                tempCharas[0].GetComponent<Image>().material.SetTexture("ShockIMG", LLchara.sprite.texture);
                tempCharas[0].GetComponent<Image>().sprite = LLchara.sprite;
                tempCharas[0].gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                tempCharas[0].GetComponent<EffectStatus>().EffectNum = 102;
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
                tempCharas[1].gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                tempCharas[1].GetComponent<EffectStatus>().EffectNum = 102;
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
                tempCharas[2].gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                tempCharas[2].GetComponent<EffectStatus>().EffectNum = 102;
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
                tempCharas[3].gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                tempCharas[3].GetComponent<EffectStatus>().EffectNum = 102;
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
                tempCharas[4].gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                tempCharas[4].GetComponent<EffectStatus>().EffectNum = 102;
                tempCharas[4].GetComponent<Image>().rectTransform.anchoredPosition3D = RRchara.rectTransform.anchoredPosition3D;
                tempCharas[4].GetComponent<Image>().rectTransform.sizeDelta = RRchara.rectTransform.sizeDelta;
                tempCharas[4].GetComponent<Image>().rectTransform.localScale = RRchara.rectTransform.localScale;
            }
            // Runs forty steps, and each adds 0.01 to every scale axis. For a mirrored character,
            // x is pushed further negative so the flip is kept. A character at scale 1 ends at
            // 1.4, and one at -1 ends at (-1.4, 1.4, 1.4).
            for (int i = 0; i < 40; i++)
            {
                if (LLchara.sprite != null)
                {
                    if (LLchara.rectTransform.localScale.x < 0)
                    {
                        tempCharas[0].GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);
                    }
                    else
                    {
                        tempCharas[0].GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
                    }
                    // Alpha falls linearly from 1 at i = 0 to 0.025 at i = 39, passing 0.5 at i =
                    // 20, while RGB rises above 1 by the same amount. The copy is destroyed before
                    // alpha reaches 0.
                    tempCharas[0].GetComponent<Image>().color = new Color(1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f - 1f * i / 40f);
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
                    tempCharas[1].GetComponent<Image>().color = new Color(1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f - 1f * i / 40f);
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
                    tempCharas[2].GetComponent<Image>().color = new Color(1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f - 1f * i / 40f);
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
                    tempCharas[3].GetComponent<Image>().color = new Color(1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f - 1f * i / 40f);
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
                    tempCharas[4].GetComponent<Image>().color = new Color(1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f - 1f * i / 40f);
                }
                // The wait is skipped only when HighSkip and SkipMode are both set. Otherwise 40
                // waits of 0.02 give about 0.8 s per shock.
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.02f);
                }
            }
            // DestroyImmediate removes the copies at once, before the coroutine goes on to the
            // BlurPanel check below. Null slots belong to characters that had no sprite.
            for (int i = 0; i < 5; i++)
            {
                if (tempCharas[i] != null)
                {
                    DestroyImmediate(tempCharas[i].gameObject);
                }
            }
        }
        else if(Effectname == "CharaShockMake")
        {
            // A single copy is made from PosObj when one is given. Otherwise it comes from BG01 if
            // that reference is set, or else from BG02.
            temp = Instantiate(CharaShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            temp.transform.name = "CharaShockEffect";
            if (PosObj != null)
            {
                temp.GetComponent<Image>().material.SetTexture("ShockIMG", PosObj.sprite.texture);
                temp.GetComponent<Image>().sprite = PosObj.sprite;
                temp.gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                temp.GetComponent<EffectStatus>().EffectNum = 102;
                temp.GetComponent<Image>().rectTransform.anchoredPosition3D = PosObj.rectTransform.anchoredPosition3D;
                temp.GetComponent<Image>().rectTransform.sizeDelta = PosObj.rectTransform.sizeDelta;
                temp.GetComponent<Image>().rectTransform.localScale = PosObj.rectTransform.localScale;
            }
            else if(BG01 != null)
            {
                temp.GetComponent<Image>().material.SetTexture("ShockIMG", BG01.sprite.texture);
                temp.GetComponent<Image>().sprite = BG01.sprite;
                temp.gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                temp.GetComponent<EffectStatus>().EffectNum = 102;
                temp.GetComponent<Image>().rectTransform.anchoredPosition3D = BG01.rectTransform.anchoredPosition3D;
                // Background copies also take the source anchors, because sizeDelta is measured
                // relative to them. The PosObj copy keeps the prefab's anchors.
                temp.GetComponent<Image>().rectTransform.anchorMin = BG01.rectTransform.anchorMin;
                temp.GetComponent<Image>().rectTransform.anchorMax = BG01.rectTransform.anchorMax;
                temp.GetComponent<Image>().rectTransform.sizeDelta = BG01.rectTransform.sizeDelta;
                temp.GetComponent<Image>().rectTransform.localScale = BG01.rectTransform.localScale;
            }
            else
            {
                temp.GetComponent<Image>().material.SetTexture("ShockIMG", BG02.sprite.texture);
                temp.GetComponent<Image>().sprite = BG02.sprite;
                temp.gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
                temp.GetComponent<EffectStatus>().EffectNum = 102;
                temp.GetComponent<Image>().rectTransform.anchoredPosition3D = BG02.rectTransform.anchoredPosition3D;
                temp.GetComponent<Image>().rectTransform.anchorMin = BG02.rectTransform.anchorMin;
                temp.GetComponent<Image>().rectTransform.anchorMax = BG02.rectTransform.anchorMax;
                temp.GetComponent<Image>().rectTransform.sizeDelta = BG02.rectTransform.sizeDelta;
                temp.GetComponent<Image>().rectTransform.localScale = BG02.rectTransform.localScale;
            }

            // Uses the same 40-step grow-and-fade and the same skip rule as "ShockMake", and then
            // destroys the copy immediately.
            for (int i = 0; i < 40; i++)
            {
                // Only a mirrored PosObj grows x in the negative direction. Background copies
                // always grow with positive x.
                if (PosObj != null && PosObj.rectTransform.localScale.x < 0)
                {
                    temp.GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);
                }
                else
                {
                    temp.GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
                }
                temp.GetComponent<Image>().color = new Color(1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f + 1f * i / 40f, 1f - 1f * i / 40f);
                if (!HighSkip || !SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.02f);
                }
            }
            DestroyImmediate(temp.gameObject);
        }
        else
        {
            temp.gameObject.transform.SetParent(targetLayorPanel.gameObject.transform);
            temp.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(0, 0);
            temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);
        }
        // Only the blur overlay is kept. BlurPanel holds its Image after the coroutine ends and
        // replaces any earlier reference.
        if (Effectname == "BlurMake")
        {
            BlurPanel = temp.GetComponent<Image>();
        }
    }
    /// <summary>
    /// Plays a whole-panel shock on the chosen layer. After an optional delay, a ShockEffectPrefab
    /// copy grows and fades over time steps and is then destroyed. It is textured with either a
    /// one-frame capture from ShockCamera or the image named by effectImg. effectImg is a name
    /// under "cgimage/" passed to SpriteLoad, and delay counts 0.01 s steps.
    /// </summary>
    public IEnumerator ShockEffectALL(string TargetLayor, int time = 100, string effectImg = "", int delay = 0)
    {
        if (delay != 0)
        {
            // Each delay step yields a 0.01 wait unless SkipMode is set; with SkipMode the loop
            // runs without yielding. A delay of zero or less waits nothing.
            for (int i = 0; i < delay; i++)
            {
                if (!SkipMode)
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
        }
        Sprite EffectIMG = null;
        // The default empty string means no image, and the shock then uses the captured frame
        // instead.
        if(effectImg != "")
        {
            EffectIMG = SpriteLoad("cgimage/" + effectImg);
        }
        Image TargetLayorPanel = null;
        // Logs the raw layer string through the error channel on every call, before it is parsed.
        Debug.LogError(TargetLayor);
        // Uses the same signed, 1-based layer lookup and null fallback as EffectMakeAndLayorSet.
        if (TargetLayor != null)
        {
            if (int.Parse(TargetLayor) > 0)
            {
                TargetLayorPanel = EffectLayorA[(int.Parse(TargetLayor)) - 1];
            }
            else if(int.Parse(TargetLayor) < 0)
            {
                TargetLayorPanel = EffectLayorB[(Mathf.Abs(int.Parse(TargetLayor))) - 1];
            }
            TargetLayorPanel = TargetLayorPanel.transform.GetComponentInChildren<Image>();
        }
        else
        {
            TargetLayorPanel = EffectLayorA[14];
        }
        GameObject temp = Instantiate(ShockEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        temp.transform.name = "ShockEffect";
        // A CG copy is made in both branches. It is kept only when effectImg is given and is
        // destroyed otherwise.
        GameObject tempBack = Instantiate(CGPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        tempBack.transform.name = "CG" + effectImg;
        // For one frame the image canvas is assigned to ShockCamera, whose targetTexture is set to
        // ShockTexture, so that frame's output goes into ShockTexture. After yield return null,
        // the camera target is cleared and the canvas goes back to Camera.main before anything
        // else runs.
        GetComponent<staticUIsystem>().ImageCanvas.worldCamera = ShockCamera;
        if (effectImg == "")
        {
            ShockCamera.targetTexture = ShockTexture;
            yield return null;
            ShockCamera.targetTexture = null;
            GetComponent<staticUIsystem>().ImageCanvas.worldCamera = Camera.main;
            Destroy(tempBack);
            // The captured frame becomes the "ShockIMG" texture. EffectNum 101 tags this
            // whole-layer shock, apart from the 102 used for copies of single images.
            temp.GetComponent<Image>().material.SetTexture("ShockIMG", ShockTexture);
            temp.gameObject.transform.SetParent(TargetLayorPanel.gameObject.transform);
            temp.GetComponent<EffectStatus>().EffectNum = 101;
            temp.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
            temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            ShockCamera.targetTexture = ShockTexture;
            yield return null;
            ShockCamera.targetTexture = null;
            GetComponent<staticUIsystem>().ImageCanvas.worldCamera = Camera.main;
            // The loaded sprite is shown as a CG behind the shock, because tempBack is parented to
            // the panel before the shock object. The shock's material uses the same sprite's
            // texture.
            tempBack.GetComponent<Image>().sprite = EffectIMG;
            tempBack.gameObject.transform.SetParent(TargetLayorPanel.gameObject.transform);
            tempBack.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
            tempBack.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);

            temp.GetComponent<Image>().material.SetTexture("ShockIMG", EffectIMG.texture);
            temp.gameObject.transform.SetParent(TargetLayorPanel.gameObject.transform);
            temp.GetComponent<EffectStatus>().EffectNum = 101;
            temp.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
            temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);
        }

        // The loop stops early if the shock object was destroyed elsewhere, which Unity's
        // overloaded == reports as null. Unlike the shocks above, the mirror test reads the
        // effect's own scale, which starts at 1 here.
        for (int i = 0; i < time; i++)
        {
            if (temp == null)
            {
                break;
            }
            if (temp.GetComponent<Image>().rectTransform.localScale.x < 0)
            {
                temp.GetComponent<Image>().rectTransform.localScale += new Vector3(-0.01f, 0.01f, 0.01f);
            }
            else
            {
                temp.GetComponent<Image>().rectTransform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
            }
            // 1f * i makes the division floating-point; integer i / time would give 0 at every
            // step. With the default time of 100, alpha goes from 1 to 0.01 and scale from 1 to 2.
            // A time of 0 skips the loop and destroys the effect at once.
            temp.GetComponent<Image>().color = new Color(1f + 1f * i / time, 1f + 1f * i / time, 1f + 1f * i / time, 1f - 1f * i / time);
            // Only SkipMode removes these waits, since HighSkip is not checked here. By default
            // 100 waits of 0.01 give about 1 s.
            if (!SkipMode)
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
        // Removes the shock object if it still exists. The CG copy made from effectImg stays under
        // the panel after this coroutine ends.
        if(temp != null)
        {
            DestroyImmediate(temp.gameObject);
        }
    }
}

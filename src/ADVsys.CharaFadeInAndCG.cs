/*
 * Coroutines that animate a scene's images: a character sprite slides in from off-screen while
 * fading up, and a CG sprite is placed on a numbered effect layer and faded in or out before being
 * destroyed. Layers are addressed by a signed number, where positive picks EffectLayorA and
 * negative picks EffectLayorB. Each loop waits about 0.01 s per step through WaitForSecondsCache,
 * unless HighSkip and SkipMode are both set. In that case the whole animation finishes within one
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// Moves PosObj from TimeScaleCount steps of a start point to its target, then snaps it onto
    /// the exact target. Only the four slot images Rchara, Lchara, RRchara and LLchara get
    /// positioned; any other Image only has its sprite, alpha and scale changed.
    /// </summary>
    public IEnumerator CharaFadeIN(Image PosObj, int CharaCode,int TimeScaleCount,float posX,float posY,float IMGscale )
    {

        PosObj.sprite = CharacterSprite[CharaCode];
       
        

        // The start point is the slot's base x pushed 1920 further outward, so the image enters
        // from its own side; posX is not applied yet. With ScreenSize.x = 1920, Rchara starts at x
        // = 240 + 1920 = 2160.
        if (PosObj == Rchara) Rchara.rectTransform.anchoredPosition = new Vector2(1*ScreenSize.x/8 + 1920, 450 + ScreenSize.y * posY);
        if (PosObj == Lchara) Lchara.rectTransform.anchoredPosition = new Vector2(-1 * ScreenSize.x / 8 - 1920, 450 + ScreenSize.y * posY);
        if (PosObj == RRchara) RRchara.rectTransform.anchoredPosition = new Vector2(1 * ScreenSize.x / 8*3 + 1920, 450 + ScreenSize.y * posY);
        if (PosObj == LLchara) LLchara.rectTransform.anchoredPosition = new Vector2(-1 * ScreenSize.x / 8*3 - 1920, 450 + ScreenSize.y * posY);
        // The per-step offset is computed from this fixed start rather than from the current
        // position, so equal steps add up to the whole distance.
        Vector2 StartPos = PosObj.rectTransform.anchoredPosition;
        for (int i = 0; i < TimeScaleCount; i++)
        {
            PosObj.color = new Color(1, 1, 1, 1 * i / (float)TimeScaleCount);
            // Left-side slots get a negative x scale, which mirrors the sprite horizontally.
            if (PosObj == Lchara || PosObj == LLchara)
            {
                PosObj.rectTransform.localScale = new Vector3(-IMGscale, IMGscale, IMGscale);
            }
            else
            {
                PosObj.rectTransform.localScale = new Vector3(IMGscale , IMGscale , IMGscale );
            }
            // Each step adds 1/TimeScaleCount of (target − start). For example, with ScreenSize.x
            // = 1920, posX = 0 and a count of 10, Rchara moves from 2160 toward 240 by −192 per
            // step.
            if (PosObj == Rchara) Rchara.rectTransform.anchoredPosition += (new Vector2(1*ScreenSize.x/8+ScreenSize.x*posX, 450 + ScreenSize.y * posY) -StartPos) / TimeScaleCount;
            if (PosObj == Lchara) Lchara.rectTransform.anchoredPosition += (new Vector2(-1 * ScreenSize.x / 8 + ScreenSize.x * posX, 450 + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            if (PosObj == RRchara) RRchara.rectTransform.anchoredPosition += (new Vector2(1 * ScreenSize.x / 8*3 + ScreenSize.x * posX, 450 + ScreenSize.y * posY) - StartPos) / TimeScaleCount;
            if (PosObj == LLchara) LLchara.rectTransform.anchoredPosition += (new Vector2(-1 * ScreenSize.x / 8*3 + ScreenSize.x * posX, 450 + ScreenSize.y * posY) - StartPos) / TimeScaleCount;


            // When skipping, no yield happens, so every step runs in the same frame.
            if (!(HighSkip && SkipMode))
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }

        }
        // The final values are set outright so that float rounding in the accumulated steps leaves
        // no drift. If TimeScaleCount is 0, the loop is skipped and the image lands here directly.
        PosObj.color = new Color(1, 1, 1, 1);
        if (PosObj == Lchara || PosObj == LLchara)
        {
            PosObj.rectTransform.localScale = new Vector3(-IMGscale, IMGscale, IMGscale);
        }
        else
        {
            PosObj.rectTransform.localScale = new Vector3(IMGscale, IMGscale, IMGscale);
        }
        if (PosObj == Rchara) Rchara.rectTransform.anchoredPosition = new Vector2(1 * ScreenSize.x / 8 + ScreenSize.x * posX +0, 450 + ScreenSize.y*posY);
        if (PosObj == Lchara) Lchara.rectTransform.anchoredPosition = new Vector2(-1 * ScreenSize.x / 8 + ScreenSize.x * posX - 0, 450 + ScreenSize.y * posY);
        if (PosObj == RRchara) RRchara.rectTransform.anchoredPosition = new Vector2(1 * ScreenSize.x / 8 * 3 + ScreenSize.x * posX + 0, 450 + ScreenSize.y * posY);
        if (PosObj == LLchara) LLchara.rectTransform.anchoredPosition = new Vector2(-1 * ScreenSize.x / 8 * 3 + ScreenSize.x * posX - 0, 450 + ScreenSize.y * posY);
    }


    /// <summary>
    /// parameterNames and parameters are parallel lists. If a name appears more than once, the last
    /// value wins; if "storage" is missing, the filename stays empty.
    /// </summary>
    public IEnumerator CG_SHOW(float time,string targetLayer,List<string> parameterNames, List<string> parameters)
    {
        string filename = string.Empty;//输入情况
        float scale = 1.0f;//输入情况

        for(int i=0;i<parameterNames.Count;i++)
        {
            if (parameterNames[i]=="storage")
            {
                filename = parameters[i];
            }
            if (parameterNames[i] =="scaling")
            {
                scale = float.Parse(parameters[i]);
            }
        }


        Image TargetLayorPanel = null;
        // For example, "3" selects EffectLayorA[2] and "-2" selects EffectLayorB[1].
        if (int.Parse(targetLayer) > 0)
        {
            TargetLayorPanel = EffectLayorA[int.Parse(targetLayer)-1];
        }
        else if(int.Parse(targetLayer) < 0)
        {
            TargetLayorPanel = EffectLayorB[Mathf.Abs(int.Parse(targetLayer)) - 1];
        }
        // Earlier content of the layer is destroyed, so a layer holds only the newly shown CG.
        if (TargetLayorPanel.transform.childCount > 0)
        {
            foreach (Transform Child in TargetLayorPanel.transform)
            {
                GameObject.Destroy(Child.gameObject);
            }
        }
        GameObject temp =Instantiate(CGPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        Sprite CGSprite = SpriteLoad("cgimage/" + filename);

        Debug.Log("名前を確認" + CGSprite);
        temp.GetComponent<Image>().sprite = CGSprite;
        temp.transform.name = "CG" + filename;
        // After reparenting, the position is reset to zero, which centres the CG on its layer
        // panel.
        temp.gameObject.transform.SetParent(TargetLayorPanel.gameObject.transform);
        temp.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
        temp.GetComponent<Image>().rectTransform.localScale = new Vector3(scale, scale, 1);
        temp.GetComponent<Image>().material = charaMaterials[0];
        for (int i = 0; i < time; i++)
        {
            temp.GetComponent<Image>().color = new Color(1, 1, 1, 1 * i / time);
            if (!(HighSkip && SkipMode))
            {
                yield return WaitForSecondsCache.Wait(0.01f);
            }
        }
        temp.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }
    /// <summary>
    /// targetLayer is either "all" or a signed layer number using the same sign rule as CG_SHOW.
    /// Images are faded out first and destroyed afterwards.
    /// </summary>
    public IEnumerator CG_DELETE(float time,string targetLayer)
    {

        // The child list is fetched again on every step of this branch. Each step applies the same
        // alpha, 1 − i/time, to both layer lists.
        if (targetLayer == "all")
        {
            for (int i = 0; i < time; i++)
            {
                foreach (Image layerPanel in EffectLayorB)
                {
                    Image[] imgs = layerPanel.transform.GetComponentsInChildren<Image>();
                    foreach (Image img in imgs)
                    {
                        // The layer panel's own Image keeps its colour; only what it holds fades.
                        if (img.gameObject != layerPanel.gameObject) img.color = new Color(1, 1, 1, 1 - 1 * (float)i / time);
                    }


                }
                foreach (Image layerPanel in EffectLayorA)
                {
                    Image[] imgs = layerPanel.transform.GetComponentsInChildren<Image>();
                    foreach (Image img in imgs)
                    {
                        if (img.gameObject != layerPanel.gameObject) img.color = new Color(1, 1, 1,1- 1 * (float)i / time);
                    }


                }
                if (!(HighSkip && SkipMode))
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            // This clears the stored image names at indices 0–14 in both name arrays.
            for(int i = 0; i < 15; i++)
            {
                EffectImgNameA[i] = "";
                EffectImgNameB[i] = "";
            }

            // The panels themselves are kept; only the objects under them are destroyed.
            foreach (Image layerPanel in EffectLayorB)
            {
                if (layerPanel.transform.childCount>0)
                {
                    Image[] imgs = layerPanel.transform.GetComponentsInChildren<Image>();
                    foreach (Image img in imgs)
                    {
                        if (img.gameObject != layerPanel.gameObject)
                        {
                            Destroy(img.gameObject);
                        }
                    }
                }
              

            }
            foreach (Image layerPanel in EffectLayorA)
            {
                if (layerPanel.transform.childCount>0)
                {
                    Image[] imgs = layerPanel.transform.GetComponentsInChildren<Image>();
                    foreach (Image img in imgs)
                    {
                        if (img.gameObject != layerPanel.gameObject)
                        {
                            Destroy(img.gameObject);
                        }
                    }
                }
            }
        }
        else
        {

            // The stored name for the chosen layer is cleared immediately, before the fade starts.
            Image TargetLayorPanel = null;
            if (int.Parse(targetLayer) > 0)
            {
                TargetLayorPanel = EffectLayorA[int.Parse(targetLayer) - 1];
                EffectImgNameA[int.Parse(targetLayer) - 1] = "";
            }
            else if (int.Parse(targetLayer) < 0)
            {
                TargetLayorPanel = EffectLayorB[Mathf.Abs(int.Parse(targetLayer)) - 1];
                EffectImgNameB[Mathf.Abs(int.Parse(targetLayer)) - 1] = "";
            }


            // The list is taken once before the fade and includes the panel's own Image, which
            // keeps its colour.
            Image[] imgs = TargetLayorPanel.transform.GetComponentsInChildren<Image>();
            // Alpha falls from 1 to 1 − (time−1)/time. The images are never set fully transparent,
            // because they are destroyed next.
            for (int i = 0; i < time; i++)
            {
                foreach (Image img in imgs)
                {
                    if (img.gameObject != TargetLayorPanel.gameObject) img.color = new Color(1, 1, 1, 1 - 1 * (float)i / time);
                }
                if (!(HighSkip && SkipMode))
                {
                    yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
            foreach (Image img in imgs)
            {
                if (img.gameObject != TargetLayorPanel.gameObject)
                {
                    Destroy(img.gameObject);
                }
            }

        }
    }
}

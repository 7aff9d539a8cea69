/*
 * Coroutines that animate a visual-novel style presentation: they put CG sprites on numbered
 * effect layers, hold a timed wait flag, pan, zoom and rotate a layer's image or ZoomPanel, reset
 * one or all layers, and move, scale or bounce character images. Each animation reads its start
 * values from the target RectTransform and interpolates with EasingVector2 or EasingFloat over
 * accumulated Time.deltaTime, yielding once per frame. Most of them then snap to the end values,
 * and all of them stop early once HighSkip and SkipMode are both set. CameraEffect, CameraReset
 * and CameraResetALL end by yielding "done", which CameraWait polls through
 * targetCoroutine.Current. CharacterEffect and CharacterEffectReset share PosiLists, where
 * upper-cased position codes and "_RM" tokens make effects on the same position run one after
 * another.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;

public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// TargetLayor is a letter plus a zero-based index, for example "B2" selects EffectLayorB[2].
    /// With checkDEL true an existing CG gets the new sprite in place. With checkDEL false the
    /// existing CG is destroyed and getCGname is not used. When no CG is present, a new one is
    /// created either way.
    /// </summary>
    public IEnumerator CGIMGSet(string getCGname,string TargetLayor, bool checkDEL)
    {

        // The one-frame delay is skipped only when HighSkip and SkipMode are both on, so under
        // high-speed skip the change lands in the calling frame.
        if (!HighSkip || !SkipMode)
        {
            yield return null;
        }
        // A first letter other than "A" or "B" leaves this null, and the childCount access below
        // then throws.
        Image TargetLayorPanel = null;
        GameObject obj = null;
        if (TargetLayor.Substring(0, 1) == "A")
        {

            TargetLayorPanel = EffectLayorA[int.Parse(TargetLayor.Substring(1))];
        }
        else if (TargetLayor.Substring(0, 1) == "B")
        {
            TargetLayorPanel = EffectLayorB[int.Parse(TargetLayor.Substring(1))];

        }
        // Only the first child is checked, so a layer is expected to hold at most one CG object,
        // placed first.
        if (TargetLayorPanel.transform.childCount > 0)
        {
            obj = TargetLayorPanel.transform.GetChild(0).gameObject;
        }

        Debug.Log(getCGname);
        // A child counts as a CG only if its name starts with "CG", the prefix given to new
        // objects further down. A non-CG first child falls through to creating a new CG beside it.
        if (obj != null && obj.transform.name.Substring(0, 2) == "CG")
        {
            Debug.Log("ほかにデータがある " + checkDEL);
            if (checkDEL)
            {
                var sprite = Resources.Load<Sprite>("CGpack/" + getCGname);
                obj.GetComponent<Image>().sprite = sprite;
            }
            else
            {
                Debug.Log("CG破棄");
                // DestroyImmediate removes the object within this frame, so a later call in the
                // same frame no longer finds it as child 0.
                DestroyImmediate(obj);
            }

        }
        else
        {
            // The sprite comes from Resources under "CGpack/<getCGname>". If nothing is found
            // there, Load returns null and the Image is left with no sprite.
            GameObject NewObj = Instantiate(CGPrefab, new Vector3(0, 0, 0), Quaternion.identity);

            var sprite = Resources.Load<Sprite>("CGpack/" + getCGname);
            Debug.Log("名前を確認" + sprite);
            NewObj.GetComponent<Image>().sprite = sprite;
            NewObj.transform.name = "CG" + getCGname;
            // Position and scale are reset after SetParent because parenting keeps the world
            // transform by default. Resetting them centres the CG at unit scale on the layer.
            NewObj.gameObject.transform.SetParent(TargetLayorPanel.gameObject.transform);
            NewObj.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
            NewObj.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);
            // Yields once more so the new object has existed for a frame before the caller
            // continues.
            yield return null;
        }
    }

    /// <summary>
    /// Keeps waitFlag true for time seconds of summed frame time, then clears it, so other code can
    /// poll waitFlag. There is no skip check, so the wait always runs its full length. With time
    /// &lt;= 0 the flag is set and cleared in the same step.
    /// </summary>
    public IEnumerator WAIT(float time)
    {
        Debug.LogError("WAIT!!!!!!!!!!!!!!!!!!!");
        float elapsedTIme = 0;
        waitFlag = true;
        while (time > elapsedTIme)
        {
            elapsedTIme += Time.deltaTime;
            yield return null;
        }
        waitFlag = false;
    }

    /// <summary>
    /// targetLayer is a signed one-based index: "2" selects EffectLayorA[1], "-1" selects
    /// EffectLayorB[0], and "" selects ZoomPanel. "0" leaves the panel null, and the reads below
    /// throw.
    /// </summary>
    public IEnumerator CameraEffect(float time, string targetLayer, List<string> parameterNames, List<string> parameters)
    {
        float elapsedTIme = 0;

        Image TargetLayorPanel = null;
        if (targetLayer != "")
        {
            if (int.Parse(targetLayer) > 0)
            {
                TargetLayorPanel = EffectLayorA[int.Parse(targetLayer) - 1];
            }
            else if (int.Parse(targetLayer) < 0)
            {
                TargetLayorPanel = EffectLayorB[Mathf.Abs(int.Parse(targetLayer)) - 1];
            }
            TargetLayorPanel = TargetLayorPanel.transform.GetComponentInChildren<Image>();

        }
        else
        {
            TargetLayorPanel = ZoomPanel;

        }

        //初期値をデータとして取得
        Vector3 fromPos = TargetLayorPanel.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 fromRotate = TargetLayorPanel.gameObject.GetComponent<RectTransform>().localEulerAngles;
        // Only the x scale is read, because zoom is kept uniform and written back as (zoom, zoom,
        // 1).
        float fromZoom = TargetLayorPanel.gameObject.GetComponent<RectTransform>().localScale.x;

        //目的地を一時保管しておく
        Vector3 targetPos = new Vector3();
        // Targets default to zero, so any target parameter that is left out animates toward 0. For
        // example, passing only "x" also shrinks the layer to scale 0 and turns it to rotation 0.
        float targetZoom = 0;
        float targetRotate = 0;
        //XYの移動位置の設定
        int num = parameterNames.IndexOf("from_x");
        // parameterNames and parameters are parallel lists. IndexOf takes the first match, so with
        // a duplicated name the first value wins. The from_ values override the sampled start
        // values.
        if (num != -1)
        {
            // Position values are negated, so "from_x" = 100 starts the layer at x = -100. The
            // same sign flip applies to the x and y targets, but not to zoom or rotate.
            fromPos.x = -float.Parse(parameters[num]);
        }
        num = parameterNames.IndexOf("from_y");
        if (num != -1)
        {
            fromPos.y = -float.Parse(parameters[num]);
        }

        num = parameterNames.IndexOf("from_zoom");
        if (num != -1)
        {
            fromZoom = float.Parse(parameters[num]);
        }
        num = parameterNames.IndexOf("from_rotate");
        if (num != -1)
        {
            fromRotate.z = float.Parse(parameters[num]);
        }


        //XYの移動位置の設定
        num = parameterNames.IndexOf("x");
        if (num != -1)
        {
            targetPos.x = -float.Parse(parameters[num]);
        }
        num = parameterNames.IndexOf("y");
        if (num != -1)
        {
            targetPos.y = -float.Parse(parameters[num]);
        }

        num = parameterNames.IndexOf("zoom");
        if (num != -1)
        {
            targetZoom = float.Parse(parameters[num]);
        }
        num = parameterNames.IndexOf("rotate");
        if (num != -1)
        {
            targetRotate = float.Parse(parameters[num]);
        }



        // Each frame computes position, zoom and z rotation with SineIn on the same elapsed time,
        // so all three arrive together. The x and y Euler angles keep their sampled values.
        while (elapsedTIme < time)
        {
            //移動
            Vector3 pos = fromPos;
            pos = EasingVector2.SineIn(elapsedTIme, time, fromPos, targetPos);
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;

            //ズーム
            float zoom = fromZoom;
            zoom = EasingFloat.SineIn(elapsedTIme, time, fromZoom, targetZoom);
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localScale = new Vector3(zoom, zoom, 1);

            //回転
            Vector3 pos2 = fromRotate;
            pos2.z = EasingFloat.SineIn(elapsedTIme, time, fromRotate.z, targetRotate);
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localEulerAngles = pos2;

            elapsedTIme += Time.deltaTime;
            // The skip check comes after one interpolated frame has been applied, and the block
            // below then jumps straight to the targets.
            if (HighSkip && SkipMode)
            {
                break;
            }
            yield return null;
        }

        {

            // The final snap sets the exact targets even after an early break. With time <= 0 the
            // loop never runs and the effect is instant.
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().anchoredPosition = targetPos;
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localScale = new Vector3(targetZoom, targetZoom, 1);
            Vector3 pos2 = fromRotate;
            pos2.z = targetRotate;
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localEulerAngles = pos2;
            // "done" is the last value this coroutine yields, and CameraWait waits for it.
            yield return "done";

        }



    }


    //指定レイヤをリセット
    public IEnumerator CameraReset(float time, string targetLayer, string easeType = "ease")
    {
        // Resolves the layer the same way CameraEffect does, then eases it back to position (0,0),
        // scale 1 and z rotation 0 from wherever it currently is.
        float elapsedTIme = 0;

        Image TargetLayorPanel = null;
        if (targetLayer != "")
        {
            if (int.Parse(targetLayer) > 0)
            {
                TargetLayorPanel = EffectLayorA[int.Parse(targetLayer) - 1];
            }
            else if (int.Parse(targetLayer) < 0)
            {
                TargetLayorPanel = EffectLayorB[Mathf.Abs(int.Parse(targetLayer)) - 1];
            }
            TargetLayorPanel = TargetLayorPanel.transform.GetComponentInChildren<Image>();

        }
        else
        {
            TargetLayorPanel = ZoomPanel;

        }

        //初期値をデータとして取得
        Vector3 fromPos = TargetLayorPanel.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 fromRotate = TargetLayorPanel.gameObject.GetComponent<RectTransform>().localEulerAngles;
        float fromZoom = TargetLayorPanel.gameObject.GetComponent<RectTransform>().localScale.x;


        //移動
        while (elapsedTIme < time)
        {


            // fromPos is a Vector3 passed as a Vector2, so its z is dropped and the anchored
            // position animates in x and y only.
            Vector2 pos = EasingVector2.SineIn(elapsedTIme, time, fromPos, new Vector2(0, 0));
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;

            //ズーム
            float zoom = fromZoom;
            zoom = EasingFloat.SineIn(elapsedTIme, time, fromZoom, 1);
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localScale = new Vector3(zoom, zoom, 1);
            //回転

            Vector3 pos2 = fromRotate;
            pos2.z = EasingFloat.SineIn(elapsedTIme, time, fromRotate.z, 0);
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localEulerAngles = pos2;


            elapsedTIme += Time.deltaTime;
            if (HighSkip && SkipMode)
            {
                break;
            }

            yield return null;
        }

        {
            // Snaps to the rest pose so a skipped or zero-length reset still ends exactly at
            // (0,0), scale 1 and rotation 0.
            Vector2 pos = new Vector2(0, 0);
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;

            //ズーム
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            //回転

            Vector3 pos2 = fromRotate;
            pos2.z = 0;
            TargetLayorPanel.gameObject.GetComponent<RectTransform>().localEulerAngles = pos2;
            yield return "done";

        }
    }
    //全レイヤに作用するリセット
    public IEnumerator CameraResetALL(float time, string targetLayer, string easeType = "ease")
    {
        // Eases every A layer, every B layer and ZoomPanel back to rest together, reading each
        // start pose before the first frame.
        float elapsedTIme = 0;


        //ターゲットとなるパーツを作成
        int Count = EffectLayorA.Length + EffectLayorB.Length+1;
        Image[] TargetLayorPanel = new Image[Count];
        Vector3[] fromPos = new Vector3[Count];
        Vector3[] fromRotate = new Vector3[Count];
        float[] fromZoom = new float[Count];
        //パーツを作成
        for(int i = 0; i < EffectLayorA.Length; i++)
        {
            TargetLayorPanel[i] = EffectLayorA[i].transform.GetComponentInChildren<Image>();
            fromPos[i] = TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().anchoredPosition;
            fromRotate[i] = TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().localEulerAngles;
            fromZoom[i] = TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().localScale.x;
        }
        for (int i = 0; i < EffectLayorB.Length; i++)
        {
            TargetLayorPanel[EffectLayorA.Length +i] = EffectLayorB[i].transform.GetComponentInChildren<Image>();
            fromPos[EffectLayorA.Length+i] = TargetLayorPanel[EffectLayorA.Length + i].gameObject.GetComponent<RectTransform>().anchoredPosition;
            fromRotate[EffectLayorA.Length + i] = TargetLayorPanel[EffectLayorA.Length + i].gameObject.GetComponent<RectTransform>().localEulerAngles;
            fromZoom[EffectLayorA.Length + i] = TargetLayorPanel[EffectLayorA.Length + i].gameObject.GetComponent<RectTransform>().localScale.x;
        }


        TargetLayorPanel[Count-1] = ZoomPanel;
        fromPos[Count - 1] = TargetLayorPanel[Count - 1].gameObject.GetComponent<RectTransform>().anchoredPosition;
        fromRotate[Count-1] = TargetLayorPanel[Count - 1].gameObject.GetComponent<RectTransform>().localEulerAngles;
        fromZoom[Count - 1] = TargetLayorPanel[Count - 1].gameObject.GetComponent<RectTransform>().localScale.x;


        // All panels share one elapsed time, so they move in step and finish in the same frame.
        while (elapsedTIme < time)
        {

            for (int i = 0; i < Count; i++)
            {

                //移動
                Vector2 pos = EasingVector2.SineIn(elapsedTIme, time, fromPos[i], new Vector2(0, 0));
                TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().anchoredPosition = pos;

                //ズーム
                float zoom = fromZoom[i];
                zoom = EasingFloat.SineIn(elapsedTIme, time, fromZoom[i], 1);
                TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().localScale = new Vector3(zoom, zoom, 1);
                //回転

                Vector3 pos2 = fromRotate[i];
                pos2.z = EasingFloat.SineIn(elapsedTIme, time, fromRotate[i].z, 0);
                TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().localEulerAngles = pos2;

            }
            elapsedTIme += Time.deltaTime;
            if (HighSkip && SkipMode)
            {
                break;
            }

            yield return null;
        }

        // Every panel is snapped to rest before the single "done" is yielded, so a waiter never
        // sees a partial reset.
        for (int i = 0; i < Count; i++)
        {
            Vector2 pos = new Vector2(0, 0);
            TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().anchoredPosition = pos;

            //ズーム
            TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            //回転

            Vector3 pos2 = fromRotate[i];
            pos2.z = 0;
            TargetLayorPanel[i].gameObject.GetComponent<RectTransform>().localEulerAngles = pos2;
        }
        yield return "done";
    }


    //別スレ待機処理
    public IEnumerator CameraWait()
    {
        // Yields each frame until targetCoroutine's current yielded value equals "done", the final
        // value of the camera coroutines. If that value never appears, this keeps waiting.
        while (true)
        {

            if (targetCoroutine.Current == "done")
            {
                break;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Moves and scales a character image with fixed preset x positions (rr 675, r 300, ctr 0, l
    /// -300, ll -675, all at y 450). It always sets the sibling index, using 4 when no "zindex" is
    /// given.
    /// </summary>
    public IEnumerator CharacterEffectPrev(Image PosObj, float time, List<string> parameterNames, List<string> parameters)
    {
        float elapsedTIme = 0;
        float fromScale = PosObj.gameObject.GetComponent<RectTransform>().localScale.x;
        float targetScale = fromScale;
        Vector3 fromPosition = PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 targetPosition = fromPosition;

        Vector3 localPos = Vector3.zero;

        int targetzindex = 4;
        for (int i = 0; i < parameterNames.Count; i++)
        {
            if (parameterNames[i] == "scale")
            {
                targetScale = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "x")
            {
                // Whether x and y are stored or applied depends on order. Before a pos_xy preset
                // has changed the target, x is only stored in localPos, and a later preset adds
                // it. After a preset, x is both added to the target and stored.
                if (targetPosition == fromPosition)
                {
                    localPos.x = float.Parse(parameters[i]);
                }
                else
                {
                    targetPosition.x += float.Parse(parameters[i]);
                    localPos.x = float.Parse(parameters[i]);
                }
            }
            if (parameterNames[i] == "y")
            {
                if (targetPosition == fromPosition)
                {
                    localPos.y = float.Parse(parameters[i]);
                }
                else
                {
                    targetPosition.y += float.Parse(parameters[i]);
                    localPos.y = float.Parse(parameters[i]);

                }
            }
            // An unrecognised pos_xy value leaves the target unchanged.
            if (parameterNames[i] == "pos_xy")
            {
                if (parameters[i] == "rr")
                {
                    targetPosition = new Vector3(675, 450)+localPos;
                }
                else if (parameters[i] == "r")
                {
                    targetPosition = new Vector3(300, 450) + localPos;
                }
                else if (parameters[i] == "ctr")
                {
                    targetPosition = new Vector3(0, 450) + localPos;
                }
                else if (parameters[i] == "l")
                {
                    targetPosition = new Vector3(-300, 450) + localPos;
                }
                else if (parameters[i] == "ll")
                {
                    targetPosition = new Vector3(-675, 450) + localPos;
                }
            }
            if (parameterNames[i] == "zindex")
            {
                targetzindex = int.Parse(parameters[i]);
            }
        }
        PosObj.transform.SetSiblingIndex(targetzindex);
        // When no preset moved the target, x and y are taken as offsets from (0,450). For example,
        // x=100 and y=20 give a target of (100,470).
        if (targetPosition == fromPosition)
        {
            localPos.y = localPos.y + 450;

            targetPosition = localPos;
        }
        while (elapsedTIme < time)
        {
            // Scale and position change linearly. The same interpolated value is used for x and y
            // scale, so the character scales uniformly.
            PosObj.gameObject.GetComponent<RectTransform>().localScale = new Vector3(EasingFloat.Linear(elapsedTIme, time, fromScale, targetScale), EasingFloat.Linear(elapsedTIme, time, fromScale, targetScale), 1);
            PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = EasingVector2.Linear(elapsedTIme, time, fromPosition, targetPosition);
            elapsedTIme += Time.deltaTime;

            if (HighSkip && SkipMode)
            {
                break;
            }

            yield return null;
        }

        {
            // Snaps to the target scale and position after the loop, including after a skip break.
            Vector3 vec3 = new Vector3(targetScale, targetScale, 1);
            PosObj.gameObject.GetComponent<RectTransform>().localScale = vec3;
            PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = targetPosition;
        }


    }

    /// <summary>
    /// Moves and scales a character image. Effects that use the same position code are queued
    /// through PosiLists so they don't run at once.
    /// </summary>
    public IEnumerator CharacterEffect(Image PosObj, float time, List<string> parameterNames, List<string> parameters,string posCode="CTR")
    {
        float elapsedTIme = 0;
        float fromScale = PosObj.gameObject.GetComponent<RectTransform>().localScale.x;
        float targetScale = fromScale;
        Vector3 fromPosition = PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 targetPosition = fromPosition;

        Vector3 localPos = Vector3.zero;
        Vector3 leftTopPos = Vector3.zero;

        //並列して同じスクリプトが動いても大丈夫なように
        int meCount = 0;
        // The code is upper-cased to form the queue key, so "ctr" and "CTR" share one queue. A
        // null posCode stays null and still works as a key.
        string tempPosCode = posCode?.ToUpper();

        // -1 means the sibling order is left unchanged.
        int targetzindex = -1;
        for (int i = 0; i < parameterNames.Count; i++)
        {
            if (parameterNames[i] == "scale")
            {
                targetScale = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "x")
            {
                localPos.x = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "y")
            {
                localPos.y = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "left")
            {
                leftTopPos.x = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "top")
            {
                leftTopPos.y = float.Parse(parameters[i]);
            }
            // Preset x positions are fractions of ScreenSize.x. With a width of 1600, rr is 600, r
            // is 200, l is -200 and ll is -600, all at y 450. An unrecognised value keeps the
            // current position.
            if (parameterNames[i] == "pos_xy")
            {
                if (parameters[i] == "rr")
                {
                    targetPosition = new Vector2((1 * ScreenSize.x) / 8 * 3, 450);
                }
                else if (parameters[i] == "r")
                {
                    targetPosition = new Vector2((1 * ScreenSize.x) / 8, 450);
                }
                else if (parameters[i] == "ctr")
                {
                    targetPosition = new Vector2(0, 450);
                }
                else if (parameters[i] == "l")
                {
                    targetPosition = new Vector2((-1 * ScreenSize.x) / 8, 450);
                }
                else if (parameters[i] == "ll")
                {
                    targetPosition = new Vector2((-1 * ScreenSize.x) / 8 * 3, 450);
                }
            }
            if (parameterNames[i] == "zindex")
            {
                targetzindex = int.Parse(parameters[i]);
            }
            
        }

        // When "pos_xy" is present under any value, left and top are added as offsets and x and y
        // are ignored. Otherwise x and y are added to the current position, for example (200,450)
        // with x=50 becomes (250,450).
        if(parameterNames.Contains("pos_xy"))
        {
            targetPosition.x += leftTopPos.x;
            targetPosition.y += leftTopPos.y;
        }
        else
        {
            targetPosition.x += localPos.x;
            targetPosition.y += localPos.y;
        }
        if (targetzindex != -1)
        {
            PosObj.transform.SetSiblingIndex(targetzindex);
        }

        // Joins the queue by adding its key. meCount is this entry's place in line, where 1 means
        // no other effect holds the code. A waiter takes at most one "_RM" token per frame and
        // moves up one place for each token it takes.
        PosiLists.Add(tempPosCode);
        meCount = PosiLists.Count(item => item == tempPosCode);
        while (meCount != 1)
        {
            if (PosiLists.Count(item => item == tempPosCode + "_RM") > 0)
            {
                meCount--;
                PosiLists.Remove(tempPosCode + "_RM");
            }
            yield return null;
        }

        while (elapsedTIme < time)
        {
            // While running, if SkipMode is on and another effect with the same code has queued,
            // this one stops early so the next can start.
            if (meCount == 1 && SkipMode && PosiLists.Count(item => item == tempPosCode) > 1)
            {
                break;
            }
            else
            {
                PosObj.gameObject.GetComponent<RectTransform>().localScale = new Vector3(EasingFloat.Linear(elapsedTIme, time, fromScale, targetScale), EasingFloat.Linear(elapsedTIme, time, fromScale, targetScale), 1);
                PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = EasingVector2.Linear(elapsedTIme, time, fromPosition, targetPosition);
                elapsedTIme += Time.deltaTime;

                if (HighSkip && SkipMode)
                {
                    break;
                }

                yield return null;
            }

        }
        // Leaves the queue by removing one key. It then adds one "_RM" token for each key still
        // waiting. For example, with three queued CTR effects, the first to finish leaves two keys
        // and adds two tokens. The waiters at places 2 and 3 each take one and move to places 1
        // and 2.
        PosiLists.Remove(tempPosCode);

        for (int i = 0; i < PosiLists.Count(item => item == tempPosCode); i++)
        {
            PosiLists.Add(tempPosCode + "_RM");
        }
        Debug.LogError(PosiLists.Count(item => item == tempPosCode));
        {
            // The final snap runs even after an early break, so a skipped effect still lands on
            // its target.
            Vector3 vec3 = new Vector3(targetScale, targetScale, 1);
            PosObj.gameObject.GetComponent<RectTransform>().localScale = vec3;
            PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = targetPosition;
        }
    }

    /// <summary>
    /// Eases a character back to scale 1 and to a fixed preset position. Only the lower-case codes
    /// rr, r, ctr, l and ll match a preset, and any other code keeps the current position. The
    /// queue key is upper-cased, so this queues together with CharacterEffect calls on the same
    /// position.
    /// </summary>
    public IEnumerator CharacterEffectReset(Image PosObj, float time, string PosCode)
    {
        float elapsedTIme = 0;
        Vector3 fromScale = PosObj.gameObject.GetComponent<RectTransform>().localScale;
        Vector3 targetScale = new Vector3(1, 1, 1);
        Vector3 fromPosition = PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 targetPosition=fromPosition;
        if (PosCode == "rr")
        {
            targetPosition = new Vector2(675, 450);
        }
        else if (PosCode == "r")
        {
            targetPosition = new Vector2(300, 450);
        }
        else if (PosCode == "ctr")
        {
            targetPosition = new Vector2(0, 450);
        }
        else if (PosCode == "l")
        {
            targetPosition = new Vector2(-300, 450);
        }
        else if (PosCode == "ll")
        {
            targetPosition = new Vector2(-675, 450);
        }

        //meCountを1め続けて処理することで、他のスクリプトの同時作用を防ぐ
        int meCount = 0;
        string tempPosCode = PosCode?.ToUpper();
        PosiLists.Add(tempPosCode);
        meCount = PosiLists.Count(item => item == tempPosCode);
        while(meCount != 1){
            if(PosiLists.Count(item => item == tempPosCode+"_RM")>0){
                meCount--;
                PosiLists.Remove(tempPosCode+"_RM");
            }
            yield return null;
        }

        while (elapsedTIme < time)
        {
            if(meCount == 1 && SkipMode && PosiLists.Count(item => item == tempPosCode) > 1){
                break;
            }else{

                // Both scale vectors are passed as Vector2, so only x and y are interpolated and z
                // is written as 1.
                PosObj.gameObject.GetComponent<RectTransform>().localScale = new Vector3(EasingVector2.Linear(elapsedTIme, time, fromScale, targetScale).x, EasingVector2.Linear(elapsedTIme, time, fromScale, targetScale).y, 1);
                PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = EasingVector2.Linear(elapsedTIme, time, fromPosition, targetPosition);
                elapsedTIme += Time.deltaTime;

                if (HighSkip && SkipMode)
                {
                    break;
                }

                yield return null;
            }

        }

        //meCount 解除
        PosiLists.Remove(tempPosCode);

        for(int i=0;i<PosiLists.Count(item => item == tempPosCode);i++){
            PosiLists.Add(tempPosCode+"_RM");
        }
        {
            // Snaps to scale (1,1,1) and the preset position.
            PosObj.gameObject.GetComponent<RectTransform>().localScale = targetScale;
            PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = targetPosition;
        }
    }
    //キャラクターのジャンプ

    public IEnumerator JumpEffect(Image PosObj, float time, float y=10)
    {
        // Raises the image by y over the first half of time, then returns it over the second half.
        // With time 1 and the default y of 10, it rises 10 units in 0.5 s and falls back in 0.5 s.
        float elapsedTIme = 0;
        Vector3 fromPosition = PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition;
        Vector3 targetPosition = fromPosition;
        targetPosition.y += y;
        while (elapsedTIme < time / 2)
        {
            PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = EasingVector2.Linear(elapsedTIme, time / 2, fromPosition, targetPosition);
            Debug.Log(PosObj.rectTransform.anchoredPosition);
            Debug.Log(time/2);
            Debug.Log(elapsedTIme);
            elapsedTIme += Time.deltaTime;

            if (HighSkip && SkipMode)
            {
                break;
            }

            yield return null;
        }

        // The timer is reset so the descent has its own half-duration. If skip is active, each
        // half applies one frame and then breaks.
        elapsedTIme = 0;
        while (elapsedTIme < time / 2)
        {
            PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = EasingVector2.Linear(elapsedTIme, time / 2, targetPosition, fromPosition);
            elapsedTIme += Time.deltaTime;

            if (HighSkip && SkipMode)
            {
                break;
            }

            yield return null;
        }
        // Ends exactly at the starting position, whether the jump finished or was skipped.
        PosObj.gameObject.GetComponent<RectTransform>().anchoredPosition = fromPosition;
    }
}

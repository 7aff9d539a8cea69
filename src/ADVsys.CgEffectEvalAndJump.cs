/*
 * Runs scenario commands for an adventure-style script player: an image effect coroutine, a small
 * expression evaluator, a scenario jump with label lookup, and choice-button creation. CgEffect
 * chooses a target Image from the signed layer number, or ZoomPanel when the layer is empty. It
 * then either animates an effect object already under that Image or builds a new one from
 * ImgEffectPrefab. EvalProcess and EvalCalc read and write the shared Values dictionary and mirror
 * "sf." keys into staticUIsystem.GlobalSystemValue. ScenarioJump replaces MessageData and
 * NowPlayCode through LabelSearch, and AddChoice fills a ChoiceButton and runs its preexp through
 * EvalProcess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public partial class ADVsys : MonoBehaviour
{
    /// <summary>
    /// Every animation loop here advances one step per WaitForSecondsCache.Wait(0.01f). When
    /// HighSkip and SkipMode are both set it does not yield, so the whole effect finishes within
    /// the current frame.
    /// </summary>
    public IEnumerator CgEffect(int TimeScaleCount, string PosCode, string targetLayer, float posX, float posY , float IMGscale,List<string> parameterNames, List<string> parameters)
    {
        // Unless skipping, waits one frame before any parameter is read or any object is touched.
        if (!(HighSkip && SkipMode))
            yield return null;
        Debug.Log(PosCode);
        Sprite EffectIMG=null;

        Image TargetLayorPanel = null;

        // Durations are counted in 0.01 steps, so the default of 100 steps matches an ef_time of
        // 1.
        int effect_time = 100;
        int effect_delay = 0;

        // A "storage" image is loaded from "cgimage/" and its name is recorded per layer. A
        // positive layer writes EffectImgNameA and a negative one writes EffectImgNameB. For
        // example, layer "2" sets EffectImgNameA[1] and layer "-3" sets EffectImgNameB[2].
        if (parameterNames.IndexOf("storage") != -1)
        {
            EffectIMG = SpriteLoad("cgimage/" + parameters[parameterNames.IndexOf("storage")]);
            if (targetLayer != "")
            {
                if (int.Parse(targetLayer) > 0)
                {
                    EffectImgNameA[int.Parse(targetLayer) - 1] = parameters[parameterNames.IndexOf("storage")];
                }
                else if (int.Parse(targetLayer) < 0)
                {
                    EffectImgNameB[Mathf.Abs(int.Parse(targetLayer)) - 1] = parameters[parameterNames.IndexOf("storage")];
                }
            }
        }
        string mode = "";
        if (parameterNames.IndexOf("effect") != -1)
        {
            mode = parameters[parameterNames.IndexOf("effect")];
        }
        if (parameterNames.IndexOf("ef_time") != -1)
        {
            // Seconds are converted to steps and truncated, so ef_time "0.5" gives 50 steps and
            // "1.234" gives 123.
            effect_time = (int)(float.Parse(parameters[parameterNames.IndexOf("ef_time")]) * 100);
        }
        if (parameterNames.IndexOf("ef_start") != -1)
        {
            // ef_start uses the same conversion, so "0.3" delays the effect by 30 wait steps.
            effect_delay = (int)(float.Parse(parameters[parameterNames.IndexOf("ef_start")]) * 100);
        }

        // The sign of targetLayer picks the layer list and its absolute value minus one picks the
        // index, matching the name bookkeeping above.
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
            // The effect works on an Image found under the layer. GetComponentInChildren checks
            // the layer object itself first, so the layer's own Image wins if it has one.
            TargetLayorPanel = TargetLayorPanel.transform.GetComponentInChildren<Image>();
        }
        else
        {
            // With no layer given, the effect targets ZoomPanel directly.
            TargetLayorPanel = ZoomPanel;
        }


        GameObject Check=null;

        // Only the first child of the target is inspected, so an existing effect must sit at child
        // index 0 to be reused.
        if(TargetLayorPanel.transform.childCount > 0)
        {
            Check = TargetLayorPanel.transform.GetChild(0).gameObject;
        }

        // Each delay step is one 0.01 wait, so ef_start "0.3" runs this loop 30 times before
        // anything changes on screen.
        if(effect_delay!=0)
        {
            for(int i = 0; i < effect_delay; i++)
            {
                if (!(HighSkip && SkipMode))
                    yield return WaitForSecondsCache.Wait(0.01f);
            }
        }

        // This branch reuses an existing effect: the first child's name with "Prefab" appended
        // must equal the prefab's name. If a first child exists but matches neither this test nor
        // the next branch, no effect is applied.
        if (Check !=null && Check.transform.name+"Prefab" == ImgEffectPrefab.transform.name)
        {
            // Capturing the screen needs this order: point ImageCanvas at ShockCamera, render into
            // ShockTexture, wait one frame so the render happens, then restore the main camera.
            // Clearing targetTexture before the yield would capture nothing.
            if(mode=="shock")
            {
                GetComponent<staticUIsystem>().ImageCanvas.worldCamera = ShockCamera;
                ShockCamera.targetTexture = ShockTexture;
                yield return null;
                ShockCamera.targetTexture = null;
                GetComponent<staticUIsystem>().ImageCanvas.worldCamera = Camera.main;

                // The shock copy duplicates the existing effect at the same anchored position and
                // scale. It gets its own material instance so the Progress and BlurPower changes
                // below do not alter the material that Check uses.
                GameObject tempShock = Instantiate(Check, new Vector3(0, 0, 0), Quaternion.identity);
                tempShock.transform.name = "ImgEffect00";
                tempShock.gameObject.transform.SetParent(TargetLayorPanel.gameObject.transform);
                tempShock.GetComponent<Image>().rectTransform.anchoredPosition = Check.GetComponent<Image>().rectTransform.anchoredPosition;
                tempShock.GetComponent<Image>().rectTransform.localScale = Check.GetComponent<Image>().rectTransform.localScale;
                tempShock.GetComponent<Image>().material = new Material(tempShock.GetComponent<Image>().material);

                // With no "storage" image, the shock effect shows the frame just captured into
                // ShockTexture.
                if (EffectIMG == null)
                    tempShock.GetComponent<Image>().material.SetTexture("ShockIMG", ShockTexture);
                else
                    tempShock.GetComponent<Image>().material.SetTexture("ShockIMG", EffectIMG.texture);

                tempShock.GetComponent<Image>().material.SetTexture("Rule", null);

                // Scale moves linearly from its start toward IMGscale while Progress falls and
                // BlurPower rises. For example, with 100 steps, start scale 1 and IMGscale 2,
                // scale grows 0.01 per step to 2. Progress goes from 1 down to 0.01, and BlurPower
                // from 0 up to 0.00495.
                Vector3 StartSize = tempShock.GetComponent<Image>().rectTransform.localScale;

                for (int i = 0;i< effect_time;i++)
                {
                    tempShock.GetComponent<Image>().rectTransform.localScale += (new Vector3(IMGscale,IMGscale,IMGscale)-StartSize)/ effect_time;
                    tempShock.GetComponent<Image>().material.SetFloat("Progress", 1f - 1f * i / effect_time);
                    tempShock.GetComponent<Image>().material.SetFloat("BlurPower", 0.005f*((1f * i) / effect_time));
                    if (!(HighSkip && SkipMode))
                        yield return WaitForSecondsCache.Wait(0.01f);
                }
                // A material created with new Material is not freed with its GameObject, so it is
                // destroyed explicitly before the copy is removed.
                Destroy(tempShock.GetComponent<Image>().material);
                DestroyImmediate(tempShock.gameObject);
            }
            else
            {
                // Any mode other than "shock", including an empty one, slides the existing effect
                // toward a screen-fraction position and scales it toward IMGscale. For example,
                // ScreenSize.x 1920 and posX 0.25 give a target x of 480. Each step adds
                // 1/effect_time of the distance measured from the start values.
                Vector2 StartPos = Check.GetComponent<Image>().rectTransform.anchoredPosition;
                Vector3 StartSize = Check.GetComponent<Image>().rectTransform.localScale;

                for (int i = 0; i < effect_time; i++)
                {
                    Check.GetComponent<Image>().rectTransform.anchoredPosition += (new Vector2(ScreenSize.x * posX, ScreenSize.y * posY) - StartPos) / effect_time;
                    Check.GetComponent<Image>().rectTransform.localScale += (new Vector3(IMGscale, IMGscale, IMGscale) - StartSize) / effect_time;

                    if (!(HighSkip && SkipMode))
                        yield return WaitForSecondsCache.Wait(0.01f);
                }
            }
        }
        else if(Check==null || Check == ImgEffectPrefab)
        {
            // The same one-frame capture as in the shock path fills ShockTexture before the new
            // effect samples it.
            GetComponent<staticUIsystem>().ImageCanvas.worldCamera = ShockCamera;
            ShockCamera.targetTexture = ShockTexture;
            yield return null;
            ShockCamera.targetTexture = null;
            GetComponent<staticUIsystem>().ImageCanvas.worldCamera = Camera.main;

            // The fresh instance gets its own material copy with BlurPower 0 and Float 25 and
            // EffectNum 0 on its EffectStatus. It is placed at the screen-fraction position with
            // unit scale, and its anchored position is set after parenting so it is local to the
            // target.
            GameObject temp = Instantiate(ImgEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            temp.GetComponent<Image>().material = new Material(temp.GetComponent<Image>().material);
            temp.GetComponent<Image>().material.SetFloat("BlurPower", 0);
            temp.GetComponent<Image>().material.SetFloat("Float", 25);
            temp.transform.name = "ImgEffect00";
            temp.GetComponent<EffectStatus>().EffectNum = 0;
            temp.gameObject.transform.SetParent(TargetLayorPanel.gameObject.transform);
            temp.GetComponent<Image>().rectTransform.anchoredPosition3D = new Vector3(ScreenSize.x * posX, ScreenSize.y * posY, 0);
            temp.GetComponent<Image>().rectTransform.localScale = new Vector3(1, 1, 1);


            // As in the shock path, the loaded "storage" image is used when present; otherwise the
            // captured ShockTexture is used.
            if (EffectIMG == null)
                temp.GetComponent<Image>().material.SetTexture("ShockIMG", ShockTexture);
            else
                temp.GetComponent<Image>().material.SetTexture("ShockIMG", EffectIMG.texture);
            // PosCode selects the wipe pattern as an index into RuleSprite, from "lr" = 0 to "ctr"
            // = 8. Any unknown code, including an empty one, falls back to index 2, the same
            // pattern as "ud".
            int RuleNum = 0;
            switch (PosCode)
            {
                case "lr":
                    RuleNum = 0;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "rl":
                    RuleNum = 1;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "ud":
                    RuleNum = 2;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "du":
                    RuleNum = 3;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "dlur":
                    RuleNum = 4;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "drul":
                    RuleNum = 5;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "uldr":
                    RuleNum = 6;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "urdl":
                    RuleNum = 7;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                case "ctr":
                    RuleNum = 8;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
                default:
                    RuleNum =2;
                    temp.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[RuleNum].texture);
                    break;
            }

            // The chosen index is stored on EffectStatus alongside the material setting.
            temp.GetComponent<EffectStatus>().RuleNum = RuleNum;

            // This reveal runs for TimeScaleCount steps, not effect_time. Progress goes from 0 up
            // to (n-1)/n, so the final value is forced to exactly 1 afterwards; with a count of 0
            // or less the loop is skipped and Progress jumps straight to 1.
            for (int i = 0; i < TimeScaleCount; i++)
            {
                temp.GetComponent<Image>().material.SetFloat("Progress",1f * i / TimeScaleCount);
                if (!(HighSkip && SkipMode))
                    yield return WaitForSecondsCache.Wait(0.01f);
            }
            temp.GetComponent<Image>().material.SetFloat("Progress", 1f);
            yield break;
        }
    }

    /// <summary>
    /// Evaluates one statement by finding the first operator in a fixed order. "==", "&gt;=" and
    /// "&lt;=" are tested before "&lt;", "&gt;" and "=", so "a&gt;=b" is not read as "&lt;" or as
    /// an assignment. Only the first two pieces of each split are used and spaces are stripped from
    /// them. Only a comparison that holds, or the literal "true", returns true; assignments always
    /// return false.
    /// </summary>
    public bool EvalProcess(string evaltext)
    {
        bool ret = false;

        if (evaltext.Contains("=="))
        {
            string[] tempcode = evaltext.Split("==");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }

            // Equality compares the evaluated strings as text, so "01" and "1" are unequal. The
            // ordering comparisons parse both sides as int instead.
            ret = (EvalCalc(tempcode[0]) == EvalCalc(tempcode[1]));
        }
        else if (evaltext.Contains(">="))
        {
            string[] tempcode = evaltext.Split(">=");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }
            ret = (int.Parse(EvalCalc(tempcode[0])) >= int.Parse(EvalCalc(tempcode[1])));
        }
        else if (evaltext.Contains("<="))
        {
            string[] tempcode = evaltext.Split("<=");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }
            ret = (int.Parse(EvalCalc(tempcode[0])) <= int.Parse(EvalCalc(tempcode[1])));
        }
        else if (evaltext.Contains("<"))
        {
            string[] tempcode = evaltext.Split("<");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }
            ret = (int.Parse(EvalCalc(tempcode[0])) < int.Parse(EvalCalc(tempcode[1])));
        }
        else if (evaltext.Contains(">"))
        {
            string[] tempcode = evaltext.Split(">");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }
            ret = (int.Parse(EvalCalc(tempcode[0])) > int.Parse(EvalCalc(tempcode[1])));
        }
        else if (evaltext.Contains("+="))
        {
            string[] tempcode = evaltext.Split("+=");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }

            // For an existing key, the stored value is parsed, combined with the evaluated right
            // side, and written back; "sf." keys are also copied to GlobalSystemValue. For a new
            // key, Values receives the right-hand text as written, while the global copy receives
            // its evaluated result.
            if (Values.ContainsKey(tempcode[0]) == true)
            {
                Values[tempcode[0]] = (int.Parse(Values[tempcode[0]]) + int.Parse(EvalCalc(tempcode[1]))).ToString();

                if(tempcode[0].Contains("sf."))
                {
                    staticUIsystem.GlobalSystemValue[tempcode[0]] = Values[tempcode[0]];
                }
            }
            else
            {
                Values.Add(tempcode[0], tempcode[1]);

                if (tempcode[0].Contains("sf."))
                {
                    if (!staticUIsystem.GlobalSystemValue.ContainsKey(tempcode[0]))
                    {
                        staticUIsystem.GlobalSystemValue.Add(tempcode[0],EvalCalc(tempcode[1]));
                    }
                    else
                    {
                        staticUIsystem.GlobalSystemValue[tempcode[0]] = EvalCalc(tempcode[1]);
                    }
                }
            }
        }
        else if (evaltext.Contains("-="))
        {
            // Same rules as "+=" with subtraction; for example, x = "10" with "x-=3" leaves "7".
            string[] tempcode = evaltext.Split("-=");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }

            if (Values.ContainsKey(tempcode[0]) == true)
            {
                Values[tempcode[0]] = (int.Parse(Values[tempcode[0]]) - int.Parse(EvalCalc(tempcode[1]))).ToString();

                if (tempcode[0].Contains("sf."))
                {
                    staticUIsystem.GlobalSystemValue[tempcode[0]] = Values[tempcode[0]];
                }
            }
            else
            {
                Values.Add(tempcode[0], tempcode[1]);
                if (tempcode[0].Contains("sf."))
                {
                    if (!staticUIsystem.GlobalSystemValue.ContainsKey(tempcode[0]))
                    {
                        staticUIsystem.GlobalSystemValue.Add(tempcode[0], EvalCalc(tempcode[1]));
                    }
                    else
                    {
                        staticUIsystem.GlobalSystemValue[tempcode[0]] = EvalCalc(tempcode[1]);
                    }
                }
            }
        }
        else if (evaltext.Contains("*="))
        {
            // Same rules as "+=" with multiplication of the two parsed integers.
            string[] tempcode = evaltext.Split("*=");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }

            if (Values.ContainsKey(tempcode[0]) == true)
            {
                Values[tempcode[0]] = (int.Parse(Values[tempcode[0]]) * int.Parse(EvalCalc(tempcode[1]))).ToString();
                if (tempcode[0].Contains("sf."))
                {
                    staticUIsystem.GlobalSystemValue[tempcode[0]] = Values[tempcode[0]];
                }
            }
            else
            {
                Values.Add(tempcode[0], tempcode[1]);
                if (tempcode[0].Contains("sf."))
                {
                    if (!staticUIsystem.GlobalSystemValue.ContainsKey(tempcode[0]))
                    {
                        staticUIsystem.GlobalSystemValue.Add(tempcode[0], EvalCalc(tempcode[1]));
                    }
                    else
                    {
                        staticUIsystem.GlobalSystemValue[tempcode[0]] = EvalCalc(tempcode[1]);
                    }
                }
            }
        }
        else if (evaltext.Contains("//="))
        {
            // "//=" is integer division, which truncates toward zero: 7 gives 3 and -7 gives -3. A
            // right side that evaluates to 0 throws DivideByZeroException.
            string[] tempcode = evaltext.Split("//=");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }

            if (Values.ContainsKey(tempcode[0]) == true)
            {
                Values[tempcode[0]] = (int.Parse(Values[tempcode[0]]) / int.Parse(EvalCalc(tempcode[1]))).ToString();
                if (tempcode[0].Contains("sf."))
                {
                    staticUIsystem.GlobalSystemValue[tempcode[0]] = Values[tempcode[0]];
                }
            }
            else
            {
                Values.Add(tempcode[0], tempcode[1]);
                if (tempcode[0].Contains("sf."))
                {
                    if (!staticUIsystem.GlobalSystemValue.ContainsKey(tempcode[0]))
                    {
                        staticUIsystem.GlobalSystemValue.Add(tempcode[0], EvalCalc(tempcode[1]));
                    }
                    else
                    {
                        staticUIsystem.GlobalSystemValue[tempcode[0]] = EvalCalc(tempcode[1]);
                    }
                }
            }
        }
        else if (evaltext.Contains("="))
        {
            // Plain assignment is checked last, after every compound form, because each of those
            // also contains "=". Both Values and the "sf." global copy receive the evaluated right
            // side.
            string[] tempcode = evaltext.Split("=");
            for (int i = 0; i < tempcode.Length; i++)
            {
                tempcode[i] = tempcode[i].Replace(" ", "");
            }

            if (Values.ContainsKey(tempcode[0]) == true)
            {
                Values[tempcode[0]] = (EvalCalc(tempcode[1]));
                if (tempcode[0].Contains("sf."))
                {
                    if (!staticUIsystem.GlobalSystemValue.ContainsKey(tempcode[0]))
                    {
                        staticUIsystem.GlobalSystemValue.Add(tempcode[0], EvalCalc(tempcode[1]));
                    }
                    else
                    {
                        staticUIsystem.GlobalSystemValue[tempcode[0]] = EvalCalc(tempcode[1]);
                    }
                }
            }
            else
            {
                Values.Add(tempcode[0], EvalCalc(tempcode[1]));
                if (tempcode[0].Contains("sf."))
                {
                    if (!staticUIsystem.GlobalSystemValue.ContainsKey(tempcode[0]))
                    {
                        staticUIsystem.GlobalSystemValue.Add(tempcode[0], EvalCalc(tempcode[1]));
                    }
                    else
                    {
                        staticUIsystem.GlobalSystemValue[tempcode[0]] = EvalCalc(tempcode[1]);
                    }
                }
            }
        }
        else
        {
            // Text with no operator counts only as the literal "true"; any other text returns
            // false and changes nothing.
            if (evaltext == "true")
            {
                ret = true;
            }
            else if (evaltext == "false")
            {
                ret = false;
            }
        }

        return ret;
    }

    /// <summary>
    /// Each Values key is first replaced by its value as plain text, in the dictionary's
    /// enumeration order. A key that appears inside a longer name is replaced there too. The result
    /// is then split on "+", "-", "*" and "//" and folded left to right as integers.
    /// </summary>
    public string EvalCalc(string calcStr)
    {
        string ret = "";
        string[] splitCode = new string[] { "+", "-", "*", "//" };

        foreach (KeyValuePair<string, string> item in Values)
        {
            calcStr = calcStr.Replace(item.Key, item.Value);
        }

        string[] temp = calcStr.Split(splitCode, StringSplitOptions.None);
        // A single operand is returned as text without being parsed, so a plain variable or
        // literal passes through unchanged.
        ret = temp[0];
        int pos = temp[0].Length;

        if (temp.Length > 1)
        {
            for (int i = 1; i < temp.Length; i++)
            {
                // The operator for each operand is read just after the text taken so far; "//" is
                // two characters, so a single "/" is tested and pos steps over both. There is no
                // precedence: "2+3*4" gives 5 first, then 20.
                string op = calcStr.Substring(pos, 1);
                // For example, in "8//2+1" the first operand "8" ends at index 1. There "/" is
                // read, and pos moves past "//" and "2" to index 4, where "+" is read next, giving
                // 4 and then 5.
                pos += (op == "/" ? 2 : 1) + temp[i].Length;
                if (op == "+")
                {
                    ret = (int.Parse(ret) + int.Parse(temp[i])).ToString();
                }
                else if (op == "-")
                {
                    ret = (int.Parse(ret) - int.Parse(temp[i])).ToString();
                }
                else if (op == "*")
                {
                    ret = (int.Parse(ret) * int.Parse(temp[i])).ToString();
                }
                else if (op == "/")
                {
                    ret = (int.Parse(ret) / int.Parse(temp[i])).ToString();
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Records the current position as read, unless the save name contains "MEMORY". The scenario
    /// file is loaded before the target label is searched, so LabelSearch scans the new MessageData
    /// and a label in another file can be reached. Without a "target", playback starts at index 0.
    /// The return value is always 0.
    /// </summary>
    public int ScenarioJump(List<string> parameterNames, List<string> parameters)
    {
        MessageEndDelta = 0;
        if (SceneManagementSys.SAVENAME.Contains("MEMORY")==false)
        {
            // NowPlayCode is recorded here, before it is overwritten below, so the line being left
            // is the one marked as read.
            AlreadyReadNum.Add(NowPlayCode);
            UpdateAlreadyList();
        }

        int ret = 0;

        if (parameterNames.IndexOf("storage") != -1)
        {
            MessageData = ScenarioReader.ReadScenario(parameters[parameterNames.IndexOf("storage")]);
            LoadScenario = parameters[parameterNames.IndexOf("storage")];
        }
        if (parameterNames.IndexOf("target") != -1)
        {
            NowPlayCode =  LabelSearch(parameters[parameterNames.IndexOf("target")]);
        }
        else
        {
            NowPlayCode = 0;
        }

        UpdateAlreadyReadNum();
        
        // Unloading runs after MessageData is replaced, so assets used only by the previous
        // scenario can be released.
        Resources.UnloadUnusedAssets();

        return ret;
    }

    /// <summary>
    /// Scans MessageData in order and returns the index of the first "Label" entry whose Name
    /// matches exactly. When no label matches, it returns 0, the same as a label at the first
    /// entry.
    /// </summary>
    public int LabelSearch(string label)
    {
        int ret = 0;
        for (int i = 0; i < MessageData.Count; i++)
        {
            if (MessageData[i].Event == "Label")
            {
                Debug.Log("label:" + label);
                Debug.Log("label:" + MessageData[i].Name);
                Debug.Log("label:" + label.Length);
                Debug.Log("label:" + MessageData[i].Name.Length);

                if (MessageData[i].Name == label)
                {
                    ret = i;
                    break;
                }
            }
        }
        Debug.Log("Code:" + ret);
        return ret;
    }

    /// <summary>
    /// Adds one choice button. The names list and the values list are appended to ChoiceList as two
    /// consecutive entries, so ChoiceList holds them in pairs. When a parameter name repeats, its
    /// last value wins, and unknown names are ignored.
    /// </summary>
    public IEnumerator AddChoice(List<string> parameterNames, List<string> parameters)
    {

        ChoiceList.Add(parameterNames);
        ChoiceList.Add(parameters);

        string color1 = "";
        string color2 = "Black";
        string graphic = "";
        string target = "";
        string name = "";

        string text = "";

        float posx = 0;
        float posy = 0;
        float width = 150;
        float height = 30;

        string preexp = "";
        string exp = "";

        int fontsize = 12;

        Sprite graphicimg = null;
        Sprite enterimg = null;

        AudioClip clickse = null;
        AudioClip enterse = null;
        AudioClip leavese = null;

        // Both flags default to true; bool.Parse accepts "true" or "false" in any letter case and
        // throws on other text.
        bool cm = true;
        bool selection = true;


        for (int i = 0; i < parameterNames.Count; i++)
        {
            if (parameterNames[i] == "color")
            {
                color1 = parameters[i];
            }
            if (parameterNames[i] == "font_color")
            {
                color2 = parameters[i];
            }
            // "storage" is kept only as a name string, while "graphic" and "enterimg" load sprites
            // from "selectimage/" right away.
            if (parameterNames[i] == "storage")
            {
                graphic = parameters[i];
            }
            if (parameterNames[i] == "target")
            {
                target = parameters[i];
            }
            if (parameterNames[i] == "name")
            {
                name = parameters[i];
            }
            if (parameterNames[i] == "text")
            {
                text = parameters[i];
            }
            if (parameterNames[i] == "x")
            {
                posx = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "y")
            {
                posy = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "width")
            {
                width = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "height")
            {
                height = float.Parse(parameters[i]);
            }
            if (parameterNames[i] == "preexp")
            {
                preexp = parameters[i];
            }
            if (parameterNames[i] == "exp")
            {
                exp = parameters[i];
            }
            if (parameterNames[i] == "size")
            {
                fontsize = int.Parse(parameters[i]);
            }
            if (parameterNames[i] == "graphic")
            {
                graphicimg = SpriteLoad("selectimage/" + parameters[i]);
            }
            if (parameterNames[i] == "enterimg")
            {
                enterimg = SpriteLoad("selectimage/" + parameters[i]);
            }
            if (parameterNames[i] == "clickse")
            {
                clickse = GetComponent<SoundSys>().GetAudioRes(parameters[i], "se/");
            }
            if (parameterNames[i] == "enterse")
            {
                enterse = GetComponent<SoundSys>().GetAudioRes(parameters[i], "se/");
            }
            if (parameterNames[i] == "leavese")
            {
                leavese = GetComponent<SoundSys>().GetAudioRes(parameters[i], "se/");
            }
            if (parameterNames[i] == "cm")
            {
                cm = (bool.Parse(parameters[i]));
            }
            if (parameterNames[i] == "selection")
            {
                selection = (bool.Parse(parameters[i]));
            }
        }


        // The button is created under ChoiceWindow and receives every parsed setting. Only exp is
        // stored for the button to use later.
        GameObject temp = Instantiate(ChoicePrefab, ChoiceWindow);
        temp.GetComponent<ChoiceButton>().m_color = color1;
        temp.GetComponent<ChoiceButton>().m_font_color = color2;
        temp.GetComponent<ChoiceButton>().m_storage = graphic;
        temp.GetComponent<ChoiceButton>().m_target = target;
        temp.GetComponent<ChoiceButton>().m_name = name;
        temp.GetComponent<ChoiceButton>().m_x = posx;
        temp.GetComponent<ChoiceButton>().m_y = posy;
        temp.GetComponent<ChoiceButton>().m_text = text;
        temp.GetComponent<ChoiceButton>().m_width = width;
        temp.GetComponent<ChoiceButton>().m_height = height;
        temp.GetComponent<ChoiceButton>().m_preexp = preexp;
        temp.GetComponent<ChoiceButton>().m_exp = exp;
        temp.GetComponent<ChoiceButton>().m_size = fontsize;
        temp.GetComponent<ChoiceButton>().m_graphic = graphicimg;
        temp.GetComponent<ChoiceButton>().m_enteimg = enterimg;
        temp.GetComponent<ChoiceButton>().m_enterse = enterse;
        temp.GetComponent<ChoiceButton>().m_clickse = clickse;
        temp.GetComponent<ChoiceButton>().m_leavese = leavese;
        temp.GetComponent<ChoiceButton>().m_cm = cm;
        temp.GetComponent<ChoiceButton>().m_selection = selection;

        // The window is shown after the button is attached, so it opens already containing the new
        // choice.
        ChoiceWindow.gameObject.SetActive(true);

        // preexp runs immediately, when the choice is added, not when it is picked. An empty
        // preexp reaches EvalProcess's literal branch and changes nothing.
        EvalProcess(preexp);

        yield return null;
    }
}

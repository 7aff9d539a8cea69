/*
 * Restores a saved point in the scenario player from a save slot, or starts a replay scene from
 * the replay table. The Load coroutine fades to black and resets the text, image and sound state.
 * It then reads and decrypts the save file and rebuilds choices, the two effect layer stacks, BGM
 * and BGS channels, zoom, the five character slots and the pending message. Finally it restarts
 * the CrossUpdate and MainLoop coroutines and fades back in. The steps share the component's
 * fields, so their order matters: the scenario must be read before NowPlayCode indexes it, and the
 * old coroutines are stopped only after the new state is in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;
using System.Linq;
using System.IO;

using UnityEngine.Networking;
using UnityEngine.Audio;

public partial class ADVsys : MonoBehaviour
{
	/// <summary>
	/// Coroutine that takes a slot id such as "7", "QSAVE" or "MEMORY03" and returns once the scene
	/// is rebuilt and the fade-out has run. On the replay path it returns right after starting
	/// MainLoop.
	/// </summary>
	public IEnumerator Load(string getSAVEnum)
	{
		UnityEngine.Debug.LogError(getSAVEnum);
		UnityEngine.Debug.LogError("load");

		// Waits one frame at a time while a confirmation panel is open, so the load does not tear
		// down the scene under an open dialog.
		while (CheckStop && CheckStopUIpanel.activeSelf == true)
		{
			yield return null;
		}

		// Pads short numeric ids to three digits: "7" becomes "007" and "12" becomes "012",
		// matching file names like SAVE007.txt. Any id of three characters or fewer goes through
		// int.Parse here.
		if (getSAVEnum.Length <= 3)
		{
			getSAVEnum = int.Parse(getSAVEnum).ToString("000");
		}

		BK_FADEpanel.gameObject.SetActive(false);
		// The black fade runs to completion before any state is cleared, so the reset below
		// happens off screen.
		yield return StartCoroutine(BK_FADEIN(100, Color.black, false));

		SavedataSet obj;

		// Clears modes and text so nothing from the running scene leaks into the restored one
		// before the saved values are applied.
		AutoMode = false;
		SkipMode = false;
		NameUI.SetText("");
		ALLNameUI.SetText("");
		MaintextUI.SetText("");
		ALLMaintextUI.SetText("");
		PosiLists = new List<string>();
		isChoiced = false;
		AutoMode = false;
		SkipMode = false;
		ifflag = false;
		AllmodeActive = false;

		PreMessage = "";


		// Image and sound are reset up front. Slots and channels that the save leaves empty then
		// stay empty, because the restore code below only fills in entries that hold a value.
		AllImgReset();
		this.gameObject.GetComponent<SoundSys>().SoundReset();



		bool effectFlag = false;
		int effectNum = 0;

		obj = new SavedataSet();

		UnityEngine.Debug.Log("セーブデータがロードされました");
		string path = "";
		// Chooses the file to read. Numbered slots map to SAVE<id>.txt, and both quick-save ids
		// share SAVEQSAVE.txt.
		if (getSAVEnum != "QSAVE" && getSAVEnum != "QSavePack" && getSAVEnum.Substring(0, 2) != "ME")
		{
			path = statictemppath + "SAVE" + getSAVEnum + ".txt";
		}
		else if (getSAVEnum == "QSAVE" || getSAVEnum == "QSavePack")
		{
			path = statictemppath + "SAVEQSAVE.txt";
		}
		else if (getSAVEnum.Length > 6 && getSAVEnum.Substring(0, 6) == "MEMORY")
		{
			//CG鑑賞モードの場合
			var CGnum = int.Parse(getSAVEnum.Substring(6, 2));

			// The two digits after "MEMORY" pick the replay row, offset by one. For example,
			// "MEMORY03" reads listReplay[4][2] as the scenario name. The same name is kept in
			// LoadScenario.
			MessageData = ScenarioReader.ReadScenario(CSVDataManager.instance.listReplay[CGnum + 1][2]);
			LoadScenario = CSVDataManager.instance.listReplay[CGnum + 1][2];


			// Replay does not read a save file. Playback starts from the position FindStartMemory
			// returns.
			NowPlayCode = FindStartMemory();

			// メニューボタンを無力化
			for (int i = 0; i < GetComponent<staticUIsystem>().MenuButtons.Length; i++)
			{
				// The menu buttons stay disabled and dimmed to half alpha for the replay. Nothing
				// in this method turns them back on.
				GetComponent<staticUIsystem>().MenuButtons[i].interactable = false;
				GetComponent<staticUIsystem>().MenuButtons[i].gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
			}

			// On the replay path MainLoop starts before the fade-out and the method ends here, so
			// none of the save restore below runs.
			StartCoroutine(MainLoop());
			if (BK_FADEpanel.gameObject.activeSelf)
			{
				yield return StartCoroutine(BK_FADEOUT(100, false));
			}
			yield break;
		}

		// Any open choice window is closed before pending choices are rebuilt from the save.
		ChoiceWindow.gameObject.GetComponent<ChoiceWindow>().OffWindow();

		System.IO.StreamReader reader;
		FileInfo fileInfo = new System.IO.FileInfo(path);
		// The file is read whole as text. It holds AES-encrypted JSON, and JsonAesConvert decrypts
		// it before Json.NET builds the SavedataSet.
		reader = new System.IO.StreamReader(fileInfo.OpenRead());
		string json = reader.ReadToEnd();
		reader.Close();
		obj = JsonConvert.DeserializeObject<SavedataSet>(JsonAesConvert.DecryptStringFromString_Aes(json));


		ChapterName = obj.ChapterName;
		nowLabel = obj.LabelName;
		HmuteMode = obj.Hmute;
		// NowPlayCode indexes MessageData, which is re-read from the saved scenario name just
		// below. The index is only used after that read.
		NowPlayCode = obj.SaveNowPlayCode;
		

		LoadScenario = obj.fileName;
		CallScenario = obj.CallScenario;
		CallNo = obj.CallNo;
		MessageData = ScenarioReader.ReadScenario(LoadScenario);
		UnityEngine.Debug.Log(MessageData[NowPlayCode].MainText);

		characterDates = obj.charadates;
		Values = obj.Values;

		MessagePanelClose = obj.message_b;

		// The full-screen message panel counts as active only when the message panel was not
		// closed at save time.
		AllmodeActive = !MessagePanelClose;

		Allmode = obj.allmode_b;

		prevText = obj.prevText;

		prevFlag = obj.prevFlag;

		// crossFlag starts true and is set false below if the save holds pending choices.
		crossFlag = true;

		// tempMassega holds the partly shown message from the save. It is what the main text box
		// displays later in this method.
		tempMassega = obj.saveTempMessage;

		// Shows at most one message panel: none if the panel was closed at save time, otherwise
		// the full-screen or the base panel depending on Allmode.
		if (MessagePanelClose == true)
		{
			ALLMessagePanel.SetActive(false);
			BaseMessagePanel.SetActive(false);
		}
		else if (Allmode == true)
		{
			ALLMessagePanel.SetActive(true);
		}
		else
		{
			BaseMessagePanel.SetActive(true);
		}
        

        PreMessage = obj.preMessage;


		UnityEngine.Debug.LogError(NowPlayCode);
		UnityEngine.Debug.LogError(prevText);
		UnityEngine.Debug.LogError(tempMassega);
		UnityEngine.Debug.LogError(obj.MainText);
		FirstWait = obj.isWaiting;

		isChoiced = false;
		ChoiceList.Clear();
		// Choices are stored flat as pairs, read two entries at a time: entry i and entry i + 1
		// are passed together to AddChoice. Four entries give two choices, and an empty list
		// leaves isChoiced false.
		for (int i = 0; i < obj.Choices.Count; i += 2)
		{
			isChoiced = true;
			selectChoice = -1;
			prevFlag = true;
			crossFlag = false;
			// Each choice is added in turn, and the loop waits for AddChoice to finish before the
			// next pair.
			yield return StartCoroutine(AddChoice(obj.Choices[i], obj.Choices[i + 1]));
		}
		UnityEngine.Debug.LogError(tempMassega);

		// Clears the 15 A and 15 B effect layers by destroying the first child of each.
		// DestroyImmediate removes it now rather than at the end of the frame, so the child is
		// already gone when the layer is rebuilt and later searched with GetComponentsInChildren.
		for (int i = 0; i < 15; ++i)
		{
			GameObject gameobjectA = null;
			GameObject gameobjectB = null;

			gameobjectA = EffectLayorA[i].gameObject;
			gameobjectB = EffectLayorB[i].gameObject;

			if (gameobjectA.transform.childCount > 0)
			{
				gameobjectA = gameobjectA.transform.GetChild(0).gameObject;
				DestroyImmediate(gameobjectA);
			}
			if (gameobjectB.transform.childCount > 0)
			{
				gameobjectB = gameobjectB.transform.GetChild(0).gameObject;
				DestroyImmediate(gameobjectB);
			}
		}
		BarText.gameObject.SetActive(false);

		// Rebuilds the A layers. An entry that is null or empty leaves its layer blank. The
		// entry's text picks what to create: "BlurEffect", a "CG" name, an "ImgEffect" name, or a
		// bare number.
		for (int i = 0; i < 15; ++i)
		{
			if (obj.EffectNumA[i] != "" && obj.EffectNumA[i] != null)
			{
				// Position, scale and color are stored as strings and parsed with this component's
				// helpers. Scale is applied uniformly on x and y.
				Vector3 temppos = StringToVector3(obj.EffectPosA[i]);
				float tempsize = float.Parse(obj.EffectLocalScaleA[i]);
				Color tempcolor = StringToColor(obj.EffectACOLOR[i]);
				UnityEngine.Debug.Log(obj.EffectNumA[i]);
				if (obj.EffectNumA[i] == "BlurEffect")
				{
					// Remembers which layer holds the blur, as a positive A index. If several
					// layers hold one, the last one found wins, and a blur in the B loop below
					// overrides any in A.
					effectNum = i;
					effectFlag = true;
					GameObject Blur = Instantiate(BlurEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					Blur.transform.name = "BlurEffect";
					Blur.gameObject.transform.SetParent(EffectLayorA[i].gameObject.transform);
					Blur.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					Blur.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					Blur.GetComponent<Image>().color = tempcolor;
					// BlurPanel points at the restored blur image, so other code can work on it.
					BlurPanel = Blur.GetComponent<Image>();
				}
				else if (obj.EffectNumA[i].StartsWith("CG"))
				{
					GameObject CGObj = Instantiate(CGPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					CGObj.transform.name = obj.EffectNumA[i];
					CGObj.gameObject.transform.SetParent(EffectLayorA[i].gameObject.transform);
					// The sprite name is the entry after its "CG" prefix. For example, "CGabc"
					// loads cgimage/abc, and the object keeps the full entry as its name.
					Sprite cgSprite = SpriteLoad("cgimage/" + obj.EffectNumA[i].Substring(2));
					Debug.Log("名前を確認" + cgSprite);
					CGObj.GetComponent<Image>().sprite = cgSprite;
					CGObj.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					CGObj.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					CGObj.GetComponent<Image>().color = tempcolor;
				}
				else if (obj.EffectNumA[i].StartsWith("ImgEffect"))
				{
					GameObject IMG = Instantiate(ImgEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					// The prefab's material is copied per instance. Otherwise the SetFloat and
					// SetTexture calls below would change the one material shared by every effect
					// image.
					IMG.GetComponent<Image>().material = new Material(IMG.GetComponent<Image>().material);
					IMG.GetComponent<Image>().material.SetFloat("BlurPower", 0.0f);
					IMG.transform.name = obj.EffectNumA[i];
					UnityEngine.Debug.Log("名前を確認" + obj.EffectNumA[i]);
					// The effect number is the text after the nine-character "ImgEffect" prefix,
					// so "ImgEffect12" gives 12. That number indexes EffectSprite, and the saved
					// rule number indexes RuleSprite.
					IMG.GetComponent<EffectStatus>().EffectNum = int.Parse(obj.EffectNumA[i].Substring(9));
					IMG.gameObject.transform.SetParent(EffectLayorA[i].gameObject.transform);
					IMG.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					IMG.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					IMG.GetComponent<Image>().color = tempcolor;
					IMG.GetComponent<EffectStatus>().RuleNum = int.Parse(obj.EffectArule[i]);
					IMG.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[IMG.GetComponent<EffectStatus>().RuleNum].texture);//ルールセット
					Sprite renderedImage;
					// A saved image name wins over the built-in effect sprite. An empty name falls
					// back to EffectSprite for the parsed effect number.
					if (obj.EffectAImg[i] != "")
					{
						renderedImage = SpriteLoad("cgimage/" + obj.EffectAImg[i]);

					}
					else
					{
						renderedImage = EffectSprite[IMG.GetComponent<EffectStatus>().EffectNum];
					}
					IMG.GetComponent<Image>().material.SetTexture("ShockIMG", renderedImage.texture);
					// Progress is set straight to 1.0 with no animation, so the effect comes back
					// as it stood at the end of its transition.
					IMG.GetComponent<Image>().material.SetFloat("Progress", 1.0f);
				}
				else
				{
					GameObject IMG = Instantiate(ImgEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					IMG.GetComponent<Image>().material = new Material(IMG.GetComponent<Image>().material);
					IMG.GetComponent<Image>().material.SetFloat("BlurPower", 0.0f);
					// A bare number such as "5" is handled like "ImgEffect5": the object is named
					// with the prefix and the number is parsed from the whole entry.
					IMG.transform.name = "ImgEffect" + obj.EffectNumA[i];
					UnityEngine.Debug.Log("名前を確認" + obj.EffectNumA[i]);
					IMG.GetComponent<EffectStatus>().EffectNum = int.Parse(obj.EffectNumA[i]);
					IMG.gameObject.transform.SetParent(EffectLayorA[i].gameObject.transform);
					IMG.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					IMG.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					IMG.GetComponent<Image>().color = tempcolor;
					IMG.GetComponent<EffectStatus>().RuleNum = int.Parse(obj.EffectArule[i]);
					IMG.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[IMG.GetComponent<EffectStatus>().RuleNum].texture);//ルールセット
					Sprite renderedImage;
					if (obj.EffectAImg[i] != "")
					{
						renderedImage = SpriteLoad("cgimage/" + obj.EffectAImg[i]);

					}
					else
					{
						renderedImage = EffectSprite[IMG.GetComponent<EffectStatus>().EffectNum];
					}
					IMG.GetComponent<Image>().material.SetTexture("ShockIMG", renderedImage.texture);
					IMG.GetComponent<Image>().material.SetFloat("Progress", 1.0f);
				}
			}
		}
		// Mirrors the A loop for the 15 B layers, using the B position, scale, color, rule and
		// image entries.
		for (int i = 0; i < 15; ++i)
		{
			if (obj.EffectNumB[i] != "" && obj.EffectNumB[i] != null)
			{
				Vector3 temppos = StringToVector3(obj.EffectPosB[i]);
				float tempsize = float.Parse(obj.EffectLocalScaleB[i]);
				Color tempcolor = StringToColor(obj.EffectBCOLOR[i]);
				UnityEngine.Debug.Log(obj.EffectNumB[i]);
				if (obj.EffectNumB[i] == "BlurEffect")
				{
					effectFlag = true;
					// A blur in a B layer is recorded as the negated index, so the material pass
					// below can tell B from A. A blur at B index 0 gives 0, the same as A index 0.
					effectNum = -i;

					GameObject Blur = Instantiate(BlurEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					Blur.transform.name = "BlurEffect";
					Blur.gameObject.transform.SetParent(EffectLayorB[i].gameObject.transform);
					Blur.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					Blur.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					Blur.GetComponent<Image>().color = tempcolor;
					BlurPanel = Blur.GetComponent<Image>();
				}
				else if (obj.EffectNumB[i].StartsWith("CG"))
				{
					GameObject CGObj = Instantiate(CGPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					CGObj.transform.name = obj.EffectNumB[i];
					CGObj.gameObject.transform.SetParent(EffectLayorB[i].gameObject.transform);
					Sprite cgSprite = SpriteLoad("cgimage/" + obj.EffectNumB[i].Substring(2));
					Debug.Log("名前を確認" + cgSprite);
					CGObj.GetComponent<Image>().sprite = cgSprite;
					CGObj.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					CGObj.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					CGObj.GetComponent<Image>().color = tempcolor;
				}
				else if (obj.EffectNumB[i].StartsWith("ImgEffect"))
				{
					GameObject IMG = Instantiate(ImgEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					IMG.GetComponent<Image>().material = new Material(IMG.GetComponent<Image>().material);
					IMG.GetComponent<Image>().material.SetFloat("BlurPower", 0.0f);
					IMG.transform.name = obj.EffectNumB[i];
					UnityEngine.Debug.Log("名前を確認" + obj.EffectNumB[i]);
					IMG.GetComponent<EffectStatus>().EffectNum = int.Parse(obj.EffectNumB[i].Substring(9));
					IMG.gameObject.transform.SetParent(EffectLayorB[i].gameObject.transform);
					IMG.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					IMG.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					IMG.GetComponent<Image>().color = tempcolor;
					IMG.GetComponent<EffectStatus>().RuleNum = int.Parse(obj.EffectBrule[i]);
					IMG.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[IMG.GetComponent<EffectStatus>().RuleNum].texture);//ルールセット
					Sprite renderedImage;
					if (obj.EffectBImg[i] != "")
					{
						renderedImage = SpriteLoad("cgimage/" + obj.EffectBImg[i]);

					}
					else
					{
						renderedImage = EffectSprite[IMG.GetComponent<EffectStatus>().EffectNum];
					}
					IMG.GetComponent<Image>().material.SetTexture("ShockIMG", renderedImage.texture);
					IMG.GetComponent<Image>().material.SetFloat("Progress", 1.0f);
				}
				else
				{
					GameObject IMG = Instantiate(ImgEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
					IMG.GetComponent<Image>().material = new Material(IMG.GetComponent<Image>().material);
					IMG.GetComponent<Image>().material.SetFloat("BlurPower", 0.0f);
					IMG.transform.name = "ImgEffect" + obj.EffectNumB[i];
					UnityEngine.Debug.Log("名前を確認" + obj.EffectNumB[i]);
					IMG.GetComponent<EffectStatus>().EffectNum = int.Parse(obj.EffectNumB[i]);
					IMG.gameObject.transform.SetParent(EffectLayorB[i].gameObject.transform);
					IMG.GetComponent<Image>().rectTransform.anchoredPosition3D = temppos;
					IMG.GetComponent<Image>().rectTransform.localScale = new Vector3(tempsize, tempsize, 1.0f);
					IMG.GetComponent<Image>().color = tempcolor;
					IMG.GetComponent<EffectStatus>().RuleNum = int.Parse(obj.EffectBrule[i]);
					IMG.GetComponent<Image>().material.SetTexture("Rule", RuleSprite[IMG.GetComponent<EffectStatus>().RuleNum].texture);//ルールセット
					Sprite renderedImage;
					if (obj.EffectBImg[i] != "")
					{
						renderedImage = SpriteLoad("cgimage/" + obj.EffectBImg[i]);
					}
					else
					{
						renderedImage = EffectSprite[IMG.GetComponent<EffectStatus>().EffectNum];
					}
					IMG.GetComponent<Image>().material.SetTexture("ShockIMG", renderedImage.texture);
					IMG.GetComponent<Image>().material.SetFloat("Progress", 1.0f);
				}
			}
		}



		// Restores ten BGM and ten BGS channels. Each clip is cleared first, and the stored name
		// and volume are copied even when the channel is empty.
		for (int i = 0; i < 10; i++)
		{
			this.gameObject.GetComponent<SoundSys>().BGMAudioSource[i].clip = null;
			BGMstorage[i] = obj.BGMs[i];
			GetComponent<SoundSys>().BGMVolumes[i] = obj.BGMVolumes[i];
			Debug.LogWarning(obj.BGMs[i]);
			if (obj.BGMs[i] != null)
			{
                if(obj.BGMs[i] != string.Empty)
                {
					// A non-empty BGM name is played and awaited before the next channel. The same
					// saved loop start, loop end and play start times are passed to every BGM
					// channel.
					yield return StartCoroutine(this.gameObject.GetComponent<SoundSys>().BgmPlayResource(i, obj.BGMs[i], obj.BGMVolumes[i], true, obj.loopStartTime, obj.loopEndTime, obj.playStartTime));
				}				
			}

			this.gameObject.GetComponent<SoundSys>().BGSAudioSource[i].clip = null;
			BGSstorage[i] = obj.BGSs[i];
			GetComponent<SoundSys>().BGSVolumes[i] = obj.BGSVolumes[i];
			if (obj.BGSs[i] != null)
            {
                if(obj.BGSs[i] != string.Empty)
                {
					// A non-empty BGS name is played through BgsPlayRes, also awaited channel by
					// channel.
					yield return StartCoroutine(this.gameObject.GetComponent<SoundSys>().BgsPlayRes(i, obj.BGSs[i], obj.BGSVolumes[i], false));
				}
			}
		}
		// Zoom position and scale are parsed from saved strings. Both go through StringToVector3.
		ZoomPanel.rectTransform.anchoredPosition3D = StringToVector3(obj.ZommData);
		ZoomPanel.rectTransform.localScale = StringToVector3(obj.ZommDataScale);

		Vector2 inputVector = new Vector2(0, 0);


		// Character slots map to charaNames as LL to 0, L to 1, CTR to 2, R to 3 and RR to 4. A
		// saved image name restores sprite, position, size, draw order and speaker name. An empty
		// or null name clears the sprite and storage and hides the slot.
		if (obj.LLimgname != null && obj.LLimgname != "")
		{
			LLchara.sprite = SpriteLoad(obj.LLimgname);
			inputVector = StringToVector2(obj.LLpos);

			LLcharaStorage = obj.LLimgname;
			LLchara.rectTransform.anchoredPosition = inputVector;
			// If SpriteLoad returns no sprite, the slot is made fully transparent instead of drawn
			// opaque.
			if (LLchara.sprite)
			{
				LLchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				LLchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			charaNames[0] = obj.LLname;
			LLchara.rectTransform.sizeDelta = StringToVector2(obj.LLSize);
			// SetSiblingIndex restores the drawing order among the character images, since later
			// siblings draw on top.
			LLchara.transform.SetSiblingIndex(obj.LLindex);
		}
		else
		{
			LLchara.sprite = null;
			LLcharaStorage = "";
			LLchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		if (obj.Limgname != null && obj.Limgname != "")
		{
			Lchara.sprite = SpriteLoad(obj.Limgname);

			inputVector = StringToVector2(obj.Lpos);

			LcharaStorage = obj.Limgname;
			Lchara.rectTransform.anchoredPosition = inputVector;
			if (Lchara.sprite)
			{
				Lchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				Lchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			charaNames[1] = obj.Lname;
			Lchara.rectTransform.sizeDelta = StringToVector2(obj.LSize);
			Lchara.transform.SetSiblingIndex(obj.Lindex);
		}
		else
		{
			Lchara.sprite = null;
			LcharaStorage = "";
			Lchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}

		if (obj.Rimgname != null && obj.Rimgname != "")
		{
			Rchara.sprite = SpriteLoad(obj.Rimgname);
			inputVector = StringToVector2(obj.Rpos);

			RcharaStorage = obj.Rimgname;
			Rchara.rectTransform.anchoredPosition = inputVector;
			Rchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			if (Rchara.sprite)
			{
				Rchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				Rchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			charaNames[3] = obj.Rname;
			Rchara.rectTransform.sizeDelta = StringToVector2(obj.RSize);
			Rchara.transform.SetSiblingIndex(obj.Rindex);
		}
		else
		{
			Rchara.sprite = null;
			RcharaStorage = "";
			Rchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		if (obj.RRimgname != null && obj.RRimgname != "")
		{
			RRchara.sprite = SpriteLoad(obj.RRimgname);
			inputVector = StringToVector2(obj.RRpos);

			RRcharaStorage = obj.RRimgname;
			RRchara.rectTransform.anchoredPosition = inputVector;
			RRchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			if (RRchara.sprite)
			{
				RRchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				RRchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			charaNames[4] = obj.RRname;
			RRchara.rectTransform.sizeDelta = StringToVector2(obj.RRSize);
			RRchara.transform.SetSiblingIndex(obj.RRindex);
		}
		else
		{
			RRchara.sprite = null;
			RRcharaStorage = "";
			RRchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}


		if (obj.CTRimgname != null && obj.CTRimgname != "")
		{
			CTRchara.sprite = SpriteLoad(obj.CTRimgname);
			inputVector = StringToVector2(obj.CTRpos);

			CTRcharaStorage = obj.CTRimgname;
			CTRchara.rectTransform.anchoredPosition = inputVector;
			CTRchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

			if (CTRchara.sprite)
			{
				CTRchara.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				CTRchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			}
			charaNames[2] = obj.CTRname;
			CTRchara.rectTransform.sizeDelta = StringToVector2(obj.CTRSize);
			CTRchara.transform.SetSiblingIndex(obj.CTRindex);
		}
		else
		{
			CTRchara.sprite = null;
			CTRcharaStorage = "";
			CTRchara.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		UnityEngine.Debug.LogError(prevText);
		UnityEngine.Debug.LogError(obj.MainText);
		UnityEngine.Debug.LogError(tempMassega);
		// The pending message is restored only when the saved main text is non-empty and is not
		// the literal string "null". The shown text is tempMassega after tag removal, empty-line
		// handling, byte-length limiting and color insertion, in that order.
		if ((obj.MainText != null && obj.MainText != "" && obj.MainText != "null"))
		{
			MaintextUI.SetText(InsertColorText(TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))), true));

			UnityEngine.Debug.LogError(MaintextUI.text);

            if (Allmode)
            {
				ALLMaintextUI.SetText(InsertColorText(TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))), true));
            }

			// Steps back one line, so the line that was showing at save time is the one MainLoop
			// picks up.
			NowPlayCode--;
			if (prevText == null)
			{
				prevText = "";
			}
			UnityEngine.Debug.LogError("loadtemp");
			UnityEngine.Debug.LogError(tempMassega);
			UnityEngine.Debug.LogError(MessageData[NowPlayCode].MainText);

			// Unless the previous line held "[cm]", tempMassega is taken again from the save. If
			// that line also lacked "[r]", one trailing newline is dropped, so "abc\n" becomes
			// "abc".
			if (!prevText.Contains("[cm]"))
			{
				tempMassega = obj.saveTempMessage;
				if (!prevText.Contains("[r]"))
				{
					if(tempMassega.EndsWith("\n"))
                    {
						tempMassega = tempMassega.Substring(0, tempMassega.Length-1);
					}
				}
			}
			// A save made before anything is in the backlog draws its line again from the start.
			if (obj.lastLog == null) { tempMassega = ""; }

			if (Allmode)
			{
				ALLMessagePanel.SetActive(true);
			}
			else
			{
				BaseMessagePanel.SetActive(true);
			}
        }

		// The speaker name is restored both on screen and in tempName when the save has one.
		if (obj.TalkName != null && obj.TalkName != "")
        {
			NameUI.text = obj.TalkName;
			tempName = obj.TalkName;
		}

		// With pending choices, one backlog entry is written at once from the saved last line,
		// tagged with the current panel mode. Otherwise the backlog is rebuilt by the two
		// after-load coroutines.
		if (isChoiced)
		{
            if (Allmode)
            {
				LOGmake(0, obj.lastLogName, obj.lastLog, 0, "ALLmode", false, "");
            }
            else
            {
				LOGmake(0, obj.lastLogName, obj.lastLog, 0, "BASEmode", false, "");
			}
        }
        else
        {
			StartCoroutine(LogMakeAfterLoad());
			StartCoroutine(LogDeleteAfterLoad());
		}

		// When a blur layer exists, all five character images get charaMaterials[1]. The pass then
		// walks effectNum down to -15: a positive i uses A layer i - 1, zero is skipped, and a
		// negative i uses B layer |i| - 1.
		if (effectFlag)
		{
			Lchara.material = charaMaterials[1];
			LLchara.material = charaMaterials[1];
			Rchara.material = charaMaterials[1];
			RRchara.material = charaMaterials[1];
			CTRchara.material = charaMaterials[1];
			// For example, a blur at A index 3 gives effectNum 3, which covers A layers 2, 1 and
			// 0, then B layers 0 through 14. A blur at B index 4 gives -4, which covers B layers 3
			// through 14.
			for (int i = effectNum; i > -16; --i)
			{
				if (i > 0)
				{
					Image[] temps = EffectLayorA[i - 1].gameObject.GetComponentsInChildren<Image>();
					foreach (Image temp in temps)
					{
						temp.material = charaMaterials[1];
					}
				}
				else if (i < 0)
				{
					Image[] temps = EffectLayorB[Mathf.Abs(i) - 1].gameObject.GetComponentsInChildren<Image>();
					foreach (Image temp in temps)
					{
						temp.material = charaMaterials[1];
					}
				}
			}

		}
		UnityEngine.Debug.LogError("Load");
		UnityEngine.Debug.LogError(MessageData[NowPlayCode].Event);
		UnityEngine.Debug.LogError(MessageData[NowPlayCode].MainText);
		UnityEngine.Debug.LogError(prevText);
		UnityEngine.Debug.LogError(tempMassega);
		UnityEngine.Debug.LogError(FirstWait);
		// If the current line has an event, the save was taken while waiting, and no choices are
		// pending, EarlyLoop runs before the main loop resumes. Otherwise FirstWait is true only
		// when the saved main text is exactly empty.
		if (MessageData[NowPlayCode].Event != null && FirstWait == true && ChoiceList.Count == 0)
		{
			UnityEngine.Debug.LogError("early");
			yield return StartCoroutine(EarlyLoop());
		}
		else
		{
			if(obj.MainText=="")
            {
				FirstWait = true;
            }
            else
            {
				FirstWait = false;

			}
		}
		// A line containing "[l]" was already waiting for input, so playback moves past it rather
		// than showing it again.
		if (MessageData[NowPlayCode].MainText != null && MessageData[NowPlayCode].MainText.Contains("[l]"))
		{
			NowPlayCode = NowPlayCode + 1;
		}


		UnityEngine.Debug.LogError(FirstWait);


		// Global system values are merged over the per-save values, and the global entry wins on a
		// shared key. If the save has "X"="1" and the global table has "X"="2", Values ends with
		// "2".
		foreach (KeyValuePair<string, string> dic in staticUIsystem.GlobalSystemValue)
		{
			if (Values.ContainsKey(dic.Key))
			{
				Values[dic.Key] = dic.Value;
			}
			else
			{
				Values.Add(dic.Key, dic.Value);
			}

		}



		// Closes the extra-mode screen and the save/load UI, then refreshes the already-read count
		// for the restored position.
		this.GetComponent<staticUIsystem>().Extramode(100);
		GetComponent<staticUIsystem>().saveloadUI.SetActive(false);
		UpdateAlreadyReadNum();
		// Stops coroutines started on this component, so an earlier main loop does not keep
		// running alongside the new one. A shake stopped this way never clears isShaked itself.
		StopAllCoroutines();
		isShaked = false;
		// Restarts the cross-fade updater and the main loop on the restored state.
		StartCoroutine(CrossUpdate());
		StartCoroutine(MainLoop());
		// The fade-out runs only if the black panel is still showing.
		if (BK_FADEpanel.gameObject.activeSelf)
		{
			yield return StartCoroutine(BK_FADEOUT(100, false));

			directionStopFlag = false;
			CheckStop = false;
		}

        // The stop flags are cleared whether or not a fade-out ran, so input and playback resume
        // in both cases.
        directionStopFlag = false;
        CheckStop = false;
    }
}

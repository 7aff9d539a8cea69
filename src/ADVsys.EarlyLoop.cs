/*
 * Carries out one scenario entry: it reads the MessageData record at NowPlayCode, picks a
 * character image slot, and dispatches on the record's Event string to character, effect, camera,
 * audio, branching, unlock and scene commands. Most commands start a coroutine on this
 * MonoBehaviour. When the record's EventWait is set, the step yields until that coroutine ends,
 * often with waitFlag raised for that span. Parameters come as two parallel lists of names and
 * values, matched by index. IF, ELSIF and ELSE move NowPlayCode themselves by scanning ahead, and
 * ifflag, ifCountActive, CallScenario and CallNo carry state into later steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Toggle = UnityEngine.UI.Toggle;

public partial class ADVsys : MonoBehaviour
{
	/// <summary>
	/// Coroutine for a single entry. NowPlayCode must index an existing MessageData record, since
	/// every field below is read from it directly. At the end the pointer moves one entry on, past
	/// this entry or past the branch marker a skip scan stopped on.
	/// </summary>
	public IEnumerator EarlyLoop()
	{
		// If the previous entry's main text holds the [cm] tag, both name fields and both text
		// fields are emptied before this entry acts. The NowPlayCode > 0 test keeps the first
		// entry from reading index -1, and a null MainText skips the tag search.
		if (NowPlayCode > 0 && MessageData[NowPlayCode - 1].MainText != null && MessageData[NowPlayCode - 1].MainText.IndexOf("[cm]") != -1)
		{
			MaintextUI.SetText("");
			ALLMaintextUI.SetText("");
			NameUI.SetText("");
			ALLNameUI.SetText("");
		}
		string EVENT = MessageData[NowPlayCode].Event;
		string PosCode = MessageData[NowPlayCode].PosCode;
		int CharaCode = MessageData[NowPlayCode].CharaIMGnum;
		// TimeScaleCount is the duration value handed to most coroutines below. It starts at 0
		// here, and several branches swap that 0 for their own default before use.
		int TimeScaleCount = 0;
		// Positions are stored multiplied by 100, so a stored posX of 250 becomes 2.5 after the
		// 0.01 factor.
		float posX = MessageData[NowPlayCode].posX * 0.01f;
		float posY = MessageData[NowPlayCode].posY * 0.01f;
		float IMGscale = MessageData[NowPlayCode].IMGscale;
		bool EventWait = MessageData[NowPlayCode].EventWait;
		// TargetLayor names the layer that the effect, CG and camera commands act on. CAMERARST
		// treats an empty string as every layer.
		string TargetLayor = MessageData[NowPlayCode].TargetLayor;
		// Names and values are parallel lists: the value for a name sits at the same index in
		// Parameters. These are the record's own List objects, so any Add or assignment below
		// changes the stored entry itself.
		List<string> ParameterNames = MessageData[NowPlayCode].EventParameterNames;
		List<string> Parameters = MessageData[NowPlayCode].EventParameters;
		string tempName = MessageData[NowPlayCode].Name;
		Image tempCharaObj = null;
		bool loopIfFlag = false;
		// Slot choice has three tiers. An explicit PosCode of r, l, rr, ll or ctr comes first.
		// Otherwise the speaker name is compared with charaNames entries. Otherwise, only when
		// PosCode is null, the first slot without a sprite is used.
		if (PosCode == "r")
		{
			tempCharaObj = Rchara;
		}
		else if (PosCode == "l")
		{
			tempCharaObj = Lchara;
		}
		else if (PosCode == "rr")
		{
			tempCharaObj = RRchara;
		}
		else if (PosCode == "ll")
		{
			tempCharaObj = LLchara;
		}
		else if (PosCode == "ctr")
		{
			tempCharaObj = CTRchara;
		}
		else if (tempName == charaNames[3])
		{
			tempCharaObj = Rchara;
		}
		else if (tempName == charaNames[1])
		{
			tempCharaObj = Lchara;
		}
		else if (tempName == charaNames[4])
		{
			tempCharaObj = RRchara;
		}
		else if (tempName == charaNames[0])
		{
			tempCharaObj = LLchara;
		}
		else if (tempName == charaNames[2])
		{
			tempCharaObj = CTRchara;
		}
		else if (PosCode == null)
		{
			if (LLchara.sprite == null)
			{
				tempCharaObj = LLchara;
			}
			else if (Lchara.sprite == null)
			{
				tempCharaObj = Lchara;
			}
			else if (CTRchara.sprite == null)
			{
				tempCharaObj = CTRchara;
			}
			else if (Rchara.sprite == null)
			{
				tempCharaObj = Rchara;
			}
			else if (RRchara.sprite == null)
			{
				tempCharaObj = RRchara;
			}
		}
		// prevEvent is set before any branch yields, so it already names this event while a waited
		// coroutine is still running.
		prevEvent = EVENT;
		if (EVENT == "FADEIN")
		{
			// With EventWait, the step pauses until the fade-in ends and waitFlag is true for that
			// span. Without it, the fade runs alongside the entries that follow.
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(CharaFadeIN(tempCharaObj, CharaCode, TimeScaleCount, posX, posY, IMGscale));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(CharaFadeIN(tempCharaObj, CharaCode, TimeScaleCount, posX, posY, IMGscale));
			}
		}
		// FADEIN_TR waits like FADEIN when EventWait is set, but it leaves waitFlag unchanged.
		if (EVENT == "FADEIN_TR")
		{
			if (EventWait)
			{
				yield return StartCoroutine(CharaFadeIN_TR(tempCharaObj, CharaCode, TimeScaleCount, posX, posY, IMGscale));
			}
			else
			{
				StartCoroutine(CharaFadeIN_TR(tempCharaObj, CharaCode, TimeScaleCount, posX, posY, IMGscale));
			}
		}
		if (EVENT == "CHARA_SHOW")
		{
			if (EventWait)
			{
				yield return StartCoroutine(CharaShow(tempCharaObj, tempName, TimeScaleCount, EventWait, ParameterNames, Parameters));
			}
			else
			{
				StartCoroutine(CharaShow(tempCharaObj, tempName, TimeScaleCount, EventWait, ParameterNames, Parameters));
			}
		}
		else if (EVENT == "FADEOUT")
		{
			if (EventWait)
			{
				yield return StartCoroutine(CharaFadeOUT(tempCharaObj, TimeScaleCount, posX, posY));
			}
			else
			{
				StartCoroutine(CharaFadeOUT(tempCharaObj, TimeScaleCount, posX, posY));
			}
		}
		else if (EVENT == "CHARA_HIDE")
		{
			// When no "side" parameter is given, "that_place" is handed to CharaHide as the side;
			// pos_mode is passed as false in both paths.
			string MoveSide = "that_place";
			if (ParameterNames.Contains("side"))
			{
				MoveSide = Parameters[ParameterNames.IndexOf("side")];
			}
			if (EventWait)
			{
				yield return StartCoroutine(CharaHide(tempCharaObj, TimeScaleCount, pos_mode: false, MoveSide));
			}
			else
			{
				StartCoroutine(CharaHide(tempCharaObj, TimeScaleCount, pos_mode: false, MoveSide));
			}
		}
		else if (EVENT == "CHARA_HIDE_ALL")
		{
			if (EventWait)
			{
				yield return StartCoroutine(CharaHideALL(TimeScaleCount));
			}
			else
			{
				StartCoroutine(CharaHideALL(TimeScaleCount));
			}
		}
		else if (EVENT == "CHARA_NEW")
		{
			// CHARA_NEW is started without waiting, whatever EventWait says. It receives the
			// speaker name rather than a slot.
			StartCoroutine(Chara_new(tempName, ParameterNames, Parameters));
		}
		if (EVENT == "FRONT")
		{
			// FRONT and BACK only reorder the slot among its siblings. In Unity UI the last
			// sibling is drawn on top and the first is drawn beneath the rest.
			tempCharaObj.transform.SetAsLastSibling();
		}
		if (EVENT == "BACK")
		{
			tempCharaObj.transform.SetAsFirstSibling();
		}
		else if (EVENT == "MOVE")
		{
			if (EventWait)
			{
				yield return StartCoroutine(MOVE(tempCharaObj, TimeScaleCount, posX, posY, IMGscale));
			}
			else
			{
				StartCoroutine(MOVE(tempCharaObj, TimeScaleCount, posX, posY, IMGscale));
			}
		}
		else if (EVENT == "SORT")
		{
			if (EventWait)
			{
				yield return StartCoroutine(SORT(TimeScaleCount));
			}
			else
			{
				StartCoroutine(SORT(TimeScaleCount));
			}
		}
		else if (EVENT == "BLUR")
		{
			if (TimeScaleCount == 0)
			{
				TimeScaleCount = 0;
			}
			// With no "degree" parameter, the full defBlurValue is used.
			float degree = defBlurValue;
			if (ParameterNames.Contains("degree"))
			{
				// The degree is a percentage of defBlurValue: 50 gives half.
				degree = float.Parse(Parameters[ParameterNames.IndexOf("degree")]) / 100f * defBlurValue;
			}
			// The blur panel is built and the blur started only while BlurPanel is null. If a
			// panel already exists, the event has no effect.
			if (BlurPanel == null)
			{
				// Making the panel is awaited even when EventWait is false, so the panel is in
				// place on the chosen layer before BLUR starts on it.
				yield return StartCoroutine(EffectMakeAndLayorSet("BlurMake", tempCharaObj, TargetLayor));
				if (EventWait)
				{
					yield return StartCoroutine(BLUR(TimeScaleCount, degree));
				}
				else
				{
					StartCoroutine(BLUR(TimeScaleCount, degree));
				}
			}
		}
		else if (EVENT == "SHOCK")
		{
			// SHOCK waits for the effect object to be made on the target layer, then starts Shock
			// without waiting for it.
			yield return StartCoroutine(EffectMakeAndLayorSet("ShockMake", tempCharaObj, TargetLayor));
			StartCoroutine(Shock());
		}
		else if (EVENT == "SHOCK_C")
		{
			yield return StartCoroutine(EffectMakeAndLayorSet("CharaShockMake", tempCharaObj, TargetLayor));
		}
		else if (EVENT == "BLUR_RST")
		{
			if (TimeScaleCount == 0)
			{
				TimeScaleCount = 0;
			}
			else
			{
				// Integer division: a value of 250 would become 2 here.
				TimeScaleCount /= 100;
			}
			if (EventWait)
			{
				yield return StartCoroutine(BLURcancel(TimeScaleCount));
			}
			else
			{
				StartCoroutine(BLURcancel(TimeScaleCount));
			}
		}
		else if (EVENT == "big" || EVENT == "large" || EVENT == "small" || EVENT == "normal")
		{
			if (EventWait)
			{
				yield return StartCoroutine(SIZEchange(EVENT, tempCharaObj, TimeScaleCount, EVENT));
			}
			else
			{
				StartCoroutine(SIZEchange(EVENT, tempCharaObj, TimeScaleCount, EVENT));
			}
		}
		else if (EVENT == "ZOOMIN")
		{
			if (EventWait)
			{
				// The zoom centre is the already scaled position with z set to 0, and IMGscale is
				// the zoom factor.
				yield return StartCoroutine(ZoomIN(new Vector3(posX / 1f, posY / 1f), IMGscale));
			}
			else
			{
				StartCoroutine(ZoomIN(new Vector3(posX / 1f, posY / 1f), IMGscale));
			}
		}
		else if (EVENT == "ZOOMOUT")
		{
			if (EventWait)
			{
				yield return StartCoroutine(ZoomOUT(new Vector3(posX / 1f, posY / 1f), IMGscale));
			}
			else
			{
				StartCoroutine(ZoomOUT(new Vector3(posX / 1f, posY / 1f), IMGscale));
			}
		}
		else if (EVENT == "BK_FADE")
		{
			// EventWait is forced to true here, so a background fade is always awaited with
			// waitFlag raised, whatever the entry says.
			EventWait = true;
			Color FadeColor = Color.black;
			// A value written as 0xRRGGBB is rewritten to #RRGGBB so
			// ColorUtility.TryParseHtmlString can read it. Without a "color" parameter the fade
			// uses black.
			if (ParameterNames.IndexOf("color") != -1)
			{
				ColorUtility.TryParseHtmlString(Parameters[ParameterNames.IndexOf("color")].Replace("0x", "#"), out FadeColor);
			}
			// A fade coroutine held in m_nowFadeCor is stopped first, so it does not keep running
			// alongside the new fade.
			if (m_nowFadeCor != null)
			{
				StopCoroutine(m_nowFadeCor);
			}
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(BK_FADE(TimeScaleCount, FadeColor));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(BK_FADE(TimeScaleCount, FadeColor));
			}
		}
		else if (EVENT == "BK_FADEIN")
		{
			EventWait = true;
			Color FadeInColor = Color.black;
			if (ParameterNames.IndexOf("color") != -1)
			{
				ColorUtility.TryParseHtmlString(Parameters[ParameterNames.IndexOf("color")].Replace("0x", "#"), out FadeInColor);
			}
			if (m_nowFadeCor != null)
			{
				StopCoroutine(m_nowFadeCor);
			}
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(BK_FADEIN(TimeScaleCount, FadeInColor));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(BK_FADEIN(TimeScaleCount, FadeInColor));
			}
		}
		else if (EVENT == "BK_FADEOUT")
		{
			// Like BK_FADE, this forces a waited fade with waitFlag raised, but it takes no colour
			// parameter.
			EventWait = true;
			if (m_nowFadeCor != null)
			{
				StopCoroutine(m_nowFadeCor);
			}
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(BK_FADEOUT(TimeScaleCount));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(BK_FADEOUT(TimeScaleCount));
			}
		}
		else if (EVENT == "CG_SHOW")
		{
			// CG_SHOW gets the layer and the whole parameter lists, and it raises waitFlag only
			// when it is awaited.
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(CG_SHOW(TimeScaleCount, TargetLayor, ParameterNames, Parameters));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(CG_SHOW(TimeScaleCount, TargetLayor, ParameterNames, Parameters));
			}
		}
		else if (EVENT == "CGDEL")
		{
			if (EventWait)
			{
				// Substring(2) of "CGDEL" is "DEL", which is what CGIMGSet receives as its first
				// argument; checkDEL is passed as false.
				yield return StartCoroutine(CGIMGSet(EVENT.Substring(2), TargetLayor, checkDEL: false));
			}
			else
			{
				StartCoroutine(CGIMGSet(EVENT.Substring(2), TargetLayor, checkDEL: false));
			}
		}
		else if (EVENT.Length >= 9 && EVENT.Substring(0, 9) == "VoiceOpen")
		{
			// The part after VoiceOpen must parse as an int, or int.Parse throws and the step
			// stops; the parsed value itself is not kept.
			int.Parse(EVENT.Substring(9));
			// The stored flag is image_pattern × 10 + name_pattern. The defaults give 10 + 1 = 11;
			// image_pattern 2 with name_pattern 3 gives 23.
			int flag_pattern = 10;
			int flag_namePattern = 1;
			if (ParameterNames.Contains("image_pattern"))
			{
				flag_pattern = int.Parse(Parameters[ParameterNames.IndexOf("image_pattern")]) * 10;
			}
			if (ParameterNames.Contains("name_pattern"))
			{
				flag_namePattern = int.Parse(Parameters[ParameterNames.IndexOf("name_pattern")]);
			}
			// New and existing keys end the same way: the value is written, the already-seen list
			// is refreshed, and the static flags are saved.
			if (staticUIsystem.VoiceOpenFlag.ContainsKey(EVENT))
			{
				staticUIsystem.VoiceOpenFlag[EVENT] = flag_pattern + flag_namePattern;
				UpdateAlreadyList();
				GetComponent<staticUIsystem>().StaticFlagSave();
			}
			else
			{
				staticUIsystem.VoiceOpenFlag.Add(EVENT, flag_pattern + flag_namePattern);
				UpdateAlreadyList();
				GetComponent<staticUIsystem>().StaticFlagSave();
			}
		}
		else if (EVENT == "ALLmode")
		{
			// Both checkCross images are made fully transparent and every text field is emptied,
			// so the full panel opens blank.
			checkCross[0].color = new Color(1f, 1f, 1f, 0f);
			checkCross[1].color = new Color(1f, 1f, 1f, 0f);
			MessageEndDelta = 0f;
			MaintextUI.text = "";
			ALLMaintextUI.text = "";
			NameUI.text = "";
			ALLNameUI.text = "";
			// ALLmode sets both AllmodeActive and Allmode. BASEmode below sets AllmodeActive but
			// clears Allmode, which is how the two panel modes differ.
			AllmodeActive = true;
			Allmode = true;
			MessagePanelClose = false;
			ALLMessagePanel.SetActive(true);
		}
		else if (EVENT == "ENDALLmode")
		{
			// Leaving the mode resets the character counter and the buffered texts, so the next
			// message starts from nothing. nextLogFlag is raised for the log.
			charNum = 0;
			MaintextUI.text = "";
			ALLMaintextUI.text = "";
			NameUI.text = "";
			ALLNameUI.text = "";
			prevText = "";
			tempMassega = "";
			AllmodeActive = false;
			Allmode = false;
			MessagePanelClose = true;
			ALLMessagePanel.SetActive(false);
			nextLogFlag = true;
		}
		else if (EVENT == "BASEmode")
		{
			checkCross[0].color = new Color(1f, 1f, 1f, 0f);
			checkCross[1].color = new Color(1f, 1f, 1f, 0f);
			MessageEndDelta = 0f;
			MaintextUI.text = "";
			ALLMaintextUI.text = "";
			NameUI.text = "";
			ALLNameUI.text = "";
			AllmodeActive = true;
			Allmode = false;
			MessagePanelClose = false;
			BaseMessagePanel.SetActive(true);
		}
		else if (EVENT == "ENDBASEmode")
		{
			// Unlike ENDALLmode, this leaves Allmode as it is and closes BaseMessagePanel instead.
			charNum = 0;
			MaintextUI.text = "";
			ALLMaintextUI.text = "";
			NameUI.text = "";
			ALLNameUI.text = "";
			tempMassega = "";
			prevText = "";
			AllmodeActive = false;
			MessagePanelClose = true;
			BaseMessagePanel.SetActive(value: false);
			nextLogFlag = true;
		}
		else if (EVENT == "SELECT")
		{
			// At a choice point, skip and auto modes are switched off only when the matching
			// player settings are on.
			if (staticUIsystem.ToggleSet["SkipStopChoices"])
			{
				SkipMode = false;
			}
			if (staticUIsystem.ToggleSet["AutoStopChoices"])
			{
				AutoMode = false;
			}
		}
		else if (EVENT == "Hmute")
		{
			// While the AdultPlayerMute setting is on, each Hmute entry flips HmuteMode. While
			// that setting is off, every Hmute entry clears it.
			if (staticUIsystem.ToggleSet["AdultPlayerMute"])
			{
				if (HmuteMode)
				{
					HmuteMode = false;
				}
				else
				{
					HmuteMode = true;
				}
			}
			else
			{
				HmuteMode = false;
			}
		}
		else if (EVENT == "BGM_PLAY")
		{
			// Looping defaults to true. loop_start and loop_end are given in milliseconds and
			// turned into seconds, so 12500 becomes 12.5. A value of -1 means the bound was not
			// given.
			int LoopIndex = ParameterNames.IndexOf("loop");
			bool LoopFlag = true;
			if (LoopIndex != -1)
			{
				LoopFlag = bool.Parse(Parameters[LoopIndex]);
			}
			float Start = -1f;
			float End = -1f;
			if (ParameterNames.IndexOf("loop_start") != -1)
			{
				Start = float.Parse(Parameters[ParameterNames.IndexOf("loop_start")]) / 1000f;
			}
			if (ParameterNames.IndexOf("loop_end") != -1)
			{
				End = float.Parse(Parameters[ParameterNames.IndexOf("loop_end")]) / 1000f;
			}
			if (ParameterNames.IndexOf("play_start") != -1)
			{
				_ = float.Parse(Parameters[ParameterNames.IndexOf("play_start")]) / 1000f;
			}
			// Each parameter named storageN plays its value as a file in buffer N - 1. For
			// "storage2", Remove(0, 7) leaves "2", so buffer index 1 is used.
			for (int i = 0; i < ParameterNames.Count; i++)
			{
				if (!ParameterNames[i].StartsWith("storage"))
				{
					continue;
				}
				string file = Parameters[i];
				int buffNum = int.Parse(ParameterNames[i].Remove(0, 7));
				bool VolFlag = true;
				// The matching volumeN parameter turns the volume flag off unless its value is
				// exactly the string "true". Without one, the flag stays on.
				int volumeIndex = ParameterNames.IndexOf("volume" + ParameterNames[i].Remove(0, 7));
				if (volumeIndex != -1)
				{
					VolFlag = Parameters[volumeIndex] == "true";
				}
				// BGMstorage keeps the file name per buffer index. The buffer number must lie
				// inside that array.
				BGMstorage[buffNum - 1] = file;
				StartCoroutine(GetComponent<SoundSys>().BgmPlayResource(buffNum - 1, file, VolFlag, LoopFlag, Start, End));
			}
		}
		else if (EVENT == "BGM_FADE")
		{
			float time = 0f;
			for (int k = 0; k < ParameterNames.Count; k++)
			{
				// Time is given in milliseconds, and the last time parameter in the list wins:
				// 2000 gives a 2 second fade.
				if (ParameterNames[k].StartsWith("time"))
				{
					time = float.Parse(Parameters[k]) / 1000f;
				}
			}
			bool hasStorage = false;
			for (int j = 0; j < ParameterNames.Count; j++)
			{
				if (!ParameterNames[j].StartsWith("storage"))
				{
					continue;
				}
				hasStorage = true;
				// Here a storageN value is a bool. True passes N - 1 as the second argument to
				// BgmFadeout, while false passes -1 there and N - 1 as the third.
				bool fadeOut = bool.Parse(Parameters[j]);
				int buffNum = int.Parse(ParameterNames[j].Remove(0, 7));
				if (fadeOut)
				{
					StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, buffNum - 1));
				}
				else
				{
					StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, -1, buffNum - 1));
				}
			}
			// With no storage parameter at all, buffers 0 through 9 are all faded over the same
			// time.
			if (!hasStorage)
			{
				for (int l = 0; l < 10; l++)
				{
					StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, l));
				}
			}
		}
		else if (EVENT == "BGM_STOP")
		{
			float time = 0f;
			int buffIndex = -1;
			if (ParameterNames.Count > 0)
			{
				for (int n = 0; n < ParameterNames.Count; n++)
				{
					if (ParameterNames[n].StartsWith("storage"))
					{
						// Here the buffer number is read from the parameter's value, not its name,
						// so a value of "storage3" gives index 2. Only the last storage parameter
						// is used.
						buffIndex = int.Parse(Parameters[n].Remove(0, 7)) - 1;
					}
					if (ParameterNames[n].StartsWith("time"))
					{
						time = float.Parse(Parameters[n]) / 1000f;
					}
				}
			}
			if (buffIndex != -1)
			{
				StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, -1, buffIndex));
			}
			else
			{
				// Without a buffer, all ten buffers 0 to 9 are handed to BgmFadeout with -1 as the
				// second argument.
				for (int m = 0; m < 10; m++)
				{
					StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, -1, m));
				}
			}
		}
		else if (EVENT == "BGM_FADEOUT")
		{
			float time = 0f;
			int out_ = -1;
			int in_ = -1;
			for (int i = 0; i < ParameterNames.Count; i++)
			{
				if (ParameterNames[i].StartsWith("time"))
				{
					time = float.Parse(Parameters[i]) / 1000f;
				}
				// The storage_out and storage_in values carry the buffer number after seven
				// leading characters, so "storage1" gives 0. A missing one stays -1.
				if (ParameterNames[i].StartsWith("storage_out"))
				{
					out_ = int.Parse(Parameters[i].Remove(0, 7)) - 1;
				}
				if (ParameterNames[i].StartsWith("storage_in"))
				{
					in_ = int.Parse(Parameters[i].Remove(0, 7)) - 1;
				}
			}
			StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, in_, out_));
		}
		else if (EVENT == "BGS_PLAY")
		{
			for (int i = 0; i < ParameterNames.Count; i++)
			{
				if (!ParameterNames[i].StartsWith("storage"))
				{
					continue;
				}
				string file = Parameters[i];
				int buffNum = int.Parse(ParameterNames[i].Remove(0, 7));
				// pattern_h is looked up again for each storage parameter, so every buffer started
				// by this entry gets the same value. The volume flag is fixed to true.
				int patternIndex = ParameterNames.IndexOf("pattern_h");
				bool pattern_h = false;
				if (patternIndex != -1)
				{
					pattern_h = bool.Parse(Parameters[patternIndex]);
				}
				BGSstorage[buffNum - 1] = file;
				StartCoroutine(GetComponent<SoundSys>().BgsPlayRes(buffNum - 1, file, volume: true, pattern_h));
			}
		}
		else if (EVENT == "BGS_STOP")
		{
			// Buffer numbers come from the parameter values. An entry with no parameters at all
			// stops through the argument-less BgsStop, while one with only non-storage parameters
			// stops nothing.
			if (ParameterNames.Count > 0)
			{
				for (int i = 0; i < ParameterNames.Count; i++)
				{
					if (ParameterNames[i].StartsWith("storage"))
					{
						int buffNum = int.Parse(Parameters[i].Remove(0, 7));
						StartCoroutine(GetComponent<SoundSys>().BgsStop(buffNum - 1));
					}
				}
			}
			else
			{
				StartCoroutine(GetComponent<SoundSys>().BgsStop());
			}
		}
		else if (EVENT == "BGS_FADEIN")
		{
			float time = 0f;
			// Time and storage are read in a single pass. A time parameter listed after a storage
			// parameter does not apply to that buffer, which starts with the time read so far (0
			// if none).
			for (int i = 0; i < ParameterNames.Count; i++)
			{
				if (ParameterNames[i].StartsWith("time"))
				{
					time = float.Parse(Parameters[i]) / 1000f;
				}
				if (!ParameterNames[i].StartsWith("storage"))
				{
					continue;
				}
				string file = Parameters[i];
				int buffNum = int.Parse(ParameterNames[i].Remove(0, 7));
				int patternIndex = ParameterNames.IndexOf("pattern_h");
				bool pattern_h = false;
				if (patternIndex != -1)
				{
					pattern_h = bool.Parse(Parameters[patternIndex]);
				}
				BGSstorage[buffNum - 1] = file;
				StartCoroutine(GetComponent<SoundSys>().BgsFadeinRes(time, buffNum - 1, file, pattern_h));
			}
		}
		else if (EVENT == "BGS_FADEOUT")
		{
			float time = 0f;
			int out_ = -1;
			for (int i = 0; i < ParameterNames.Count; i++)
			{
				if (ParameterNames[i].StartsWith("time"))
				{
					time = float.Parse(Parameters[i]) / 1000f;
				}
				// Only storage_out is read, so the fade-out acts on at most one buffer, or on -1
				// when none is given.
				if (ParameterNames[i].StartsWith("storage_out"))
				{
					out_ = int.Parse(Parameters[i].Remove(0, 7)) - 1;
				}
			}
			StartCoroutine(GetComponent<SoundSys>().BgsFadeout(time, out_));
		}
		else if (EVENT == "SE_PLAY")
		{
			// Clearing happens only when the clear value is exactly the string "true". The stop is
			// started, not awaited, before the new sounds begin.
			if (ParameterNames.IndexOf("clear") != -1 && Parameters[ParameterNames.IndexOf("clear")] == "true")
			{
				StartCoroutine(GetComponent<SoundSys>().SeStop());
			}
			for (int i = 0; i < ParameterNames.Count; i++)
			{
				if (!ParameterNames[i].StartsWith("storage"))
				{
					continue;
				}
				string file = Parameters[i];
				int buffNum = int.Parse(ParameterNames[i].Remove(0, 7));
				int patternIndex = ParameterNames.IndexOf("pattern_h");
				bool pattern_h_se = false;
				if (patternIndex != -1)
				{
					pattern_h_se = bool.Parse(Parameters[patternIndex]);
				}
				StartCoroutine(GetComponent<SoundSys>().SePlayRes(buffNum - 1, file, pattern_h_se));
			}
		}
		else if (EVENT == "SE_STOP")
		{
			if (ParameterNames.Count > 0)
			{
				for (int i = 0; i < ParameterNames.Count; i++)
				{
					if (ParameterNames[i].StartsWith("storage"))
					{
						int buffNum = int.Parse(Parameters[i].Remove(0, 7));
						StartCoroutine(GetComponent<SoundSys>().SeStop(buffNum - 1));
					}
				}
			}
			else
			{
				StartCoroutine(GetComponent<SoundSys>().SeStop());
			}
		}
		else if (EVENT == "VOICE_PLAY")
		{
			// Running voices are stopped unless clear says otherwise, or unless pattern_h is
			// present and ToggleObjSet[15] is on. In that case pattern_h is taken from the entry
			// and the stop is skipped.
			bool StopFlag = true;
			int clear_index = ParameterNames.IndexOf("clear");
			bool pattern_h = false;
			int patternIndex = ParameterNames.IndexOf("pattern_h");
			if (clear_index != -1)
			{
				StopFlag = bool.Parse(Parameters[clear_index]);
			}
			if (patternIndex != -1 && GetComponent<staticUIsystem>().ToggleObjSet[15].GetComponent<Toggle>().isOn)
			{
				pattern_h = bool.Parse(Parameters[patternIndex]);
				StopFlag = false;
			}
			if (StopFlag)
			{
				yield return StartCoroutine(GetComponent<SoundSys>().VoiceStop());
			}
			// When ToggleObjSet[31] is on, pattern_h is forced true, and no voice from this entry
			// is started in the loop below.
			if (!pattern_h && GetComponent<staticUIsystem>().ToggleObjSet[31].GetComponent<Toggle>().isOn)
			{
				pattern_h = true;
				StopFlag = false;
			}
			for (int i = 0; i < ParameterNames.Count; i++)
			{
				if (!ParameterNames[i].StartsWith("storage"))
				{
					continue;
				}
				string file = Parameters[i];
				int buffNum = int.Parse(ParameterNames[i].Remove(0, 7));
				// volumeN sets the name stored in volumeNames for buffer N - 1, and that name is
				// the key used to look up IndivisualVoiceMute. Without one, the buffer's earlier
				// name is reused.
				int volumeIndex = ParameterNames.IndexOf("volume" + ParameterNames[i].Remove(0, 7));
				if (volumeIndex != -1)
				{
					volumeNames[buffNum - 1] = Parameters[volumeIndex];
				}
				voiceStorage[buffNum - 1] = file;
				voiceLink = false;
				if (!pattern_h)
				{
					// voiceLink is true only for a buffer that actually starts a voice.
					// voiceplayingCheckFlag ends up equal to the IndivisualVoiceMute value for
					// that name, or false when the name has no entry.
					voiceLink = true;
					if (staticUIsystem.IndivisualVoiceMute.TryGetValue(volumeNames[buffNum - 1], out var value))
					{
						if (!value)
						{
							if (voiceplayingCheckFlag)
							{
								voiceplayingCheckFlag = false;
							}
						}
						else
						{
							voiceplayingCheckFlag = true;
						}
					}
					else if (voiceplayingCheckFlag)
					{
						voiceplayingCheckFlag = false;
					}
					StartCoroutine(GetComponent<SoundSys>().VoicePlayCharRes(buffNum - 1, file, volumeNames[buffNum - 1]));
				}
			}
		}
		else if (EVENT == "VOICE_STOP")
		{
			if (ParameterNames.Count > 0)
			{
				for (int i = 0; i < ParameterNames.Count; i++)
				{
					if (ParameterNames[i].StartsWith("storage"))
					{
						// As with the other stop events, the buffer number comes from the value,
						// and an entry with no parameters stops every voice through AllVoiceStop.
						int buffNum = int.Parse(Parameters[i].Remove(0, 7));
						StartCoroutine(GetComponent<SoundSys>().VoiceStop(buffNum - 1));
					}
				}
			}
			else
			{
				GetComponent<SoundSys>().AllVoiceStop();
			}
		}
		else if (EVENT == "WAIT")
		{
			// The log is closed before waiting. The wait is TimeScaleCount / 100 / 1000 seconds,
			// so a value of 150000 would wait 1.5 s.
			LogClose();
			float waitTime = (float)TimeScaleCount / 100f / 1000f;
			yield return StartCoroutine(WAIT(waitTime));
		}
		else if (EVENT == "CG_DELETE")
		{
			if (EventWait)
			{
				// CG_DELETE clears the CG on TargetLayor, awaited only when EventWait is set.
				yield return StartCoroutine(CG_DELETE(TimeScaleCount, TargetLayor));
			}
			else
			{
				StartCoroutine(CG_DELETE(TimeScaleCount, TargetLayor));
			}
		}
		else if (EVENT == "CG_DELETE")
		{
			if (EventWait)
			{
				yield return StartCoroutine(CG_DELETE(TimeScaleCount, TargetLayor));
			}
			else
			{
				StartCoroutine(CG_DELETE(TimeScaleCount, TargetLayor));
			}
		}
		else if (EVENT == "CG_DELETE")
		{
			if (EventWait)
			{
				yield return StartCoroutine(CG_DELETE(TimeScaleCount, TargetLayor));
			}
			else
			{
				StartCoroutine(CG_DELETE(TimeScaleCount, TargetLayor));
			}
		}
		else if (EVENT == "CAMERA")
		{
			// Zero or negative counts become 100, which gives a duration factor of 1.0. The
			// coroutine is kept in targetCoroutine so that CAMERARST can stop it.
			if (TimeScaleCount <= 0)
			{
				TimeScaleCount = 100;
			}
			targetCoroutine = CameraEffect((float)TimeScaleCount / 100f, TargetLayor, ParameterNames, Parameters);
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(targetCoroutine);
				waitFlag = false;
			}
			else
			{
				StartCoroutine(targetCoroutine);
			}
		}
		else if (EVENT == "CAMERARST")
		{
			// A running camera coroutine, whether from CAMERA or from an earlier reset, is stopped
			// before the reset starts. An empty layer resets every layer, and any other layer
			// resets only that one.
			if (targetCoroutine != null)
			{
				StopCoroutine(targetCoroutine);
			}
			string easetype = "";
			if (TimeScaleCount <= 0)
			{
				TimeScaleCount = 100;
			}
			if (ParameterNames.IndexOf("ease_type") != -1)
			{
				easetype = Parameters[ParameterNames.IndexOf("ease_type")];
			}
			targetCoroutine = TargetLayor == "" ? CameraResetALL((float)TimeScaleCount / 100f, TargetLayor, easetype) : CameraReset((float)TimeScaleCount / 100f, TargetLayor, easetype);
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(targetCoroutine);
				waitFlag = false;
			}
			else
			{
				StartCoroutine(targetCoroutine);
			}
		}
		else if (EVENT == "CAMERA_WAIT")
		{
			// CAMERA_WAIT is always awaited and ignores EventWait.
			yield return StartCoroutine(CameraWait());
		}
		else if (EVENT == "CHARA_EFFECT_PREV")
		{
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(CharacterEffectPrev(tempCharaObj, (float)TimeScaleCount / 100f, ParameterNames, Parameters));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(CharacterEffectPrev(tempCharaObj, (float)TimeScaleCount / 100f, ParameterNames, Parameters));
			}
		}
		else if (EVENT == "CHARA_EFFECT")
		{
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(CharacterEffect(tempCharaObj, (float)TimeScaleCount / 100f, ParameterNames, Parameters, PosCode));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(CharacterEffect(tempCharaObj, (float)TimeScaleCount / 100f, ParameterNames, Parameters, PosCode));
			}
		}
		else if (EVENT == "CHARA_EFFECT_RST")
		{
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(CharacterEffectReset(tempCharaObj, (float)TimeScaleCount / 100f, PosCode));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(CharacterEffectReset(tempCharaObj, (float)TimeScaleCount / 100f, PosCode));
			}
		}
		else if (EVENT == "CHARA_JUMP")
		{
			// The jump height is read from the first parameter whatever its name, and it defaults
			// to 10 when the entry has no parameters.
			float jumpHeight = 10f;
			if (ParameterNames.Count > 0)
			{
				jumpHeight = float.Parse(Parameters[0]);
			}
			Debug.Log(TimeScaleCount);
			if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(JumpEffect(tempCharaObj, (float)TimeScaleCount / 100f, jumpHeight));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(JumpEffect(tempCharaObj, (float)TimeScaleCount / 100f, jumpHeight));
			}
		}
		else if (EVENT == "CHARA_SHOCK")
		{
			// A zero count becomes 100 and is passed as is, not divided. A set PosCode selects the
			// character shock effect, and a null PosCode selects ShockMake.
			if (TimeScaleCount == 0)
			{
				TimeScaleCount = 100;
			}
			if (PosCode != null)
			{
				if (EventWait)
				{
					waitFlag = true;
					yield return StartCoroutine(EffectMakeAndLayorSet("CharaShockMake", tempCharaObj, TargetLayor, TimeScaleCount));
					waitFlag = false;
				}
				else
				{
					StartCoroutine(EffectMakeAndLayorSet("CharaShockMake", tempCharaObj, TargetLayor, TimeScaleCount));
				}
			}
			else if (EventWait)
			{
				waitFlag = true;
				yield return StartCoroutine(EffectMakeAndLayorSet("ShockMake", tempCharaObj, TargetLayor, TimeScaleCount));
				waitFlag = false;
			}
			else
			{
				StartCoroutine(EffectMakeAndLayorSet("ShockMake", tempCharaObj, TargetLayor, TimeScaleCount));
			}
		}
		else if (EVENT == "BAR")
		{
			// Zero or negative counts default to 200, giving 2.0. The started coroutine is kept in
			// barShow.
			if (TimeScaleCount <= 0)
			{
				TimeScaleCount = 200;
			}
			StartCoroutine(barShow = BarShow((float)TimeScaleCount / 100f, ParameterNames, Parameters));
		}
		else if (EVENT == "BAR_RST")
		{
			// BAR_RST starts Bar_Del without waiting, with the duration factor TimeScaleCount /
			// 100.
			StartCoroutine(Bar_Del((float)TimeScaleCount / 100f));
		}
		else if (EVENT == "SHAKE")
		{
			shakeResetFlag = false;
			string ShakeMode = "";
			// The defaults are 8 shakes and a size of 5. A count of 300 gives 3 shakes, and a
			// positive posY, already scaled, replaces the size: a stored 1000 gives 10.
			int count = 8;
			float pos = 5f;
			float time = 3f;
			if (ParameterNames.IndexOf("mode") != -1)
			{
				ShakeMode = Parameters[ParameterNames.IndexOf("mode")];
			}
			time = ((ParameterNames.IndexOf("time") == -1) ? 0f : 0f);
			if (TimeScaleCount > 0)
			{
				count = TimeScaleCount / 100;
			}
			if (posY > 0f)
			{
				pos = posY;
			}
			// The mode value selects the animation name: "small" or "big" get their own, and any
			// other value, including none, uses "SHAKE".
			if (ShakeMode == "small")
			{
				if (EventWait)
				{
					waitFlag = true;
					yield return StartCoroutine(Shake("SHAKEfadeSmall", count, pos, time));
					waitFlag = false;
				}
				else
				{
					StartCoroutine(Shake("SHAKEfadeSmall", count, pos, time));
				}
			}
			else if (ShakeMode == "big")
			{
				if (EventWait)
				{
					waitFlag = true;
					yield return StartCoroutine(Shake("SHAKEfadeBig", count, pos, time));
					waitFlag = false;
				}
				else
				{
					StartCoroutine(Shake("SHAKEfadeBig", count, pos, time));
				}
			}
			else
			{
				Debug.Log(pos);
				if (EventWait)
				{
					waitFlag = true;
					yield return StartCoroutine(Shake("SHAKE", count, pos, time));
					waitFlag = false;
				}
				else
				{
					StartCoroutine(Shake("SHAKE", count, pos, time));
				}
			}
		}
		else if (EVENT == "CG_EFFECT")
		{
			string effectName = "";
			// The storage value names the effect used when an "effect" parameter is present.
			if (ParameterNames.Contains("storage"))
			{
				effectName = Parameters[ParameterNames.IndexOf("storage")];
			}
			if (TimeScaleCount == 0)
			{
				TimeScaleCount = 100;
			}
			// ef_time and ef_start are set to "0", or added as "0" when missing. Because the lists
			// belong to the entry, the added names stay in MessageData for later runs.
			if (ParameterNames.IndexOf("ef_time") != -1)
			{
				_ = float.Parse(Parameters[ParameterNames.IndexOf("ef_time")]);
				Parameters[ParameterNames.IndexOf("ef_time")] = "0";
			}
			else
			{
				ParameterNames.Add("ef_time");
				Parameters.Add("0");
			}
			if (ParameterNames.IndexOf("ef_start") != -1)
			{
				_ = float.Parse(Parameters[ParameterNames.IndexOf("ef_start")]);
				Parameters[ParameterNames.IndexOf("ef_start")] = "0";
			}
			else
			{
				ParameterNames.Add("ef_start");
				Parameters.Add("0");
			}
			if (EventWait)
			{
				waitFlag = true;
				// The presence of an "effect" parameter selects ShockEffectALL with the storage
				// name. Otherwise CgEffect gets the full position, scale and parameter set.
				if (ParameterNames.Contains("effect"))
				{
					yield return StartCoroutine(ShockEffectALL(TargetLayor, 0, effectName));
				}
				else
				{
					yield return StartCoroutine(CgEffect(TimeScaleCount, PosCode, TargetLayor, posX, posY, IMGscale, ParameterNames, Parameters));
				}
				waitFlag = false;
			}
			else if (ParameterNames.Contains("effect"))
			{
				StartCoroutine(ShockEffectALL(TargetLayor, 0, effectName));
			}
			else
			{
				StartCoroutine(CgEffect(TimeScaleCount, PosCode, TargetLayor, posX, posY, IMGscale, ParameterNames, Parameters));
			}
		}
		else if (EVENT == "EVAL")
		{
			// The first parameter is evaluated for its effects only. The result is not used.
			EvalProcess(Parameters[0]);
		}
		else if (EVENT == "IF")
		{
			prevText = "";
			// A true condition sets ifflag and lets the following entries run as the branch body.
			if (EvalProcess(Parameters[0]))
			{
				BranchFlag = false;
				ifflag = true;
			}
			else
			{
				// A false condition scans forward from the next entry to the first ELSIF, ELSE or
				// ENDIF at the same depth. A nested IF raises ifCount, and its ENDIF lowers it.
				// The block must be closed by a matching marker, or the scan indexes past the end
				// of MessageData.
				ifCountActive++;
				NowPlayCode++;
				BranchFlag = true;
				ifflag = false;
				ifCount = 0;
				while (true)
				{
					if (MessageData[NowPlayCode].Event == "IF")
					{
						ifCount++;
					}
					if (MessageData[NowPlayCode].Event != "ELSIF" && MessageData[NowPlayCode].Event != "ELSE" && MessageData[NowPlayCode].Event != "ENDIF")
					{
						NowPlayCode++;
						Debug.Log(MessageData[NowPlayCode].Event);
					}
					else if (ifCount <= 0)
					{
						// The scan stops on the marker itself. The increment at the end of the
						// method then moves to the entry after it. For example, a false IF
						// followed by text and then ELSE lands on the first entry of the ELSE
						// body.
						break;
					}
					else
					{
						// A marker of a nested IF is stepped over; its ENDIF closes that level.
						if (MessageData[NowPlayCode].Event == "ENDIF")
						{
							ifCount--;
						}
						NowPlayCode++;
					}
				}
				Debug.Log(MessageData[NowPlayCode].Event);
			}
		}
		else if (EVENT == "ELSIF")
		{
			prevText = "";
			Debug.Log("elsif");
			// ELSIF is tested only while no earlier branch was taken and a false IF has been
			// counted in ifCountActive. A false test skips ahead the same way IF does.
			if (!ifflag && ifCountActive > 0)
			{
				if (EvalProcess(Parameters[0]))
				{
					BranchFlag = false;
					ifflag = true;
				}
				else
				{
					ifCountActive++;
					BranchFlag = true;
					NowPlayCode++;
					ifCount = 0;
					while (true)
					{
						if (MessageData[NowPlayCode].Event == "IF")
						{
							ifCount++;
						}
						if (MessageData[NowPlayCode].Event != "ELSIF" && MessageData[NowPlayCode].Event != "ELSE" && MessageData[NowPlayCode].Event != "ENDIF")
						{
							NowPlayCode++;
							Debug.Log(MessageData[NowPlayCode].Event);
						}
						else if (ifCount <= 0)
						{
							break;
						}
						else
						{
							// A marker of a nested IF is stepped over; its ENDIF closes that level.
							if (MessageData[NowPlayCode].Event == "ENDIF")
							{
								ifCount--;
							}
							NowPlayCode++;
						}
					}
				}
			}
			else
			{
				// A branch was already taken, so this scan skips to the next marker at depth zero.
				// That marker, being another ELSIF or an ELSE, skips again, until ENDIF clears the
				// flags.
				NowPlayCode++;
				BranchFlag = true;
				ifCount = 0;
				while (true)
				{
					if (MessageData[NowPlayCode].Event == "IF")
					{
						ifCount++;
					}
					if (MessageData[NowPlayCode].Event != "ELSIF" && MessageData[NowPlayCode].Event != "ELSE" && MessageData[NowPlayCode].Event != "ENDIF")
					{
						NowPlayCode++;
						Debug.Log(MessageData[NowPlayCode].Event);
					}
					else if (ifCount <= 0)
					{
						break;
					}
					else
					{
						// A marker of a nested IF is stepped over; its ENDIF closes that level.
						if (MessageData[NowPlayCode].Event == "ENDIF")
						{
							ifCount--;
						}
						NowPlayCode++;
					}
				}
			}
		}
		else if (EVENT == "ELSE")
		{
			prevText = "";
			// ELSE opens its body only when no earlier branch ran. Otherwise its body is skipped
			// up to the next marker.
			if (!ifflag && ifCountActive > 0)
			{
				BranchFlag = false;
			}
			else
			{
				ifCount = 0;
				NowPlayCode++;
				while (true)
				{
					if (MessageData[NowPlayCode].Event == "IF")
					{
						ifCount++;
					}
					if (MessageData[NowPlayCode].Event != "ELSIF" && MessageData[NowPlayCode].Event != "ELSE" && MessageData[NowPlayCode].Event != "ENDIF")
					{
						NowPlayCode++;
						Debug.Log(MessageData[NowPlayCode].Event);
					}
					else if (ifCount <= 0)
					{
						break;
					}
					else
					{
						// A marker of a nested IF is stepped over; its ENDIF closes that level.
						if (MessageData[NowPlayCode].Event == "ENDIF")
						{
							ifCount--;
						}
						NowPlayCode++;
					}
				}
			}
		}
		else if (EVENT == "ENDIF")
		{
			// ENDIF resets all branch state so that the next IF starts fresh.
			prevText = "";
			BranchFlag = false;
			ifflag = false;
			ifCountActive = 0;
		}
		else if (EVENT == "CALL")
		{
			// The current scenario name and entry index are saved before the jump. Only one pair
			// is kept, so a second CALL before RETURN overwrites the first.
			CallScenario = LoadScenario;
			CallNo = NowPlayCode;
			ScenarioJump(ParameterNames, Parameters);
		}
		else if (EVENT == "RETURN")
		{
			// RETURN jumps back to the saved scenario with a storage parameter appended to the
			// entry's own lists. It then restores NowPlayCode, and the final increment resumes at
			// the entry after the CALL. With no saved scenario, nothing happens.
			if (CallScenario != "")
			{
				ParameterNames.Add("storage");
				Parameters.Add(CallScenario);
				ScenarioJump(ParameterNames, Parameters);
				NowPlayCode = CallNo;
				CallScenario = "";
				CallNo = 0;
			}
		}
		else if (EVENT == "GLINK")
		{
			// Skip and auto modes stop at choices according to the player's settings, and then the
			// choice is built from the entry's own parameter lists.
			if (staticUIsystem.ToggleSet["SkipStopChoices"])
			{
				SkipMode = false;
			}
			if (staticUIsystem.ToggleSet["AutoStopChoices"])
			{
				AutoMode = false;
			}
			prevText = "";
			StartCoroutine(AddChoice(MessageData[NowPlayCode].EventParameterNames, MessageData[NowPlayCode].EventParameters));
		}
		else if (EVENT == "JUMPSCENARIO")
		{
			prevText = "";
			ScenarioJump(ParameterNames, Parameters);
			// After the jump, the static flags are saved with absolute set to true.
			GetComponent<staticUIsystem>().StaticFlagSave(absolute: true);
		}
		else if (EVENT == "REPLAY_OPEN")
		{
			ReplayOpen(Parameters[0]);
			UpdateAlreadyList();
			GetComponent<staticUIsystem>().StaticFlagSave();
		}
		else if (EVENT == "REPLAY_END")
		{
			// REPLAY_END acts only when the current save name starts with MEMORY. It fades to
			// black with a count of 100 and waits for it, marks "replay" as true, loads TITLE and
			// restarts the title object.
			if (SceneManagementSys.SAVENAME.StartsWith("MEMORY"))
			{
				yield return StartCoroutine(BK_FADEIN(100, Color.black));
				OnePlayDataManager.me.SetBoolList("replay", value: true);
				SceneManager.LoadScene("TITLE");
				GetComponent<staticUIsystem>().toTitleReset();
				GetComponent<staticUIsystem>().TitleObj.SetActive(value: true);
				GetComponent<staticUIsystem>().TitleObj.GetComponent<TITLEsys>().Start();
			}
		}
		else if (EVENT == "CG_OPEN")
		{
			int index = -1;
			if (ParameterNames.Contains("filenames"))
			{
				// The positions are fixed: Parameters[0] is the CG group number and Parameters[1]
				// is a comma-separated file list.
				string[] fileNames = Parameters[1].Split(',');
				for (int i = 0; i < fileNames.Length; i++)
				{
					// The row read is group + 1, and the index is the file's position minus 1.
					// With group 3 and a file at position 5, listCg[4] is read and 4 is passed on.
					// A file not found gives -2.
					index = CSVDataManager.instance.listCg[int.Parse(Parameters[0]) + 1].IndexOf(fileNames[i]) + 1 - 2;
					CgOpen(Parameters[0], index);
				}
			}
			else
			{
				// Without filenames, the index passed on is -1.
				CgOpen(Parameters[0], index);
			}
			UpdateAlreadyList();
			GetComponent<staticUIsystem>().StaticFlagSave();
		}
		else if (EVENT == "VOICE_OPEN")
		{
			int flag_pattern = 10;
			int flag_namePattern = 1;
			if (ParameterNames.Contains("image_pattern"))
			{
				flag_pattern = int.Parse(Parameters[ParameterNames.IndexOf("image_pattern")]) * 10;
			}
			if (ParameterNames.Contains("name_pattern"))
			{
				flag_namePattern = int.Parse(Parameters[ParameterNames.IndexOf("name_pattern")]);
			}
			// The key is built from the first parameter, so "12" gives VoiceOpen12. Value and
			// defaults work the same as for VoiceOpen events.
			string VoicePattern = "VoiceOpen" + Parameters[0];
			if (staticUIsystem.VoiceOpenFlag.ContainsKey(VoicePattern))
			{
				staticUIsystem.VoiceOpenFlag[VoicePattern] = flag_pattern + flag_namePattern;
				UpdateAlreadyList();
				GetComponent<staticUIsystem>().StaticFlagSave();
			}
			else
			{
				staticUIsystem.VoiceOpenFlag.Add(VoicePattern, flag_pattern + flag_namePattern);
				UpdateAlreadyList();
				GetComponent<staticUIsystem>().StaticFlagSave();
			}
		}
		else if (EVENT == "FLAG_OPEN")
		{
			// The flag is stored as "sf." plus the name with the value "True" (true.ToString()).
			// It is written to both Values and GlobalSystemValue, adding or overwriting in each.
			FlagOpen(Parameters[0]);
			if (Values.ContainsKey("sf." + Parameters[0]))
			{
				Values["sf." + Parameters[0]] = true.ToString();
				if (!staticUIsystem.GlobalSystemValue.ContainsKey("sf." + Parameters[0]))
				{
					staticUIsystem.GlobalSystemValue.Add("sf." + Parameters[0], true.ToString());
				}
				else
				{
					staticUIsystem.GlobalSystemValue["sf." + Parameters[0]] = true.ToString();
				}
			}
			else
			{
				Values.Add("sf." + Parameters[0], true.ToString());
				if (!staticUIsystem.GlobalSystemValue.ContainsKey("sf." + Parameters[0]))
				{
					staticUIsystem.GlobalSystemValue.Add("sf." + Parameters[0], true.ToString());
				}
				else
				{
					staticUIsystem.GlobalSystemValue["sf." + Parameters[0]] = true.ToString();
				}
			}
			UpdateAlreadyList();
			GetComponent<staticUIsystem>().StaticFlagSave();
		}
		else if (EVENT == "SOUND_OPEN")
		{
			// Each unlock event is followed by a refresh of the already-seen list and a flag save.
			SoundOpen(Parameters[0]);
			UpdateAlreadyList();
			GetComponent<staticUIsystem>().StaticFlagSave();
		}
		else if (EVENT == "RETURN_TITLE")
		{
			// Flags are saved before the fade and the scene load, so unlock progress is kept when
			// leaving to the title.
			UpdateAlreadyList();
			GetComponent<staticUIsystem>().StaticFlagSave(absolute: true);
			yield return StartCoroutine(BK_FADEIN(100, Color.black));
			SceneManager.LoadScene("TITLE");
			GetComponent<staticUIsystem>().toTitleReset();
			GetComponent<staticUIsystem>().TitleObj.SetActive(value: true);
			GetComponent<staticUIsystem>().TitleObj.GetComponent<TITLEsys>().Start();
		}
		else if (EVENT == "SCENARIO_STOP")
		{
			// SCENARIO_STOP sets isChoiced with selectChoice -1.
			isChoiced = true;
			selectChoice = -1;
		}
		else if (EVENT == "Label")
		{
			// For a Label entry, the record's Name field holds the label.
			nowLabel = tempName;
		}
		else if (EVENT == "CHAPTERSET")
		{
			// At a chapter change, skip and auto modes stop according to the player's settings,
			// and the entry's Name becomes the chapter name.
			if (staticUIsystem.ToggleSet["SkipStopEndChapter"])
			{
				SkipMode = false;
			}
			if (staticUIsystem.ToggleSet["AutoStopEndChapter"])
			{
				AutoMode = false;
			}
			ChapterName = tempName;
		}
		else if (EVENT == "MOVIE_PLAY")
		{
			PlayMovie(ParameterNames, Parameters);
		}
		else if (EVENT == "CACHE_CLEAR")
		{
			// Resources.UnloadUnusedAssets is started but not awaited, so the step continues while
			// the unload runs.
			Resources.UnloadUnusedAssets();
		}
		else if (EVENT == "SHAKE_RESET")
		{
			float MoveTime = 0f;
			if (ParameterNames.Contains("time"))
			{
				// The time is read from Parameters[0] whenever a time name appears anywhere in the
				// list, and it is converted from milliseconds, so 500 gives 0.5 s.
				MoveTime = float.Parse(Parameters[0]) / 1000f;
			}
			StartCoroutine(ShakeReset(MoveTime));
		}
		else if (EVENT == "DEBUG_STOP")
		{
			// DEBUG_STOP turns both auto and skip modes off.
			AutoMode = false;
			SkipMode = false;
		}
		// This is the single place where a normal entry moves the pointer on, and it also steps
		// past any branch marker a skip scan stopped on.
		if (!loopIfFlag)
		{
			NowPlayCode++;
		}
	}
}

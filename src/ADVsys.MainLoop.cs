/*
 * Runs the scenario player: a coroutine that checks input, modes and open UI each pass and, when
 * the story may move on, handles the script entry at NowPlayCode in MessageData. Entries with main
 * text are typed into the message window one character at a time, may start a voice and are
 * written to the backlog. Entries without text carry an Event name that is dispatched to
 * character, background, camera, sound, branch, flag and scene handlers, each either awaited
 * (EventWait) or started without waiting. Event entries set cont so several run in one frame,
 * while a text entry ends the frame. Each run ends by yielding once and starting a fresh MainLoop,
 * so all state between frames lives in fields such as NowPlayCode, prevText, prevFlag, SkipMode,
 * AutoMode and the branch flags.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public partial class ADVsys : MonoBehaviour
{
	/// <summary>
	/// Handles script entries until one of them is a text line or the advance condition fails, then
	/// restarts itself a frame later. Other methods steer it only through shared fields:
	/// NowPlayCode picks the entry, isChoiced suspends it, and FirstWait forces one advance.
	/// </summary>
	public IEnumerator MainLoop()
	{

		//メインループ用ブール変数を一度falseにする
		cont = false;
		// One pass either does nothing (the advance condition fails) or handles exactly the entry
		// at NowPlayCode and moves NowPlayCode on.
		do
		{
			//ここからメインループ開始
			//ここから本文処理開始
			//本文処理全体（ループの外に実装する）
			if (MessageData == null)
			{
				// Leaving here skips the restart at the bottom, so the chain of MainLoop
				// coroutines stops until something starts MainLoop again.
				yield break;
			}
			//ここから本文処理はじめ
			if (MessageData[NowPlayCode].MainText != null)
			{
				// Outline state changes only for lines with more than one visible character once
				// text tags are removed; a one-character line keeps the previous outline settings.
				if (1 < TextTagRemove(MessageData[NowPlayCode].MainText).Length)
				{
					// A line counts as already seen when its index is in AlreadyReadNum or the
					// save name marks a memory replay; both reset alreadyTextFlag and insertNum.
					if (AlreadyReadNum.Contains(NowPlayCode) || SceneManagementSys.SAVENAME.Contains("MEMORY"))
					{
						MaintextUI.outlineColor = Color.black;
						ALLMaintextUI.outlineColor = Color.black;
						NameUI.outlineColor = Color.black;
						ALLNameUI.outlineColor = Color.black;
						alreadyTextFlag = false;
						insertNum = 0;
					}
					else
					{

						// An unread line that follows a "[cm]" line sets alreadyTextFlag, while
						// the name outlines are left as they are.
						if (prevText.Contains("[cm]"))
						{
							MaintextUI.outlineColor = Color.black;
							ALLMaintextUI.outlineColor = Color.black;
							alreadyTextFlag = true;
							insertNum = 0;
						}
					}
				}
			}
			// Cleared again so that a text entry ends the do loop; only the event branch sets it
			// back to true.
			cont = false;

			// The transparency sliders are percentages turned into alpha, e.g. TPbase 60 gives
			// alpha 0.6. They are reapplied every pass so a slider change shows at once.
			BaseMessageWaku.GetComponent<Image>().color = new Color(1f, 1f, 1f, (1f * staticUIsystem.SliderSet["TPbase"]) / 100);
			BaseMessageWaku2.GetComponent<Image>().color = new Color(1f, 1f, 1f, (1f * staticUIsystem.SliderSet["TPbase"]) / 100);
			ALLMessageWaku.GetComponent<Image>().color = new Color(1f, 1f, 1f, (1f * staticUIsystem.SliderSet["TPall"]) / 100);
			//スキップ速度の取得
			if (!isChoiced)
			{
				// The whole advance block is skipped while isChoiced is set, which SCENARIO_STOP
				// turns on; the loop then only polls until something clears it.
				HighSkip = staticUIsystem.ToggleSet["SkipSpeedHigh"];

				//オート時の処理
				AutoDelay = 0;
				// Auto mode holds the loop here before the advance check; skip mode bypasses this
				// wait entirely.
				if (AutoMode && !SkipMode)
				{
					// The wait in seconds is 10 minus a tenth of AutoSpeed, e.g. AutoSpeed 80
					// waits 2 seconds and AutoSpeed 100 does not wait at all.
					while (AutoDelay < 10 - (staticUIsystem.SliderSet["AutoSpeed"] * 0.1f))
					{
						// Time is counted only while parentUIset[0] is hidden, so an open menu
						// pauses the auto countdown instead of letting it run out.
						if (!GetComponent<staticUIsystem>().parentUIset[0].activeSelf)
						{
							AutoDelay += Time.deltaTime;
						}

						// The wait ends early on high-speed skip, when auto is turned off, when
						// the last text had no "[l]" stop, when the previous entry was an event,
						// or on a click or Return.
						if ((HighSkip && SkipMode) || (!AutoMode || !prevText.Contains("[l]") || MessageData[NowPlayCode - 1].Event != null) || Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return))
						{
							AutoDelay = 0;
							break;
						}

						yield return null;
					}
					AutoDelay = 0;
				}

				// loopifFlag marks that a branch scan already placed NowPlayCode on the next entry
				// to run; playedCode keeps the index this pass began with for the read mark.
				bool loopifFlag = false;
				int playedCode = NowPlayCode;
				// prevText is searched with IndexOf and Contains below, so a null value is
				// replaced by an empty string first.
				if (prevText == null) { prevText = ""; }
				// The story advances on any of: an unblocked click or wheel-down above the menu
				// strip with one UI open (only this path honours CheckStop); Return taken by
				// FrameKeyManager this frame; in auto mode, a voice that is not playing,
				// voiceplayingCheckFlag, or a click above the menu; skip mode, prevFlag, or a
				// previous text with no "[l]" stop. Any of the listed panels, a fade or
				// directionStopFlag blocks all of these. FirstWait bypasses everything, blockers
				// included.
				if ((!CheckStop && ((Input.GetMouseButtonDown(0) || Input.GetAxis("Mouse ScrollWheel") < 0f) && MousePosUtil.IsMouseInScreen() && !PointerMenuCheck() && Input.mousePosition.y > GetComponent<staticUIsystem>().Menu.rectTransform.anchoredPosition.y + 80 && GetComponent<staticUIsystem>().GetActiveUiCount() == 1) || ((Input.GetKeyDown(KeyCode.Return) && FrameKeyManager.instance.getFrameKey(KeyCode.Return)) || AutoMode && ((!GetComponent<SoundSys>().VoicePlayingCheck() || voiceplayingCheckFlag) || (Input.GetMouseButtonDown(0) &&!  PointerMenuCheck() && Input.mousePosition.y > GetComponent<staticUIsystem>().Menu.rectTransform.anchoredPosition.y + 80)) || (SkipMode || prevFlag || prevText.IndexOf("[l]") == -1))) && !(directionStopFlag || fadeFlag || GetComponent<staticUIsystem>().saveloadUI.activeSelf || GetComponent<staticUIsystem>().parentUIset[0].activeSelf || LogBoxUIPanel.activeSelf) || FirstWait)
				{
					{

						// Writes the previous text, prevFlag and the current entry to the error
						// log on every advance.
						Debug.LogError("Main1 Log");
						Debug.LogError(prevText);
						Debug.LogError(prevFlag);
						Debug.LogError(MessageData[NowPlayCode].MainText);
						Debug.LogError(NowPlayCode);
						Debug.LogError(MessageData[NowPlayCode].Event);
					}

					// FirstWait forces a single advance and is cleared so later passes go through
					// the normal condition.
					if (FirstWait)
					{
						FirstWait = false;
					}
					// A player click or Return sets voiceplayingCheckFlag, which lets auto mode
					// continue without waiting for the current voice to finish.
					if (!CheckStop && ((Input.GetMouseButtonDown(0) || Input.GetAxis("Mouse ScrollWheel") < 0f) && !PointerMenuCheck() && MousePosUtil.IsMouseInScreen() && Input.mousePosition.y > GetComponent<staticUIsystem>().Menu.rectTransform.anchoredPosition.y + 80 && GetComponent<staticUIsystem>().GetActiveUiCount() == 1) || Input.GetKeyDown(KeyCode.Return) && FrameKeyManager.instance.getFrameKey(KeyCode.Return))
					{
						voiceplayingCheckFlag = true;
					}


					// clickOut stays false until the first frame of the character wait has passed,
					// so the click that started this line cannot also complete it.
					bool clickOut = false;
					//リンク先へ進んだ場合
					if (voiceLink && MessageData[NowPlayCode].MainText != null && MessageData[NowPlayCode].MainText.Contains("[l]"))
					{
						// After a VOICE_PLAY sets voiceLink, each following "[l]" line is counted;
						// the second one clears voiceLink and the counter.
						voiceMeCount++;
						if (voiceMeCount > 1)
						{
							voiceLink = false;
							voiceMeCount = 0;
						}

					}
					//既読以降でスキップ解除していれば
					if (!AlreadyReadNum.Contains(NowPlayCode) && !SceneManagementSys.SAVENAME.Contains("MEMORY"))
					{
						Debug.Log(NowPlayCode);
						Debug.Log(AlreadyReadNum.Count);
						Debug.Log("未読到達");
						if (ctrl_press)
						{
							SkipMode = false;
							Debug.Log("スキップ解除C");
							skipCancelOnce = true;
						}
						// Skip stops when "SkipStopNoRead" is on or "SkipNonStopNoRead" is off;
						// holding Shift also sets skipCancelOnce.
						if (staticUIsystem.ToggleSet["SkipStopNoRead"] || !staticUIsystem.ToggleSet["SkipNonStopNoRead"])
						{
							SkipMode = false;
							Debug.Log("スキップ解除");
							if (shift_press)
							{
								skipCancelOnce = true;
							}
						}
					}
					// On a click, wheel-down or accepted Return, the toggle at ToggleObjSet[34]
					// decides whether all playing voices are stopped before the next line starts.
					if (Input.GetMouseButtonDown(0) || Input.GetAxis("Mouse ScrollWheel") < 0f || (Input.GetKeyDown(KeyCode.Return) && FrameKeyManager.instance.getFrameKey(KeyCode.Return)))
					{
						if (GetComponent<staticUIsystem>().ToggleObjSet[34].GetComponent<Toggle>().isOn)//ボイス止めるなら//ボイス止めるなら
						{
							GetComponent<SoundSys>().AllVoiceStop();
						}

					}

					//本文処理とボイス再生//本文処理とボイス再生//本文処理とボイス再生//本文処理とボイス再生//本文処理とボイス再生//本文処理とボイス再生
					if (MessageData[NowPlayCode].MainText != null && MessageData[NowPlayCode].MainText != string.Empty)
					{
						// Both checkCross images are made fully transparent while a new line is
						// being typed.
						Color tempC = checkCross[0].color;
						tempC.a = 0;
						checkCross[0].color = tempC;
						checkCross[1].color = tempC;
						// TextUpdate runs before tempMassega and charNum are read by the typing
						// loop below.
						TextUpdate(MessageData[NowPlayCode].MainText);

						// The name, panel and typing steps run only for lines that contain the
						// "[l]" stop marker.
						if (MessageData[NowPlayCode].MainText.IndexOf("[l]") != -1 && !clickOut)
						{
							// The raw name is shown first; if a matching character record exists
							// it is replaced by that record's jname below.
							NameUI.text = MessageData[NowPlayCode].Name;
							if (MessageData[NowPlayCode].Name != null)
							{
								// The trimmed name is written back into the entry, so the
								// character lookups and later uses see the name without trailing
								// spaces.
								MessageData[NowPlayCode].Name = MessageData[NowPlayCode].Name.TrimEnd();
							}
							// A character record matches when either its jname or its name equals
							// the speaker name; List.Find returns the first such record or null.
							if (characterDates.Find((CharacterDate n) =>
							{
								return n.jname == MessageData[NowPlayCode].Name || n.name == MessageData[NowPlayCode].Name;
							}) != null)
							{
								if (characterDates.Find((CharacterDate n) => n.name == MessageData[NowPlayCode].Name || n.jname == MessageData[NowPlayCode].Name).color != "")
								{
									Color c = NameUI.color;
									// An empty color string keeps the current name color;
									// otherwise the record's HTML color string (for example
									// "#FF8800") is parsed into the name color.
									ColorUtility.TryParseHtmlString(characterDates.Find((CharacterDate n) => n.name == MessageData[NowPlayCode].Name || n.jname == MessageData[NowPlayCode].Name).color, out c);
									NameUI.color = c;
								}
								NameUI.text = characterDates.Find((CharacterDate n) => n.name == MessageData[NowPlayCode].Name || n.jname == MessageData[NowPlayCode].Name).jname;
							}
							// In Allmode the name is also resolved for the full-screen panel, and
							// only the full-screen panel is shown; otherwise only the base panel
							// follows AllmodeActive.
							if (Allmode)
							{
								if (characterDates.Find((CharacterDate n) => n.jname == MessageData[NowPlayCode].Name || n.name == MessageData[NowPlayCode].Name) != null)
								{
									if (characterDates.Find((CharacterDate n) => n.name == MessageData[NowPlayCode].Name || n.jname == MessageData[NowPlayCode].Name).color != "")
									{
										Color c = ALLNameUI.color;
										ColorUtility.TryParseHtmlString(characterDates.Find((CharacterDate n) => n.jname == MessageData[NowPlayCode].Name || n.name == MessageData[NowPlayCode].Name).color, out c);
										ALLNameUI.color = c;
									}
									ALLNameUI.text = characterDates.Find((CharacterDate n) => n.jname == MessageData[NowPlayCode].Name || n.name == MessageData[NowPlayCode].Name).jname;
								}

								BaseMessagePanel.SetActive(false);
								ALLMessagePanel.SetActive(AllmodeActive);
							}
							else
							{
								BaseMessagePanel.SetActive(AllmodeActive);
								ALLMessagePanel.SetActive(false);
							}

							//テキスト送り
							int tempLess = TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))).Length - TextMaxLegthSetByte(TextTagRemove(tempMassega)).Length;
							if (Allmode)
							{
								// In Allmode the bound uses the unpadded length, so the extra
								// characters from TextEmptySet are not stepped through.
								tempLess = 0;
							}
							// crossFlag is false while characters are being revealed and set to
							// true once the full text is in place.
							crossFlag = false;


							// Each step shows the first i characters, starting from charNum. With
							// a padded length of 23 and charNum 0, this gives 24 steps, from empty
							// to the full 23 characters.
							for (int i = charNum; i <= TextMaxLegthSetByte(TextTagRemove(tempMassega)).Length + tempLess; i++)
							{
								tempC.a = 0;
								checkCross[0].color = tempC;
								checkCross[1].color = tempC;

								// The substring always comes from the padded string, whose length
								// equals the loop bound, so Substring(0, i) stays in range.
								MaintextUI.SetText(InsertColorText(TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))).Substring(0, i), false));
								if (Allmode)
								{
									ALLMaintextUI.SetText(InsertColorText(TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))).Substring(0, i), false));
								}
								//テキストウェイト取得
								int textSpeed = staticUIsystem.SliderSet["TextSpeed"];
								float elapsedTime = 0f;
								// Each character waits (100 - TextSpeed) / 1000 seconds, e.g.
								// TextSpeed 70 gives 0.03 s; at 100 the wait loop does not run and
								// the line appears at once.
								while (elapsedTime < (100 - textSpeed) / 1000f)
								{
									// Skip mode drops the per-character wait but still steps
									// through the characters once per loop turn.
									if (SkipMode)
									{
										break;
									}
									// A later click, wheel-down or Return above the menu, with no
									// other UI, settings or log open, completes the line at once.
									if ((Input.GetMouseButtonDown(0) || Input.GetAxis("Mouse ScrollWheel") < 0f || (Input.GetKeyDown(KeyCode.Return) && FrameKeyManager.instance.getFrameKey(KeyCode.Return))) && clickOut && !PointerMenuCheck() && Input.mousePosition.y > GetComponent<staticUIsystem>().Menu.rectTransform.anchoredPosition.y + 80 && GetComponent<staticUIsystem>().GetActiveUiCount() == 1 && !GetComponent<staticUIsystem>().parentUIset[0].activeSelf && !LogBoxUIPanel.activeSelf)
									{
										voiceplayingCheckFlag = true;
										if (AutoMode)
										{
											AutoDelay = 0;
										}
										// Jumping i to the unpadded length ends the for loop after
										// this step, unless TextEmptySet added characters, in
										// which case only those remain.
										i = TextMaxLegthSetByte(TextTagRemove(tempMassega)).Length;
										MaintextUI.SetText(InsertColorText(TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))).Substring(0, i), false));

										if (Allmode)
										{
											ALLMaintextUI.text = InsertColorText(TextMaxLegthSetByte(TextTagRemove(tempMassega)).Substring(0, i), false);
										}
										// The frame is yielded before leaving so this click is not
										// also read as the advance input on the next pass.
										yield return null;
										break;
									}
									// From here on, a click counts as completing the line.
									clickOut = true;


									yield return null;
									// While directionStopFlag is set, the elapsed time is frozen,
									// so typing pauses without losing its place.
									if (!directionStopFlag)
									{
										elapsedTime += Time.deltaTime;
									}
								}
								AutoDelay = 0;

								// Any key press or NoWait ends the typing loop; the full text is
								// then written just below.
								if (Input.anyKeyDown || NoWait)
								{
									voiceplayingCheckFlag = true;

									break;
								}
							}
							crossFlag = true;
							// The full padded text is always written at the end, whichever way the
							// loop was left.
							MaintextUI.SetText(InsertColorText(TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))), false));
							if (Allmode)
							{
								ALLMaintextUI.text = InsertColorText(TextMaxLegthSetByte(TextTagRemove(tempMassega)), false);
							}
							// PreMessage keeps the finished, padded text of this line.
							PreMessage = TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega)));
							// A voice plays only when the entry has a nonzero VoiceNum and either
							// HmuteMode is off or the speaker is not the character under key "1"
							// of CharacterDataTableSet.
							if (MessageData[NowPlayCode].VoiceNum != 0 && (!HmuteMode || MessageData[NowPlayCode].Name != GetComponent<staticUIsystem>().CharacterDataTableSet["1"].CodeNAME))
							{
								if (staticUIsystem.IndivisualVoiceMute.ContainsKey(""))
								{
									bool IVoicePlay = staticUIsystem.IndivisualVoiceMute[MessageData[NowPlayCode].Name];
									StartCoroutine(GetComponent<SoundSys>().OneTimeVoice(MessageData[NowPlayCode].Name, MessageData[NowPlayCode].VoiceNum));

								}
								else
								{
									StartCoroutine(GetComponent<SoundSys>().OneTimeVoice(MessageData[NowPlayCode].Name, MessageData[NowPlayCode].VoiceNum));
								}
							}
						}
					}
					else       //その他処理の実行
					{
						// When the entry before this event was a "[cm]" line, the main and name
						// texts of both panels are cleared before the event runs.
						if (NowPlayCode > 0)
						{
							if (MessageData[NowPlayCode - 1].MainText != null && MessageData[NowPlayCode - 1].MainText.IndexOf("[cm]") != -1)
							{
								MaintextUI.SetText("");
								ALLMaintextUI.SetText("");
								NameUI.SetText("");
								ALLNameUI.SetText("");
							}
						}


						// Events do not end the frame: cont keeps the do loop going so the next
						// entry is handled in the same frame unless an awaited event yields.
						cont = true;

						string EVENT = MessageData[NowPlayCode].Event;
						string PosCode = MessageData[NowPlayCode].PosCode;
						int CharNum = MessageData[NowPlayCode].CharaIMGnum;
						// TS holds TimeScale times 100, truncated, e.g. TimeScale 1.5 gives 150;
						// many handlers divide by 100 again to get seconds.
						int TS = (int)(100 * MessageData[NowPlayCode].TimeScale);
						// posX and posY are scaled by 0.01, so a value of 250 becomes 2.5.
						float X = MessageData[NowPlayCode].posX * 0.01f;
						float Y = MessageData[NowPlayCode].posY * 0.01f;
						float IMGscale = MessageData[NowPlayCode].IMGscale;
						bool EventWait = MessageData[NowPlayCode].EventWait;
						string TargetLayor = MessageData[NowPlayCode].TargetLayor;
						List<string> ParameterNames = MessageData[NowPlayCode].EventParameterNames;
						List<string> Parameters = MessageData[NowPlayCode].EventParameters;

						//ゲーム内部系の処理
						//キャラ関連の処理

						Image tempCharaObj = null;
						// The target character image is chosen by the explicit position code "r",
						// "l", "rr", "ll" or "ctr" first.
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
						//ポジション指定がなければ名前から探す
						else if (MessageData[NowPlayCode].Name == charaNames[3])
						{
							tempCharaObj = Rchara;
						}
						else if (MessageData[NowPlayCode].Name == charaNames[1])
						{
							tempCharaObj = Lchara;
						}
						else if (MessageData[NowPlayCode].Name == charaNames[4])
						{
							tempCharaObj = RRchara;
						}
						else if (MessageData[NowPlayCode].Name == charaNames[0])
						{
							tempCharaObj = LLchara;
						}
						else if (MessageData[NowPlayCode].Name == charaNames[2])
						{
							tempCharaObj = CTRchara;
						}
						//それもなければ、空いているポジションから
						else if (PosCode == null)
						{
							if (LLchara.sprite == null) { tempCharaObj = LLchara; }
							else if (Lchara.sprite == null) { tempCharaObj = Lchara; }
							else if (CTRchara.sprite == null) { tempCharaObj = CTRchara; }
							else if (Rchara.sprite == null) { tempCharaObj = Rchara; }
							else if (RRchara.sprite == null) { tempCharaObj = RRchara; }
						}




						// prevEvent records every event name, including ones that match no branch
						// below.
						prevEvent = EVENT;

						//キャラ立ち絵指定系
						//フェードイン
						if (EVENT == "FADEIN")
						{
							// Every awaited event uses the same pattern: yielding on the started
							// coroutine holds the main loop until the effect ends, while the
							// unawaited form lets the next entry run in the same frame.
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(CharaFadeIN(tempCharaObj, CharNum, TS, X, Y, IMGscale));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(CharaFadeIN(tempCharaObj, CharNum, TS, X, Y, IMGscale));
							}
						}
						if (EVENT == "FADEIN_TR")
						{
							if (EventWait)
							{
								yield return StartCoroutine(CharaFadeIN_TR(tempCharaObj, CharNum, TS, X, Y, IMGscale));
							}
							else
							{
								StartCoroutine(CharaFadeIN_TR(tempCharaObj, CharNum, TS, X, Y, IMGscale));
							}
						}
						//直立のみ用表示
						if (EVENT == "CHARA_SHOW")//直立のみ用
						{
							if (EventWait)
							{
								yield return StartCoroutine(CharaShow(tempCharaObj, MessageData[NowPlayCode].Name, TS, EventWait, ParameterNames, Parameters));
							}
							else
							{
								StartCoroutine(CharaShow(tempCharaObj, MessageData[NowPlayCode].Name, TS, EventWait, ParameterNames, Parameters));
							}
						}
						//フェードアウト
						else if (EVENT == "FADEOUT")
						{
							if (EventWait)
							{
								yield return StartCoroutine(CharaFadeOUT(tempCharaObj, TS, X, Y));
							}
							else
							{
								StartCoroutine(CharaFadeOUT(tempCharaObj, TS, X, Y));
							}
						}
						//直立のみ用画面外へ避難
						else if (EVENT == "CHARA_HIDE")
						{
							// CHARA_HIDE moves with the "side" parameter when given and otherwise
							// passes "that_place".
							string HideCharaMove = "that_place";
							if (ParameterNames.Contains("side"))
							{
								HideCharaMove = Parameters[ParameterNames.IndexOf("side")];
							}
							if (EventWait)
							{
								yield return StartCoroutine(CharaHide(tempCharaObj, TS, false, HideCharaMove));
							}
							else
							{
								StartCoroutine(CharaHide(tempCharaObj, TS, false, HideCharaMove));
							}
						}
						//全員画面外へ避難
						else if (EVENT == "CHARA_HIDE_ALL")
						{
							if (EventWait)
							{
								yield return StartCoroutine(CharaHideALL(TS));
							}
							else
							{
								StartCoroutine(CharaHideALL(TS));
							}
						}
						else if (EVENT == "CHARA_NEW")
						{
							// CHARA_NEW is always started without waiting, whatever EventWait
							// says.
							StartCoroutine(Chara_new(MessageData[NowPlayCode].Name, ParameterNames, Parameters));
						}

						//立ち絵順番指定
						if (EVENT == "FRONT")
						{
							// The last sibling is drawn over the others in Unity UI, and the first
							// behind them.
							tempCharaObj.transform.SetAsLastSibling();
						}

						// EVENT holds one value, so at most one of these separate if statements
						// and else-if chains can match an entry.
						if (EVENT == "BACK")
						{
							tempCharaObj.transform.SetAsFirstSibling();
						}

						//立ち絵移動
						else if (EVENT == "MOVE")
						{
							if (EventWait)
							{
								yield return StartCoroutine(MOVE(tempCharaObj, TS, X, Y, IMGscale));
							}
							else
							{
								StartCoroutine(MOVE(tempCharaObj, TS, X, Y, IMGscale));
							}
						}
						else if (EVENT == "SORT")
						{
							if (EventWait)
							{
								yield return StartCoroutine(SORT(TS));
							}
							else
							{
								StartCoroutine(SORT(TS));
							}
						}
						//画面ぼかし
						else if (EVENT == "BLUR")
						{
							// A zero time is replaced by 1000 before being passed to BLUR.
							if (TS == 0)
							{
								TS = 1000;
							}
							float degree = defBlurValue;
							if (ParameterNames.Contains("degree"))
							{
								// degree is a percentage of defBlurValue: 50 gives half.
								degree = ((float.Parse(Parameters[ParameterNames.IndexOf("degree")])) / 100f) * defBlurValue;
							}
							// Blur is created and started only when no BlurPanel exists; if one
							// already exists, this event does nothing.
							if (BlurPanel == null)
							{
								yield return StartCoroutine(EffectMakeAndLayorSet("BlurMake", tempCharaObj, TargetLayor));
								if (EventWait)
								{
									waitFlag = true;
									yield return StartCoroutine(BLUR(TS, degree));
									waitFlag = false;
								}
								else
								{
									StartCoroutine(BLUR(TS, degree));
								}
							}
						}
						//画面演出
						else if (EVENT == "SHOCK")
						{
							// SHOCK waits for the effect object to be made and layered, then
							// starts Shock without waiting for it.
							yield return StartCoroutine(EffectMakeAndLayorSet("ShockMake", tempCharaObj, TargetLayor));
							StartCoroutine(Shock());
						}
						else if (EVENT == "SHOCK_C")
						{
							yield return StartCoroutine(EffectMakeAndLayorSet("CharaShockMake", tempCharaObj, TargetLayor));
						}
						else if (EVENT == "BLUR_RST")
						{
							// BLUR_RST divides the time by 100 again, e.g. TimeScale 2 gives TS
							// 200 and passes 2, while zero becomes 1000.
							if (TS == 0)
							{
								TS = 1000;
							}
							else
							{
								TS = TS / 100;
							}
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(BLURcancel(TS));
							}
							else
							{
								StartCoroutine(BLURcancel(TS));
							}
						}
						else if (EVENT == "big" || EVENT == "large" || EVENT == "small" || EVENT == "normal")
						{
							if (EventWait)
							{
								// The event name itself is the size keyword and is passed twice to
								// SIZEchange.
								yield return StartCoroutine(SIZEchange(EVENT, tempCharaObj, TS, EVENT));
							}
							else
							{
								StartCoroutine(SIZEchange(EVENT, tempCharaObj, TS, EVENT));
							}
						}
						else if (EVENT == "ZOOMIN")
						{
							if (EventWait)
							{
								// The zoom target is the scaled position (X, Y, 0) with IMGscale
								// as the zoom amount.
								yield return StartCoroutine(ZoomIN(new Vector3((X) / 1f, (Y) / 1f, 0), IMGscale));
							}
							else
							{
								StartCoroutine(ZoomIN(new Vector3((X) / 1f, (Y) / 1f, 0), IMGscale));
							}
						}
						else if (EVENT == "ZOOMOUT")
						{
							if (EventWait)
							{
								yield return StartCoroutine(ZoomOUT(new Vector3((X) / 1f, (Y) / 1f, 0), IMGscale));
							}
							else
							{
								StartCoroutine(ZoomOUT(new Vector3((X) / 1f, (Y) / 1f, 0), IMGscale));
							}
						}

						//ここから背景演出

						//背景フェード演出
						else if (EVENT == "BK_FADE")
						{
							// The three background fades force EventWait on, so they always hold
							// the main loop until the fade ends.
							EventWait = true;

							Color col = Color.black;
							if (ParameterNames.IndexOf("color") != -1)
							{
								// A "color" parameter written like "0xFF0000" is turned into
								// "#FF0000" before HTML parsing; without it the fade color is
								// black.
								ColorUtility.TryParseHtmlString(Parameters[ParameterNames.IndexOf("color")].Replace("0x", "#"), out col);
							}
							//対象のコルーチンが実行中なら
							if (m_nowFadeCor != null)
							{
								// A fade still tracked in m_nowFadeCor is stopped first, so two
								// fades never drive the background at once.
								StopCoroutine(m_nowFadeCor);
							}
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(BK_FADE(TS, col));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(BK_FADE(TS, col));
							}
						}
						else if (EVENT == "BK_FADEIN")
						{
							EventWait = true;

							Color col = Color.black;
							if (ParameterNames.IndexOf("color") != -1)
							{
								ColorUtility.TryParseHtmlString(Parameters[ParameterNames.IndexOf("color")].Replace("0x", "#"), out col);
							}
							//対象のコルーチンが実行中なら
							if (m_nowFadeCor != null)
							{
								StopCoroutine(m_nowFadeCor);
							}
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(BK_FADEIN(TS, col));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(BK_FADEIN(TS, col));
							}
						}
						else if (EVENT == "BK_FADEOUT")
						{
							EventWait = true;
							//対象のコルーチンが実行中なら
							if (m_nowFadeCor != null)
							{
								StopCoroutine(m_nowFadeCor);
							}
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(BK_FADEOUT(TS));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(BK_FADEOUT(TS));
							}
						}
						else if (EVENT == "CG_SHOW")
						{
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(CG_SHOW(TS, TargetLayor, ParameterNames, Parameters));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(CG_SHOW(TS, TargetLayor, ParameterNames, Parameters));
							}
						}
						else if (EVENT == "CGDEL")
						{
							if (EventWait)
							{
								// EVENT.Substring(2) turns "CGDEL" into "DEL" for CGIMGSet.
								yield return StartCoroutine(CGIMGSet(EVENT.Substring(2), TargetLayor, false));
							}
							else
							{
								StartCoroutine(CGIMGSet(EVENT.Substring(2), TargetLayor, false));
							}
						}
						//ここから個別処理
						else if (EVENT.Length >= 9 && EVENT.Substring(0, 9) == "VoiceOpen")
						{
							// The event name must be "VoiceOpen" followed by digits, e.g.
							// "VoiceOpen12"; any other suffix makes int.Parse throw.
							int num = int.Parse(EVENT.Substring(9));
							int resultimg = 10;
							int resultname = 1;
							if (ParameterNames.Contains("image_pattern"))
							{
								// The stored value is image_pattern times 10 plus name_pattern,
								// e.g. 2 and 3 give 23; the defaults give 11.
								resultimg = int.Parse(Parameters[ParameterNames.IndexOf("image_pattern")]) * 10;
							}
							if (ParameterNames.Contains("name_pattern"))
							{
								resultname = int.Parse(Parameters[ParameterNames.IndexOf("name_pattern")]);
							}
							// Adding a new key or updating an existing one both refresh the read
							// lists and save the static flags at once.
							if (staticUIsystem.VoiceOpenFlag.ContainsKey(EVENT))
							{
								staticUIsystem.VoiceOpenFlag[EVENT] = resultimg + resultname;
								UpdateAlreadyList();
								GetComponent<staticUIsystem>().StaticFlagSave();
							}
							else
							{
								staticUIsystem.VoiceOpenFlag.Add(EVENT, resultimg + resultname);
								UpdateAlreadyList();
								GetComponent<staticUIsystem>().StaticFlagSave();
							}


						}
						else if (EVENT == "ALLmode")
						{
							// ALLmode hides the cross marks, clears both panels' texts and turns
							// on the full-screen panel.
							checkCross[0].color = new Color(1f, 1f, 1f, 0f);
							checkCross[1].color = new Color(1f, 1f, 1f, 0f);
							MessageEndDelta = 0;
							MaintextUI.text = "";
							ALLMaintextUI.text = "";
							NameUI.text = "";
							ALLNameUI.text = "";
							AllmodeActive = true;
							Allmode = true;
							MessagePanelClose = false;
							ALLMessagePanel.SetActive(true);



						}
						else if (EVENT == "ENDALLmode")
						{
							// ENDALLmode also resets charNum, prevText and tempMassega, so the
							// next line starts typing from its first character without waiting on
							// the old "[l]".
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
							// BASEmode clears the texts like ALLmode but keeps Allmode off and
							// opens the base panel.
							checkCross[0].color = new Color(1f, 1f, 1f, 0f);
							checkCross[1].color = new Color(1f, 1f, 1f, 0f);
							MessageEndDelta = 0;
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
							// ENDBASEmode resets the same text state as ENDALLmode but leaves
							// Allmode unchanged.
							charNum = 0;
							MaintextUI.text = "";
							ALLMaintextUI.text = "";
							NameUI.text = "";
							ALLNameUI.text = "";
							tempMassega = "";
							prevText = "";
							AllmodeActive = false;
							MessagePanelClose = true;
							BaseMessagePanel.SetActive(false);
							nextLogFlag = true;

						}
						else if (EVENT == "SELECT")
						{
							// Reaching a choice stops skip and auto only when the matching
							// settings toggles are on.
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
							// With the "AdultPlayerMute" setting off, HmuteMode is forced off;
							// with it on, each Hmute event flips HmuteMode, so pairs of events
							// bracket a muted stretch.
							if (!staticUIsystem.ToggleSet["AdultPlayerMute"])
							{

								HmuteMode = false;
							}
							else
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

						}
						else if (EVENT == "BGM_PLAY")
						{
							// Looping defaults to on; a "loop" parameter must be "true" or "false"
							// (any case) or bool.Parse throws.
							int loopNum = ParameterNames.IndexOf("loop");
							bool loop = true;
							if (loopNum != -1)
							{
								loop = bool.Parse(Parameters[loopNum]);
							}
							// Loop points are given in milliseconds and converted to seconds; -1
							// means that point was not given.
							float loopstart = -1;
							float loopend = -1;
							if (ParameterNames.IndexOf("loop_start") != -1)
							{
								loopstart = float.Parse(Parameters[ParameterNames.IndexOf("loop_start")]) / 1000f;
							}
							if (ParameterNames.IndexOf("loop_end") != -1)
							{
								loopend = float.Parse(Parameters[ParameterNames.IndexOf("loop_end")]) / 1000f;
							}
							if (ParameterNames.IndexOf("play_start") != -1)
							{
								_ = float.Parse(Parameters[ParameterNames.IndexOf("play_start")]) / 1000f;
							}
							for (int i = 0; i < ParameterNames.Count; i++)
							{
								string FileName;
								int DataNum;

								bool volume = true;
								//status番号を見つける
								if (ParameterNames[i].StartsWith("storage"))
								{
									FileName = Parameters[i];
									// The slot number follows "storage" in the parameter name and
									// is one-based, e.g. "storage2" sets slot index 1.
									DataNum = int.Parse(ParameterNames[i].Remove(0, "storage".Length));
									// The matching "volume" parameter with the same number sets
									// the volume flag; only the exact value "true" keeps it on,
									// and without it the flag stays true.
									int vol = ParameterNames.IndexOf("volume" + ParameterNames[i].Remove(0, "storage".Length));
									if (vol != -1)
									{
										if (Parameters[vol] == "true")
										{
											volume = true;
										}
										else
										{
											volume = false;
										}
									}
									// BGMstorage keeps the file name per slot index; slot numbers
									// must fit the array or the write throws.
									BGMstorage[DataNum - 1] = FileName;
									StartCoroutine(GetComponent<SoundSys>().BgmPlayResource(DataNum - 1, FileName, volume, loop, loopstart, loopend, -1f));
								}

							}

						}
						else if (EVENT == "BGM_FADE")
						{
							// The "time" value is in milliseconds; if several time parameters
							// appear, the last one is used.
							float time = 0f;
							for (int i = 0; i < ParameterNames.Count; i++)
							{
								if (ParameterNames[i].StartsWith("time"))
								{
									time = float.Parse(Parameters[i]) / 1000;
								}
							}
							bool dataIsTrue = false;
							for (int i = 0; i < ParameterNames.Count; i++)
							{
								if (ParameterNames[i].StartsWith("storage"))
								{
									dataIsTrue = true;
									// For BGM_FADE each storage value must be "true" or "false":
									// true passes the slot as the second BgmFadeout argument,
									// false as the third.
									bool vol = bool.Parse(Parameters[i]);
									int volstatus = int.Parse(ParameterNames[i].Remove(0, "storage".Length));
									if (vol)
									{
										StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, volstatus - 1, -1));
									}
									else
									{
										StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, -1, volstatus - 1));
									}
								}
							}
							if (!dataIsTrue)
							{
								// With no storage parameter, slot indexes 0 to 9 are all passed as
								// the second argument.
								for (int i = 0; i < 10; i++) //storageが省略なら全部
								{
									StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, i, -1));
								}
							}
						}
						//BGM停止処理
						else if (EVENT == "BGM_STOP")
						{
							float time = 0f;
							int storage = -1;
							if (ParameterNames.Count > 0)
							{
								for (int i = 0; i < ParameterNames.Count; i++)
								{
									if (ParameterNames[i].StartsWith("storage"))
									{
										// Here the slot comes from the value, whose first seven
										// characters are dropped, e.g. "storage3" gives index 2;
										// values shorter than seven characters throw.
										storage = int.Parse(Parameters[i].Remove(0, "storage".Length)) - 1;
									}
									if (ParameterNames[i].StartsWith("time"))
									{
										time = float.Parse(Parameters[i]) / 1000;
									}
								}
							}

							if (storage != -1)
							{
								StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, -1, storage));
							}
							else
							{
								// With no storage parameter, indexes 0 to 9 are all passed as the
								// third argument with the same time.
								for (int i = 0; i < 10; i++)
								{
									StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, -1, i));
								}
							}
						}

						else if (EVENT == "BGM_FADEOUT")
						{
							float time = 0f;
							int StageTarget = -1;
							int StageIntarget = -1;
							for (int i = 0; i < ParameterNames.Count; i++)
							{
								if (ParameterNames[i].StartsWith("time"))
								{
									time = float.Parse(Parameters[i]) / 1000;
								}
								if (ParameterNames[i].StartsWith("storage_out"))
								{
									// storage_out and storage_in values are cut the same way, so
									// "storage2" gives index 1; a missing one stays -1.
									StageTarget = int.Parse(Parameters[i].Remove(0, "storage".Length)) - 1;
								}
								if (ParameterNames[i].StartsWith("storage_in"))
								{
									StageIntarget = int.Parse(Parameters[i].Remove(0, "storage".Length)) - 1;
								}

							}
							StartCoroutine(GetComponent<SoundSys>().BgmFadeout(time, StageIntarget, StageTarget));

						}
						else if (EVENT == "BGS_PLAY")
						{
							for (int i = 0; i < ParameterNames.Count; i++)
							{
								string FileName;
								int BGS_NO;

								bool loop = false;
								//status番号を見つける
								if (ParameterNames[i].StartsWith("storage"))
								{
									FileName = Parameters[i];
									BGS_NO = int.Parse(ParameterNames[i].Remove(0, "storage".Length));
									// The one "pattern_h" parameter sets looping for every BGS
									// slot in the event.
									int loopint = ParameterNames.IndexOf("pattern_h");
									if (loopint != -1)
									{
										loop = bool.Parse(Parameters[loopint]);
									}
									BGSstorage[BGS_NO - 1] = FileName;
									StartCoroutine(GetComponent<SoundSys>().BgsPlayRes(BGS_NO - 1, FileName, true, loop));
								}
							}
						}

						else if (EVENT == "BGS_STOP")
						{
							// With no parameters at all, BgsStop receives -1 instead of a slot
							// index.
							if (ParameterNames.Count > 0)
							{
								for (int i = 0; i < ParameterNames.Count; i++)
								{
									if (ParameterNames[i].StartsWith("storage"))
									{
										int BGS_NO = int.Parse(Parameters[i].Remove(0, "storage".Length));
										StartCoroutine(GetComponent<SoundSys>().BgsStop(BGS_NO - 1));
									}
								}
							}
							else
							{
								StartCoroutine(GetComponent<SoundSys>().BgsStop(-1));

							}
						}
						else if (EVENT == "BGS_FADEIN")
						{
							float time = 0f;

							for (int i = 0; i < ParameterNames.Count; i++)
							{
								string FileName;
								int BGS_NO;
								bool loop = false;
								// Time and storage are read in a single pass, so a "time"
								// parameter affects only storage parameters listed after it;
								// earlier ones fade in over 0 seconds.
								if (ParameterNames[i].StartsWith("time"))
								{
									time = float.Parse(Parameters[i]) / 1000;
								}
								if (ParameterNames[i].StartsWith("storage"))
								{
									FileName = Parameters[i];
									BGS_NO = int.Parse(ParameterNames[i].Remove(0, "storage".Length));
									int loopint = ParameterNames.IndexOf("pattern_h");
									if (loopint != -1)
									{
										loop = bool.Parse(Parameters[loopint]);
									}
									BGSstorage[BGS_NO - 1] = FileName;
									StartCoroutine(GetComponent<SoundSys>().BgsFadeinRes(time, BGS_NO - 1, FileName, loop));
								}
							}

						}
						else if (EVENT == "BGS_FADEOUT")
						{
							float time = 0f;
							int BGS_NO = -1;


							for (int i = 0; i < ParameterNames.Count; i++)
							{

								if (ParameterNames[i].StartsWith("time"))
								{
									time = float.Parse(Parameters[i]) / 1000;
								}
								if (ParameterNames[i].StartsWith("storage_out"))
								{
									// The slot value is cut like the BGM values, e.g. "storage1"
									// gives index 0; without storage_out, -1 is passed.
									BGS_NO = int.Parse(Parameters[i].Remove(0, "storage".Length)) - 1;
								}
							}

							StartCoroutine(GetComponent<SoundSys>().BgsFadeout(time, BGS_NO));

						}
						else if (EVENT == "SE_PLAY")
						{
							// clear="true" stops every sound effect before the new ones start;
							// SeStop is started without waiting.
							if (ParameterNames.IndexOf("clear") != -1 && Parameters[ParameterNames.IndexOf("clear")] == "true")
							{
								StartCoroutine(GetComponent<SoundSys>().SeStop(-1));
							}
							for (int i = 0; i < ParameterNames.Count; i++)
							{
								string FileName;
								int SE_NO;
								bool loop = false;

								if (ParameterNames[i].StartsWith("storage"))
								{
									FileName = Parameters[i];
									SE_NO = int.Parse(ParameterNames[i].Remove(0, "storage".Length));
									int loopint = ParameterNames.IndexOf("pattern_h");
									if (loopint != -1)
									{
										loop = bool.Parse(Parameters[loopint]);
									}

									StartCoroutine(GetComponent<SoundSys>().SePlayRes(SE_NO - 1, FileName, loop));
								}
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
										int seNo = int.Parse(Parameters[i].Remove(0, "storage".Length));
										StartCoroutine(GetComponent<SoundSys>().SeStop(seNo - 1));
									}
								}
							}
							else
							{
								StartCoroutine(GetComponent<SoundSys>().SeStop(-1));

							}
						}
						else if (EVENT == "VOICE_PLAY")
						{
							// Voices are cleared first by default; a "clear" parameter can turn
							// that off.
							bool clear = true;
							int clearIndex = ParameterNames.IndexOf("clear");
							bool pattern_h = false;
							int pattern_h_num = ParameterNames.IndexOf("pattern_h");
							if (clearIndex != -1)
							{
								clear = bool.Parse(Parameters[clearIndex]);
							}
							// pattern_h comes from its parameter only while the toggle at
							// ToggleObjSet[15] is on, and setting it also turns off clearing.
							if (pattern_h_num != -1 && GetComponent<staticUIsystem>().ToggleObjSet[15].GetComponent<Toggle>().isOn)
							{
								pattern_h = bool.Parse(Parameters[pattern_h_num]);
								clear = false;
							}
							// Clearing is awaited, so old voices are stopped before any new one
							// starts.
							if (clear)
							{
								yield return StartCoroutine(GetComponent<SoundSys>().VoiceStop(-1));
							}

							// The toggle at ToggleObjSet[31] forces pattern_h on when the
							// parameter left it off.
							if (!pattern_h && GetComponent<staticUIsystem>().ToggleObjSet[31].GetComponent<Toggle>().isOn)
							{
								pattern_h = true;
								clear = false;
							}
							for (int i = 0; i < ParameterNames.Count; i++)
							{
								if (ParameterNames[i].StartsWith("storage"))
								{
									string FileName = Parameters[i];
									int VOICE_NO = int.Parse(ParameterNames[i].Remove(0, "storage".Length));
									int vol = ParameterNames.IndexOf("volume" + ParameterNames[i].Remove(0, "storage".Length));
									if (vol != -1)
									{
										// volumeNames keeps the per-slot volume name; without a
										// matching "volume" parameter the slot keeps its earlier
										// value.
										volumeNames[VOICE_NO - 1] = Parameters[vol];
									}
									voiceStorage[VOICE_NO - 1] = FileName;

									voiceLink = false;
									// With pattern_h on, the file is only recorded in voiceStorage
									// and no voice is started.
									if (!pattern_h)
									{
										voiceLink = true;
										// A voice muted in IndivisualVoiceMute sets
										// voiceplayingCheckFlag, so auto mode does not wait for
										// it; otherwise the flag is cleared and auto waits for the
										// voice.
										if (staticUIsystem.IndivisualVoiceMute.TryGetValue(volumeNames[VOICE_NO - 1], out bool Mute))
										{
											if (!Mute)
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
										else
										{
											if (voiceplayingCheckFlag)
											{
												voiceplayingCheckFlag = false;
											}
										}
										//キャラ名+数で管理
										StartCoroutine(GetComponent<SoundSys>().VoicePlayCharRes(VOICE_NO - 1, FileName, volumeNames[VOICE_NO - 1], false));
									}
								}

							}
						}

						//ボイス停止
						else if (EVENT == "VOICE_STOP")
						{
							// With parameters, each storage value is cut to its slot number; with
							// none, every voice is stopped immediately.
							if (ParameterNames.Count > 0)
							{
								for (int i = 0; i < ParameterNames.Count; i++)
								{
									if (ParameterNames[i].StartsWith("storage"))
									{
										int voiceNo = int.Parse(Parameters[i].Remove(0, "storage".Length));
										StartCoroutine(GetComponent<SoundSys>().VoiceStop(voiceNo - 1));

									}
								}
							}
							else
							{
								GetComponent<SoundSys>().AllVoiceStop();

							}
						}

						//ウェイト時間がある場合
						else if (EVENT == "WAIT")
						{
							LogClose();
							// WAIT divides TS by 100 and then by 1000, so TimeScale is in
							// milliseconds: 1500 gives TS 150000 and a 1.5 s wait.
							float wait = TS / 100f / 1000f;
							yield return StartCoroutine(WAIT(wait));
						}
						else if (EVENT == "CG_DELETE")
						{
							if (EventWait)
							{
								yield return StartCoroutine(CG_DELETE(TS, TargetLayor));
							}
							else
							{
								StartCoroutine(CG_DELETE(TS, TargetLayor));
							}
						}
						else if (EVENT == "CAMERA")
						{
							// A time of zero or less becomes TS 100, one second.
							if (TS <= 0)
							{
								TS = 100;
							}
							// The camera coroutine is kept in targetCoroutine so CAMERARST can
							// stop it.
							targetCoroutine = CameraEffect(TS / 100f, TargetLayor, ParameterNames, Parameters);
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

						//カメラ位置をリセット
						else if (EVENT == "CAMERARST")
						{
							//上書きする場合は戻してから
							if (targetCoroutine != null)
							{
								// A running camera effect is stopped before the reset starts, so
								// the two never move the camera together.
								StopCoroutine(targetCoroutine);
							}

							string delay_type = "";
							//time=0以下は無効
							if (TS <= 0)
							{
								TS = 100;
							}
							if (ParameterNames.IndexOf("ease_type") != -1)
							{
								delay_type = Parameters[ParameterNames.IndexOf("ease_type")];
							}

							// Only an empty layer name selects the reset of every layer; any other
							// value, null included, resets the named layer.
							if (TargetLayor != "")
							{
								targetCoroutine = CameraReset(TS / 100f, TargetLayor, delay_type);

							}
							else
							{
								targetCoroutine = CameraResetALL(TS / 100f, TargetLayor, delay_type); //ターゲットをセットなしなら全部

							}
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
							// CAMERA_WAIT is always awaited.
							yield return StartCoroutine(CameraWait());
						}
						else if (EVENT == "CHARA_EFFECT_PREV")
						{
							if (EventWait)
							{
								waitFlag = true;
								// The character effects take TS / 100 as seconds, e.g. TimeScale
								// 0.5 gives 0.5 s.
								yield return StartCoroutine(CharacterEffectPrev(tempCharaObj, (TS / 100f), ParameterNames, Parameters));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(CharacterEffectPrev(tempCharaObj, (TS / 100f), ParameterNames, Parameters));
							}
						}
						else if (EVENT == "CHARA_EFFECT")
						{
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(CharacterEffect(tempCharaObj, (TS / 100f), ParameterNames, Parameters, PosCode));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(CharacterEffect(tempCharaObj, (TS / 100f), ParameterNames, Parameters, PosCode));
							}
						}
						else if (EVENT == "CHARA_EFFECT_RST")
						{
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(CharacterEffectReset(tempCharaObj, (TS / 100f), PosCode));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(CharacterEffectReset(tempCharaObj, (TS / 100f), PosCode));
							}
						}

						//キャラクター指定部分効果演出
						else if (EVENT == "CHARA_JUMP")
						{
							// The jump height is the first parameter value, whatever its name;
							// with no parameters it is 10.
							float jumpheight = 10f;
							if (ParameterNames.Count > 0)
							{
								jumpheight = float.Parse(Parameters[0]);
							}
							Debug.Log(TS);
							if (EventWait)
							{
								waitFlag = true;
								yield return StartCoroutine(JumpEffect(tempCharaObj, TS / 100f, jumpheight));
								waitFlag = false;
							}
							else
							{
								StartCoroutine(JumpEffect(tempCharaObj, TS / 100f, jumpheight));
							}

						}
						else if (EVENT == "CHARA_SHOCK")
						{
							if (TS == 0)
							{
								TS = 100;
							}
							// With a position code the shock is made on the character; without one
							// the full-screen shock is used.
							if (PosCode != null)
							{
								if (EventWait)
								{
									waitFlag = true;
									yield return StartCoroutine(EffectMakeAndLayorSet("CharaShockMake", tempCharaObj, TargetLayor, TS));
									waitFlag = false;
								}
								else
								{
									StartCoroutine(EffectMakeAndLayorSet("CharaShockMake", tempCharaObj, TargetLayor, TS));
								}
							}
							else
							{
								if (EventWait)
								{
									waitFlag = true;
									yield return StartCoroutine(EffectMakeAndLayorSet("ShockMake", tempCharaObj, TargetLayor, TS));
									waitFlag = false;
								}
								else
								{
									StartCoroutine(EffectMakeAndLayorSet("ShockMake", tempCharaObj, TargetLayor, TS));
								}

							}
						}

						//ゲージ表示のために参照する変数
						else if (EVENT == "BAR")
						{
							if (TS <= 0)
							{
								// A bar with no time uses TS 200, so it appears over 2 seconds.
								TS = 200;
							}
							// The bar coroutine is stored in barShow before it starts, so it can
							// be referenced later.
							StartCoroutine(barShow = BarShow(TS / 100f, ParameterNames, Parameters));
						}

						else if (EVENT == "BAR_RST")
						{
							StartCoroutine(Bar_Del(TS / 100f));
						}
						else if (EVENT == "SHAKE")
						{
							shakeResetFlag = false;
							string DirectionType = "";
							// Shake defaults are 8 shakes, height 5 and 3 seconds; each can be
							// overridden below.
							int shakenum = 8;
							float ShakeY = 5f;
							float ShakeTime = 3f;

							if (ParameterNames.IndexOf("mode") != -1)
							{
								DirectionType = Parameters[ParameterNames.IndexOf("mode")];

							}
							if (ParameterNames.IndexOf("time") != -1)  //時間がある場合は代入
							{
								// The "time" parameter is in milliseconds, e.g. 1500 gives 1.5 s.
								ShakeTime = ((float.Parse(Parameters[ParameterNames.IndexOf("time")])) / 1000f);
							}
							if (TS > 0)
							{
								// The shake count comes from the time field, e.g. TimeScale 12
								// gives TS 1200 and 12 shakes.
								shakenum = TS / 100;
							}
							if (Y > 0)
							{
								// ShakeY takes the scaled posY, so posY 800 gives height 8.
								ShakeY = Y;
							}

							// The "mode" parameter picks the shake animation: "small", "big", or
							// the plain one for anything else.
							if (DirectionType == "small")
							{
								if (EventWait)
								{
									waitFlag = true;
									yield return StartCoroutine(Shake("SHAKEfadeSmall", shakenum, ShakeY, ShakeTime));
									waitFlag = false;
								}
								else
								{
									StartCoroutine(Shake("SHAKEfadeSmall", shakenum, ShakeY, ShakeTime));
								}

							}
							else if (DirectionType == "big")
							{
								if (EventWait)
								{
									waitFlag = true;
									yield return StartCoroutine(Shake("SHAKEfadeBig", shakenum, ShakeY, ShakeTime));
									waitFlag = false;
								}
								else
								{
									StartCoroutine(Shake("SHAKEfadeBig", shakenum, ShakeY, ShakeTime));
								}

							}
							else
							{
								Debug.Log(ShakeY);
								if (EventWait)
								{
									waitFlag = true;
									yield return StartCoroutine(Shake("SHAKE", shakenum, ShakeY, ShakeTime));
									waitFlag = false;
								}
								else
								{
									StartCoroutine(Shake("SHAKE", shakenum, ShakeY, ShakeTime));
								}
							}
						}

						//CGに関する部分の効果だけ
						else if (EVENT == "CG_EFFECT")
						{
							string setcgName = "";
							if (ParameterNames.Contains("storage"))
							{
								setcgName = Parameters[ParameterNames.IndexOf("storage")];
							}
							if (TS == 0)
							{
								TS = 100;
							}
							// ef_time and ef_start are given in seconds and stored times 100, e.g.
							// 1.5 becomes 150; ef_time defaults to 100.
							int ef_time = 100;
							int ef_delaly = 0;
							if (ParameterNames.IndexOf("ef_time") != -1)
							{
								ef_time = ((int)(float.Parse(Parameters[ParameterNames.IndexOf("ef_time")]) * 100f));
							}
							if (ParameterNames.IndexOf("ef_start") != -1)
							{
								ef_delaly = ((int)(float.Parse(Parameters[ParameterNames.IndexOf("ef_start")]) * 100f));
							}
							if (EventWait)
							{
								waitFlag = true;
								// Having an "effect" parameter, whatever its value, selects
								// ShockEffectALL with the storage name; otherwise CgEffect gets
								// the position, scale and all parameters.
								if (ParameterNames.Contains("effect"))
								{
									yield return StartCoroutine(ShockEffectALL(TargetLayor, ef_time, setcgName, ef_delaly));
								}
								else
								{
									yield return StartCoroutine(CgEffect(TS, PosCode, TargetLayor, X, Y, IMGscale, ParameterNames, Parameters));
								}
								waitFlag = false;



							}
							else
							{
								if (ParameterNames.Contains("effect"))
								{
									StartCoroutine(ShockEffectALL(TargetLayor, ef_time, setcgName, ef_delaly));
								}
								else
								{
									StartCoroutine(CgEffect(TS, PosCode, TargetLayor, X, Y, IMGscale, ParameterNames, Parameters));
								}
							}
						}
						else if (EVENT == "EVAL")
						{

							// EVAL runs the first parameter as an expression and ignores its
							// result.
							EvalProcess(Parameters[0]);


						}
						else if (EVENT == "IF")
						{

							Debug.LogError("Startif");
							Debug.LogError(NowPlayCode);
							// Emptying prevText means the entry after a branch marker advances
							// without waiting for a click, since the previous text now has no
							// "[l]".
							prevText = "";
							//eval if
							if (EvalProcess(Parameters[0]))
							{
								// A true condition just continues into the branch body; ifflag
								// records that a branch of this IF was taken.
								BranchFlag = false;
								ifflag = true;
							}
							else  //IF条件外なら
							{
								// A false condition skips forward from the entry after the IF to
								// the next ELSIF, ELSE or ENDIF at the same nesting depth.
								ifCountActive++;
								NowPlayCode++;
								BranchFlag = true;
								ifflag = false;
								ifCount = 0;
								// Nested IFs raise ifCount and their ENDIFs lower it. Example:
								// IF(false) a IF b ENDIF ELSE c ENDIF skips a, counts the inner
								// IF, skips b, lowers the count at the inner ENDIF, and stops on
								// ELSE. A matching marker must exist, as the scan has no other
								// stop.
								while (true)
								{
									if (MessageData[NowPlayCode].Event == "IF")
									{
										ifCount++;
									}

									if ((MessageData[NowPlayCode].Event != "ELSIF") && (MessageData[NowPlayCode].Event != "ELSE") && (MessageData[NowPlayCode].Event != "ENDIF"))
									{
										NowPlayCode++;

										Debug.Log(MessageData[NowPlayCode].Event);
									}
									else if (ifCount <= 0)
									{
										// NowPlayCode now points at the marker itself, so the next
										// pass runs that ELSIF, ELSE or ENDIF.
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

								// loopifFlag keeps the increment at the end of the block from
								// stepping past the marker.
								loopifFlag = true;


								Debug.Log(MessageData[NowPlayCode].Event);
							}
						}

						else if (EVENT == "ELSIF")
						{
							prevText = "";
							Debug.Log("elsif");
							// ELSIF tests its condition only when an IF is open and no earlier
							// branch was taken.
							if (!ifflag && ifCountActive > 0)
							{
								// next label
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

										if ((MessageData[NowPlayCode].Event != "ELSIF") && (MessageData[NowPlayCode].Event != "ELSE") && (MessageData[NowPlayCode].Event != "ENDIF"))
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
									loopifFlag = true;
								}
							}
							else
							{
								// When a branch was already taken, or no IF is open, ELSIF skips
								// to the next marker at its level without evaluating anything.
								NowPlayCode++;
								BranchFlag = true;

								ifCount = 0;
								while (true)
								{
									if (MessageData[NowPlayCode].Event == "IF")
									{
										ifCount++;
									}

									if ((MessageData[NowPlayCode].Event != "ELSIF") && (MessageData[NowPlayCode].Event != "ELSE") && (MessageData[NowPlayCode].Event != "ENDIF"))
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
								loopifFlag = true;

							}
						}
						else if (EVENT == "ELSE")
						{
							prevText = "";
							// ELSE runs its body only when an IF is open and nothing was taken;
							// otherwise it skips ahead to the matching marker.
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

									if ((MessageData[NowPlayCode].Event != "ELSIF") && (MessageData[NowPlayCode].Event != "ELSE") && (MessageData[NowPlayCode].Event != "ENDIF"))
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
								loopifFlag = true;
							}
						}
						else if (EVENT == "ENDIF")
						{
							// ifflag, BranchFlag and ifCountActive are single values rather than
							// one per nesting depth, and any ENDIF resets all three.
							prevText = "";
							BranchFlag = false;
							ifflag = false;
							ifCountActive = 0;

							Debug.LogError("endif");
							Debug.LogError(NowPlayCode);
						}

						//サブルーチン呼び出し
						else if (EVENT == "CALL")
						{
							// CALL stores one return point (scenario name and entry index), so a
							// second CALL before RETURN replaces the first.
							CallScenario = LoadScenario;
							CallNo = NowPlayCode;
							ScenarioJump(ParameterNames, Parameters);

						}

						//サブルーチン反帰
						else if (EVENT == "RETURN")
						{
							// RETURN does nothing unless a CALL stored a scenario; it then jumps
							// back by adding a "storage" parameter naming that scenario.
							if (CallScenario != "")
							{
								ParameterNames.Add("storage");
								Parameters.Add(CallScenario);
								ScenarioJump(ParameterNames, Parameters);
								// NowPlayCode is set to the CALL entry after the jump, and the
								// increment at the end of the block resumes on the entry after it;
								// e.g. CALL at 40 resumes at 41.
								NowPlayCode = CallNo;
								CallScenario = "";
								CallNo = 0;
							}

						}
						//選択肢召喚
						else if (EVENT == "GLINK")
						{
							// Choices stop skip and auto when the matching settings toggles are
							// on.
							if (staticUIsystem.ToggleSet["SkipStopChoices"])
							{
								SkipMode = false;
							}
							if (staticUIsystem.ToggleSet["AutoStopChoices"])
							{
								AutoMode = false;
							}
							prevText = "";
							// The choice coroutine gets the entry's own parameter lists and is not
							// awaited.
							StartCoroutine(AddChoice(MessageData[NowPlayCode].EventParameterNames, MessageData[NowPlayCode].EventParameters));
						}

						else if (EVENT == "JUMPSCENARIO")
						{
							prevText = "";
							// After jumping, the static flags are saved with StaticFlagSave(true).
							ScenarioJump(ParameterNames, Parameters);
							GetComponent<staticUIsystem>().StaticFlagSave(true);
						}
						else if (EVENT == "REPLAY_OPEN")
						{
							ReplayOpen(Parameters[0]);
							UpdateAlreadyList();
							GetComponent<staticUIsystem>().StaticFlagSave();
						}
						else if (EVENT == "REPLAY_END")
						{

							// REPLAY_END acts only when the save name starts with "MEMORY"; it
							// fades to black over TS 100, marks "replay", and returns to the title
							// scene.
							if (SceneManagementSys.SAVENAME.StartsWith("MEMORY"))
							{
								yield return StartCoroutine(BK_FADEIN(100, Color.black));
								OnePlayDataManager.me.SetBoolList("replay", true);
								SceneManager.LoadScene("TITLE");
								GetComponent<staticUIsystem>().toTitleReset();
								GetComponent<staticUIsystem>().TitleObj.SetActive(true);
								GetComponent<staticUIsystem>().TitleObj.GetComponent<TITLEsys>().Start();
							}

						}
						//CG感想
						else if (EVENT == "CG_OPEN")
						{
							int index = -1;
							if (ParameterNames.Contains("filenames"))
							{
								// CG_OPEN reads its parameters by position: the first value is the
								// CG group and the second is a comma-separated list of file names.
								string[] filenames = Parameters[1].Split(',');

								for (int i = 0; i < filenames.Length; i++)
								{
									index = CSVDataManager.instance.listCg[int.Parse(Parameters[0]) + 1].IndexOf(filenames[i]) + 1 - 2; //なぜか起動時のシーンの関係で1ズれてるので終わり-2
									CgOpen(Parameters[0], index);
								}
							}
							else
							{
								// Without "filenames", CgOpen receives index -1.
								CgOpen(Parameters[0], index);
							}
							UpdateAlreadyList();
							GetComponent<staticUIsystem>().StaticFlagSave();

						}
						//通常ボイス解放フラグオン
						else if (EVENT == "VOICE_OPEN")
						{
							int resultimg = 10;
							int resultname = 1;
							if (ParameterNames.Contains("image_pattern"))
							{
								resultimg = int.Parse(Parameters[ParameterNames.IndexOf("image_pattern")]) * 10;
							}
							if (ParameterNames.Contains("name_pattern"))
							{
								resultname = int.Parse(Parameters[ParameterNames.IndexOf("name_pattern")]);
							}

							//static小変更
							string voiceName = "VoiceOpen" + Parameters[0];
							if (staticUIsystem.VoiceOpenFlag.ContainsKey(voiceName))
							{
								staticUIsystem.VoiceOpenFlag[voiceName] = resultimg + resultname;
								UpdateAlreadyList();
								GetComponent<staticUIsystem>().StaticFlagSave();
							}
							else
							{
								staticUIsystem.VoiceOpenFlag.Add(voiceName, resultimg + resultname);
								UpdateAlreadyList();
								GetComponent<staticUIsystem>().StaticFlagSave();
							}
						}
						//追加フラグもオン
						else if (EVENT == "FLAG_OPEN")
						{
							// FLAG_OPEN writes the flag both to the local Values under "sf." plus
							// its name and to GlobalSystemValue, adding or updating each key.
							FlagOpen(Parameters[0]);
							//以下ローカル
							if (Values.ContainsKey("sf." + Parameters[0]))
							{
								// true.ToString() stores the string "True", so readers of these
								// values must compare with that capitalization.
								Values["sf." + Parameters[0]] = true.ToString();

								//グローバル変数に記録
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

								//グローバル変数に記録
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
						//Soundモードオン
						else if (EVENT == "SOUND_OPEN")
						{
							SoundOpen(Parameters[0]);
							UpdateAlreadyList();
							GetComponent<staticUIsystem>().StaticFlagSave();
						}
						else if (EVENT == "RETURN_TITLE")
						{
							UpdateAlreadyList();
							// Progress and static flags are saved before the fade, so they are
							// kept when the title scene replaces this one.
							GetComponent<staticUIsystem>().StaticFlagSave(true);

							yield return StartCoroutine(BK_FADEIN(100, Color.black));
							//static消したときに追加
							SceneManager.LoadScene("TITLE");
							GetComponent<staticUIsystem>().toTitleReset();
							GetComponent<staticUIsystem>().TitleObj.SetActive(true);
							GetComponent<staticUIsystem>().TitleObj.GetComponent<TITLEsys>().Start();
						}
						else if (EVENT == "SCENARIO_STOP")
						{
							// SCENARIO_STOP sets isChoiced, which makes later passes skip the
							// advance block until it is cleared; selectChoice -1 records that no
							// choice was made.
							isChoiced = true;
							selectChoice = -1;
						}
						//ラベル名登録
						else if (EVENT == "Label")
						{
							// Label and chapter entries carry their text in the Name field.
							nowLabel = MessageData[NowPlayCode].Name;
						}
						else if (EVENT == "CHAPTERSET")
						{
							// A chapter change stops skip and auto only when the matching settings
							// toggles are on.
							if (staticUIsystem.ToggleSet["SkipStopEndChapter"])
							{
								SkipMode = false;
							}
							if (staticUIsystem.ToggleSet["AutoStopEndChapter"])
							{
								AutoMode = false;
							}
							ChapterName = MessageData[NowPlayCode].Name;
						}

						else if (EVENT == "MOVIE_PLAY")
						{
							PlayMovie(ParameterNames,Parameters);
						}

						else if (EVENT == "CACHE_CLEAR")
						{
							// Resources.UnloadUnusedAssets frees assets that nothing references
							// any more.
							Resources.UnloadUnusedAssets();
						}
						else if (EVENT == "SHAKE_RESET")
						{
							float time = 0;
							if (ParameterNames.Contains("time"))
							{
								// SHAKE_RESET reads the first parameter value as milliseconds
								// whenever a "time" parameter exists; otherwise it resets at once.
								time = float.Parse(Parameters[0]) / 1000f;
							}
							StartCoroutine(ShakeReset(time));
						}
						else if(EVENT == "DEBUG_STOP")
						{
							AutoMode = false;
							SkipMode = false;
						}
						// The slot reference is cleared so the next event chooses its own
						// character.
						tempCharaObj = null;
					}

					//ここから画像とボイスの移動

					if (!SceneManagementSys.SAVENAME.Contains("MEMORY"))
					{
						// Read marks are added only outside memory replays. When a branch scan has
						// moved NowPlayCode, the entry the scan started from is marked.
						if (MessageData != null)
						{
							Debug.Log("既読追加");
							Debug.Log(NowPlayCode);
							Debug.Log(MessageData[NowPlayCode].MainText);
							AlreadyReadNum.Add(loopifFlag ? playedCode : NowPlayCode);

							UpdateAlreadyList();
						}
					}
					// Backlog and prevText bookkeeping is skipped on the title screen.
					if (!isTitle)
					{

						if (MessageData[NowPlayCode].MainText != null && MessageData[NowPlayCode].MainText != "")
						{
							prevFlag = false;

							// Only "[l]" lines are logged, and not while BranchFlag says a branch
							// was just skipped.
							if (MessageData[NowPlayCode].MainText.IndexOf("[l]") != -1 && !prevFlag && !BranchFlag)
							{
								if (Allmode)
								{
									LOGmake(NowPlayCode, "", TextMaxLegthSetByte(TextEmptySet(TextTagRemove(tempMassega))), MessageData[NowPlayCode].VoiceNum, "ALLmode", true, "");
								}
								else
								{
									// The last flag is true only when the previous line had no
									// "[cm]" and was not empty; prevText still holds that previous
									// line here.
									LOGmake(NowPlayCode, MessageData[NowPlayCode].Name, TextMaxLegthSetByteLog(TextEmptySet(TextTagRemove(tempMassega))), MessageData[NowPlayCode].VoiceNum, "BASEmode", !cmFlag && prevText != "", "");

								}
								cmFlag = false;
							}
							// prevText becomes this line, and the next pass uses it to decide
							// between waiting for input and advancing at once.
							prevText = MessageData[NowPlayCode].MainText;
							if (MessageData[NowPlayCode].MainText.Contains("[cm]"))
							{
								cmFlag = true;
							}

							// While a choice is pending, prevFlag makes the next pass advance
							// without waiting for input.
							if (isChoiced)
							{
								prevFlag = true;
							}

						}
						else
						{
							// A non-text entry sets prevFlag, so the entry after an event advances
							// without a click.
							prevFlag = true;
						}

					}
					// Normal entries step to the next index; a branch scan has already placed
					// NowPlayCode.
					if (!loopifFlag)
					{
						NowPlayCode++;
					}
					// CanMenu is cleared after every handled entry.
					CanMenu = false;
					//ここまで画像とボイスの移動

					//ここから本文処理の終わり
				}

			}
			//ここまでメインループ終了
		} while (cont);
		// Yielding one frame before restarting keeps the input polling above to at most one check
		// per frame.
		yield return null;
		// A fresh MainLoop carries on from the current NowPlayCode while this one ends, so only
		// one loop runs at a time as long as nothing else starts another.
		StartCoroutine(MainLoop());
	}
}

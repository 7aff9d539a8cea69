/*
 * Turns a replay scenario text asset into a flat list of ADVsys.CustumMessageClass entries, with
 * one entry per text line, label or recognised bracket tag. ReadReplayScenario loads the asset
 * from Resources, splits it on '\n' and reads the lines once, in order. It fills one pending entry
 * and appends it to the list whenever a line completes it. Lines that start with '[' are matched
 * by tag prefix and become events, each with an event name, two parallel lists of parameter names
 * and values, and for some tags typed fields such as TimeScale, EventWait, TargetLayor, PosCode,
 * posX, posY or IMGscale. A '#' line only sets the speaker name on the pending entry. A '*' line
 * becomes a Label entry, and any other line that is not blank or a comment becomes a text entry
 * whose name can fall back to the previous text entry's name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class ScenarioReader
{
    //リプレイ対応のread

    public static List<ADVsys.CustumMessageClass> ReadReplayScenario(string path)
    {


        // The list is built in one pass and returned as is, so list indices follow the order of
        // the lines in the asset. Nothing is kept in static state between calls: each call reloads
        // the asset and builds a fresh list, and the caller owns the result.
        List<ADVsys.CustumMessageClass> scenario = new List<ADVsys.CustumMessageClass>();
        // Resources.Load returns null when no TextAsset exists at the path, and reading .text then
        // throws a NullReferenceException, so a bad path fails here before any parsing starts.
        // Splitting on '\n' alone leaves a trailing '\r' on every line of a file saved with CRLF
        // endings. The blank-line test below and the closing-quote and bracket terminators used
        // for values are what keep that '\r' out of most parsed data.
        string[] lines = Resources.Load<TextAsset>(PathUtil.WithoutExtention("replayScenario/" + path)).text.Split('\n');
        // These are the characters that end an attribute value. After the key and an optional
        // opening quote are cut away, a value runs up to the first space, ']' or '"'. So in
        // storage01="bgm01" the closing quote ends it, and in storage01=bgm01 the next space or
        // the tag's ']' ends it. A quoted value that contains a space is cut at that space. If
        // none of the three characters follows the value, IndexOfAny returns -1 and the Remove(-1)
        // call that consumes it throws ArgumentOutOfRangeException.
        char[] removechara = new char[] { ' ', ']', '"' };
        // This is the pending entry. It can collect data across several lines: a '#' line writes
        // Name into it without adding it to the list. Each branch that adds it to the list
        // replaces it with a new instance right after, so no two list items share an object.
        // Whatever is still pending when the loop ends, such as a name from a final '#' line, is
        // dropped.
        ADVsys.CustumMessageClass custumMessageClass = new ADVsys.CustumMessageClass();

        // Each pass handles exactly one line. Every branch ends in continue, except that a line
        // which does not start with '[', '#' or '*' falls through to the text-entry handling at
        // the bottom of the loop.
        for (int i = 0; i < lines.Length; i++)
        {
            // Empty strings come from two '\n' in a row or from a newline at the very end of the
            // asset. This test has to come before the two lines below, because indexing
            // lines[i][0] on an empty string throws IndexOutOfRangeException.
            if (lines[i].Length <= 0) continue;
            // A comment line needs ';' as its very first character. A line with leading spaces
            // before the ';' is not caught here and ends up as a text entry.
            if (lines[i][0] == ';') continue; //コメントアウト
            // With CRLF line endings a blank line arrives as a lone "\r" of length 1, so it passes
            // the length check above. Without this test it would become a text entry whose
            // MainText is just "\r".
            if (lines[i] == "\r") continue;

            // Tags are tested with StartsWith in the order written, and the first match wins. A
            // longer tag that shares a prefix with a shorter one has to be tested before it, as
            // with [cg_delete before [cg, [mask_off before [mask and [chara_hide_all before
            // [chara_hide, or be kept out of the shorter one's test, as [wait_camera and
            // [cg_effect are. Only the start of the line is examined, so a second tag later on the
            // same line is never read.
            if (lines[i][0] == '[')
            {
                // The whole raw line, tag included, becomes MainText, e.g. "[r]" or "[r]" followed
                // by any trailing text and any '\r'. Nothing is stripped here, so whatever reads
                // MainText later sees the tag itself.
                if (lines[i].StartsWith("[r]"))
                {
                    custumMessageClass.MainText = lines[i];
                    // The name fallback applies when no '#' line has put a name on the pending
                    // entry. Example with the lines "#Alice", "Hello", [playse ...] and "[r]": the
                    // "Hello" entry gets Name "Alice" from the '#' line. The [r] entry has no name
                    // of its own, so the loop walks back, skips the SE_PLAY entry because its
                    // MainText is null, stops at "Hello" and copies "Alice".
                    if (custumMessageClass.Name == null)
                    {
                        // The walk runs backwards from the newest entry and stops at the first one
                        // with a non-null MainText. Events and labels have no MainText, so they
                        // are passed over. The copied Name can itself be null, and if no earlier
                        // text entry exists the loop finds nothing, so the first text of a file
                        // without a '#' line keeps a null Name.
                        for (int j = scenario.Count - 1; j >= 0; j--)
                        {
                            if (scenario[j].MainText != null)
                            {
                                custumMessageClass.Name = scenario[j].Name;
                                break;
                            }
                        }
                    }
                    // The entry is appended only after its name is settled. The fallback reads
                    // entries that are already in the list, so the current entry must not be added
                    // before it.
                    scenario.Add(custumMessageClass);
                    // A fresh instance is needed here. Reusing the added object would let later
                    // lines overwrite fields of an entry that is already in the list.
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // Handled exactly like [r]: the raw line becomes MainText and the same backward
                // name fallback runs. The bodies for [r], [l] and [cm] are identical, and so is
                // the plain-text case at the bottom of the loop. A change to the fallback has to
                // be made in all four places to keep them in step.
                if (lines[i].StartsWith("[l]"))
                {
                    custumMessageClass.MainText = lines[i];
                    if (custumMessageClass.Name == null)
                    {
                        for (int j = scenario.Count - 1; j >= 0; j--)
                        {
                            if (scenario[j].MainText != null)
                            {
                                custumMessageClass.Name = scenario[j].Name;
                                break;
                            }
                        }
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // All three text tags must appear exactly as [r], [l] or [cm] with the closing
                // bracket right after the letters. A form with attributes, such as "[cm x]",
                // matches none of the prefixes tested below and is dropped by the catch-all at the
                // end of the '[' block.
                if (lines[i].StartsWith("[cm]"))
                {
                    custumMessageClass.MainText = lines[i];
                    if (custumMessageClass.Name == null)
                    {
                        for (int j = scenario.Count - 1; j >= 0; j--)
                        {
                            if (scenario[j].MainText != null)
                            {
                                custumMessageClass.Name = scenario[j].Name;
                                break;
                            }
                        }
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }

                // BGM_PLAY entries store every attribute as a name and value pair in
                // EventParameterNames and EventParameters. The value at index i in one list
                // belongs to the name at index i in the other, so each Add to one list is
                // immediately followed by an Add to the other.
                if (lines[i].StartsWith("[playbgm"))
                {
                    custumMessageClass.Event = "BGM_PLAY";
                    // str starts as the full line and is cut down to the value, step by step. Each
                    // optional key below starts again from the full line, so the order in which
                    // attributes appear in the source line does not matter to the result.
                    string str;
                    str = lines[i];
                    // The offset 10 is the length of "storage01=". storage01 is read with no
                    // Contains check, so each [playbgm line is expected to carry it. Trace for
                    // [playbgm storage01="bgm01" volume01="80"]: after this line str is "bgm01"
                    // volume01="80"], starting with the opening quote.
                    str = str.Remove(0, str.IndexOf("storage01=") + 10);
                    // The opening quote is optional, so storage01="bgm01" and storage01=bgm01
                    // yield the same value. Continuing the trace, str becomes bgm01"
                    // volume01="80"].
                    if (str[0] == '"') str = str.Remove(0, 1);
                    custumMessageClass.EventParameterNames.Add("storage01");
                    // IndexOfAny finds the closing quote at index 5, and Remove(5) keeps "bgm01".
                    // So the lists receive "storage01" and "bgm01" at the same index.
                    custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    // The order of these blocks fixes the order of the parameter lists. The
                    // optional keys follow storage01 as interleaved pairs (volume01, storage02,
                    // volume02, and so on up to volume10), then play_start, loop, loop_start and
                    // loop_end. In the trace example the second pair added is "volume01" with
                    // "80".
                    if (lines[i].Contains("volume01="))
                    {
                        str = lines[i];
                        // The offset 9 is the length of "volume01=". The same cut, optional quote
                        // and terminator steps as for storage01 then isolate the number, which is
                        // kept as a string. No numeric parsing happens for BGM volumes.
                        str = str.Remove(0, str.IndexOf("volume01=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume01");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // Keys need their two-digit suffix. A "storage2=" attribute does not contain
                    // "storage02=" and so matches no block, and its value is left out of the entry
                    // without any error.
                    if (lines[i].Contains("storage02="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage02=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage02");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume02="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume02=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume02");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage03=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage03");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume03="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume03=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume03");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage04=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage04");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume04="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume04=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume04");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // Storage slots 05 through 10 repeat the same pattern. Each slot is
                    // independent, so a line may skip numbers (for example 01 and 03 only) and the
                    // lists simply hold fewer pairs.
                    if (lines[i].Contains("storage05="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage05=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage05");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume05="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume05=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume05");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage06=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage06");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume06="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume06=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume06");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage07=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage07");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume07="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume07=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume07");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage08=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage08");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume08="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume08=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume08");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage09=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage09");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume09="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume09=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume09");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // storage10 and volume10 are the last numbered slots tested. An attribute such
                    // as storage11= contains neither "storage10=" nor any other tested key, so it
                    // is ignored.
                    if (lines[i].Contains("storage10="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage10=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage10");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume10="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume10=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume10");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // The offset 11 is the length of "play_start=". Like all BGM values it is
                    // stored as a string; no conversion to seconds happens here, unlike the time
                    // attributes of the CG and character tags further down.
                    if (lines[i].Contains("play_start="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("play_start=") + 11);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("play_start");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // "loop=" is not a substring of "loop_start=" or "loop_end=", because an
                    // underscore follows "loop" in those keys. So the three loop keys are found
                    // independently, and each one adds its own pair only when it is present.
                    if (lines[i].Contains("loop="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("loop=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("loop");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("loop_start="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("loop_start=") + 11);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("loop_start");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("loop_end="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("loop_end=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("loop_end");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // The BGM entry goes into the list with Name and MainText as left on the
                    // pending entry. A name set by a preceding '#' line therefore lands on this
                    // event and not on the next text line.
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BGM_STOP can carry one optional storage value. Without it the entry holds just
                // the event name and empty parameter lists. "storage=" does not match
                // "storage01=", so numbered keys on this tag are ignored.
                if (lines[i].StartsWith("[stopbgm"))
                {
                    custumMessageClass.Event = "BGM_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        // Each block that declares its own var str keeps the variable scoped to
                        // that block. So it does not clash with the str declared in other tag
                        // branches of the same loop body.
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();

                    continue;
                }
                // Unlike [playbgm, every storage slot of BGS_PLAY is optional and there are no
                // volume keys. A line with none of the keys still produces a BGS_PLAY entry with
                // empty lists.
                if (lines[i].StartsWith("[playbgs"))
                {
                    custumMessageClass.Event = "BGS_PLAY";
                    string str;
                    if (lines[i].Contains("storage01="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage01=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage01");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage02=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage02");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage03=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage03");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage04=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage04");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage05=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage05");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage06=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage06");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage07=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage07");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage08=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage08");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage09=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage09");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage10=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage10");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // The offset 10 is the length of "pattern_h=". The pair is added after all
                    // storage slots, so in the lists it always follows whichever storages were
                    // found.
                    if (lines[i].Contains("pattern_h="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("pattern_h=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("pattern_h");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BGS_STOP reads an optional plain "storage=" value, in the same way as the
                // BGM_STOP branch above.
                if (lines[i].StartsWith("[stopbgs"))
                {
                    custumMessageClass.Event = "BGS_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CACHE_CLEAR takes no attributes. Anything written after the tag on the line is
                // ignored.
                if (lines[i].StartsWith("[cache_rst"))
                {
                    custumMessageClass.Event = "CACHE_CLEAR";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BGS_FADEIN reads the same storage slots and pattern_h as [playbgs, plus time.
                // The time value is stored as a string parameter exactly as written, e.g.
                // time="1000" stays "1000".
                if (lines[i].StartsWith("[fadeinbgs"))
                {
                    custumMessageClass.Event = "BGS_FADEIN";
                    string str;
                    if (lines[i].Contains("storage01="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage01=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage01");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage02=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage02");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage03=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage03");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage04=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage04");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage05=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage05");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage06=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage06");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage07=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage07");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage08=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage08");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage09=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage09");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage10=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage10");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // The offset 5 is the length of "time=". Here, unlike the CG, camera and
                    // character branches, the milliseconds value is neither parsed nor divided by
                    // 1000.
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("time");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("pattern_h="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("pattern_h=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("pattern_h");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BGS_FADEOUT accepts only time and storage_out, in that order in the lists.
                // Numbered storage keys on this tag are not read.
                if (lines[i].StartsWith("[fadeoutbgs"))
                {
                    custumMessageClass.Event = "BGS_FADEOUT";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("time");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage_out="))
                    {
                        str = lines[i];
                        // The offset 12 is the length of "storage_out=". "storage=" is not a
                        // substring of "storage_out=", so other branches that search for
                        // "storage=" are unaffected by this key.
                        str = str.Remove(0, str.IndexOf("storage_out=") + 12);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage_out");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // SE_PLAY reads storage01 through storage10, then pattern_h, then clear. This
                // order differs from [playvoice, which puts its volumes before clear and
                // pattern_h, so code that reads these lists by position cannot treat the two
                // events alike.
                if (lines[i].StartsWith("[playse"))
                {
                    custumMessageClass.Event = "SE_PLAY";
                    string str;
                    if (lines[i].Contains("storage01="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage01=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage01");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage02=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage02");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage03=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage03");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage04=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage04");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage05=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage05");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage06=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage06");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage07=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage07");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage08=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage08");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage09=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage09");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage10=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage10");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("pattern_h="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("pattern_h=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("pattern_h");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("clear="))
                    {
                        str = lines[i];
                        // The offset 6 is the length of "clear=". The value is stored as written,
                        // e.g. "true", with no boolean conversion.
                        str = str.Remove(0, str.IndexOf("clear=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("clear");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // SE_STOP reads an optional plain "storage=" value; without it the entry holds
                // only its event name.
                if (lines[i].StartsWith("[stopse"))
                {
                    custumMessageClass.Event = "SE_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // VOICE_PLAY adds all storage slots first and only then the volume slots. So
                // volume01 does not sit next to storage01 in the lists as it does for BGM_PLAY.
                if (lines[i].StartsWith("[playvoice"))
                {
                    custumMessageClass.Event = "VOICE_PLAY";
                    string str;
                    if (lines[i].Contains("storage01="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage01=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage01");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage02=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage02");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage03=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage03");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage04=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage04");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage05=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage05");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage06=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage06");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage07=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage07");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage08=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage08");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage09=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage09");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage10=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage10");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // Voice volumes are matched by the same two-digit keys as BGM volumes, and
                    // each is an independent optional pair stored as a string.
                    if (lines[i].Contains("volume01="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume01=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume01");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume02="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume02=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume02");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume03="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume03=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume03");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume04="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume04=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume04");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume05="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume05=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume05");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume06="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume06=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume06");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume07="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume07=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume07");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume08="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume08=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume08");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume09="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume09=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume09");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("volume10="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("volume10=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("volume10");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // For VOICE_PLAY, clear is added before pattern_h, which reverses their order
                    // compared with SE_PLAY.
                    if (lines[i].Contains("clear="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("clear=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("clear");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("pattern_h="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("pattern_h=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("pattern_h");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // VOICE_STOP reads an optional plain "storage=" value in the same way as the other
                // stop tags.
                if (lines[i].StartsWith("[stopvoice"))
                {
                    custumMessageClass.Event = "VOICE_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // WAIT keeps time as a string parameter, e.g. [wait time="500"] adds "time" and
                // "500". A bare [wait] gives a WAIT entry with empty lists.
                if (lines[i].StartsWith("[wait") && !lines[i].StartsWith("[wait_camera"))
                {
                    custumMessageClass.Event = "WAIT";
                    if (lines[i].Contains("time="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("time");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // The window tags carry no attributes and map to mode events: [all_window to
                // ALLmode, [end_all_window to ENDALLmode, [end_window to ENDBASEmode and [window
                // to BASEmode. None of these prefixes starts another, so their relative order is
                // free.
                if (lines[i].StartsWith("[all_window"))
                {
                    custumMessageClass.Event = "ALLmode";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                if (lines[i].StartsWith("[end_all_window"))
                {
                    custumMessageClass.Event = "ENDALLmode";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                if (lines[i].StartsWith("[end_window"))
                {
                    custumMessageClass.Event = "ENDBASEmode";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // "[window" is tested after the end_ variants. Those begin with "[end", so they
                // could not match here anyway, and the order among these four branches has no
                // effect.
                if (lines[i].StartsWith("[window"))
                {
                    custumMessageClass.Event = "BASEmode";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHAPTERSET puts the chapter name into the entry's Name field rather than the
                // parameter lists. The name= attribute is read with no Contains check, so each
                // [chapter line is expected to carry it.
                if (lines[i].StartsWith("[chapter"))
                {
                    custumMessageClass.Event = "CHAPTERSET";
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("name=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // This narrower terminator set drops the space, so a quoted chapter name
                        // may contain spaces. Example: [chapter name="Part 2 Start"] gives Name
                        // "Part 2 Start", where removechara would have cut it to "Part".
                        var removechara2 = new char[] { '"', ']' };
                        custumMessageClass.Name = str.Remove(str.IndexOfAny(removechara2));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CG_DELETE reads time into TimeScale, wait into EventWait and layer into
                // TargetLayor. None of these goes into the parameter lists, which stay empty for
                // this event.
                if (lines[i].StartsWith("[cg_delete"))
                {
                    custumMessageClass.Event = "CG_DELETE";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // Milliseconds are converted to seconds: time="500" gives 500 / 1000 =
                        // 0.5. float.Parse follows the current culture's number format and throws
                        // FormatException on a value that is not a number, such as an empty
                        // time="".
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // EventWait becomes true only for the exact, case-sensitive text "true".
                        // "True", "1" or any other value gives false. When the line has no wait=
                        // at all, EventWait is left as the new instance has it.
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("layer="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("layer=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TargetLayor = str.Remove(str.IndexOfAny(removechara));
                    }
                    else
                    {
                        // Without a layer attribute, CG_DELETE targets the layer string "all".
                        custumMessageClass.TargetLayor = "all";
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CG_SHOW requires storage=, which is read without a Contains check. The storage
                // value is added as the first parameter pair, and scaling, if present, comes
                // second.
                if (lines[i].StartsWith("[cg") && !lines[i].StartsWith("[cg_effect"))
                {
                    custumMessageClass.Event = "CG_SHOW";
                    string str;
                    str = lines[i];
                    str = str.Remove(0, str.IndexOf("storage=") + 8);
                    if (str[0] == '"') str = str.Remove(0, 1);
                    custumMessageClass.EventParameterNames.Add("storage");
                    custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    // The offset 8 is the length of "scaling=". The value is kept as a string in
                    // the parameter lists, while time, wait and layer below go into typed fields
                    // instead.
                    if (lines[i].Contains("scaling="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("scaling=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("scaling");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        Debug.Log(float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000);
                        // time="1500" gives TimeScale 1.5. The Debug.Log call above parses and
                        // divides the same text a first time, only to print it.
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // Same wait rule as elsewhere: only the exact text "true" sets EventWait,
                        // and any other value clears it.
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("layer="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("layer=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TargetLayor = str.Remove(str.IndexOfAny(removechara));
                    }
                    else
                    {
                        // Without a layer attribute, CG_SHOW uses the layer string "-15".
                        // Different tags default to different strings: "all", "-15", "" or "15".
                        custumMessageClass.TargetLayor = "-15";
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();

                    continue;
                }
                // BK_FADEOUT reads only time. TimeScale is in seconds, so [mask_off time="1000"]
                // gives 1.
                if (lines[i].StartsWith("[mask_off"))
                {
                    custumMessageClass.Event = "BK_FADEOUT";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }

                    // EventWait is forced to true for this event whatever the line says. Any wait=
                    // attribute on the line is not read at all.
                    custumMessageClass.EventWait = true;
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BK_FADEIN reads time into TimeScale and color as a string parameter, and like
                // [mask_off it forces EventWait true. "[mask_off" lines never reach this branch
                // because they are caught just above.
                if (lines[i].StartsWith("[mask"))
                {
                    custumMessageClass.Event = "BK_FADEIN";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("color="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("color=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // The colour is stored exactly as written between the quotes, with no
                        // parsing.
                        custumMessageClass.EventParameterNames.Add("color");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    custumMessageClass.EventWait = true;
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // REPLAY_START and REPLAY_END carry no attributes. They mark points in the list
                // that the code consuming this list reacts to by event name.
                if (lines[i].StartsWith("[replay_start"))
                {
                    custumMessageClass.Event = "REPLAY_START";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                if (lines[i].StartsWith("[replay_end"))
                {
                    custumMessageClass.Event = "REPLAY_END";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // DEBUG_STOP takes no attributes; anything else on the line is ignored.
                if (lines[i].StartsWith("[debug_stop"))
                {
                    custumMessageClass.Event = "DEBUG_STOP";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }

                //[camera layer="1" from_x="0" from_y="30" time="333"]
                if (lines[i].StartsWith("[camera"))
                {
                    // Trace for the example above: time="333" gives TimeScale 0.333, layer="1"
                    // gives TargetLayor "1", and the from_x and from_y blocks add the pairs
                    // "from_x" with "0" and "from_y" with "30". wait and ease_type are absent, so
                    // EventWait keeps its initial value and no ease_type pair is added.
                    custumMessageClass.Event = "CAMERA";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }

                    // The offset 2 is the length of "x=". The x, y, zoom and rotate pairs are
                    // added before the from_ pairs, and ease_type comes last.
                    if (lines[i].Contains("x="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("x=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("x");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("y="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("y=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("y");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("zoom="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("zoom=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("zoom");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("rotate="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("rotate=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("rotate");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("from_x="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("from_x=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("from_x");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("from_y="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("from_y=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("from_y");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // The offset 10 is the length of "from_zoom=". Like the other camera values it
                    // is kept as a string in the parameter lists.
                    if (lines[i].Contains("from_zoom="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("from_zoom=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("from_zoom");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("from_rotate="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("from_rotate=") + 12);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("from_rotate");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("layer="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("layer=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TargetLayor = str.Remove(str.IndexOfAny(removechara));
                    }
                    else
                    {
                        // Without a layer attribute, CAMERA gets the empty string as TargetLayor
                        // rather than null.
                        custumMessageClass.TargetLayor = "";
                    }
                    if (lines[i].Contains("ease_type="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("ease_type=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("ease_type");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CAMERARST reads time, wait, ease_type and layer. Its layer default is the empty
                // string, the same as for CAMERA.
                if (lines[i].StartsWith("[reset_camera"))
                {
                    custumMessageClass.Event = "CAMERARST";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("ease_type="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("ease_type=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("ease_type");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("layer="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("layer=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TargetLayor = str.Remove(str.IndexOfAny(removechara));
                    }
                    else
                    {
                        custumMessageClass.TargetLayor = "";
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CAMERA_WAIT takes no attributes. A "[wait_camera" line is kept out of the plain
                // [wait branch by that branch's own test, so it reaches this one.
                if (lines[i].StartsWith("[wait_camera"))
                {
                    custumMessageClass.Event = "CAMERA_WAIT";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();

                    continue;
                }
                // CHARA_NEW stores name in the Name field and storage, width, height, color and
                // jname as string pairs. The inner braces only limit the scope of str, and the Add
                // call sits inside them.
                if (lines[i].StartsWith("[chara_new"))
                {
                    custumMessageClass.Event = "CHARA_NEW";
                    {
                        string str;
                        if (lines[i].Contains("name="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("name=") + 5);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            // A name from this attribute replaces any name a preceding '#' line
                            // put on the pending entry.
                            custumMessageClass.Name = str.Remove(str.IndexOfAny(removechara));
                        }
                        if (lines[i].Contains("storage="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("storage=") + 8);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("storage");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                        if (lines[i].Contains("width="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("width=") + 6);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("width");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                        if (lines[i].Contains("height="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("height=") + 7);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("height");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                        if (lines[i].Contains("color="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("color=") + 6);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("color");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                        // The offset 6 is the length of "jname=". Its value goes into the
                        // parameter lists, separate from the Name field.
                        if (lines[i].Contains("jname="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("jname=") + 6);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("jname");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }

                        scenario.Add(custumMessageClass);
                    }
                    // The new instance is created outside the inner block, but still after the Add
                    // inside it, so the added entry is never touched again.
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_SHOW stores name in Name and poscode in PosCode. time is kept as a string
                // parameter in milliseconds, unlike [chara_hide, which converts time into
                // TimeScale in seconds.
                if (lines[i].StartsWith("[chara_show"))
                {
                    custumMessageClass.Event = "CHARA_SHOW";
                    string str;
                    if (lines[i].Contains("name="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("name=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.Name = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // For this tag time="300" is stored as the string "300", with no division
                        // by 1000.
                        custumMessageClass.EventParameterNames.Add("time");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("zindex="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("zindex=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("zindex");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("storage="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("width="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("width=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("width");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("height="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("height=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("height");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("poscode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("poscode=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // The offset 8 is the length of "poscode=". The code is stored as written,
                        // as a string, in the PosCode field and not in the parameter lists.
                        custumMessageClass.PosCode = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("left="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("left=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("left");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // The offset 4 is the length of "top=". left and top are the last pairs added,
                    // after width and height.
                    if (lines[i].Contains("top="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("top=") + 4);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("top");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_HIDE_ALL reads only time into TimeScale and wait into EventWait. It has to
                // stay above the [chara_hide test, which would otherwise catch it.
                if (lines[i].StartsWith("[chara_hide_all"))
                {
                    custumMessageClass.Event = "CHARA_HIDE_ALL";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // time="800" gives TimeScale 0.8.
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_HIDE stores name in Name, time in TimeScale (in seconds) and wait in
                // EventWait. pos_mode is its only string parameter.
                if (lines[i].StartsWith("[chara_hide"))
                {
                    custumMessageClass.Event = "CHARA_HIDE";
                    string str;
                    if (lines[i].Contains("name="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("name=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.Name = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);

                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("pos_mode="))
                    {
                        str = lines[i];
                        // The offset 9 is the length of "pos_mode=".
                        str = str.Remove(0, str.IndexOf("pos_mode=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("pos_mode");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_EFFECT_RST reads poscode into PosCode, time into TimeScale and wait into
                // EventWait. Its prefix starts with "[chara_effect", so it must be tested before
                // that branch below.
                if (lines[i].StartsWith("[chara_effectrst"))
                {
                    custumMessageClass.Event = "CHARA_EFFECT_RST";
                    string str;
                    if (lines[i].Contains("poscode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("poscode=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.PosCode = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_EFFECT_PREV also starts with "[chara_effect", so it too must be tested
                // before that branch. It reads poscode, scale, x, pos_xy or y, zindex, time and
                // wait.
                if (lines[i].StartsWith("[chara_effect_old"))
                {
                    custumMessageClass.Event = "CHARA_EFFECT_PREV";
                    string str;
                    if (lines[i].Contains("poscode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("poscode=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.PosCode = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("scale="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("scale=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("scale");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("x="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("x=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("x");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // "pos_xy=" contains the text "y=", so a plain Contains("y=") test would also
                    // fire on a line that has only pos_xy. The else keeps the two apart: when
                    // pos_xy is present, only the pos_xy pair is added and the y test is skipped.
                    if (lines[i].Contains("pos_xy="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("pos_xy=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("pos_xy");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    else if (lines[i].Contains("y="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("y=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("y");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    if (lines[i].Contains("zindex="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("zindex=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("zindex");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // time="250" gives TimeScale 0.25. The value is not added to the parameter
                        // lists.
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_EFFECT handles the same keys as CHARA_EFFECT_PREV and adds left and top
                // before zindex. It is reached only by lines that are not [chara_effectrst or
                // [chara_effect_old.
                if (lines[i].StartsWith("[chara_effect"))
                {
                    custumMessageClass.Event = "CHARA_EFFECT";
                    string str;
                    if (lines[i].Contains("poscode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("poscode=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.PosCode = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("scale="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("scale=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("scale");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("x="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("x=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("x");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // As in the previous branch, pos_xy and y are exclusive: the y test runs only
                    // when the line has no "pos_xy=".
                    if (lines[i].Contains("pos_xy="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("pos_xy=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("pos_xy");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    else if (lines[i].Contains("y="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("y=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("y");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("left="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("left=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("left");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    if (lines[i].Contains("top="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("top=") + 4);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("top");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("zindex="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("zindex=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("zindex");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // time is converted to seconds as in the other character effect branches.
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_JUMP must be tested before the plain [jump branch further down, which
                // would otherwise turn it into JUMPSCENARIO. It reads poscode, time, wait and a y
                // string parameter.
                if (lines[i].StartsWith("[jump_effect"))
                {
                    custumMessageClass.Event = "CHARA_JUMP";
                    string str;
                    if (lines[i].Contains("poscode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("poscode=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.PosCode = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    // y is the only entry in the parameter lists for this event; everything else
                    // goes into typed fields.
                    if (lines[i].Contains("y="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("y=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("y");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CHARA_SHOCK reads poscode, time, wait and layer. Without a layer attribute,
                // TargetLayor defaults to "15".
                if (lines[i].StartsWith("[shock_effect"))
                {
                    custumMessageClass.Event = "CHARA_SHOCK";
                    string str;
                    if (lines[i].Contains("poscode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("poscode=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.PosCode = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("layer="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("layer=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TargetLayor = str.Remove(str.IndexOfAny(removechara));
                    }
                    else
                    {
                        custumMessageClass.TargetLayor = "15";
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BAR_RST must come before the [bar test, which would otherwise catch it. It reads
                // only time, converted to seconds in TimeScale.
                if (lines[i].StartsWith("[bar_rst"))
                {
                    custumMessageClass.Event = "BAR_RST";
                    if (lines[i].Contains("time="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BAR reads month, day, dweek, holiday, event, fadein and fadeout as string pairs,
                // and time into TimeScale in seconds. The lists follow that order, minus any keys
                // the line lacks.
                if (lines[i].StartsWith("[bar"))
                {
                    custumMessageClass.Event = "BAR";
                    string str;
                    if (lines[i].Contains("month="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("month=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("month");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("day="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("day=") + 4);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("day");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    // The Debug.Log calls in this and the following blocks only print the raw line
                    // and the extracted value. Removing them does not change the entry.
                    if (lines[i].Contains("dweek="))
                    {
                        str = lines[i];
                        Debug.Log(str);
                        str = str.Remove(0, str.IndexOf("dweek=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("dweek");
                        Debug.Log(str.Remove(str.IndexOfAny(removechara)));
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    if (lines[i].Contains("holiday="))
                    {
                        str = lines[i];
                        Debug.Log(str);
                        str = str.Remove(0, str.IndexOf("holiday=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("holiday");
                        Debug.Log(str.Remove(str.IndexOfAny(removechara)));
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    if (lines[i].Contains("event="))
                    {
                        str = lines[i];
                        Debug.Log(str);
                        str = str.Remove(0, str.IndexOf("event=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("event");
                        Debug.Log(str.Remove(str.IndexOfAny(removechara)));
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // time="2000" gives TimeScale 2. This is the only bar value that goes into
                        // a typed field.
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("fadein="))
                    {
                        str = lines[i];
                        Debug.Log(str);
                        str = str.Remove(0, str.IndexOf("fadein=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("fadein");
                        Debug.Log(str.Remove(str.IndexOfAny(removechara)));
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    if (lines[i].Contains("fadeout="))
                    {
                        str = lines[i];
                        Debug.Log(str);
                        str = str.Remove(0, str.IndexOf("fadeout=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("fadeout");
                        Debug.Log(str.Remove(str.IndexOfAny(removechara)));
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BLUR_RST has to be tested before [blur; it reads only time into TimeScale.
                if (lines[i].StartsWith("[blur_rst"))
                {
                    custumMessageClass.Event = "BLUR_RST";
                    if (lines[i].Contains("time="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // BLUR reads time into TimeScale, degree as a string pair, wait into EventWait and
                // layer into TargetLayor, which defaults to "15".
                if (lines[i].StartsWith("[blur"))
                {
                    custumMessageClass.Event = "BLUR";
                    string str;
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("degree="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("degree=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("degree");
                        Debug.Log(str.Remove(str.IndexOfAny(removechara)));
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));

                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("layer="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("layer=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TargetLayor = str.Remove(str.IndexOfAny(removechara));
                    }
                    else
                    {
                        custumMessageClass.TargetLayor = "15";
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // SHAKE_RESET has to precede the [shake test. Unlike [bar_rst and [blur_rst, it
                // keeps time as a string parameter in milliseconds rather than converting it to
                // TimeScale.
                if (lines[i].StartsWith("[shake_rst"))
                {
                    custumMessageClass.Event = "SHAKE_RESET";
                    if (lines[i].Contains("time="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("time");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                //[shake mode="v" number_of_times="1" amplitude="200" wait="false" time="50"]
                if (lines[i].StartsWith("[shake"))
                {
                    // Trace for the example above: mode="v" adds the pair "mode" with "v",
                    // number_of_times="1" sets TimeScale to 1, amplitude="200" sets posY to 200,
                    // wait="false" sets EventWait to false, and time="50" adds the pair "time"
                    // with "50".
                    custumMessageClass.Event = "SHAKE";
                    string str;
                    if (lines[i].Contains("mode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("mode=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("mode");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("number_of_times="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("number_of_times=") + 16);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // Here TimeScale holds a count, not seconds, and is not divided by 1000.
                        // "number_of_times=" does not contain "time=", because an 's' follows
                        // "time" in that key, so the time test below is not set off by it.
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("amplitude="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("amplitude=") + 10);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // amplitude is carried in the posY field as a parsed float. A value that
                        // is not a number throws FormatException.
                        custumMessageClass.posY = float.Parse(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("time=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // The shake duration stays a string in milliseconds in the parameter
                        // lists, since TimeScale is already taken by number_of_times.
                        custumMessageClass.EventParameterNames.Add("time");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                //[cg_effect layer="1" name="bg_effect" storage="bgeff_heartsemi" left="0" top="0" width="" ef_time="360" ef_count="6" sc_x="1.5" time="1500" alpha_start="80" alpha_end="0" loop="true" powder="true"]
                //[cg_effect layer="1" name="bg_effect" storage="bgeff_omikuzi" left="0" top="0" width="" ef_time="2160" ef_count="50" sc_x="1.5" time="12000" alpha_start="128" alpha_end="128" loop="true" powder="true"]
                //[cg_effect layer="1" poscode="101" storage="bgeffect_heartbirth" ef_time="360" ef_start="5000" time="10000" sc_x="1.5" loop="true" wait="false"]
                if (lines[i].StartsWith("[cg_effect"))
                {
                    // CG_EFFECT puts storage and effect in the parameter lists, with ef_time and
                    // ef_start between them converted to seconds. poscode goes to PosCode, x and y
                    // to posX and posY, scale to IMGscale, time to TimeScale, wait to EventWait
                    // and layer to TargetLayor.
                    custumMessageClass.Event = "CG_EFFECT";
                    string str;
                    if (lines[i].Contains("storage="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("poscode="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("poscode=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.PosCode = str.Remove(str.IndexOfAny(removechara));
                    }
                    if (lines[i].Contains("x="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("x=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // x and y are parsed with float.Parse straight into posX and posY, so they
                        // must be plain numbers.
                        custumMessageClass.posX = float.Parse(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("y="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("y=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.posY = float.Parse(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("scale="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("scale=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // The offset 6 is the length of "scale=". The parsed float goes to
                        // IMGscale.
                        custumMessageClass.IMGscale = float.Parse(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("ef_time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("ef_time=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("ef_time");
                        // ef_time is converted from milliseconds to seconds and stored back as a
                        // string: ef_time="360" becomes "0.36" and ef_time="2160" becomes "2.16".
                        // The float's ToString follows the current culture.
                        custumMessageClass.EventParameters.Add((float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000).ToString());
                    }
                    else
                    {
                        // When the line has no ef_time, a default of "1" is added under the same
                        // name, so every CG_EFFECT entry carries an ef_time pair.
                        custumMessageClass.EventParameterNames.Add("ef_time");
                        custumMessageClass.EventParameters.Add(1.ToString());
                    }
                    if (lines[i].Contains("ef_start="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("ef_start=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("ef_start");
                        // ef_start="5000" becomes "5". Unlike ef_time it has no default, so the
                        // pair is present only when the line has the attribute.
                        custumMessageClass.EventParameters.Add((float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000).ToString());
                    }

                    // The leading space keeps " time=" from matching inside "ef_time=".
                    if (lines[i].Contains(" time="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf(" time=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // The offset 6 covers " time=" including its leading space. time="10000"
                        // gives TimeScale 10.
                        custumMessageClass.TimeScale = float.Parse(str.Remove(str.IndexOfAny(removechara))) / 1000;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("wait=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        if (str.Remove(str.IndexOfAny(removechara)) == "true") custumMessageClass.EventWait = true;
                        else custumMessageClass.EventWait = false;
                    }
                    if (lines[i].Contains("layer="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("layer=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.TargetLayor = str.Remove(str.IndexOfAny(removechara));
                    }
                    else
                    {
                        // Without a layer attribute, CG_EFFECT uses "15", the same default as
                        // [blur and [shock_effect.
                        custumMessageClass.TargetLayor = "15";
                    }
                    if (lines[i].Contains("effect="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("effect=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        // The offset 7 is the length of "effect=". The effect pair is the last one
                        // added.
                        custumMessageClass.EventParameterNames.Add("effect");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // EVAL stores the exp value as a string pair. Example: exp="f.a=1" gives "f.a=1",
                // because the inner '=' is not a terminator. A space inside the expression cuts
                // the value at that space.
                if (lines[i].StartsWith("[eval"))
                {
                    custumMessageClass.Event = "EVAL";
                    if (lines[i].Contains("exp="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("exp=") + 4);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("exp");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // IF, ELSIF and ENDIF each carry an optional exp pair, and ELSE carries none. The
                // reader only records them in order; matching each IF with its ENDIF is left to
                // the code that consumes the list.
                if (lines[i].StartsWith("[if"))
                {
                    custumMessageClass.Event = "IF";
                    if (lines[i].Contains("exp="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("exp=") + 4);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("exp");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                if (lines[i].StartsWith("[elsif"))
                {
                    custumMessageClass.Event = "ELSIF";
                    if (lines[i].Contains("exp="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("exp=") + 4);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("exp");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // "[elsif" does not start with "[else", since the fourth letters differ, so the
                // order of these two tests does not matter.
                if (lines[i].StartsWith("[else"))
                {
                    custumMessageClass.Event = "ELSE";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // exp is read for ENDIF as well, using the same extraction as for IF.
                if (lines[i].StartsWith("[endif"))
                {
                    custumMessageClass.Event = "ENDIF";
                    if (lines[i].Contains("exp="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("exp=") + 4);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("exp");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // RETURN_TITLE takes no attributes. It has to be tested before the plain [return
                // branch below.
                if (lines[i].StartsWith("[return_title"))
                {
                    Debug.Log("aaaaaaaaaaaaaaaa");
                    custumMessageClass.Event = "RETURN_TITLE";

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // CALL reads optional storage and target values, in that order in the lists.
                if (lines[i].StartsWith("[call"))
                {
                    custumMessageClass.Event = "CALL";
                    if (lines[i].Contains("storage="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("target="))
                    {
                        var str = lines[i];
                        str = str.Remove(0, str.IndexOf("target=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("target");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // RETURN carries no parameters. [return_title is tested above.
                if (lines[i].StartsWith("[return"))
                {
                    custumMessageClass.Event = "RETURN";

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // GLINK reads a long list of optional string attributes. The pairs follow the
                // order of the blocks below, not the order in the source line.
                if (lines[i].StartsWith("[glink"))
                {
                    custumMessageClass.Event = "GLINK";
                    string str;
                    // The leading space keeps " color=" from matching inside "font_color=", and
                    // " exp=" below from matching inside "preexp=".
                    if (lines[i].Contains(" color="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf(" color=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("color");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("font_color="))
                    {
                        str = lines[i];
                        // The offset 11 is the length of "font_color=". This key is matched on its
                        // own full name, so it is read independently of the space-prefixed color
                        // test above.
                        str = str.Remove(0, str.IndexOf("font_color=") + 11);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("font_color");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("storage="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("target="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("target=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("target");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("name="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("name=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("name");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("text="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("text=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("text");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("x="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("x=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("x");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("y="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("y=") + 2);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("y");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("height="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("height=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("height");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("width="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("width=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("width");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("preexp="))
                    {
                        str = lines[i];
                        // The offset 7 is the length of "preexp=". The exp test below finds "
                        // exp=" only where a space comes right before exp=.
                        str = str.Remove(0, str.IndexOf("preexp=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("preexp");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains(" exp="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf(" exp=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("exp");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("size="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("size=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("size");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("face="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("face=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("face");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    //graphic=select_verygood.png enterimg=select_verygood_hover.png 
                    if (lines[i].Contains("graphic="))
                    {
                        // Tracing the example above: graphic=select_verygood.png is unquoted, so
                        // the value stops at the next space and gives "select_verygood.png".
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("graphic=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("graphic");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("enterimg="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("enterimg=") + 9);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("enterimg");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    //enterse="select_move.ogg" clickse="select_ok.ogg" leavese="select_return.ogg"
                    if (lines[i].Contains("clickse="))
                    {
                        // For the example above, clickse="select_ok.ogg" gives "select_ok.ogg".
                        // clickse is added before enterse and leavese, even though enterse comes
                        // first in the sample line.
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("clickse=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("clickse");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("enterse="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("enterse=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("enterse");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("leavese="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("leavese=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("leavese");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("width="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("width=") + 6);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("width");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("cm="))
                    {
                        str = lines[i];
                        // The offset 3 is the length of "cm=". The cm pair is the last one added
                        // for GLINK.
                        str = str.Remove(0, str.IndexOf("cm=") + 3);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("cm");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // Script delimiters are dropped without creating an entry. The lines between them
                // get no special treatment, so any that do not start with '[', '#', '*' or ';'
                // become text entries.
                if (lines[i].StartsWith("[iscript") ||
                    lines[i].StartsWith("[endscript"))
                {
                    continue;
                }
                // JUMPSCENARIO reads optional storage and target values. "[jump_effect" lines are
                // caught by the CHARA_JUMP branch above before they reach this one.
                if (lines[i].StartsWith("[jump"))
                {
                    custumMessageClass.Event = "JUMPSCENARIO";
                    {
                        string str;
                        if (lines[i].Contains("storage="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("storage=") + 8);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("storage");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                        if (lines[i].Contains("target="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("target=") + 7);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("target");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();

                    continue;
                }
                if (lines[i].StartsWith("[replay_open"))
                {
                    // REPLAY_OPEN reads optional no and storage values, with no before storage in
                    // the lists.
                    custumMessageClass.Event = "REPLAY_OPEN";
                    {
                        string str;
                        if (lines[i].Contains("no="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("no=") + 3);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("no");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                        if (lines[i].Contains("storage="))
                        {
                            str = lines[i];
                            str = str.Remove(0, str.IndexOf("storage=") + 8);
                            if (str[0] == '"') str = str.Remove(0, 1);
                            custumMessageClass.EventParameterNames.Add("storage");
                            custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                        }
                    }
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();

                    continue;
                }
                //[movie name="opening" overlay="false" looping="false" storage="1.mpg" skip="false" ][opening.mpeg               ,false,false
                if (lines[i].StartsWith("[movie"))
                {
                    // For the example line above, MOVIE_PLAY gets the pairs "storage" with "1.mpg"
                    // and "skip" with "false". The name, overlay and looping attributes are not
                    // read, and option is added only when present.
                    custumMessageClass.Event = "MOVIE_PLAY";
                    string str;
                    if (lines[i].Contains("storage="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("storage=") + 8);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("storage");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("skip="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("skip=") + 5);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("skip");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }
                    if (lines[i].Contains("option="))
                    {
                        str = lines[i];
                        str = str.Remove(0, str.IndexOf("option=") + 7);
                        if (str[0] == '"') str = str.Remove(0, 1);
                        custumMessageClass.EventParameterNames.Add("option");
                        custumMessageClass.EventParameters.Add(str.Remove(str.IndexOfAny(removechara)));
                    }

                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();
                    continue;
                }
                // SCENARIO_STOP needs the exact text "[s]" at the start of the line. A longer tag
                // beginning with "[s", such as "[shake", never reaches here, because it does not
                // match "[s]".
                if (lines[i].StartsWith("[s]"))
                {
                    custumMessageClass.Event = "SCENARIO_STOP";
                    scenario.Add(custumMessageClass);
                    custumMessageClass = new ADVsys.CustumMessageClass();

                    continue;
                }
                // Any bracket line that matched no prefix is skipped without adding an entry.
                // Whatever the pending entry already holds, such as a name from a '#' line, stays
                // on it for the next line that adds it.
                continue;
            }
            // The rest of the line after '#' becomes the name, including any trailing '\r' left by
            // the split. The entry is not added here. The name stays pending until the next line
            // that adds an entry, whatever its kind, so it reaches a text entry only if no other
            // added tag comes in between.
            if (lines[i][0] == '#')
            {
                custumMessageClass.Name = lines[i].Remove(0, 1);
                continue;
            }
            // A '*' line becomes a Label entry named by the rest of the line, with every '\r'
            // removed, so "*start\r" gives Name "start". The two Debug.Log calls only print the
            // name and its length.
            if (lines[i][0] == '*')
            {
                custumMessageClass.Event = "Label";
                custumMessageClass.Name = lines[i].Remove(0, 1).Replace("\r", "");
                Debug.Log(custumMessageClass.Name);
                Debug.Log(custumMessageClass.Name.Length);
                scenario.Add(custumMessageClass);
                custumMessageClass = new ADVsys.CustumMessageClass();
                continue;
            }


            // Any other line, including one with leading spaces, becomes a text entry with the raw
            // line as MainText. The same backward name fallback as for [r], [l] and [cm] fills in
            // a missing name from the most recent earlier text entry.
            custumMessageClass.MainText = lines[i];
            if (custumMessageClass.Name == null)
            {
                for (int j = scenario.Count - 1; j >= 0; j--)
                {
                    if (scenario[j].MainText != null)
                    {
                        custumMessageClass.Name = scenario[j].Name;
                        break;
                    }
                }
            }
            scenario.Add(custumMessageClass);
            custumMessageClass = new ADVsys.CustumMessageClass();
            continue;

        }

        // The list holds the entries in source order. It is empty when the asset has only blank,
        // comment or unrecognised tag lines.
        return scenario;


    }

}

/*
 * Turns a scenario text asset into a flat list of CustumMessageClass entries in file order.
 * ReadScenario loads the asset, splits it into lines and sorts each line by its first character.
 * Lines starting with ';' and blank lines are skipped, '[' lines are matched against tag names, a
 * '#' line sets a pending speaker name, a '*' line becomes a label, and anything else is dialogue.
 * One NowScene object collects fields until an entry is complete; it is then appended and replaced
 * by a new object. Tag attributes are cut out of the raw line by substring search and stored
 * either in dedicated fields or in the parallel EventParameterNames and EventParameters lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using static ADVsys;

public partial class ScenarioReader
{
    /// <summary>
    /// Builds the result in one forward pass with no lookahead. Each line is handled on its own,
    /// and only two things carry over from one line to the next: the list built so far and the
    /// NowScene object. The list is read back only to copy speaker names. There is no try/catch, so
    /// any exception raised while cutting or parsing an attribute ends the whole call and no
    /// partial list is returned. One malformed tag anywhere in the file therefore loses every
    /// entry.
    /// </summary>
    public static List<CustumMessageClass> ReadScenario(string path)
    {
        // Entries are appended in the order their lines appear, and none is removed or reordered
        // later. Besides being the return value, this list is scanned backwards by the [r], [l],
        // [cm] and dialogue branches to find the speaker of the latest earlier text entry. That
        // scan only looks at entries already appended, never at lines still to come.
        List<CustumMessageClass> scenario = new List<CustumMessageClass>();

        // Resources.Load expects a path under a Resources folder with no extension, hence
        // WithoutExtention. If nothing is found, or the asset is not a TextAsset, scenarioFile is null
        // and reading .text throws.
        TextAsset scenarioFile = Resources.Load(PathUtil.WithoutExtention("scenario/" + path)) as TextAsset; // CSVファイルを取得
        // These four calls write four things to the log at error level on every call, before any
        // parsing: the resolved resource path, the loaded asset (or null), a fixed message and the
        // whole scenario text. Because the asset is logged even when it is null, the path written
        // just before it is what identifies which file failed to load. They do not affect the
        // parsed result.
        Debug.LogError(PathUtil.WithoutExtention("scenario/" + path));
        Debug.LogError(scenarioFile);
        string scenarioText = scenarioFile.text; // テキストを取得
        Debug.LogError("シナリオ読み込み");
        Debug.LogError(scenarioText);

        // Splitting on '\n' alone leaves a trailing '\r' on every line of a file saved with CRLF
        // endings. So a blank line can arrive as "\r" and is skipped below, and the label branch
        // strips '\r' itself. Dialogue text, [r]/[l]/[cm] text and '#' speaker names keep it. A
        // file that ends with a newline yields one final empty string, which the length check
        // skips.
        string[] lines = scenarioText.Split('\n');
        // Every plain value ends at its first space, ']' or '"'. A value cannot hold a space even
        // inside quotes: storage01="bgm 01" reads as "bgm". If none of these characters follows
        // the value, IndexOfAny returns -1 and Remove throws, so a tag must be closed by ']' on
        // its own line. Keys are found by plain substring search and the first match on the line
        // wins, so a key that is the tail of a longer key (x= inside from_x=, y= inside pos_xy=)
        // can be found inside that longer key. The camera and chara_effect branches guard their
        // keys against this, as do cg_effect's time= and glink's color= and exp=.
        char[] charsToTrim = { ' ', ']', '\"' }; // !! 文字列の末尾にいる場合は、削りたい文字を追加してください
        // Holds the entry being built. A '#' line only writes Name into it. Every other recognised
        // line except [iscript] and [endscript] fills its fields, appends it and replaces it with
        // a new instance, so no two list items share an object. A pending speaker name therefore
        // lands on whatever entry is appended next, tag or text, and tags such as [chara_new] or
        // [chapter] overwrite it with their own name= value. A name still pending after the last
        // line is dropped.
        CustumMessageClass NowScene = new CustumMessageClass();
        // Lines are visited strictly in order. The backward speaker searches depend on this,
        // because they only see entries appended by earlier lines.
        for (int i = 0; i < lines.Length; i++)
        {
            // Must come before any test that reads lines[i][0], since indexing an empty string
            // throws IndexOutOfRangeException. Empty strings come from consecutive '\n' characters
            // in LF files and from a file that ends with a newline.
            if (lines[i].Length <= 0)
            {
                continue;
            }
            // Only a ';' in the very first column marks a comment. A line with spaces or tabs
            // before the ';' falls through to the later checks and, not starting with '[', '#' or
            // '*', is stored as dialogue.
            if (lines[i][0] == ';') //コメント行
            {
                continue;
            }
            // A blank line in a CRLF file is "\r" after the split, not an empty string, so the
            // length check alone would not catch it. A line holding only spaces or tabs is not
            // caught here either and becomes a dialogue entry with whitespace as its text.
            if (lines[i] == "\r")
            {
                continue;
            }
            // Tag dispatch. [r], [l] and [cm] are tested by three separate if statements, so they
            // run before the chain and never stop it. The chain below is one if/else-if sequence
            // using StartsWith, and the first matching prefix wins. That is why each longer tag
            // sits above any shorter tag that is its prefix: [cg_delete] and [cg_effect] above
            // [cg], [mask_off] above [mask], and so on. [iscript], [endscript] and any tag that
            // matches nothing append no entry and leave NowScene unchanged. Lines after [iscript]
            // are parsed by the same rules as any others.
            if (lines[i][0] == '[') //タグ
            {
                //[r]
                if (lines[i].StartsWith("[r]"))
                {
                    // The whole tag line becomes the text: the "[r]" marker, anything written
                    // after it, and a trailing '\r' if the file uses CRLF. No attribute is parsed
                    // from an [r] line.
                    NowScene.MainText = lines[i];
                    // With no pending '#' name, the speaker is copied from the nearest earlier
                    // entry that has MainText, skipping tags and labels in between. Unlike plain
                    // dialogue, this search does not stop at [end_window] or [end_all_window]
                    // entries. Example: the lines '#Alice', 'Hello', '[r]' give the Hello entry
                    // Name "Alice", and the [r] entry then copies "Alice" from it.
                    if (NowScene.Name == null)
                    {
                        // Walks from the end of the list backwards and stops at the first entry
                        // that has text, so the copy always comes from the latest text entry. If
                        // no earlier entry has MainText, Name stays null. The copied Name may
                        // itself be null when that text entry had no speaker either.
                        for (int j = scenario.Count - 1; j >= 0; j--)
                        {
                            if (scenario[j].MainText != null)
                            {
                                NowScene.Name = scenario[j].Name;
                                break;
                            }
                        }
                    }
                    // Appending and then creating a fresh object is the pattern every completed
                    // entry follows. The new instance carries nothing over from this one, so
                    // fields set for this entry cannot leak into the next.
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[l]
                if (lines[i].StartsWith("[l]"))
                {
                    // [l] is handled exactly like [r]: the raw tag line becomes MainText, and a
                    // missing speaker is copied from the latest earlier entry that has text.
                    NowScene.MainText = lines[i];
                    if (NowScene.Name == null)
                    {
                        for (int j = scenario.Count - 1; j >= 0; j--)
                        {
                            if (scenario[j].MainText != null)
                            {
                                NowScene.Name = scenario[j].Name;
                                break;
                            }
                        }
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[cm]
                if (lines[i].StartsWith("[cm]"))
                {
                    // [cm] follows the same rule as [r] and [l]. Its StartsWith test includes the
                    // closing ']', so only the bare [cm] tag lands here and no longer tag
                    // beginning with "[cm" would.
                    NowScene.MainText = lines[i];

                    if (NowScene.Name == null)
                    {
                        for (int j = scenario.Count - 1; j >= 0; j--)
                        {
                            if (scenario[j].MainText != null)
                            {
                                NowScene.Name = scenario[j].Name;
                                break;
                            }
                        }
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[playbgm]
                if (lines[i].StartsWith("[playbgm"))
                {
                    // BGM_PLAY entry. Every attribute is optional and kept as a raw string: up to
                    // ten numbered storage/volume pairs, plus play_start, loop, loop_start and
                    // loop_end. Each key that is present appends its name and value at the same
                    // index. The list order follows the order of the checks here, not the order in
                    // the tag. Example: [playbgm volume01=80 storage01=bgm01] gives names
                    // storage01, volume01 and values bgm01, 80.
                    NowScene.Event = "BGM_PLAY";
                    // Contains and the IndexOf below search for the same text, so IndexOf cannot
                    // return -1 inside this block. A key written twice on one line yields only its
                    // first value, because IndexOf finds the first occurrence.
                    if (lines[i].Contains("storage01="))
                    {
                        string t = lines[i];
                        // Cuts away everything up to and including the key; 10 is the length of
                        // "storage01=". For [playbgm storage01="bgm01" volume01=80], IndexOf gives
                        // 9, so characters 0 to 18 are removed. r then starts at the opening
                        // quote: "bgm01" volume01=80].
                        string r = t.Remove(0, t.IndexOf("storage01=") + 10);
                        // Drops one opening quote if present; unquoted values take the same path
                        // without this step. If the key is the very last text on the line, with
                        // nothing after the '=', r is empty and r[0] throws.
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // The name is added first and the value straight after, so
                        // EventParameterNames[k] labels EventParameters[k]. Code reading these
                        // lists has to pair them by index or search by name, since position
                        // depends on which keys were present.
                        NowScene.EventParameterNames.Add("storage01");
                        // Continuing the example: the first ' ', ']' or '"' in bgm01" volume01=80]
                        // is the quote at index 5, so "bgm01" is stored. An empty quoted value,
                        // storage01="", leaves the second quote at index 0 and stores an empty
                        // string.
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume01="))
                    {
                        string t = lines[i];
                        // 9 is the length of "volume01=". Every key uses its own length as the
                        // offset, so renaming a key means changing this number too. For
                        // volume01=80] the cut leaves 80], and the trim then stores "80".
                        string r = t.Remove(0, t.IndexOf("volume01=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume01");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage02=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume02=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage03=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume03=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage04=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume04=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage05=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume05=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage06=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume06=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage07=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume07=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage08=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume08=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage09=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume09=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // storage10= and volume10= are the highest pair read. An attribute such as
                    // storage11= on a [playbgm] line is ignored without any error.
                    if (lines[i].Contains("storage10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage10=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume10=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // play_start is stored as text like every other [playbgm] key. No numeric
                    // conversion happens for these keys here, so a non-numeric value passes
                    // through without failing.
                    if (lines[i].Contains("play_start="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("play_start=") + 11);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("play_start");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // The search text "loop=" does not occur inside "loop_start=" or "loop_end=",
                    // because those continue with '_' rather than '='. So the three loop keys
                    // never pick up each other's values, whatever order they are written in.
                    if (lines[i].Contains("loop="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("loop=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("loop");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("loop_start="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("loop_start=") + 11);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("loop_start");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("loop_end="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("loop_end=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("loop_end");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // Appended whether or not any key was found. A bare [playbgm] still produces a
                    // BGM_PLAY entry, with no parameters added by this branch.
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[fadebgm]
                else if (lines[i].StartsWith("[fadebgm"))
                {
                    // BGM_FADE entry with ten numbered storage keys and a time key, all raw
                    // strings. Unlike [playbgm], no volume keys are read, so volume01= on a
                    // [fadebgm] line is ignored.
                    NowScene.Event = "BGM_FADE";
                    if (lines[i].Contains("storage01="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage01=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage01");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage02=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage03=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage04=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage05=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage06=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage07=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage08=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage09=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage10=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // This time= value stays the written string and goes into the parameter lists.
                    // Branches that set TimeScale divide by 1000 instead: time=500 stays "500"
                    // here but would become 0.5f there.
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[stopbgm]
                else if (lines[i].StartsWith("[stopbgm"))
                {
                    // BGM_STOP entry. This tag uses an unnumbered storage= key, cut with offset 8,
                    // and an optional time= string. Both are kept as written.
                    NowScene.Event = "BGM_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[playbgs]
                else if (lines[i].StartsWith("[playbgs"))
                {
                    // BGS_PLAY entry: ten numbered storage keys plus pattern_h, all raw strings.
                    // No volume or time keys are read for this tag.
                    NowScene.Event = "BGS_PLAY";
                    if (lines[i].Contains("storage01="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage01=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage01");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage02=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage03=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage04=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage05=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage06=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage07=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage08=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage09=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage10=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // pattern_h= is 10 characters long, the same as storage01=, so the offset is
                    // 10 here as well.
                    if (lines[i].Contains("pattern_h="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("pattern_h=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("pattern_h");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[stopbgs]
                else if (lines[i].StartsWith("[stopbgs"))
                {
                    // BGS_STOP entry with one optional unnumbered storage= value. A bare [stopbgs]
                    // still produces an entry with no parameters.
                    NowScene.Event = "BGS_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[cache_rst]
                else if (lines[i].StartsWith("[cache_rst"))
                {
                    // CACHE_CLEAR entry with no parameters. Any attributes written after the tag
                    // name are ignored.
                    NowScene.Event = "CACHE_CLEAR";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[fadeinbgs]
                else if (lines[i].StartsWith("[fadeinbgs"))
                {
                    // BGS_FADEIN entry: the same storage and pattern_h keys as [playbgs], plus a
                    // raw time= string. Neither "[fadebgm" nor "[fadeinbgs" is a prefix of the
                    // other, so the order of these branches does not matter.
                    NowScene.Event = "BGS_FADEIN";
                    if (lines[i].Contains("storage01="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage01=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage01");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage02=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage03=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage04=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage05=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage06=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage07=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage08=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage09=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage10=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("pattern_h="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("pattern_h=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("pattern_h");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[fadeoutbgs]
                else if (lines[i].StartsWith("[fadeoutbgs"))
                {
                    // BGS_FADEOUT entry reading only time= and storage_out=. No numbered storage
                    // keys are read, so storage01= on this tag is ignored.
                    NowScene.Event = "BGS_FADEOUT";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage_out="))
                    {
                        string t = lines[i];
                        // 12 is the length of "storage_out=". storage_out=amb01] leaves amb01] and
                        // stores "amb01".
                        string r = t.Remove(0, t.IndexOf("storage_out=") + 12);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage_out");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[playse]
                else if (lines[i].StartsWith("[playse"))
                {
                    // SE_PLAY entry: ten storage keys, pattern_h and clear, all raw strings. There
                    // are no volume or time keys for this tag.
                    NowScene.Event = "SE_PLAY";
                    if (lines[i].Contains("storage01="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage01=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage01");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage02=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage03=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage04=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage05=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage06=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage07=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage08=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage09=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage10=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("pattern_h="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("pattern_h=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("pattern_h");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // clear= is stored exactly as written. No true/false test is made here, unlike
                    // the wait= keys of the visual tags, which turn the text into a bool.
                    if (lines[i].Contains("clear="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("clear=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("clear");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[stopse]
                else if (lines[i].StartsWith("[stopse"))
                {
                    // SE_STOP with an optional unnumbered storage= value.
                    NowScene.Event = "SE_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[playvoice]
                else if (lines[i].StartsWith("[playvoice"))
                {
                    // VOICE_PLAY entry. All ten storage keys are added first, then all ten volume
                    // keys, then clear and pattern_h. With two voices the names come out as
                    // storage01, storage02, volume01, volume02, grouped by kind rather than
                    // interleaved as in [playbgm].
                    NowScene.Event = "VOICE_PLAY";
                    if (lines[i].Contains("storage01="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage01=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage01");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage02=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage03=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage04=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage05=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage06=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage07=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage08=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage09=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage10=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume01="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume01=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume01");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume02="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume02=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume02");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume03="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume03=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume03");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume04="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume04=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume04");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume05="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume05=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume05");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume06="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume06=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume06");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume07="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume07=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume07");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume08="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume08=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume08");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume09="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume09=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume09");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("volume10="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("volume10=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("volume10");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("clear="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("clear=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("clear");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("pattern_h="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("pattern_h=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("pattern_h");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[stopvoice]
                else if (lines[i].StartsWith("[stopvoice"))
                {
                    // VOICE_STOP with an optional storage= value.
                    NowScene.Event = "VOICE_STOP";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[wait]
                else if (lines[i].StartsWith("[wait") && !lines[i].StartsWith("[wait_camera"))
                {
                    // WAIT entry. "[wait_camera" also starts with "[wait", and the [wait_camera]
                    // branch is further down the chain. The extra negative test in this condition
                    // is what lets that tag reach its own branch.
                    NowScene.Event = "WAIT";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                        // The same text is parsed a second time into TimeScale, and unlike most
                        // TimeScale values in this method it is not divided by 1000: time=500
                        // gives 500f here and "500" in the lists. float.Parse throws
                        // FormatException on non-numeric text, which ends the whole read.
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[all_window]
                else if (lines[i].StartsWith("[all_window"))
                {
                    // ALLmode entry with an optional raw time= string.
                    NowScene.Event = "ALLmode";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[end_all_window]
                else if (lines[i].StartsWith("[end_all_window"))
                {
                    // ENDALLmode entry with no parameters. Plain dialogue lines looking back for a
                    // speaker stop when they reach an entry with this event, so text after
                    // [end_all_window] inherits no name.
                    NowScene.Event = "ENDALLmode";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[end_window]
                else if (lines[i].StartsWith("[end_window"))
                {
                    // ENDBASEmode entry. It stops the dialogue speaker search in the same way as
                    // ENDALLmode. "[end_window" and "[end_all_window" share no prefix, so their
                    // order in the chain is free.
                    NowScene.Event = "ENDBASEmode";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[window]
                else if (lines[i].StartsWith("[window"))
                {
                    // BASEmode entry with an optional raw time= string, read the same way as for
                    // [all_window].
                    NowScene.Event = "BASEmode";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[chapter]
                else if (lines[i].StartsWith("[chapter"))
                {
                    // CHAPTERSET entry. The chapter title goes into Name, not into the parameter
                    // lists, and it overwrites any pending '#' speaker name. name= is read without
                    // a Contains check, so every [chapter] line is expected to carry it.
                    NowScene.Event = "CHAPTERSET";

                    string t1 = lines[i];
                    // 5 is the length of "name=". After the cut and the optional quote removal, r1
                    // starts at the first character of the title.
                    string r1 = t1.Remove(0, t1.IndexOf("name=") + 5);
                    if (r1[0] == '\"')
                        r1 = r1.Remove(0, 1);
                    // This first assignment cuts at a space like every other key. It is replaced
                    // two statements later, so its only effect is that it must not throw.
                    NowScene.Name = r1.Remove(r1.IndexOfAny(charsToTrim));

                    // This set leaves out the space, so a chapter title may contain spaces and
                    // ends only at a quote or ']'.
                    char[] charsToTrim1 = { '\"',']' }; // !! 文字列の末尾にいる場合は、削りたい文字を追加してください

                    // Worked example: for [chapter name="Part 1"], r1 is Part 1"]. The earlier cut
                    // would give "Part"; this one stops at the quote and gives "Part 1". An
                    // unquoted name=Part 1] also gives "Part 1", ending at ']'. If neither
                    // character follows, IndexOfAny returns -1 and Remove throws.
                    NowScene.Name = r1.Remove(r1.IndexOfAny(charsToTrim1));
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[cg_delete]
                else if (lines[i].StartsWith("[cg_delete"))
                {
                    // CG_DELETE entry. time= becomes TimeScale in seconds, wait= sets EventWait,
                    // and layer= names the target, defaulting to "all" when absent. Nothing goes
                    // into the parameter lists.
                    NowScene.Event = "CG_DELETE";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // Milliseconds to seconds: time=1500 gives 1.5f. Without time=, this
                        // branch does not set TimeScale.
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }

                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // Only the exact lowercase text true sets EventWait to true; "True", "1"
                        // or "yes" all set it to false. When wait= is absent neither assignment
                        // runs, and EventWait keeps whatever the new object holds.
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }

                    if (lines[i].Contains("layer="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("layer=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TargetLayor = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    else
                    {
                        // Default target when no layer= is given. Defaults differ by tag: "all"
                        // here; "15" for [cg_effect], [shock_effect] and [blur]; "-15" for [cg];
                        // and "" for [camera] and [reset_camera].
                        NowScene.TargetLayor = "all";
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[tb_cg]
                else if (lines[i].StartsWith("[tb_cg"))
                {
                    // CG_OPEN entry. The id= value is stored under the name "no", not "id".
                    // filenames= is kept as one raw string that ends at the first space, quote or
                    // ']'.
                    NowScene.Event = "CG_OPEN";
                    if (lines[i].Contains("id="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("id=") + 3);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("no");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("filenames="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("filenames=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("filenames");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[cg_effect]
                else if (lines[i].StartsWith("[cg_effect"))
                {
                    // CG_EFFECT entry, the one branch that fills posX, posY and IMGscale. ef_time
                    // is always added to the lists, as "1" when absent. TimeScale is always set,
                    // to 1 when no spaced time= is found. The target layer defaults to "15".
                    NowScene.Event = "CG_EFFECT";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("poscode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("poscode=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // PosCode is a dedicated field, not a list entry. The text is kept as
                        // written, with no parsing.
                        NowScene.PosCode = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    if (lines[i].Contains("x="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("x=") + 2);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // x= and y= are parsed to floats straight away. A non-numeric value throws
                        // FormatException and ends the read, unlike list values, which stay
                        // strings.
                        NowScene.posX = float.Parse(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("y="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("y=") + 2);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.posY = float.Parse(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("scale="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("scale=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // scale= goes to IMGscale as a float with no unit conversion: scale=2
                        // gives 2f.
                        NowScene.IMGscale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("ef_time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("ef_time=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("ef_time");
                        // ef_time is written in milliseconds and stored as the text of its value
                        // in seconds: ef_time=250 is stored as "0.25".
                        NowScene.EventParameters.Add((float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f).ToString());
                    }
                    else
                    {
                        NowScene.EventParameterNames.Add("ef_time");
                        // With no ef_time= the pair ef_time/"1" is still added, so every CG_EFFECT
                        // entry carries an ef_time parameter, in seconds.
                        NowScene.EventParameters.Add(1.ToString());
                    }
                    if (lines[i].Contains("ef_start="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("ef_start=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("ef_start");
                        // ef_start gets the same millisecond-to-second conversion as ef_time but
                        // has no default. Without ef_start= nothing is added for it.
                        NowScene.EventParameters.Add((float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f).ToString());
                    }
                    // The leading space keeps " time=" from matching inside "ef_time=".
                    if (lines[i].Contains(" time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf(" time=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    else
                    {
                        // Default of one second when no time= preceded by a space is on the line.
                        // A bare [cg_effect] therefore gets TimeScale 1.
                        NowScene.TimeScale = 1;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    if (lines[i].Contains("layer="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("layer=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TargetLayor = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    else
                    {
                        // Default layer "15" when layer= is absent, the same default as
                        // [shock_effect] and [blur].
                        NowScene.TargetLayor = "15";
                    }

                    if (lines[i].Contains("effect="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("effect=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("effect");
                        // effect= is stored as a raw string. Neither "ef_time=" nor "ef_start="
                        // contains "effect=", so only an explicit effect= key is read here.
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[cg]
                else if (lines[i].StartsWith("[cg"))
                {
                    // CG_SHOW entry. Only tags starting with "[cg" that were not already taken by
                    // [cg_delete] or [cg_effect] reach this branch.
                    NowScene.Event = "CG_SHOW";
                    // t and r are declared once for the whole branch and reassigned by each
                    // optional key below, instead of the block-local copies used in other
                    // branches.
                    string t = lines[i];
                    // storage= is read without a Contains check, so every [cg] line is expected to
                    // carry it. Its value is always the first list entry of a CG_SHOW.
                    string r = t.Remove(0, t.IndexOf("storage=") + 8);
                    if (r[0] == '\"')
                        r = r.Remove(0, 1);
                    NowScene.EventParameterNames.Add("storage");
                    NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));

                    // scaling= is stored as a raw string. "scaling=" and "storage=" do not
                    // overlap, so each finds its own key.
                    if (lines[i].Contains("scaling="))
                    {
                        t = lines[i];
                        r = t.Remove(0, t.IndexOf("scaling=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("scaling");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    // time= here is in milliseconds: time=2000 gives TimeScale 2f. The same value
                    // is written to the log first, which does not change what is stored.
                    if (lines[i].Contains("time="))
                    {
                        t = lines[i];
                        r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        Debug.Log(float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        t = lines[i];
                        r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    if (lines[i].Contains("layer="))
                    {
                        t = lines[i];
                        r = t.Remove(0, t.IndexOf("layer=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TargetLayor = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    else
                    {
                        // Default layer "-15" for [cg] when layer= is absent.
                        NowScene.TargetLayor = "-15";
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[mask_off]
                else if (lines[i].StartsWith("[mask_off"))
                {
                    // BK_FADEOUT entry. It must stay above [mask] because "[mask_off" starts with
                    // "[mask". EventWait is set to true whatever the line says; no wait= key is
                    // read.
                    NowScene.Event = "BK_FADEOUT";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    NowScene.EventWait = true;
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[mask]
                else if (lines[i].StartsWith("[mask"))
                {
                    // BK_FADEIN entry: time= in milliseconds becomes TimeScale, color= is an
                    // optional raw string, and EventWait is fixed to true.
                    NowScene.Event = "BK_FADEIN";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("color="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("color=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);

                        NowScene.EventParameterNames.Add("color");
                        // color= ends at the first space, quote or ']', so a colour written with
                        // spaces keeps only its first word.
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    NowScene.EventWait = true;
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[replay_start]
                else if (lines[i].StartsWith("[replay_start"))
                {
                    // REPLAY_START carries no parameters; only the event name is set. Anything
                    // else on the line is ignored.
                    NowScene.Event = "REPLAY_START";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[replay_end]
                else if (lines[i].StartsWith("[replay_end"))
                {
                    // REPLAY_END, like REPLAY_START, sets only the event name.
                    NowScene.Event = "REPLAY_END";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[debug_stop]
                else if (lines[i].StartsWith("[debug_stop"))
                {
                    // DEBUG_STOP sets only the event name and reads no attributes.
                    NowScene.Event = "DEBUG_STOP";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[camera]
                else if (lines[i].StartsWith("[camera"))
                {
                    // CAMERA entry. time= becomes TimeScale in seconds. The target x, y, zoom and
                    // rotate, their from_ counterparts and ease_type are kept as raw strings.
                    // wait= sets EventWait, and layer= defaults to the empty string.
                    NowScene.Event = "CAMERA";

                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    // from_x= is searched in full, while the bare x, y, zoom and rotate keys below
                    // are searched with a leading space. Example: in [camera from_x=0 x=100], a
                    // search for "x=" would hit from_x= first and return 0; " x=" skips it and
                    // returns 100.
                    if (lines[i].Contains("from_x="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("from_x=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("from_x");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // 3 is the length of " x=", space included. Because of the leading space, x=
                    // must follow a space, not a tab or a quote, to be found.
                    if (lines[i].Contains(" x="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf(" x=") + 3);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("x");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains(" y="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf(" y=") + 3);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("y");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // The space keeps " zoom=" from matching the tail of "from_zoom=". The offset
                    // 6 covers the space and the five characters of "zoom=".
                    if (lines[i].Contains(" zoom="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf(" zoom=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("zoom");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // The same leading-space guard keeps " rotate=" from matching inside
                    // "from_rotate="; 8 is the space plus "rotate=".
                    if (lines[i].Contains(" rotate="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf(" rotate=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("rotate");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // from_y, from_zoom and from_rotate are read after the plain keys. Their place
                    // only affects the order of the parameter lists, not which value each key
                    // gets.
                    if (lines[i].Contains("from_y="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("from_y=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("from_y");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("from_zoom="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("from_zoom=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("from_zoom");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("from_rotate="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("from_rotate=") + 12);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("from_rotate");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // wait= uses the same exact-"true" test as the CG branches. Without it,
                    // EventWait is left as the new object holds it.
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    if (lines[i].Contains("layer="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("layer=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TargetLayor = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    else
                    {
                        // An empty TargetLayor is the default when layer= is absent, both here and
                        // in [reset_camera].
                        NowScene.TargetLayor = "";
                    }
                    // ease_type= is stored as a raw string and is the last key read, so when
                    // present it is the last list entry of a CAMERA.
                    if (lines[i].Contains("ease_type="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("ease_type=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("ease_type");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[reset_camera]
                else if (lines[i].StartsWith("[reset_camera"))
                {
                    // CAMERARST entry: time, wait, ease_type and layer, read the same way as in
                    // [camera]. "[reset_camera" shares no prefix with [r], [replay_start] or
                    // [return], so its place in the chain is free.
                    NowScene.Event = "CAMERARST";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    if (lines[i].Contains("ease_type="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("ease_type=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("ease_type");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("layer="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("layer=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TargetLayor = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    else
                    {
                        NowScene.TargetLayor = "";
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[wait_camera]
                else if (lines[i].StartsWith("[wait_camera"))
                {
                    // CAMERA_WAIT entry with no parameters, reachable only because the [wait]
                    // branch excludes this prefix.
                    NowScene.Event = "CAMERA_WAIT";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[chara_new]
                else if (lines[i].StartsWith("[chara_new"))
                {
                    // CHARA_NEW entry. The character name goes into Name, replacing any pending
                    // '#' speaker name. storage, width, height, color and jname go into the
                    // parameter lists as raw strings.
                    NowScene.Event = "CHARA_NEW";
                    // Because "jname=" contains "name=", this search returns whichever of the two
                    // comes first on the line. name= has to come before jname= for Name to get the
                    // name= value, and a line with only jname= sets Name from it.
                    if (lines[i].Contains("name="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("name=") + 5);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.Name = r1.Remove(r1.IndexOfAny(charsToTrim));
                    }
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r1.Remove(r1.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("width="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("width=") + 6);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.EventParameterNames.Add("width");
                        NowScene.EventParameters.Add(r1.Remove(r1.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("height="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("height=") + 7);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.EventParameterNames.Add("height");
                        NowScene.EventParameters.Add(r1.Remove(r1.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("color="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("color=") + 6);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.EventParameterNames.Add("color");
                        NowScene.EventParameters.Add(r1.Remove(r1.IndexOfAny(charsToTrim)));
                    }
                    // jname= is stored in the lists whatever happened to Name. A value with spaces
                    // keeps only its first word, as with every space-ended key.
                    if (lines[i].Contains("jname="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("jname=") + 6);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.EventParameterNames.Add("jname");
                        NowScene.EventParameters.Add(r1.Remove(r1.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[chara_show]
                else if (lines[i].StartsWith("[chara_show"))
                {
                    // CHARA_SHOW entry. name= goes to Name, time= in milliseconds to TimeScale,
                    // wait= to EventWait and poscode= to PosCode. zindex, storage, width, height,
                    // left, top and side go to the lists.
                    NowScene.Event = "CHARA_SHOW";

                    if (lines[i].Contains("name="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("name=") + 5);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.Name = r1.Remove(r1.IndexOfAny(charsToTrim));
                    }

                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);

                        // time=300 gives TimeScale 0.3f. A non-numeric time throws and ends the
                        // read.
                        NowScene.TimeScale = float.Parse(r1.Remove(r1.IndexOfAny(charsToTrim))) / 1000f;
                    }

                    if (lines[i].Contains("zindex="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("zindex=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("zindex");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }

                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    if (lines[i].Contains("width="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("width=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("width");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    if (lines[i].Contains("height="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("height=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("height");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    // poscode= goes to the PosCode field rather than the lists, matching the
                    // effect branches that also address a character by PosCode.
                    if (lines[i].Contains("poscode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("poscode=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.PosCode = r.Remove(r.IndexOfAny(charsToTrim));
                    }

                    if (lines[i].Contains("left="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("left=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("left");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("top="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("top=") + 4);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("top");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("side="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("side=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("side");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[chara_hide_all]
                else if (lines[i].StartsWith("[chara_hide_all"))
                {
                    // CHARA_HIDE_ALL entry. It sits above [chara_hide] because "[chara_hide_all"
                    // starts with "[chara_hide". Unlike most tags, a missing wait= means EventWait
                    // is true.
                    NowScene.Event = "CHARA_HIDE_ALL";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);

                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }

                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    else
                    {
                        // Default when wait= is absent. Only an explicit value other than true
                        // turns waiting off for this tag.
                        NowScene.EventWait = true;
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[chara_hide]
                else if (lines[i].StartsWith("[chara_hide"))
                {
                    // CHARA_HIDE entry. name= goes to Name and time= to TimeScale in seconds.
                    // wait= defaults to true, and pos_mode and side are kept as raw values.
                    NowScene.Event = "CHARA_HIDE";
                    if (lines[i].Contains("name="))
                    {
                        string t = lines[i];
                        string r1 = t.Remove(0, t.IndexOf("name=") + 5);
                        if (r1[0] == '\"')
                            r1 = r1.Remove(0, 1);
                        NowScene.Name = r1.Remove(r1.IndexOfAny(charsToTrim));
                    }
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);

                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    else
                    {
                        // As with [chara_hide_all], leaving out wait= makes this entry wait.
                        NowScene.EventWait = true;
                    }
                    if (lines[i].Contains("pos_mode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("pos_mode=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("pos_mode");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("side="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("side=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("side");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[chara_effectrst]
                else if (lines[i].StartsWith("[chara_effectrst"))
                {
                    // CHARA_EFFECT_RST entry. It and [chara_effect_old] must stay above
                    // [chara_effect], whose prefix both start with. Only poscode, time and wait
                    // are read.
                    NowScene.Event = "CHARA_EFFECT_RST";

                    if (lines[i].Contains("poscode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("poscode=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.PosCode = r.Remove(r.IndexOfAny(charsToTrim));
                    }

                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }

                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }

                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[chara_effect_old]
                else if (lines[i].StartsWith("[chara_effect_old"))
                {
                    // CHARA_EFFECT_PREV entry. It reads poscode, scale, x, pos_xy, y, zindex, time
                    // and wait. Compared with [chara_effect], it has no left or top keys.
                    NowScene.Event = "CHARA_EFFECT_PREV";
                    if (lines[i].Contains("poscode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("poscode=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.PosCode = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    // scale= here is a raw string in the lists, unlike [cg_effect], which parses
                    // its scale= into IMGscale.
                    if (lines[i].Contains("scale="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("scale=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("scale");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("x="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("x=") + 2);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("x");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // pos_xy= is stored as one raw string; nothing splits it into two numbers
                    // here.
                    if (lines[i].Contains("pos_xy="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("pos_xy=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("pos_xy");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("y="))
                    {
                        string t = lines[i];
                        //posxyと被るので、その場合回避
                        if (lines[i].Contains("pos_xy="))
                            t = t.Remove(0, t.IndexOf("pos_xy=") + 7);
                        // When pos_xy= is present, y= is searched only in the text after it, so
                        // the "y=" ending "pos_xy=" is passed over. Example: [chara_effect_old
                        // pos_xy=2 y=5] leaves t as 2 y=5] and y is read as 5. A y= written before
                        // pos_xy= on such a line is not found, and no y entry is added.
                        if (t.Contains("y="))
                        {
                            string r = t.Remove(0, t.IndexOf("y=") + 2);
                            if (r[0] == '\"')
                                r = r.Remove(0, 1);
                            NowScene.EventParameterNames.Add("y");
                            NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                        }
                    }
                    if (lines[i].Contains("zindex="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("zindex=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("zindex");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // time= in milliseconds becomes TimeScale in seconds, as in the other
                        // character branches.
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[chara_effect]
                else if (lines[i].StartsWith("[chara_effect"))
                {
                    // CHARA_EFFECT entry: the same keys as [chara_effect_old] plus left and top.
                    // Only tags beginning with "[chara_effect" that are neither [chara_effectrst]
                    // nor [chara_effect_old] reach it.
                    NowScene.Event = "CHARA_EFFECT";

                    if (lines[i].Contains("poscode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("poscode=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.PosCode = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    if (lines[i].Contains("scale="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("scale=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("scale");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("x="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("x=") + 2);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("x");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("pos_xy="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("pos_xy=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("pos_xy");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("y="))
                    {
                        string t = lines[i];
                        //posxyと被るので、その場合回避
                        if (lines[i].Contains("pos_xy="))
                            t = t.Remove(0, t.IndexOf("pos_xy=") + 7);
                        // Same pos_xy= guard as in [chara_effect_old]. Without pos_xy= the whole
                        // line is searched, so [chara_effect y=4] gives y "4".
                        if (t.Contains("y="))
                        {
                            string r = t.Remove(0, t.IndexOf("y=") + 2);
                            if (r[0] == '\"')
                                r = r.Remove(0, 1);
                            NowScene.EventParameterNames.Add("y");
                            NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                        }
                    }
                    // left= and top= are raw strings. "top=" and "left=" do not occur inside any
                    // other key this branch reads.
                    if (lines[i].Contains("left="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("left=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("left");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("top="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("top=") + 4);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("top");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("zindex="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("zindex=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("zindex");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[jump_effect]
                else if (lines[i].StartsWith("[jump_effect"))
                {
                    // CHARA_JUMP entry: poscode, time in milliseconds, wait, and a raw y= string.
                    // It must sit above [jump], which "[jump_effect" would otherwise match.
                    NowScene.Event = "CHARA_JUMP";
                    if (lines[i].Contains("poscode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("poscode=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.PosCode = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    // y= is the only list parameter of CHARA_JUMP. No other key here ends in 'y',
                    // so the plain search finds the intended key.
                    if (lines[i].Contains("y="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("y=") + 2);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("y");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[shock_effect]
                else if (lines[i].StartsWith("[shock_effect"))
                {
                    // CHARA_SHOCK entry: poscode, time, wait and a layer that defaults to "15".
                    // Nothing goes into the parameter lists.
                    NowScene.Event = "CHARA_SHOCK";
                    if (lines[i].Contains("poscode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("poscode=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.PosCode = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    if (lines[i].Contains("layer="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("layer=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TargetLayor = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    else
                    {
                        NowScene.TargetLayor = "15";
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[bar_rst]
                else if (lines[i].StartsWith("[bar_rst"))
                {
                    // BAR_RST entry with time= in milliseconds turned into TimeScale. It is kept
                    // above [bar], since "[bar_rst" begins with "[bar".
                    NowScene.Event = "BAR_RST";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[bar]
                else if (lines[i].StartsWith("[bar"))
                {
                    // BAR entry: month, day, dweek, holiday, event, fadein and fadeout as raw
                    // strings, and time= as TimeScale in seconds.
                    NowScene.Event = "BAR";
                    if (lines[i].Contains("month="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("month=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("month");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // Because "holiday=" ends with "day=", this search returns the holiday value
                    // when holiday= comes before day= on the line. A line with holiday= but no
                    // day= still gets a day entry. Writing day= first keeps the two apart.
                    if (lines[i].Contains("day="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("day=") + 4);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("day");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("dweek="))
                    {
                        string t = lines[i];
                        // The Debug.Log calls in this branch write the raw line and the extracted
                        // value. They do not change what is stored.
                        Debug.Log(t);
                        string r = t.Remove(0, t.IndexOf("dweek=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("dweek");
                        Debug.Log(r.Remove(r.IndexOfAny(charsToTrim)));
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("holiday="))
                    {
                        string t = lines[i];
                        Debug.Log(t);
                        string r = t.Remove(0, t.IndexOf("holiday=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("holiday");
                        Debug.Log(r.Remove(r.IndexOfAny(charsToTrim)));
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("event="))
                    {
                        string t = lines[i];
                        Debug.Log(t);
                        string r = t.Remove(0, t.IndexOf("event=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("event");
                        Debug.Log(r.Remove(r.IndexOfAny(charsToTrim)));
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    // Only this key is converted; every other [bar] value stays text. time=800
                    // gives TimeScale 0.8f.
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("fadein="))
                    {
                        string t = lines[i];
                        Debug.Log(t);
                        string r = t.Remove(0, t.IndexOf("fadein=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("fadein");
                        Debug.Log(r.Remove(r.IndexOfAny(charsToTrim)));
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("fadeout="))
                    {
                        string t = lines[i];
                        Debug.Log(t);
                        string r = t.Remove(0, t.IndexOf("fadeout=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("fadeout");
                        Debug.Log(r.Remove(r.IndexOfAny(charsToTrim)));
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[blur_rst]
                else if (lines[i].StartsWith("[blur_rst"))
                {
                    // BLUR_RST entry with time= in milliseconds. It sits above [blur] for the same
                    // prefix reason as the other _rst tags.
                    NowScene.Event = "BLUR_RST";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[blur]
                else if (lines[i].StartsWith("[blur"))
                {
                    // BLUR entry: time= goes to TimeScale, degree= is a raw string, wait= goes to
                    // EventWait, and the layer defaults to "15".
                    NowScene.Event = "BLUR";

                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim))) / 1000f;
                    }
                    if (lines[i].Contains("degree="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("degree=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("degree");
                        Debug.Log(r.Remove(r.IndexOfAny(charsToTrim)));
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    if (lines[i].Contains("layer="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("layer=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.TargetLayor = r.Remove(r.IndexOfAny(charsToTrim));
                    }
                    else
                    {
                        NowScene.TargetLayor = "15";
                    }

                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[shake_rst]
                else if (lines[i].StartsWith("[shake_rst"))
                {
                    // SHAKE_RESET entry. Its time= is kept as a raw string in the lists, not
                    // converted into TimeScale.
                    NowScene.Event = "SHAKE_RESET";
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[shake]
                else if (lines[i].StartsWith("[shake"))
                {
                    // SHAKE entry. Besides raw mode and time strings, it reuses numeric fields:
                    // number_of_times goes into TimeScale and amplitude into posY, both as plain
                    // floats with no division.
                    NowScene.Event = "SHAKE";
                    if (lines[i].Contains("mode="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("mode=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("mode");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("number_of_times="))
                    {
                        string t = lines[i];
                        // The search text has no '=', so the offset 16 is the 15 letters of
                        // number_of_times plus the '=' that the Contains check above requires.
                        string r = t.Remove(0, t.IndexOf("number_of_times") + 16);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // number_of_times=3 gives TimeScale 3f. For this event the field holds a
                        // count, not a duration.
                        NowScene.TimeScale = float.Parse(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("amplitude="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("amplitude=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        // amplitude=12 gives posY 12f. Unlike [cg_effect], no posX is set.
                        NowScene.posY = float.Parse(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("wait="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("wait=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        if (r.Remove(r.IndexOfAny(charsToTrim)) == "true")
                        {
                            NowScene.EventWait = true;
                        }
                        else
                        {
                            NowScene.EventWait = false;
                        }
                    }
                    // time= for [shake] stays a raw string in the lists, unlike the TimeScale time
                    // of most visual tags.
                    if (lines[i].Contains("time="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("time=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("time");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[eval]
                else if (lines[i].StartsWith("[eval"))
                {
                    // EVAL entry. exp= ends at the next double quote rather than at a space or
                    // ']', so an expression may contain spaces, brackets and '='. Example:
                    // exp="f.count = f.count + 1" stores f.count = f.count + 1.
                    NowScene.Event = "EVAL";
                    if (lines[i].Contains("exp="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("exp=") + 4);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("exp");
                        // The value must be quoted. Without a closing quote, IndexOf returns -1
                        // and Remove throws.
                        NowScene.EventParameters.Add(r.Remove(r.IndexOf('\"')));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[if]
                else if (lines[i].StartsWith("[if"))
                {
                    // IF entry. exp= is read exactly as for [eval], up to the next double quote.
                    NowScene.Event = "IF";
                    if (lines[i].Contains("exp="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("exp=") + 4);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("exp");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOf('\"')));

                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[elsif]
                else if (lines[i].StartsWith("[elsif"))
                {
                    // ELSIF entry with the same exp= rule. Neither "[elsif" nor "[else" is a
                    // prefix of the other, so these two branches can be in either order.
                    NowScene.Event = "ELSIF";
                    if (lines[i].Contains("exp="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("exp=") + 4);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("exp");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOf('\"')));

                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[else]
                else if (lines[i].StartsWith("[else"))
                {
                    // ELSE entry with no parameters; only the event name is set.
                    NowScene.Event = "ELSE";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[endif]
                else if (lines[i].StartsWith("[endif"))
                {
                    // ENDIF entry. If an exp= value is given, it ends at a space, quote or ']'
                    // like ordinary keys, not at the next quote as in [if].
                    NowScene.Event = "ENDIF";
                    if (lines[i].Contains("exp="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("exp=") + 4);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("exp");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[return_title]
                else if (lines[i].StartsWith("[return_title"))
                {
                    // Writes a fixed marker string to the log before the entry is added.
                    Debug.Log("aaaaaaaaaaaaaaaa");
                    // RETURN_TITLE has no parameters. Its branch must be tested before [return],
                    // which "[return_title" starts with.
                    NowScene.Event = "RETURN_TITLE";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[call]
                else if (lines[i].StartsWith("[call"))
                {
                    // CALL entry with raw storage= and target= strings, either of which may be
                    // absent.
                    NowScene.Event = "CALL";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("target="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("target=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("target");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[return]
                else if (lines[i].StartsWith("[return"))
                {
                    // RETURN entry with no parameters. Only tags starting with "[return" other
                    // than [return_title] reach it.
                    NowScene.Event = "RETURN";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[iscript]
                else if (lines[i].StartsWith("[iscript"))
                {
                }
                //[endscript]
                else if (lines[i].StartsWith("[endscript"))
                    continue;

                //[glink]
                else if (lines[i].StartsWith("[glink"))
                {
                    // GLINK entry, the branch with the most keys. It reads color, font_color,
                    // storage, target, name, text, x, y, height, width, preexp, exp, size, face,
                    // graphic, enterimg, clickse, enterse, leavese, cm and selection, each added
                    // as a raw string when present.
                    NowScene.Event = "GLINK";

                    // The leading space keeps " color=" from matching inside "font_color=", and
                    // " exp=" below from matching inside "preexp=".
                    if (lines[i].Contains(" color="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf(" color=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("color");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("font_color="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("font_color=") + 11);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("font_color");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("target="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("target=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("target");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("name="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("name=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("name");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // text= ends at the first space, quote or ']' like other keys, so a label with
                    // spaces keeps only its first word.
                    if (lines[i].Contains("text="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("text=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("text");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // x= and y= are raw strings here. None of the other key names this branch
                    // reads ends in 'x' or 'y'.
                    if (lines[i].Contains("x="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("x=") + 2);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("x");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("y="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("y=") + 2);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("y");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("height="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("height=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("height");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    if (lines[i].Contains("width="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("width=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("width");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // preexp= is cut at the next double quote like the exp of [eval], so it must
                    // be quoted. It is read before the space-guarded exp= key.
                    if (lines[i].Contains("preexp="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("preexp=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("preexp");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOf('\"')));
                    }
                    // The offset 5 covers the leading space and "exp=". The value again runs to
                    // the next double quote.
                    if (lines[i].Contains(" exp="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf(" exp=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("exp");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOf('\"')));

                    }
                    if (lines[i].Contains("size="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("size=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("size");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("face="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("face=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("face");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    if (lines[i].Contains("graphic="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("graphic=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("graphic");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("enterimg="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("enterimg=") + 9);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("enterimg");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("clickse="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("clickse=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("clickse");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("enterse="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("enterse=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("enterse");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("leavese="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("leavese=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("leavese");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    if (lines[i].Contains("width="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("width=") + 6);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("width");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // cm= is a key of [glink], unrelated to the [cm] tag. It is only stored as a
                    // raw string.
                    if (lines[i].Contains("cm="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("cm=") + 3);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("cm");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    // selection= is the last key read, so when present it ends the parameter lists
                    // of a GLINK.
                    if (lines[i].Contains("selection="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("selection=") + 10);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("selection");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[jump]
                else if (lines[i].StartsWith("[jump"))
                {
                    // JUMPSCENARIO entry with raw storage= and target=. It is reached only after
                    // [jump_effect] has been ruled out above.
                    NowScene.Event = "JUMPSCENARIO";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("target="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("target=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("target");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[tb_replay]
                else if (lines[i].StartsWith("[tb_replay"))
                {
                    // REPLAY_OPEN entry. As with [tb_cg], id= is stored under the name "no";
                    // storage= is kept as written.
                    NowScene.Event = "REPLAY_OPEN";
                    if (lines[i].Contains("id="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("id=") + 3);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("no");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[flag_open]
                else if (lines[i].StartsWith("[flag_open"))
                {
                    // FLAG_OPEN entry. Here name= rather than id= supplies the value stored under
                    // "no".
                    NowScene.Event = "FLAG_OPEN";
                    if (lines[i].Contains("name="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("name=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("no");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[tb_sound]
                else if (lines[i].StartsWith("[tb_sound"))
                {
                    // SOUND_OPEN entry with id= stored under "no" and no other keys.
                    NowScene.Event = "SOUND_OPEN";
                    if (lines[i].Contains("id="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("id=") + 3);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("no");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }

                //[tb_voice]
                else if (lines[i].StartsWith("[tb_voice"))
                {
                    // VOICE_OPEN entry: id= is stored as "no", plus raw image_pattern and
                    // name_pattern strings.
                    NowScene.Event = "VOICE_OPEN";
                    if (lines[i].Contains("id="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("id=") + 3);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("no");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("image_pattern="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("image_pattern=") + 14);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("image_pattern");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("name_pattern="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("name_pattern=") + 13);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("name_pattern");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }


                //[movie]
                else if (lines[i].StartsWith("[movie"))
                {
                    // MOVIE_PLAY entry with raw storage, skip and option strings. skip= is not
                    // turned into a bool here.
                    NowScene.Event = "MOVIE_PLAY";
                    if (lines[i].Contains("storage="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("storage=") + 8);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("storage");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("skip="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("skip=") + 5);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("skip");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }
                    if (lines[i].Contains("option="))
                    {
                        string t = lines[i];
                        string r = t.Remove(0, t.IndexOf("option=") + 7);
                        if (r[0] == '\"')
                            r = r.Remove(0, 1);
                        NowScene.EventParameterNames.Add("option");
                        NowScene.EventParameters.Add(r.Remove(r.IndexOfAny(charsToTrim)));
                    }

                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //[s]
                else if (lines[i].StartsWith("[s]"))
                {
                    // SCENARIO_STOP entry. The test includes the ']' so that only the bare [s] tag
                    // matches; longer tags beginning with "[s" are handled above.
                    NowScene.Event = "SCENARIO_STOP";
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
            }
            else
            {
                //話者名
                if (lines[i][0] == '#')
                {
                    // A speaker line only sets Name on the pending object and adds nothing; the
                    // next entry appended uses the name. The text after '#' is kept whole,
                    // including spaces and a trailing '\r' in CRLF files.
                    NowScene.Name = lines[i].Remove(0, 1);
                }
                //ラベル
                else if (lines[i][0] == '*')
                {
                    // Label entry. Name holds the text after '*', and the entry is appended at
                    // once. Labels have no MainText, so the speaker searches step over them.
                    NowScene.Event = "Label";
                    NowScene.Name = lines[i].Remove(0, 1).Replace("\r", "");//*tripleの直後にあり余分なCRが付加されるテキストエディタがあるので
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
                //台詞
                else
                {
                    // Any other line is dialogue and is stored exactly as written, leading spaces
                    // and trailing '\r' included.
                    NowScene.MainText = lines[i];

                    // The same backward speaker search as for [r], [l] and [cm], except that it
                    // also stops at a window-end entry.
                    if (NowScene.Name == null)
                    {
                        for (int j = scenario.Count - 1; j >= 0; j--)
                        {
                            if (scenario[j].MainText != null)
                            {
                                NowScene.Name = scenario[j].Name;
                                break;
                            }
                            // Reaching an ENDALLmode or ENDBASEmode entry before any text entry
                            // ends the search with Name still null. Example: '#A', 'Hi',
                            // '[end_window]', 'Bye' gives Bye no name; without the [end_window] it
                            // would inherit A.
                            if (scenario[j].Event == "ENDALLmode" || scenario[j].Event == "ENDBASEmode")
                                break;
                        }
                    }
                    scenario.Add(NowScene);
                    NowScene = new CustumMessageClass();
                }
            }
        }
        // Returns the entries in file order. A scenario with only comments, blank lines and '#'
        // lines yields an empty list.
        return scenario;
    }


}

/*
 * Checks the script and table readers directly, without starting the game. Each script test writes
 * a small .ks file into a folder under Resources.root and then reads it back by file name alone,
 * so the folder decides which reader finds it: ReadScenario reads "scenario" and
 * ReadReplayScenario reads "replayScenario". Steps are looked up by Event, Name, MainText or
 * parameter name rather than by position. The CSV tests pass literal strings to CSVReader.ParseCSV
 * and compare the rows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ReaderTests
{
    [Fact]
    public void ReadScenarioGivesSpeakerDialogueTagsAndLabels()
    {
        var dir = Path.Combine(Resources.root, "scenario");
        Directory.CreateDirectory(dir);
        // One read covers every kind of line: a comment line, a label, a speaker line, a text line
        // ending in [l], and two tags.
        File.WriteAllText(Path.Combine(dir, "rule_read.ks"),
            "; comment\n*start\n#kazu\nHello there.[l]\n[playbgm storage01=\"bgm01\" volume01=50]\n[jump target=*start]\n");

        var steps = ScenarioReader.ReadScenario("rule_read.ks");

        var label = steps.Find(s => s.Event == "Label");
        Assert.Equal("start", label.Name);
        var line = steps.Find(s => s.MainText != null && s.MainText.StartsWith("Hello"));
        Assert.Equal("kazu", line.Name);
        // A parameter's value is found at the index of its name in EventParameterNames, so the two
        // lists must keep the same length and order.
        var bgm = steps.Find(s => s.EventParameterNames.Contains("storage01"));
        Assert.Equal("bgm01", bgm.EventParameters[bgm.EventParameterNames.IndexOf("storage01")]);
        Assert.Equal("50", bgm.EventParameters[bgm.EventParameterNames.IndexOf("volume01")]);
        // Steps must come out in file order, so the text line comes before the music tag.
        Assert.True(steps.IndexOf(line) < steps.IndexOf(bgm));
    }

    [Fact]
    public void ReplayReaderGivesTheEventsTheStoryPlays()
    {
        var dir = Path.Combine(Resources.root, "replayScenario");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "rule_replay.ks"),
            "[chapter name=\"Evening\"]\n[wait_camera]\n[cg_effect storage=flash time=500]\n[replay_open no=01]\n[return]\n");

        var steps = ScenarioReader.ReadReplayScenario("rule_replay.ks");

        Assert.Equal(new[] { "CHAPTERSET", "CAMERA_WAIT", "CG_EFFECT", "REPLAY_OPEN", "RETURN" }, steps.Select(s => s.Event));
        Assert.Equal("Evening", steps[0].Name);
    }

    [Fact]
    public void TagValuesComeFromTheirOwnKeysAndQuotedLayers()
    {
        var script = "[cg_effect storage=flash ef_time=500 time=2000 layer=\"3\"]\n[blur degree=50 layer=\"2\"]\n"
            + "[glink text=Go font_color=red color=blue preexp=\"f.a=1\" exp=\"f.b=2\"]\n";
        // Both folders get the same script, so the loop below holds both readers to the same
        // rules.
        foreach (var folder in new[] { "scenario", "replayScenario" })
        {
            Directory.CreateDirectory(Path.Combine(Resources.root, folder));
            File.WriteAllText(Path.Combine(Resources.root, folder, "rule_keys.ks"), script);
        }

        foreach (var steps in new[] { ScenarioReader.ReadScenario("rule_keys.ks"), ScenarioReader.ReadReplayScenario("rule_keys.ks") })
        {
            var effect = steps.Find(s => s.Event == "CG_EFFECT");
            // The expected 2 matches time=2000 over 1000, whereas ef_time=500 would give 0.5. The
            // quoted layer="3" must also lose its quotes.
            Assert.Equal(2f, effect.TimeScale);
            Assert.Equal("3", effect.TargetLayor);
            Assert.Equal("2", steps.Find(s => s.Event == "BLUR").TargetLayor);
            var link = steps.Find(s => s.Event == "GLINK");
            // The color and exp values must win over font_color and preexp, whose names contain
            // them.
            Assert.Equal("blue", link.EventParameters[link.EventParameterNames.IndexOf("color")]);
            Assert.Equal("f.b=2", link.EventParameters[link.EventParameterNames.IndexOf("exp")]);
        }
    }

    [Fact]
    public void ParseCsvSplitsQuotedFieldsAndRows()
    {
        // A doubled quote inside a quoted field stands for one quote. A comma inside the quotes
        // stays in the field, and \r\n ends a row.
        var rows = CSVReader.ParseCSV("a,\"b,\"\"c\"\"\"\r\nd,e");
        Assert.Equal(new[] { "a", "b,\"c\"" }, rows[0]);
        Assert.Equal(new[] { "d", "e" }, rows[1]);
    }

    [Fact]
    public void ParseCsvEndingInLineFeedKeepsTheLastRowWhole()
    {
        // A final line feed must not add an empty third row, whether a row has one field or
        // several.
        var rows = CSVReader.ParseCSV("a,b\nc,d\n");
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "c", "d" }, rows[1]);
        rows = CSVReader.ParseCSV("key\nx\n");
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "x" }, rows[1]);
    }
}

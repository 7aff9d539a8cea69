using System.IO;
using UnityEngine;
using Xunit;

public class ReaderTests
{
    [Fact]
    public void ReadScenarioGivesSpeakerDialogueTagsAndLabels()
    {
        var dir = Path.Combine(Resources.root, "scenario");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "rule_read.ks"),
            "; comment\n*start\n#kazu\nHello there.[l]\n[playbgm storage01=\"bgm01\" volume01=50]\n[jump target=*start]\n");

        var steps = ScenarioReader.ReadScenario("rule_read.ks");

        var label = steps.Find(s => s.Event == "Label");
        Assert.Equal("start", label.Name);
        var line = steps.Find(s => s.MainText != null && s.MainText.StartsWith("Hello"));
        Assert.Equal("kazu", line.Name);
        var bgm = steps.Find(s => s.EventParameterNames.Contains("storage01"));
        Assert.Equal("bgm01", bgm.EventParameters[bgm.EventParameterNames.IndexOf("storage01")]);
        Assert.Equal("50", bgm.EventParameters[bgm.EventParameterNames.IndexOf("volume01")]);
        Assert.True(steps.IndexOf(line) < steps.IndexOf(bgm));
    }

    [Fact]
    public void ParseCsvSplitsQuotedFieldsAndRows()
    {
        var rows = CSVReader.ParseCSV("a,\"b,\"\"c\"\"\"\r\nd,e");
        Assert.Equal(new[] { "a", "b,\"c\"" }, rows[0]);
        Assert.Equal(new[] { "d", "e" }, rows[1]);
    }

    [Fact]
    public void ParseCsvEndingInLineFeedKeepsTheLastRowWhole()
    {
        var rows = CSVReader.ParseCSV("a,b\nc,d\n");
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "c", "d" }, rows[1]);
        rows = CSVReader.ParseCSV("key\nx\n");
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "x" }, rows[1]);
    }
}

/*
 * Drives the built game through Player to save and quick save. It then checks both the screens
 * printed afterwards and the files left in the SaveData folder. Each test keeps one Player, so a
 * later Run starts a new process on the same data folder, which shows that saves outlive the
 * process that wrote them. ToTheChoice and StagingTests.ToTheEvening bring a new game to fixed
 * points in the story before any saving starts.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Save, load, quick save and quick load, and deleting a save.</summary>
public class SaveLoadTests
{
    /// <summary>
    /// These are the same steps StoryTests uses to reach the screen offering the Station and Park
    /// choices.
    /// </summary>
    static readonly string[] ToTheChoice = { "wait 12", "click NewGame", "wait 2", "key return", "wait 2", "key return", "wait 2", "key return", "wait 1" };

    [Fact]
    public void SavesLoadInANewRunWithTheirStageTextSoundChoicesAndVariables()
    {
        using (var player = new Player())
        {
            // The first save is made at the choice. The second is made after picking with key down
            // and advancing, so SAVE001 and SAVE002 hold different points in the story.
            var saved = Player.Screens(player.Run(ToTheChoice.Concat(new[] { "key s", "wait 1", "click NEWSAVE", "click NEWSAVE", "wait 1", "print",
                "click SaveLoadClose", "key down", "key return", "wait 2", "key return", "wait 2", "key return", "wait 2", "key return", "wait 2",
                "key return", "wait 5", "key s", "wait 1", "click NEWSAVE", "click NEWSAVE", "wait 1" }).ToArray()));
            // Inside this C# string, each doubled backslash pair matches one literal backslash.
            // The label must therefore show No.001, digits with slashes, digits with colons, an
            // escaped \r\n, and then Prologue.
            Assert.Matches("SaveDataText: \"No.001 [0-9/]+ [0-9:]+\\\\r\\\\nPrologue\"", saved[0]);
            Assert.True(File.Exists(Path.Combine(player.SaveFolder, "SAVE001.txt")));
            Assert.True(File.Exists(Path.Combine(player.SaveFolder, "SAVE001ScreenShot.png")));
            Assert.True(File.Exists(Path.Combine(player.SaveFolder, "SAVE002.txt")));

            // Save 002 is loaded first and save 001 second, through key l. So loaded[0] shows the
            // later point, loaded[1] shows the choice, and loaded[2] follows picking the second
            // choice from that load.
            var loaded = Player.Screens(player.Run("wait 12", "click Load", "wait 1", "click 002", "click 002", "wait 1", "click Yes", "wait 6", "print",
                "key l", "wait 1", "click 001", "click 001", "wait 1", "click Yes", "wait 6", "print",
                "click Choice(Clone) 2", "wait 2", "key return", "wait 2", "print"));
            Assert.Contains("CGroom: [room]", loaded[0]);
            Assert.Contains("Lchara: [normal] at (-240, 450)", loaded[0]);
            Assert.Contains("LLchara: [normal] at (-720, 450)", loaded[0]);
            Assert.Contains("Text: \"The room was warm.\"", loaded[0]);
            Assert.DoesNotContain("TitleImage", loaded[0]);
            Assert.Contains("Text: \"Station\"", loaded[1]);
            Assert.Contains("Text: \"Park\"", loaded[1]);
            Assert.Contains("sound BGM0: bgm01 volume 0.24", loaded[1]);
            Assert.Contains("sound BGS0: rain volume 0.56", loaded[1]);
            // Loading the earlier save must remove the room picture that the later save had put
            // up, not just add its own state on top.
            Assert.DoesNotContain("CGroom", loaded[1]);
            // This is the line NestedIfRunsTheInnerBranchThatHolds reaches after the same choice
            // in a fresh game, so the branch taken depends on state that the save brought back.
            Assert.Contains("The birds were singing.", loaded[2]);
        }
    }

    [Fact]
    public void QuickSaveLoadsFromTheMenuAndTheTitleAndDeletingItTurnsQuickLoadOff()
    {
        using (var player = new Player())
        {
            // Quick saves are made three times, always to the same SAVEQSAVE file. Each print
            // follows a quick load, so s[i] shows where the latest quick save stood.
            var s = Player.Screens(player.Run("wait 12", "click NewGame", "wait 0.2", "click QSAVE", "click Yes", "wait 1", "key return", "wait 2",
                "click QLOAD", "click Yes", "wait 6", "print", "key return", "wait 2", "click QSAVE", "click Yes", "wait 1",
                "key return", "wait 2", "click QLOAD", "click Yes", "wait 6", "print", "key return", "wait 2", "key return", "wait 1",
                "click Choice(Clone) 2", "wait 2", "key return", "wait 2", "key return", "wait 2", "click QSAVE", "click Yes", "wait 1", "key return", "wait 3",
                "key return", "wait 5", "click QLOAD", "click Yes", "wait 6", "key return", "wait 3", "print"));
            Assert.True(File.Exists(Path.Combine(player.SaveFolder, "SAVEQSAVE.txt")));
            Assert.Contains("Text: \"Good morning.\\n\"", s[0]);
            Assert.Contains("Text: \"Good morning.\\nIt is a fine day.\"", s[1]);
            Assert.Contains("QLOAD: [QLOAD] (button)", s[1]);
            Assert.Contains("AllText: \"The day went by.\"", s[2]);

            // A new process starts at the title, and QuickLoad there resumes from the last quick
            // save, made just before the diary line.
            s = Player.Screens(player.Run("wait 12", "click QuickLoad", "wait 6", "print", "key return", "wait 3", "print",
                "key s", "wait 1", "click Button", "click Yes", "wait 1", "print"));
            Assert.Contains("Text: \"I wrote it down in my diary.\"", s[0]);
            Assert.Contains("AllText: \"The day went by.\"", s[1]);
            // After the only quick save is deleted through the save screen's Button and Yes, the
            // menu's QLOAD must show as off and the file must be gone.
            Assert.Contains("QLOAD: [QLOAD] (button, off)", s[2]);
            Assert.False(File.Exists(Path.Combine(player.SaveFolder, "SAVEQSAVE.txt")));
        }
    }

    [Fact]
    public void QuickSavesInTheStagingLoadThePicturesAndEffectsForTheStoryToMoveAndShake()
    {
        using (var player = new Player())
        {
            // Quick saves twice inside the staging: once while the flash picture is up, and once
            // just after a shake starts. The loads must therefore bring back running effects, not
            // only still pictures.
            var s = Player.Screens(player.Run(StagingTests.ToTheEvening.Concat(new[] { "wait 4", "key return", "wait 4", "key return", "wait 4", "key return", "wait 6",
                "click QSAVE", "click Yes", "wait 1", "click QLOAD", "click Yes", "wait 6", "print", "key return", "wait 0.25", "print",
                "wait 4.15", "key return", "wait 3", "key return", "wait 0.2", "click QSAVE", "click Yes", "wait 2", "click QLOAD", "click Yes",
                "wait 1.5", "print", "run 5", "print" }).ToArray()));
            Assert.Contains("CGflash: [flash]", s[0]);
            Assert.Contains("Text: \"The night came in.\"", s[0]);
            // The trailing \n requires the ShockIMG line to end right after (0, 0), with no scale
            // or alpha after it.
            Assert.Contains("ShockIMG flash) at (0, 0)\n", s[1]);
            // Loaded while the picture shook, the story's next shakes still shake it.
            var picture = s.Skip(2).Select(screen => screen.Split('\n').First(line => line.StartsWith("CGroom"))).ToArray();
            // First throws when a screen has no CGroom line, so both prints also require the room
            // picture to be shown. Differing lines mean its placement changed during run 5.
            Assert.NotEqual(picture[0], picture[1]);
        }
    }
}

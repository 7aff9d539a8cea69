/*
 * Replays the first story so its end unlocks extras, then checks the CG gallery, the replay
 * gallery and the music room screen by screen. Other tests run again on the same Player to show
 * the unlocks are read back after a restart. One test writes FlagSave.txt directly to show that an
 * encrypted five-part file still unlocks CG 00.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Unlocks from the story, kept across starts, and the extras: CG gallery, replay gallery, music room.</summary>
public class ExtrasTests
{
    /// <summary>New game, the first story to its end (it unlocks CG 00, replay 00, tracks 00 and 02, eve_rel), back at the title.</summary>
    static readonly string[] FirstStory =
    {
        "wait 12", "click NewGame", "wait 2", "key return", "wait 1", "key return", "wait 1", "key return", "wait 1",
        "key down", "key return", "wait 2", "key return", "wait 2", "key return", "wait 2", "key return", "wait 2",
        "key return", "wait 2",
        "key return", "wait 6", "key return", "wait 6", "key return", "wait 6", "key return", "wait 6",
        "key return", "wait 6", "key return", "wait 6", "key return", "wait 6", "key return", "wait 6",
        "key return", "wait 2", "wait 4",
    };

    [Fact]
    public void CgGalleryShowsTheUnlockedCgAndItsViewerStepsThroughTheImagesAndHidesItsControls()
    {
        using (var player = new Player())
        {
            var s = Player.Screens(player.Run(FirstStory.Concat(new[]
            {
                "click CGMode", "wait 1", "print", "click 00 2", "wait 1", "print", "click cgPlayNext", "print",
                "click CGview(Clone)", "print", "click CGview(Clone)", "scroll up", "print", "mouse right", "wait 1", "print",
            }).ToArray()));
            // Unlocked entries show their thumbnail; locked ones are buttons marked off and have
            // no image.
            Assert.Contains("00: [cg00] (button)", s[0]);
            Assert.Contains("01: (button, off)", s[0]);
            Assert.Contains("CGview(Clone): [cg00a]", s[1]);
            Assert.Contains("00_00: [number_selected] (button)", s[1]);
            Assert.Contains("cgPlayNext: [Next] (button)", s[1]);
            // Next moved from image 00_00 to 00_01 and then vanished, as 00_01 is the last image
            // of this CG.
            Assert.Contains("CGview(Clone): [cg00b]", s[2]);
            Assert.Contains("00_01: [number_selected] (button)", s[2]);
            Assert.DoesNotContain("cgPlayNext:", s[2]);
            // One click on the image hides its numbers and close button. Another click brings them
            // back, and scroll up steps back to cg00a.
            Assert.DoesNotContain("00_01:", s[3]);
            Assert.DoesNotContain("CGviewerClose", s[3]);
            Assert.Contains("CGview(Clone): [cg00a]", s[4]);
            Assert.Contains("CGviewerClose", s[4]);
            Assert.DoesNotContain("CGview", s[5]);
            Assert.Contains("00: [cg00] (button)", s[5]);
        }
    }

    [Fact]
    public void ReplayPlaysTheSceneAndReturnsToTheGalleryWithTheMusicRoomTrack()
    {
        using (var player = new Player())
        {
            var s = Player.Screens(player.Run(FirstStory.Concat(new[]
            {
                "click MusicMode", "wait 1", "click Track(Clone)", "wait 1", "click ReplayMode", "wait 1", "print",
                "click 00 2", "wait 3", "print", "key return", "wait 4", "print", "scroll down", "print", "mouse right", "wait 1", "print",
            }).ToArray()));
            // The music room track picked first matters later: after the replay, the gallery plays
            // it as BGM01 instead of the title's BGM0.
            Assert.Contains("00: [replay00] (button)", s[0]);
            Assert.Contains("01: (button, off)", s[0]);
            // While the replay runs, the scene has its own bgm02, and the gallery and title image
            // are hidden.
            Assert.Contains("See you tomorrow.", s[1]);
            Assert.Contains("sound BGM0: bgm02", s[1]);
            Assert.DoesNotContain("replay00", s[1]);
            Assert.DoesNotContain("TitleImage", s[1]);
            Assert.Contains("00: [replay00] (button)", s[2]);
            Assert.Contains("TitleImage: [title_01]", s[2]);
            Assert.Contains("sound BGM01: track00", s[2]);
            Assert.Contains("MEMORYback: [MEMORYback] (button)", s[2]);
            // Scroll down removes the MEMORYback button. Right click then leaves for the title,
            // where BGM0 plays bgm15 again.
            Assert.DoesNotContain("MEMORYback", s[3]);
            Assert.DoesNotContain("replay00", s[4]);
            Assert.Contains("sound BGM0: bgm15", s[4]);
        }
    }

    [Fact]
    public void MusicRoomPlaysStopsStepsOverTheLockedTrackAndWrapsRound()
    {
        using (var player = new Player())
        {
            var s = Player.Screens(player.Run(FirstStory.Concat(new[]
            {
                "click MusicMode", "wait 1", "print", "click Track(Clone)", "wait 1", "print", "click BGMnext", "print", "click BGMnext", "print",
                "click BGMback", "print", "click BGMstop", "print", "click BGMback", "click BGMplay", "print", "click BGMmodeClose", "wait 1", "print",
            }).ToArray()));
            // In .NET, "." does not match "\n", so each ".*" stays on one line: the three tracks
            // must be on successive lines in this order, with track1 locked.
            Assert.Matches("Track\\(Clone\\): \\[track0\\] \\(button\\).*\nTrack\\(Clone\\): \\[track1\\] \\(button, off\\).*\nTrack\\(Clone\\): \\[track2\\] \\(button\\)", s[0]);
            // "sound BGM0" is also a prefix of "sound BGM01", so this assert rules out both the
            // title music and any music room track.
            Assert.DoesNotContain("sound BGM0", s[0]);
            Assert.Contains("Jacket: [jacket00]", s[1]);
            Assert.Contains("BGMstop: [BGMstop] (button)", s[1]);
            Assert.Contains("sound BGM01: track00", s[1]);
            // BGMnext from track00 skips locked track01 to track02. Next again wraps to track00,
            // and BGMback from track00 wraps to track02.
            Assert.Contains("Jacket: [jacket02]", s[2]);
            Assert.Contains("sound BGM01: track02", s[2]);
            Assert.Contains("sound BGM01: track00", s[3]);
            Assert.Contains("sound BGM01: track02", s[4]);
            // After stop, the play button returns. BGMback from track02 skips track01 to track00,
            // which play starts again.
            Assert.Contains("BGMplay: [play] (button)", s[5]);
            Assert.DoesNotContain("sound BGM0", s[5]);
            Assert.Contains("Jacket: [jacket00]", s[6]);
            Assert.Contains("sound BGM01: track00", s[6]);
            // Closing the music room hides the jacket and brings back the title's bgm15.
            Assert.DoesNotContain("Jacket", s[7]);
            Assert.Contains("sound BGM0: bgm15", s[7]);
        }
    }

    [Fact]
    public void UnlocksFromTheStoriesAreFoundAfterARestart()
    {
        using (var player = new Player())
        {
            // The first run also plays the story behind EVEButton and quits, so the second run has
            // to find every unlock in the saved flags.
            player.Run(FirstStory.Concat(new[] { "click EVEButton", "wait 3", "key return", "wait 5", "quit" }).ToArray());
            var s = Player.Screens(player.Run("wait 12", "print", "click CGMode", "wait 1", "print", "click ReplayMode", "wait 1", "print",
                "click MusicMode", "wait 1", "print", "click CGMode", "wait 1", "click 01 2", "wait 1", "print"));
            // After both stories, the title uses title_02 and shows EVEButton, and replay 01 is
            // unlocked beside replay 00.
            Assert.Contains("TitleImage: [title_02]", s[0]);
            Assert.Contains("EVEButton: [EVEButton] (button)", s[0]);
            Assert.Contains("00: [cg00] (button)", s[1]);
            Assert.Contains("00: [replay00] (button)", s[2]);
            Assert.Contains("01: [replay01] (button)", s[2]);
            Assert.Contains("Track(Clone): [track2] (button)", s[3]);
            // CG 01 opens on cg01b as number 01_00 with no Next.
            Assert.Contains("CGview(Clone): [cg01b]", s[4]);
            Assert.Contains("01_00: [number_selected] (button)", s[4]);
            Assert.DoesNotContain("cgPlayNext", s[4]);
        }
    }

    [Fact]
    public void AFlagFileOfFivePartsKeepsItsUnlocks()
    {
        using (var player = new Player())
        {
            // A first run that only quits comes before the file is written over with the test's
            // own.
            player.Run("quit");
            // Each part is encrypted on its own and joined with the full-width slash, as
            // ConfigSetting.txt is split in ConfigTests. Only the first part carries a CG flag.
            var parts = new[] { "{\"CG00\":\"11\"}", "{}", "{}", "", "{}" }.Select(JsonAesConvert.EncryptStringToString_Aes);
            File.WriteAllText(Path.Combine(player.SaveFolder, "FlagSave.txt"), string.Join("／", parts));
            var s = Player.Screens(player.Run("wait 12", "click CGMode", "wait 1", "print"));
            Assert.Contains("00: [cg00] (button)", s[0]);
        }
    }
}

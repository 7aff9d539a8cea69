/*
 * Runs the config screen through scripted Player sessions. It checks that changes take effect once
 * the screen closes, and that the encrypted ConfigSetting.txt read by Saved holds them. A second
 * Run on the same Player then shows the values loaded at start. Other tests cover the exclusive
 * window and screen modes, reset of a single page, the master and all-voice mutes, and a volume
 * and mute kept for each character.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The config screen: settings applied on closing, kept in ConfigSetting.txt and loaded on the next start.</summary>
public class ConfigTests
{
    /// <summary>The four fields of ConfigSetting.txt: toggles, sliders, per-character volumes and mutes.</summary>
    static string[] Saved(Player player) =>
        File.ReadAllText(Path.Combine(player.SaveFolder, "ConfigSetting.txt")).Split('／').Select(f => JsonAesConvert.DecryptStringFromString_Aes(f.Trim())).ToArray();

    [Fact]
    public void SettingsApplyOnCloseAndAreLoadedOnTheNextStart()
    {
        using (var player = new Player())
        {
            // The first run changes settings on three tabs, closes the config, prints, and quits.
            // The same player then runs again, so the second Run has to load the file written
            // here.
            var first = Player.Screens(player.Run("wait 12", "click Config", "click Tab2", "slider BGMvol 50", "slider AllVoicevol 50",
                "click Tab1", "slider TextSpeed 100", "click Tab3", "click VoiceStopClick", "click ConfigClose", "run 3", "print", "quit"));
            Assert.Contains("sound BGM0: bgm15 volume 0.15", first[0]);
            var saved = Saved(player);
            Assert.Equal(4, saved.Length);
            // One click on VoiceStopClick stored false, so it was on before.
            Assert.Contains("\"VoiceStopClick\":false", saved[0]);
            Assert.Contains("\"BGMvol\":50", saved[1]);
            Assert.Contains("\"TextSpeed\":100", saved[1]);

            var s = Player.Screens(player.Run("wait 12", "print", "click Config", "click Tab3", "print", "click ConfigClose",
                "click NewGame", "wait 2", "key return", "wait 0.3", "print", "key return", "wait 0.5", "key return", "run 5", "print",
                "key c", "print", "click Tab2", "click ChildTab5", "click s", "slider CharacterIndivisualVoicevol 40", "run 2", "print",
                "click SpecialMute", "run 2", "print"));
            // BGM is at 0.15 at the title of the new run before Config is opened, so the saved
            // BGMvol 50 is applied at start.
            Assert.Contains("sound BGM0: bgm15 volume 0.15", s[0]);
            Assert.Contains("Config: [ConfigBaseTitle]", s[1]);
            Assert.Contains("VoiceStopClick: (off)", s[1]);
            Assert.Contains("Good morning.\\nIt is a fine day.", s[2]);
            Assert.Contains("sound BGM0: bgm01 volume 0.15", s[2]);
            Assert.Contains("Text: \"Station\"", s[3]);
            Assert.Contains("sound VOICE0: mio_001 volume 0.25", s[3]);
            // Opened in game with c, the config shows ConfigBaseGame; from the title (s[1]) it
            // shows ConfigBaseTitle.
            Assert.Contains("Config: [ConfigBaseGame]", s[4]);
            // The trailing \n pins the whole number: "volume 0.25\n" would not match. The playing
            // mio_001 changes with the selected character s's volume and then its mute.
            Assert.Contains("sound VOICE0: mio_001 volume 0.2\n", s[5]);
            Assert.Contains("sound VOICE0: mio_001 volume 0\n", s[6]);
        }
    }

    [Fact]
    public void ResetRestoresOnlyTheOpenedPageAndTheWindowModesStayExclusive()
    {
        using (var player = new Player())
        {
            // Screenmode is clicked twice. Then, on Tab1, TextSpeed is set to 10, and on ChildTab3
            // SkipStopChoices is switched off before ConfigReset.
            var s = Player.Screens(player.Run("wait 12", "click Config", "click Screenmode", "run 2", "print", "click Screenmode", "run 2", "print",
                "click Tab1", "slider TextSpeed 10", "click ChildTab3", "click SkipStopChoices", "print", "click ConfigReset", "print",
                "click ChildTab2", "print", "click Tab0", "click ChildTab1", "slider TPall 30", "click PreviewAll", "slider TPbase 30"));
            // The second click on Screenmode turns it off and Windowmode on, so neither click
            // leaves both modes on or both off.
            Assert.Contains("Windowmode: (off)\nScreenmode: (on)", s[0]);
            Assert.Contains("Windowmode: (on)\nScreenmode: (off)", s[1]);
            Assert.Contains("SkipStopChoices: (off)", s[2]);
            Assert.Contains("SkipStopChoices: (on)", s[3]);
            // Reset on ChildTab3 brought SkipStopChoices back on but left TextSpeed on ChildTab2
            // at 10.
            Assert.Contains("TextSpeed: (slider 10)", s[4]);
            // The final slider and PreviewAll steps are checked only by the absence of exceptions
            // in the log.
            Assert.DoesNotContain("Exception", player.Log);
        }
    }

    [Fact]
    public void MutesSilenceTheirChannelsAndEachCharacterKeepsItsVoiceVolumeAndMute()
    {
        using (var player = new Player())
        {
            var s = Player.Screens(player.Run("wait 12", "click NewGame", "wait 2", "key c", "click Tab2", "click MASTERvolmute", "click AllVoicevolmute",
                "run 3", "print", "key c", "key return", "wait 1", "key return", "wait 1", "print",
                "key c", "click Tab2", "click ChildTab5", "slider CharacterIndivisualVoicevol 60", "click TestVoice", "wait 0.5", "print",
                "click s", "print", "click kazu", "click SpecialMute", "run 2", "click TestVoice", "wait 0.5", "print", "key c"));
            // The trailing \n makes this volume exactly 0 after the master mute.
            Assert.Contains("sound BGM0: bgm01 volume 0\n", s[0]);
            Assert.Contains("Shall we go out?", s[1]);
            Assert.DoesNotContain("VOICE0", s[1]);
            // This shows only that a kazu test voice started while the all-voice mute was still
            // on; its volume is not checked.
            Assert.Contains("sound kazu: vo_kazu_0851_05 (once)", s[2]);
            // Selecting s shows its own 80, and going back to kazu shows the 60 set earlier. Each
            // character keeps its own value.
            Assert.Contains("SelectedChara: [s]", s[3]);
            Assert.Contains("CharacterIndivisualVoicevol: (slider 80)", s[3]);
            Assert.Contains("CharacterIndivisualVoicevol: (slider 60)", s[4]);
            Assert.DoesNotContain("sound kazu", s[4]);
            // The final key c closes the config, so the file already holds kazu's volume in field
            // 2 and its mute in field 3.
            var saved = Saved(player);
            Assert.Contains("\"kazu\":60", saved[2]);
            Assert.Contains("\"kazu\":true", saved[3]);
        }
    }
}

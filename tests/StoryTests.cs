/*
 * Checks story playback in two ways. Most tests run the built game through Player and search the
 * printed screens. The sound-loop, expression and line-wrap tests instead create SoundSys or
 * ADVsys inside Engine.Build and call their members directly. New text prints inside a
 * <color=#FFFFFF> wrapper, while text read before prints without it. The read-text and skip tests
 * tell the two apart by this wrapper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Story playback from "New game": text, choices and flow, sound, auto and skip.</summary>
public class StoryTests
{
    /// <summary>
    /// The 12-second wait matches the one TitleTests uses to get past the intro before NewGame is
    /// clicked.
    /// </summary>
    static readonly string[] NewGame = { "wait 12", "click NewGame", "wait 2" };

    [Fact]
    public void TextShowsSpeakerTypesOutBreaksClearsAndSwitchesWindows()
    {
        using (var player = new Player())
        {
            // s[1] is taken 0.3 seconds after a click, so the second line is still typing out:
            // only its first word is required, and its end must be missing.
            var s = Player.Screens(player.Run(NewGame.Concat(new[]
            {
                "print", "mouse", "wait 0.3", "print", "mouse", "print", "mouse", "wait 2", "print",
            }).ToArray()));
            Assert.Contains("Name: \"Kazu\" (font MainFont)", s[0]);
            Assert.Contains("Text: \"<color=#FFFFFF>Good morning.\\n</color>\" (font MainFont)", s[0]);
            Assert.Contains("Good morning.\\nIt", s[1]);
            Assert.DoesNotContain("fine day", s[1]);
            // The click given without a wait must show the whole line at once.
            Assert.Contains("Good morning.\\nIt is a fine day.", s[2]);
            // The next click clears the window for Mio's line, so the earlier line with its \n
            // break is gone.
            Assert.Contains("Name: \"Mio\"", s[3]);
            Assert.Contains("Text: \"<color=#FFFFFF>Shall we go out?</color>\"", s[3]);
        }
    }

    [Fact]
    public void TextOnceReadIsShownAsReadInTheNextGame()
    {
        using (var player = new Player())
        {
            // The first run reads the first two lines. The second run is a new process on the same
            // data folder, so only stored read state can change how the line prints.
            player.Run(NewGame.Concat(new[] { "key return", "wait 1", "key return", "wait 1" }).ToArray());
            var again = Player.Screens(player.Run(NewGame.Concat(new[] { "print" }).ToArray()));
            // Without the color wrapper the line counts as read, unlike the unread form it takes
            // in the first test's s[0].
            Assert.Contains("Text: \"Good morning.\\n\"", again[0]);
        }
    }

    [Fact]
    public void ChoicesByKeysJumpCallAcrossFilesAndOpenTheSecondStory()
    {
        using (var player = new Player())
        {
            // s[0] is the choice screen, and key down then return take a choice whose branch s[1]
            // shows.
            var steps = NewGame.Concat(new[] { "key return", "wait 1", "key return", "wait 1", "key return", "wait 1", "print",
                "key down", "key return", "wait 2", "print" }).ToList();
            for (int i = 0; i < 3; i++) steps.AddRange(new[] { "key return", "wait 2", "print" });
            for (int i = 0; i < 8; i++) steps.AddRange(new[] { "key return", "wait 6" }); // through the evening's staging
            steps.AddRange(new[] { "print", "key return", "wait 2", "print" });
            // The EVEButton is already on screen in s[6], taken before the four-second wait, and
            // clicking it starts the second story with Eve speaking.
            steps.AddRange(new[] { "wait 4", "click EVEButton", "wait 3", "print" });
            var s = Player.Screens(player.Run(steps.ToArray()));
            Assert.Contains("Text: \"Station\"", s[0]);
            Assert.Contains("Text: \"Park\"", s[0]);
            Assert.Contains("Choice(Clone): [choice] (button)", s[0]);
            Assert.Contains("We went to the station.", s[1]);
            Assert.Contains("The trains were late.", s[2]);
            Assert.Contains("I wrote it down in my diary.", s[3]);
            Assert.Contains("AllText: \"<color=#FFFFFF>The day went by.</color>\"", s[4]);
            Assert.Contains("See you tomorrow.", s[5]);
            Assert.Contains("sound BGM0: bgm02 volume 0.24", s[5]);
            // The rain BGS heard earlier must have stopped by the end of the story.
            Assert.DoesNotContain("BGS0", s[5]);
            Assert.Contains("EVEButton: [EVEButton] (button)", s[6]);
            Assert.Contains("Name: \"Eve\"", s[7]);
            Assert.Contains("Another day begins.", s[7]);
        }
    }

    [Fact]
    public void NestedIfRunsTheInnerBranchThatHolds()
    {
        using (var player = new Player())
        {
            var s = Player.Screens(player.Run(NewGame.Concat(new[] { "key return", "wait 1", "key return", "wait 1", "key return", "wait 1",
                "click Choice(Clone) 2", "wait 2", "key return", "wait 2", "print" }).ToArray()));
            Assert.Contains("The birds were singing.", s[0]);
        }
    }

    [Fact]
    public void SoundTagsReachTheSourcesWithTheirVolumesAndAClickStopsTheVoice()
    {
        using (var player = new Player())
        {
            // s[2] is printed right after a return with no wait, s[3] after the choice and run 5,
            // and s[4] after three more lines.
            var s = Player.Screens(player.Run(NewGame.Concat(new[] { "print", "key return", "wait 1", "key return", "wait 1", "print",
                "key return", "print", "key down", "key return", "run 5", "print",
                "wait 2", "key return", "wait 2", "key return", "wait 2", "key return", "wait 2", "print" }).ToArray()));
            Assert.Contains("sound BGM0: bgm01 volume 0.24", s[0]);
            Assert.Contains("sound BGS0: rain volume 0.56", s[1]);
            Assert.Contains("sound VOICE0: mio_001 volume 0.4", s[1]);
            // The click that advances the text must stop the voice at once, since s[2] is printed
            // without any wait.
            Assert.DoesNotContain("VOICE0", s[2]);
            Assert.Contains("sound SE0: door", s[3]);
            Assert.Contains("sound BGM0: bgm01 volume 0", s[4]);
            Assert.DoesNotContain("BGS0", s[4]);
        }
    }

    [Fact]
    public void BgmLoopPointsHoldForEachOfTwoChannelsPlayingAtOnce()
    {
        // Builds a SoundSys with two BGM sources and steps Update by hand, one frame per loop
        // turn, moving each clip's time forward first.
        SoundSys sound = null;
        Engine.Build(() =>
        {
            var g = new GameObject();
            sound = g.AddComponent<SoundSys>();
            sound.BGMAudioSource = new[] { g.AddComponent<AudioSource>(), g.AddComponent<AudioSource>() };
        });
        sound.loop_start = 2f;
        sound.loop_end = 60f;
        foreach (var a in sound.BGMAudioSource) { a.clip = new AudioClip(); a.Play(); }
        sound.BGMAudioSource[0].time = 30f; // the first track is well in when the second one fades in
        for (int frame = 0; frame < 60; frame++)
        {
            foreach (var a in sound.BGMAudioSource) a.time += Time.deltaTime;
            sound.Update();
        }
        // The expected 31 and 1 mean the 60 frames of Time.deltaTime add up to one second and
        // Update moved neither source. Neither had reached loop_end 60, and source 1, still below
        // loop_start 2, was not jumped forward.
        Assert.Equal(31f, sound.BGMAudioSource[0].time, 2);
        Assert.Equal(1f, sound.BGMAudioSource[1].time, 2);
    }

    [Fact]
    public void AutoAdvancesBySpeedAndSkipRunsThroughReadTextAndPassedOverBranchesToTheFirstUnread()
    {
        using (var player = new Player())
        {
            // With auto on, s[0] and s[1] show lines reached without any click. The AUTO sprite
            // reads SkipAutoSprites2 after a return, then SkipAutoSprites3 once AUTO is clicked.
            var auto = Player.Screens(player.Run(NewGame.Concat(new[] { "key a", "wait 7", "print", "wait 6", "print",
                "key return", "print", "click AUTO", "wait 0.2", "print" }).ToArray()));
            Assert.Contains("Good morning.\\nIt is a fine day.", auto[0]);
            Assert.Contains("Shall we go out?", auto[1]);
            Assert.Contains("AUTO: [SkipAutoSprites2]", auto[2]);
            Assert.Contains("AUTO: [SkipAutoSprites3]", auto[3]);
            var toChoice = new[] { "hold left ctrl", "wait 2", "print", "release left ctrl", "key down", "key return" };
            // toChoice carries its own print, so skip[0] is taken while ctrl is held. It reaches
            // the choice within two seconds because the auto run already read those lines in this
            // data folder.
            var skip = Player.Screens(player.Run(NewGame.Concat(toChoice).Concat(new[]
                { "wait 2", "key return", "wait 2", "key return", "wait 2", "key return", "wait 2" }).ToArray()));
            Assert.Contains("Text: \"Station\"", skip[0]);
            // The previous run took this same choice and read three lines beyond it, so holding
            // ctrl must carry past them. again[1] must stop at the first line still printed with
            // the unread wrapper.
            var again = Player.Screens(player.Run(NewGame.Concat(toChoice).Concat(new[] { "hold left ctrl", "wait 5", "print" }).ToArray()));
            Assert.Contains("Text: \"<color=#FFFFFF>The room was warm.</color>\"", again[1]);
        }
    }

    [Fact]
    public void ExpressionsAssignCompareAndCalculateLeftToRight()
    {
        ADVsys adv = null;
        Engine.Build(() => adv = new GameObject().AddComponent<ADVsys>());
        adv.EvalProcess("f.a=3+3");
        // Worked left to right, 12+2*2 is (12+2)*2 = 28, not 16 as with the usual precedence, and
        // f.a is 3+3 = 6.
        adv.EvalProcess("f.b=12+2*2");
        Assert.Equal("6", adv.Values["f.a"]);
        Assert.Equal("28", adv.Values["f.b"]);
        // For a comparison, EvalProcess returns whether it holds: 6 < 28 is true, 28 == 28 is true
        // and 6 >= 28 is false.
        Assert.True(adv.EvalProcess("f.a<f.b"));
        Assert.True(adv.EvalProcess("f.b==28"));
        Assert.False(adv.EvalProcess("f.a>=f.b"));
    }

    [Fact]
    public void ALongJapaneseLineWrapsBetweenItsCharacters()
    {
        ADVsys adv = null;
        Engine.Build(() => adv = new GameObject().AddComponent<ADVsys>());
        // The expected text breaks the line between two characters, with no space or punctuation
        // at the break, and ends with a line feed that the input lacks.
        Assert.Equal("今日は朝から雨が降っていたので、私たちは駅前の喫茶店で温かいお茶を飲\nみながら話をした。\n",
            adv.TextMaxLegthSetByte("今日は朝から雨が降っていたので、私たちは駅前の喫茶店で温かいお茶を飲みながら話をした。"));
    }
}

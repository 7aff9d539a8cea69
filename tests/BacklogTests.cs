/*
 * Scripted runs of the Player start a new game from the title and read the third message, then
 * check the printed screens. Each test runs in one Player, which is disposed at its end. The first
 * test covers the backlog's lines and speakers, replaying a voice from a clicked line, and each
 * way of opening and closing the backlog. The second covers hiding the message window by right
 * click and by space, and the story staying on its line while the window is hidden.
 */
using System.Linq;
using Xunit;

/// <summary>The backlog with its voice replay, and hiding the message window, from "New game".</summary>
public class BacklogTests
{
    /// <summary>
    /// Two returns after New game move past the first message to Mio's "Shall we go out?", so the
    /// backlog holds three lines under two speakers.
    /// </summary>
    static readonly string[] ThreeLines = { "wait 12", "click NewGame", "wait 2", "key return", "wait 2", "key return", "wait 4" };

    [Fact]
    public void BacklogShowsTheLinesWithTheirSpeakersReplaysTheVoiceAndOpensAndClosesByKeyWheelClickAndMenu()
    {
        using (var player = new Player())
        {
            // The seven prints follow, in order: the backlog opened by b, after clicking a first
            // log line, after clicking a second, right click, scroll up, clicking LOG, and LOG
            // again followed by return.
            var s = Player.Screens(player.Run(ThreeLines.Concat(new[]
            {
                "key b", "run 2", "print",
                "click LogLine(Clone) 1", "run 3", "print",
                "click LogLine(Clone) 3", "run 3", "print",
                "mouse right", "run 2", "print",
                "scroll up", "run 2", "print",
                "click LOG", "run 2", "print",
                "click LOG", "key return", "wait 2", "print",
            }).ToArray()));
            Assert.Contains("Backlog: [backlog]", s[0]);
            Assert.Contains("LogName: \"Kazu\"\nLogLine(Clone): \"Good morning.\\n\" (button)\nLogLine(Clone): \"It is a fine day.\" (button)\n"
                + "LogName: \"Mio\"\nLogLine(Clone): \"Shall we go out?\" (button)\n", s[0]);
            // Opening the backlog and the first line click start no voice; only the second click
            // brings up mio_001.
            Assert.DoesNotContain("VOICE0", s[0]);
            Assert.DoesNotContain("VOICE0", s[1]);
            Assert.Contains("sound VOICE0: mio_001 volume 0.4", s[2]);
            // Right click closes the backlog without a new voice and leaves Mio's line in the
            // message window.
            Assert.DoesNotContain("Backlog", s[3]);
            Assert.DoesNotContain("VOICE0", s[3]);
            Assert.Contains("Text: \"<color=#FFFFFF>Shall we go out?</color>\"", s[3]);
            Assert.Contains("Backlog: [backlog]", s[4]);
            Assert.DoesNotContain("Backlog", s[5]);
            // The return pressed with the backlog reopened does not advance: the following
            // "Station" line is absent.
            Assert.Contains("Backlog: [backlog]", s[6]);
            Assert.DoesNotContain("Station", s[6]);
        }
    }

    [Fact]
    public void RightClickOrSpaceHidesTheMessageWindowAndHoldsTheStoryUntilTheNextShowsIt()
    {
        using (var player = new Player())
        {
            var s = Player.Screens(player.Run(new[]
            {
                "wait 12", "click NewGame", "wait 2", "key return", "wait 2",
                "mouse right", "run 2", "print", "key return", "wait 2", "print",
                "key space", "run 2", "print", "key space", "run 2", "print",
                "mouse right", "run 2", "key return", "wait 2", "print",
            }));
            // Right click removed the name and the LOG button. Then the return for s[1] neither
            // shows the window nor advances, as s[2] still holds the same Kazu text.
            Assert.DoesNotContain("Name:", s[0]);
            Assert.DoesNotContain("LOG:", s[0]);
            Assert.DoesNotContain("Text:", s[1]);
            Assert.Contains("Name: \"Kazu\"", s[2]);
            Assert.Contains("Good morning.\\nIt is a fine day.", s[2]);
            Assert.Contains("LOG: [LOG] (button)", s[2]);
            // A second space hides the window again. A right click then shows it, and only after
            // that does return reach Mio's line.
            Assert.DoesNotContain("Text:", s[3]);
            Assert.Contains("Shall we go out?", s[4]);
        }
    }
}

/*
 * Follows the ways out of a running game through Player: back to the title, quitting with Escape
 * or Exit, and switching between full screen and a window. Confirmation prompts print as a
 * CheckMessage line, and the tests check both the prompt and what remains after the answer.
 * Several tests reuse one Player across runs, so a later process shows what the earlier game left
 * in the data folder.
 */
using System.Linq;
using Xunit;

/// <summary>Going back to the title from the menu, quitting with Escape or the title's Exit, and the window.</summary>
public class TitleReturnTests
{
    [Fact]
    public void TitleButtonAsksFadesToTheTitleWithItsMusicAndANewGameStartsAgain()
    {
        using (var player = new Player())
        {
            // s[0] is the title prompt, with the story's bgm01 still playing. s[1] is the title
            // with its own bgm15, s[2] and s[3] show Config open and then closed by the right
            // mouse button, and s[4] is a new game.
            var s = Player.Screens(player.Run("wait 12", "click NewGame", "wait 2", "key return", "wait 2", "click TITLE", "wait 1", "print",
                "click Yes", "wait 4", "print", "click Config", "print", "mouse right", "print", "click NewGame", "wait 2", "print"));
            Assert.Contains("CheckMessage: [title?]", s[0]);
            Assert.Contains("sound BGM0: bgm01", s[0]);
            Assert.Contains("NewGame: [NewGame] (button)", s[1]);
            Assert.DoesNotContain("Logo", s[1]);
            Assert.DoesNotContain("Text:", s[1]);
            Assert.Contains("sound BGM0: bgm15 volume 0.24", s[1]);
            Assert.Contains("ConfigClose", s[2]);
            Assert.DoesNotContain("ConfigClose", s[3]);
            Assert.Contains("Text: \"Good morning.\\n\"", s[4]);
            Assert.Contains("sound BGM0: bgm01", s[4]);
        }
    }

    [Fact]
    public void AShakeCutShortByTheTitleLeavesTheNextGamesShakesWorking()
    {
        var toTheShake = new[] { "wait 4", "key return", "wait 4", "key return", "wait 4", "key return", "wait 6", "key return", "wait 4.4", "key return", "wait 3", "key return", "wait 0.2" };
        using (var player = new Player())
        {
            // The 12-second wait after Yes already covers the intro, so the second pass drops only
            // ToTheEvening's leading wait 12.
            var s = Player.Screens(player.Run(StagingTests.ToTheEvening.Concat(toTheShake).Concat(new[] { "click TITLE", "wait 1", "click Yes", "wait 12" })
                .Concat(StagingTests.ToTheEvening.Skip(1)).Concat(toTheShake).Concat(new[] { "print", "run 5", "print" }).ToArray()));
            // First throws when a print lacks the room picture. Differing lines show that the
            // second game's shake still moves it.
            var picture = s.Select(screen => screen.Split('\n').First(line => line.StartsWith("CGroom"))).ToArray();
            Assert.NotEqual(picture[0], picture[1]);
        }
    }

    [Fact]
    public void ExitAndEscapeAskThenSaveAndEndTheGame()
    {
        using (var player = new Player())
        {
            var s = Player.Screens(player.Run("wait 12", "click Exit", "print", "click No", "wait 1", "print",
                "click NewGame", "wait 2", "key return", "wait 2", "key return", "wait 2", "key escape", "print", "click Yes", "print"));
            Assert.Contains("CheckMessage: [quit?]", s[0]);
            Assert.DoesNotContain("CheckMessage", s[1]);
            Assert.Contains("NewGame: [NewGame] (button)", s[1]);
            Assert.Contains("CheckMessage: [quit?]", s[2]);
            Assert.Contains("Shall we go out?", s[2]);
            // Four prints were sent but only three screens are expected, so answering Yes must end
            // the process before the last print.
            Assert.Equal(3, s.Length);
            var again = Player.Screens(player.Run("wait 12", "click NewGame", "wait 2", "key return", "wait 2", "key return", "wait 2", "print"));
            // In a new process on the same data, the Mio line prints without the color wrapper, so
            // quitting kept what had been read.
            Assert.Contains("Text: \"Shall we go out?\"", again[0]);
        }
    }

    [Fact]
    public void FullScreenAndWindowSizeTheWindowAndTheToolBarComesDownOnlyInFullScreen()
    {
        using (var player = new Player())
        {
            // Screenmode switches to full screen, and the mouse is moved near the bottom edge of
            // the 1080-pixel-high screen before s[0].
            var s = Player.Screens(player.Run("wait 12", "click Config", "wait 1", "click Screenmode", "wait 1", "move 960 1070", "wait 0.5", "print",
                "click Windowmode", "wait 1", "print"));
            Assert.Matches("window: .* 1920x1080 full screen", s[0]);
            Assert.DoesNotContain("window: Game ", s[0]);
            Assert.Contains("Bar: [toolbar] at (0, 11)", s[0]);
            // Windowmode gives a 1267x712 window, with the toolbar at y 50 instead of 11.
            Assert.Matches("window: .* 1267x712\n", s[1]);
            Assert.Contains("Bar: [toolbar] at (0, 50)", s[1]);
            // A fresh run on the same data opens at the same window size, so the mode chosen
            // outlives the process.
            Assert.Matches("window: .* 1267x712\n", Player.Screens(player.Run("wait 1", "print"))[0]);
        }
    }
}

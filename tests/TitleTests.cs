/*
 * Checks the title screen through Player: what shows after the intro, and how the QuickLoad button
 * depends on the contents of the save folder.
 */
using System.IO;
using System.Linq;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleShowsItsImageButtonsAndMusicAfterTheIntro()
    {
        using (var player = new Player())
        {
            var output = player.Run("run 5", "print", "wait 12", "print");
            // Splitting by hand and taking index 1 gives the first screen, printed during the
            // intro, while Screens(output).Last() gives the title.
            var intro = output.Split(new[] { "--- screen" }, System.StringSplitOptions.None)[1];
            Assert.Contains("Logo: [logo]", intro);
            var title = Player.Screens(output).Last();
            Assert.DoesNotContain("Logo", title);
            Assert.Contains("TitleImage: [title_01]", title);
            Assert.Contains("NewGame: [NewGame] (button)", title);
            Assert.Contains("QuickLoad: [QuickLoad] (button, off)", title);
            Assert.Contains("sound BGM0: bgm15 volume 0.24", title);
            Assert.DoesNotContain("BaseMessageWaku", title);
            Assert.DoesNotContain("QSAVE", title);
        }
    }

    [Fact]
    public void QuickLoadIsEnabledOnlyWhenAQuickSaveExists()
    {
        using (var player = new Player())
        {
            Directory.CreateDirectory(player.SaveFolder);
            // An empty SAVEQSAVE.txt is expected to enable QuickLoad, so its presence alone
            // matters here, not its contents.
            File.WriteAllText(Path.Combine(player.SaveFolder, "SAVEQSAVE.txt"), "");
            // Two mouse commands and a two-second wait reach the title here, instead of the
            // 12-second wait the other tests use.
            var title = Player.Screens(player.Run("mouse", "mouse", "wait 2", "print")).Last();
            Assert.Contains("QuickLoad: [QuickLoad] (button)", title);
        }
    }
}

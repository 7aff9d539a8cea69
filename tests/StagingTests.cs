/*
 * Plays the evening staging through Player and checks, in screens printed at timed points, how
 * character sprites, effect-layer pictures, the camera, blur and shake appear. Every test starts
 * from ToTheEvening. Prints taken midway through an animation show lines carrying an alpha, a
 * scale or only part of a coordinate, while settled lines end right after their position.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>The evening's staging (staging.ks, called from chapter2.ks): characters, pictures on the effect layers, camera, blur and shake.</summary>
public class StagingTests
{
    // From "New game" through the first story to the first step of the staging.
    internal static readonly string[] ToTheEvening =
    {
        "wait 12", "click NewGame", "wait 2", "key return", "wait 1", "key return", "wait 1", "key return", "wait 1", "key down", "key return",
        "wait 2", "key return", "wait 2", "key return", "wait 2", "key return", "wait 2", "key return", "run 20",
    };

    /// <summary>
    /// Disposing the Player deletes its data folder, so each call starts with no saves and no read
    /// text, and no test sees another's data.
    /// </summary>
    static string[] Screens(params string[] steps)
    {
        using (var player = new Player())
            return Player.Screens(player.Run(ToTheEvening.Concat(steps).ToArray()));
    }

    [Fact]
    public void CharactersTakeTheirSlotsMoveFlashAndLeave()
    {
        // Screens s[1], s[2] and s[6] to s[9] are taken during changes, so their checks need only
        // partial text such as an alpha or a coordinate's first digit.
        var s = Screens("wait 4", "print", "key return", "wait 0.3", "print", "wait 0.55", "print", "wait 3.2", "print",
            "key return", "wait 0.75", "print", "wait 1", "print", "wait 1", "print", "wait 3", "key return", "wait 0.3", "print", "wait 0.6", "print", "wait 0.5", "print");
        Assert.Contains("Lchara: [normal] at (-240, 450)", s[0]);
        Assert.Contains("LLchara: [normal] at (-720, 450)", s[0]);
        Assert.Contains("CTRchara: [normal] at (0, 450)", s[0]);
        // Any alpha of the form 0.x means the smile is still fading, and only the first digit of
        // the x position is checked.
        Assert.Matches(@"Lchara: \[smile\] alpha 0\.\d+ at \(\d", s[1]);
        Assert.Contains("Lchara: [smile] at (-240, 4", s[2]);
        // The y starts with 4 but is not 450, so the sprite is away from its slot in mid-move.
        Assert.DoesNotContain("Lchara: [smile] at (-240, 450)", s[2]);
        Assert.Contains("LLchara: [normal] at (-700, 450) scale (1.2, 1.2)", s[3]);
        // The closing \n requires nothing after the position, so the move and any fade have ended.
        Assert.Contains("Lchara: [smile] at (-240, 450)\n", s[3]);
        Assert.Contains("Lchara: [smile] at (300, 450) scale (0.8, 0.8)", s[4]);
        Assert.Contains("LLchara: [normal] at (-700, 450)\n", s[5]);
        Assert.Contains("Lchara: [smile] at (-300, 450)\n", s[5]);
        Assert.Contains("CharaShockEffect: [normal] alpha", s[5]);
        Assert.Contains("CharaShockEffectLL: [normal] alpha", s[6]);
        Assert.Contains("CharaShockEffectL: [smile] alpha", s[6]);
        // The pattern -1\d\d\d puts x between -1000 and -1999, further left than the -720 slot,
        // while the sprite fades out.
        Assert.Matches(@"LLchara: \[normal\] alpha 0\.\d+ at \(-1\d\d\d", s[7]);
        Assert.DoesNotContain("LLchara", s[8]);
        Assert.Contains("Lchara: [smile] alpha", s[8]);
        // No line may contain chara: [, so Lchara, LLchara, CTRchara and any other sprite whose
        // name ends in chara have all left.
        Assert.DoesNotContain("chara: [", s[9]);
    }

    [Fact]
    public void ScalesWithADecimalPointHoldOnADecimalCommaLocale()
    {
        // The de_DE locale writes decimals with a comma, so this checks that a scale written as
        // 1.2 in the script still prints as (1.2, 1.2).
        using (var player = new Player { Locale = "de_DE.UTF-8" })
        {
            var s = Player.Screens(player.Run(ToTheEvening.Concat(new[] { "wait 4", "key return", "wait 4", "print" }).ToArray()));
            Assert.Contains("LLchara: [normal] at (-700, 450) scale (1.2, 1.2)", s[0]);
        }
    }

    [Fact]
    public void PicturesFillTheEffectLayersUnderTheMaskAndDateBarAndLeaveThem()
    {
        // The first print comes right at the staging's start, before run 30, so the black fade
        // panel and the date bar still carry an alpha.
        var s = Screens("print", "run 30", "print", "wait 3.5", "print", "key return", "wait 1.3", "print",
            "wait 3", "key return", "wait 4", "key return", "wait 1.6", "print", "wait 1.3", "print", "wait 0.5", "print",
            "wait 2.5", "print", "key return", "wait 0.2", "print", "wait 0.4", "print",
            "wait 4", "key return", "wait 3.5", "key return", "wait 5.5", "key return", "wait 0.2", "print", "wait 0.5", "print");
        Assert.Contains("BK_FADEpanel: [black] alpha", s[0]);
        Assert.Contains("BarFrame: [WED] alpha", s[0]);
        Assert.Contains("BarMonth: [4] alpha", s[0]);
        Assert.Contains("CGroom: [room] alpha", s[1]);
        Assert.Contains("BK_FADEpanel: [black] alpha", s[1]);
        Assert.Contains("CGroom: [room]\n", s[2]);
        Assert.Contains("BarDay: [1]\n", s[2]);
        Assert.DoesNotContain("BK_FADEpanel", s[2]);
        // The pattern matches any of the date bar's three parts, so the whole bar must be gone by
        // s[3].
        Assert.DoesNotMatch("Bar(Frame|Day|Month)", s[3]);
        // A Progress of 0 followed by a fraction means the rule_lr transition on ImgEffect00 is
        // partway through, and s[5] then requires Progress 1.
        Assert.Contains("ImgEffect00: (ImgEffect00Prefab: BlurPower 0, Float 25, Progress 0.", s[4]);
        Assert.Contains("Rule rule_lr, ShockIMG flash)", s[4]);
        Assert.Contains("Progress 1, Rule rule_lr, ShockIMG flash) at (1", s[5]);
        Assert.Contains("CGflash: [flash]", s[6]);
        Assert.Contains("ShockEffect: (ShockEffect: ShockIMG flash) scale (1.", s[6]);
        // After the flash ends, ImgEffect00 stays at (192, -54) scaled 1.5, and the ShockEffect
        // line is gone.
        Assert.Contains("Progress 1, Rule rule_lr, ShockIMG flash) at (192, -54) scale (1.5, 1.5)", s[7]);
        Assert.DoesNotContain("ShockEffect:", s[7]);
        // The lines must be listed in the order room, then night, then the effect layer.
        Assert.True(s[7].IndexOf("CGroom: [room]\n") < s[7].IndexOf("CGnight: [night]\n"));
        Assert.True(s[7].IndexOf("CGnight: [night]\n") < s[7].IndexOf("ImgEffect00"));
        Assert.Contains("CGnight: [night] alpha", s[8]);
        Assert.DoesNotContain("CGnight", s[9]);
        Assert.Contains("CGroom: [room]", s[9]);
        Assert.Contains("CGroom: [room] alpha", s[10]);
        // By s[11], the room, the effect layer and the flash picture have all left the screen.
        Assert.DoesNotContain("CGroom", s[11]);
        Assert.DoesNotContain("ImgEffect00", s[11]);
        Assert.DoesNotContain("CGflash", s[11]);
    }

    [Fact]
    public void CameraBlurAndShakeMoveThePictureAndAClickEndsTheMovieAndResumesTheStory()
    {
        var s = Screens("wait 4", "key return", "wait 4", "key return", "wait 4", "key return", "wait 6", "key return", "wait 1.9", "print", "wait 2.5", "print",
            "key return", "wait 3", "print", "key b", "wait 0.5", "print", "key b", "wait 0.5", "key return", "wait 1", "print", "wait 4.5", "print",
            "key return", "wait 1.5", "print", "click Movie", "wait 1", "print");
        // A scale beginning with 2. means the zoom toward the (3, 3) of s[1] is partway, and the
        // next line of text must not have started yet.
        Assert.Contains("CGroom: [room] at (-100, -50) scale (2.", s[0]);
        Assert.DoesNotContain("The room came", s[0]);
        Assert.Contains("CGroom: [room] at (-100, -50) scale (3, 3) rotate 5", s[1]);
        Assert.Contains("The room came closer.", s[1]);
        Assert.Contains("CGroom: [room]\n", s[2]);
        // While the blur is on, the picture is back at its plain placement, and the blur shows
        // only as a BlurEffect line with this exact _offset.
        Assert.Contains("BlurEffect: (blur: _offset 0.625)", s[2]);
        Assert.Contains("Everything went soft.", s[2]);
        // After key b, the earlier line must appear as a LogLine(Clone) entry.
        Assert.Contains("LogLine(Clone): \"The room came closer.\"", s[3]);
        // An x of 0 followed by any y shows the picture moving during the shake, and s[5] then
        // requires its plain line again.
        Assert.Matches(@"CGroom: \[room\] at \(0, -?\d", s[4]);
        Assert.DoesNotContain("BlurEffect", s[4]);
        Assert.Contains("CGroom: [room]\n", s[5]);
        Assert.Contains("The floor stopped shaking.", s[5]);
        // While the movie plays, no Text line shows. Clicking Movie removes it and brings the
        // story's next line.
        Assert.Contains("movie Movie: op", s[6]);
        Assert.DoesNotContain("Text:", s[6]);
        Assert.Contains("See you", s[7]);
        Assert.DoesNotContain("movie", s[7]);
    }
}

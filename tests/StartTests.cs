/*
 * Drives the game through HostRun with ';'-separated scripts of waits and touches, then checks the
 * screen text it reports. The first test looks at the gallery after the splash, and the second at
 * the pieces offered once a model is opened.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashThenGalleryWithOneItemPerModel()
    {
        var game = new HostRun();
        game.Send("wait 1");
        // At one second the splash is still up, so no gallery item exists yet.
        Assert.DoesNotContain("Item_1", game.Screen());
        game.Send("wait 2");
        string screen = game.Screen();
        Assert.Contains("button Item_1", screen);
        Assert.Contains("button Item_2", screen);
        Assert.DoesNotContain("Item_3", screen);
        Assert.True(File.Exists(game.File("Models/update_190411")));
        game.Finish();
    }

    [Fact]
    public void OpenModelOffersTenPiecesAndShowsTheirNumbers()
    {
        var game = HostRun.Open();
        string screen = game.Screen();
        Assert.Contains("text OKBtn/ProgressText: 0%", screen);
        Assert.Contains("piece 1 at", screen);
        for (int i = 1; i <= 10; i++)
        {
            Assert.Contains("number " + i + " at", screen);
        }
        Assert.DoesNotContain("number 11 at", screen);
        var piece = HostRun.At(screen, "piece 4");
        // Each slide drags piece 4 right to x 600 and back to x 0 on its row; after two slides
        // piece 10 shows but piece 11 does not.
        string slide = "touch " + piece.x + " " + piece.y + ";move 600 " + piece.y + ";move 0 " + piece.y + ";release;";
        game.Send(slide + slide + "wait 0.5");
        screen = game.Screen();
        Assert.Contains("piece 10 at", screen);
        Assert.DoesNotContain("piece 11 at", screen);
        game.Finish();
    }
}

using System.IO;
using Xunit;

public class GalleryCameraTests
{
    [Fact]
    public void BackSavesFacesAndReopenRestoresThem()
    {
        var game = HostRun.Open();
        game.Place(1);
        game.Send("click BackBtn;wait 3");
        // Placing piece 1 paints 1 of the model's 20 faces, so 1 / 20 = 5%. The pad file lists
        // painted faces, each followed by a comma.
        Assert.Contains("text Item_1/Progress: 5%", game.Screen());
        Assert.Equal("0,", File.ReadAllText(game.File(".pad/id00000013.dat")));
        Assert.True(File.Exists(game.File("Thumbnail/id00000013.png")));
        game.Send("click Item_1;wait 3");
        string screen = game.Screen();
        Assert.Contains("text OKBtn/ProgressText: 5%", screen);
        // On reopening, the placed piece and its number are gone and piece 2 is offered next.
        Assert.DoesNotContain("number 1 at", screen);
        Assert.DoesNotContain("piece 1 at", screen);
        Assert.Contains("piece 2 at", screen);
        Assert.Contains("number 2 at", screen);
        game.Finish();
    }

    [Fact]
    public void HomeOnShareScreenSavesProgress()
    {
        var game = HostRun.Open();
        Assert.Contains("button NextBtn", game.Complete());
        game.Send("click HomeBtn;wait 3");
        Assert.Contains("text Item_1/Progress: 100%", game.Screen());
        // The trailing comma leaves an empty last part, so 21 parts minus 1 gives 20 faces. That
        // is every face, or 100%.
        Assert.Equal(20, File.ReadAllText(game.File(".pad/id00000013.dat")).Split(',').Length - 1);
        game.Finish();
    }

    // Saved faces in placement order, first entry not 0: reopening offers the block after the
    // painted ones.
    [Fact]
    public void SavedFacesOfferTheRightBlock()
    {
        var game = HostRun.Open();
        game.Place(2);
        game.Send("click BombBtn;wait 5;click BackBtn;wait 3");
        Assert.Contains("text Item_1/Progress: 50%", game.Screen());
        // Piece 2 paints face 1, which is saved first. The bomb then adds faces 0 and 2 to 9. That
        // makes 10 of 20 faces, or 50%.
        Assert.Equal("1,0,2,3,4,5,6,7,8,9,", File.ReadAllText(game.File(".pad/id00000013.dat")));
        game.Send("click Item_1;wait 3");
        string screen = game.Screen();
        Assert.Contains("text OKBtn/ProgressText: 50%", screen);
        Assert.Contains("piece 11 at", screen);
        for (int i = 1; i <= 10; i++)
        {
            Assert.DoesNotContain("piece " + i + " at", screen);
            Assert.DoesNotContain("number " + i + " at", screen);
        }
        game.Finish();
    }

    [Fact]
    public void BackRefusedWhileAPieceIsHeld()
    {
        var game = HostRun.Open();
        var piece = HostRun.At(game.Screen(), "piece 1");
        // The piece is dragged 100 px down and still held when Back is clicked. The game screen,
        // at 0%, must stay.
        game.Send("touch " + piece.x + " " + piece.y + ";move " + piece.x + " " + (piece.y + 100) + ";click BackBtn;wait 2");
        Assert.Contains("text OKBtn/ProgressText: 0%", game.Screen());
        // Back only works once the piece is released.
        game.Send("release;wait 2;click BackBtn;wait 3");
        Assert.Contains("button Item_1", game.Screen());
        game.Finish();
    }

    [Fact]
    public void NextOpensTheModelWithNoProgress()
    {
        var game = HostRun.Open();
        Assert.Contains("button NextBtn", game.Complete());
        game.Send("click NextBtn;wait 5");
        string screen = game.Screen();
        Assert.Contains("text OKBtn/ProgressText: 0%", screen);
        Assert.Contains("piece 1 at", screen);
        // The last model with no saved progress: its share screen has no Next.
        screen = game.Complete();
        Assert.Contains("button HomeBtn", screen);
        Assert.DoesNotContain("NextBtn", screen);
        game.Send("click HomeBtn;wait 3");
        screen = game.Screen();
        Assert.Contains("text Item_1/Progress: 100%", screen);
        Assert.Contains("text Item_2/Progress: 100%", screen);
        // Pressing Home after finishing the second model also writes that model's pad file.
        Assert.True(File.Exists(game.File(".pad/id00000014.dat")));
        game.Finish();
    }

    [Fact]
    public void OrbitZoomTapAndResetCamera()
    {
        var game = HostRun.Open();
        string start = game.Screen();
        var number = HostRun.At(start, "number 1");
        // A drag starting at (621, 1500) orbits the model. While the finger is down the screen
        // lists a border and number 1 has moved.
        game.Send("touch 621 1500;move 700 1500;move 800 1500;wait 0.5");
        string screen = game.Screen();
        Assert.Contains("border", screen);
        Assert.NotEqual(number, HostRun.At(screen, "number 1"));
        // Zooming in hides the Back button.
        game.Send("release;wait 1;scroll 3;wait 1");
        screen = game.Screen();
        Assert.DoesNotContain("border", screen);
        Assert.DoesNotContain("button BackBtn", screen);
        game.Send("click ResetCamera;wait 2");
        screen = game.Screen();
        // The reset puts number 1 back exactly where it started, and Back returns.
        Assert.Equal(number, HostRun.At(screen, "number 1"));
        Assert.Contains("button BackBtn", screen);
        Assert.DoesNotContain("button ResetCamera", screen);
        // A tap at (621, 1800) also moves the model, since number 2 ends up away from its start.
        // It shows ResetCamera in place of Back.
        game.Send("touch 621 1800;release;wait 1");
        screen = game.Screen();
        Assert.Contains("button ResetCamera", screen);
        Assert.DoesNotContain("button BackBtn", screen);
        Assert.NotEqual(HostRun.At(start, "number 2"), HostRun.At(screen, "number 2"));
        game.Finish();
    }
}

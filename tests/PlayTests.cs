/*
 * Plays the first model through the host process to check piece dragging, how blocks advance, what
 * bombs cost and which block is picked from saved faces. Pieces are moved with HostRun.Drag and
 * Place, using positions read from the printed screen. The checks cover the progress text, the
 * pieces left in the bar, and the saved .pad and PlayerPrefs values.
 */
using Xunit;

public class PlayTests
{
    [Fact]
    public void PlacedPieceSettlesAWrongDropGoesBack()
    {
        var game = HostRun.Open();
        string screen = game.Screen();
        var slot = HostRun.At(screen, "piece 2");
        var next = HostRun.At(screen, "piece 3");
        // A drop at an unrelated point sends piece 2 back to its slot, and progress stays at 0%.
        game.Drag(slot, (1000, 1800));
        screen = game.Screen();
        Assert.Equal(slot, HostRun.At(screen, "piece 2"));
        Assert.Contains("ProgressText: 0%", screen);
        game.Place(2);
        screen = game.Screen();
        // One face of 20 is 5%; the piece and its number leave the screen.
        Assert.Contains("ProgressText: 5%", screen);
        Assert.DoesNotContain("piece 2 at", screen);
        Assert.DoesNotContain("number 2 at", screen);
        // Piece 3 slides left into the gap left by piece 2.
        Assert.True(HostRun.At(screen, "piece 3").x < next.x);
        // Piece 2 is saved as face index 1.
        Assert.Equal("1,", System.IO.File.ReadAllText(game.File(".pad/id00000013.dat")));
        // power_slot counts placed pieces, so one placement saves 1.
        Assert.Matches("\"power_slot\":\\s*1\\b", game.Prefs());
    }

    [Fact]
    public void LastPieceOfBlockOffersTheNextTen()
    {
        var game = HostRun.Open();
        for (int i = 1; i <= 10; i++)
        {
            game.Place(i);
        }
        game.Send("wait 3");
        string screen = game.Screen();
        Assert.Contains("ProgressText: 50%", screen);
        // Ten placements finish the first block at 50%, and pieces 11 to 15 of the next block
        // appear in the bar.
        Assert.DoesNotContain("number 10 at", screen);
        for (int i = 11; i <= 15; i++)
        {
            Assert.Contains("piece " + i + " at", screen);
        }
        game.Finish();
    }

    // The 80th piece gives a bomb; with bombs left the bomb costs one and no gold.
    [Fact]
    public void BombPlacesTheBlock()
    {
        var game = HostRun.Open(HostRun.TutorialsDone + ",\"power_slot\":79");
        game.Place(1);
        // Starting from 79, this placement is the 80th, and the bomb count reads 4.
        Assert.Contains("TipNumberText: 4", game.Screen());
        game.Send("click BombBtn;wait 3");
        string screen = game.Screen();
        Assert.Contains("TipNumberText: 3", screen);
        Assert.Contains("GoldNumberText: 600", screen);
        Assert.Contains("ProgressText: 50%", screen);
        // The bomb places the rest of the block, and the next block's pieces show.
        Assert.DoesNotContain("number 5 at", screen);
        Assert.Contains("piece 11 at", screen);
        game.Finish();
    }

    // UIManager.UseBomb: with no bomb 200 gold pay; with neither the shop opens and nothing moves.
    [Fact]
    public void Bomb_PaysGoldThenOpensTheShop()
    {
        // With 399 gold, the first bomb costs 200 and leaves 199; the second needs 200 again, so
        // the shop opens instead.
        var game = HostRun.Open(HostRun.TutorialsDone + ",\"bombNumber\":0,\"GoldNumber\":399");
        game.Send("click BombBtn;wait 4");
        string screen = game.Screen();
        Assert.Contains("GoldNumberText: 199", screen);
        Assert.Contains("ProgressText: 50%", screen);
        Assert.DoesNotContain("IapCloseBtn", screen);
        game.Send("click BombBtn;wait 3");
        screen = game.Screen();
        Assert.Contains("button IapCloseBtn", screen);
        Assert.Contains("GoldNumberText: 199", screen);
        Assert.Contains("ProgressText: 50%", screen);
        Assert.Contains("piece 11 at", screen);
        game.Finish();
    }

    // GameManager.InitBottomBar: the block starts at paintedFaces.Count / 10 * 10 (11 saved faces: 10)
    // and a face already painted in it (12, numbered 13) is a blank.
    [Fact]
    public void SavedFacesPickTheBlock()
    {
        var game = HostRun.Open(pad: "0,1,2,3,4,5,6,7,8,9,12,");
        string screen = game.Screen();
        Assert.Contains("ProgressText: 55%", screen);
        Assert.DoesNotContain("piece 10 at", screen);
        Assert.DoesNotContain("piece 13 at", screen);
        foreach (int i in new[] { 11, 12, 14, 15 })
        {
            Assert.Contains("piece " + i + " at", screen);
        }
        game.Finish();
    }
}

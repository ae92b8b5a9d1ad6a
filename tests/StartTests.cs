using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void Job01_SplashThenGalleryWithOneItemPerModel()
    {
        var game = new HostRun();
        game.Run("wait 1;screen;wait 2;screen");
        Assert.DoesNotContain("Item_1", game.Output.Substring(0, game.Output.IndexOf("\n---")));
        Assert.Contains("button Item_1", game.LastScreen);
        Assert.Contains("button Item_2", game.LastScreen);
        Assert.DoesNotContain("Item_3", game.LastScreen);
        Assert.True(File.Exists(game.File("Models/update_190411")));
    }
}

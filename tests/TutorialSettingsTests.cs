/*
 * Runs scripted HostRun sessions that check settings, shop, both tutorials and remote values,
 * reading screen text, audio output and saved prefs. Most tests start a fresh run.
 * Settings_StateKeptAcrossRestart hands the first run's Data to a second run so saved state
 * carries over. The nested Rules class calls RemoteConfig's private update handler directly and
 * checks PlayerPrefs and the prefs file.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TutorialSettingsTests
{
    [Fact]
    public void ShopAndSettings()
    {
        var game = new HostRun();
        // The remove-ads click puts up LoadingImage, which is gone two seconds later, and music
        // and vibration both start ON.
        game.Send("wait 3;click SettingBtn;wait 1;click RemoveAdBtn;wait 0.5");
        Assert.Contains("image LoadingImage", game.Screen());
        game.Send("wait 2");
        string screen = game.Screen();
        Assert.DoesNotContain("LoadingImage", screen);
        Assert.Contains("text MusicBtn/MusicState: ON", screen);
        Assert.Contains("text VibrationBtn/VibrationState: ON", screen);
        game.Send("click MusicBtn;click VibrationBtn;wait 0.2");
        screen = game.Screen();
        Assert.Contains("text MusicBtn/MusicState: OFF", screen);
        Assert.Contains("text VibrationBtn/VibrationState: OFF", screen);
        game.Send("click ShopBtn;wait 0.5");
        Assert.Contains("button IapCloseBtn", game.Screen());
        // Right after the shop and settings are closed MusicBtn is still on screen; one second
        // later the settings panel is gone.
        game.Send("click IapCloseBtn;click CloseSetingBtn;wait 0.5");
        Assert.Contains("button MusicBtn", game.Screen());
        game.Send("wait 1");
        Assert.DoesNotContain("MusicBtn", game.Screen());
        // GoldBtn inside a model opens the shop too, shown by IapCloseBtn. Finish returns the
        // run's output, which must log that music stops, since it was switched off earlier.
        game.Send("click Item_1;wait 3;click GoldBtn;wait 0.5");
        Assert.Contains("button IapCloseBtn", game.Screen());
        Assert.Contains("Audio: music stops", game.Finish());
    }

    [Fact]
    public void Tutorial1()
    {
        var game = new HostRun("");
        // The waits add up to a timeline: the welcome text at 3 s, the start card at 6 s, and the
        // drag prompt with the hand and no GuessBtn at 15 s.
        game.Send("wait 3");
        Assert.Contains("text WelcomeText", game.Screen());
        game.Send("wait 3");
        Assert.Contains("text StartCardText", game.Screen());
        game.Send("wait 9");
        string screen = game.Screen();
        Assert.Contains("text DragBlockText", screen);
        Assert.Contains("image Hand(Clone)", screen);
        Assert.DoesNotContain("GuessBtn", screen);
        // Placing piece 1 brings the gift bomb text and removes the hand; six seconds later the
        // hand is back.
        game.Place(1);
        game.Send("wait 2");
        screen = game.Screen();
        Assert.Contains("text GiftBombText", screen);
        Assert.DoesNotContain("Hand(Clone)", screen);
        game.Send("wait 6");
        Assert.Contains("image Hand(Clone)", game.Screen());
        // Using the bomb shows piece 11 and removes piece 2, and GoldBtn stays hidden until after
        // the keep-playing text. Progress then reads 50% and Tutorial1HasConplate is saved as 1.
        game.Send("click BombBtn;wait 2");
        screen = game.Screen();
        Assert.Contains("piece 11 at", screen);
        Assert.DoesNotContain("piece 2 at", screen);
        Assert.DoesNotContain("GoldBtn", screen);
        game.Send("wait 4");
        Assert.Contains("text KeepPlayingText", game.Screen());
        game.Send("wait 4");
        screen = game.Screen();
        Assert.Contains("button GoldBtn", screen);
        Assert.Contains("text OKBtn/ProgressText: 50%", screen);
        Assert.Contains("\"Tutorial1HasConplate\": 1", game.Prefs());
    }

    [Fact]
    public void Tutorial2()
    {
        var game = HostRun.Open("\"Tutorial1HasConplate\":1");
        for (int i = 1; i <= 5; i++)
        {
            game.Place(i);
        }
        // Five placements are not enough; the guess tip and hand appear only after the sixth.
        Assert.DoesNotContain("TipUseGuessText", game.Screen());
        game.Place(6);
        game.Send("wait 1");
        string screen = game.Screen();
        Assert.Contains("text TipUseGuessText", screen);
        Assert.Contains("image Hand(Clone)", screen);
        game.Send("click GuessBtn;wait 2");
        screen = game.Screen();
        // The guess panel shows the answer without a close button, and checking puts the letter C
        // on screen.
        Assert.Contains("text AnswerText: ''DICE''", screen);
        Assert.DoesNotContain("GuessCloseBtn", screen);
        game.Send("click GuessCheckBtn;wait 0.5");
        Assert.Contains("text Text: C", game.Screen());
        game.Send("wait 8");
        screen = game.Screen();
        Assert.Contains("button NextBtn", screen);
        Assert.Contains("text TutorialComplateText", screen);
        game.Send("wait 5;click NextBtn;wait 4;click BombBtn;wait 5;click BombBtn;wait 10");
        screen = game.Screen();
        Assert.Contains("button HomeBtn", screen);
        Assert.DoesNotContain("TutorialComplate", screen);
        // The \b makes the saved progress equal exactly 1, so a value of 10 or more fails the
        // match.
        Assert.Matches("\"id00000014_Progress\": 1\\b", game.Prefs());
    }

    [Fact]
    public void RemoteBombPower()
    {
        var game = HostRun.Open(remote: "{\"An_Bombpower\":2}");
        game.Place(1);
        // With An_Bombpower set to 2 remotely, BombBtn's count reads 3 after piece 1 and 4 after
        // piece 2.
        Assert.Contains("text BombBtn/TipNumberText: 3", game.Screen());
        game.Place(2);
        Assert.Contains("text BombBtn/TipNumberText: 4", game.Screen());
        game.Finish();
    }

    // MusicOn / TipticOn are saved and read back by the next start on the same data.
    [Fact]
    public void Settings_StateKeptAcrossRestart()
    {
        var game = new HostRun();
        game.Send("wait 3;click SettingBtn;wait 1;click MusicBtn;click VibrationBtn;wait 0.2");
        game.Finish();
        // The second run reuses the first run's Data, so both states come back OFF and no music
        // plays at start.
        var again = new HostRun(data: game.Data);
        again.Send("wait 3;click SettingBtn;wait 1");
        string screen = again.Screen();
        Assert.Contains("text MusicBtn/MusicState: OFF", screen);
        Assert.Contains("text VibrationBtn/VibrationState: OFF", screen);
        Assert.DoesNotContain("Audio: music plays", again.Output);
        again.Send("click MusicBtn;click VibrationBtn;wait 0.2");
        Assert.Contains("text MusicBtn/MusicState: ON", again.Screen());
        // Turning both back on makes music play and stores MusicOn and TipticOn as 1.
        Assert.Contains("Audio: music plays", again.Finish());
        string prefs = again.Prefs();
        Assert.Contains("\"MusicOn\": 1", prefs);
        Assert.Contains("\"TipticOn\": 1", prefs);
    }

    /// <summary>
    /// xUnit runs tests in the same collection one after another, never in parallel with each
    /// other.
    /// </summary>
    [Collection("engine")]
    public class Rules
    {
        // The remote update copies each remote value into PlayerPrefs; a missing key stores the
        // handler's default, the same as the getter's (An_Insterstitialtime: 2).
        [Fact]
        public void RemoteConfig_UpdateCopiesValuesAndDefaults()
        {
            EngineScene.Fresh();
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "remote_settings.json"),
                "{\"An_Bombpower\":5,\"An_Guessgold\":300,\"an_Updatetime\":\"2020-02-02\"}");
            // Before the update the getter already yields 2.
            Assert.Equal(2, RemoteConfig.InterstitialInterval);
            // The handler is private and static, so reflection invokes it with a null target and
            // no arguments.
            typeof(RemoteConfig).GetMethod("HandleUpdatedEventHandler", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Assert.Equal(5, PlayerPrefs.GetInt("An_Bombpower"));
            // The getters now read the copied values: PaintPiecesToGiftBomb follows An_Bombpower
            // and GuessWordPriceStack follows An_Guessgold.
            Assert.Equal(5, RemoteConfig.PaintPiecesToGiftBomb);
            Assert.Equal(300, RemoteConfig.GuessWordPriceStack);
            Assert.Equal("2020-02-02", PlayerPrefs.GetString("an_Updatetime"));
            // These four keys have no entry in the file, yet come out as 30, 1, 180 and 100.
            Assert.Equal(30, PlayerPrefs.GetInt("An_Guessword"));
            Assert.Equal(1, PlayerPrefs.GetInt("an_rewardgethint"));
            Assert.Equal(180, PlayerPrefs.GetInt("An_Rewardgold2"));
            Assert.Equal(100, PlayerPrefs.GetInt("An_Rewardgoldnumber"));
            Assert.Equal(2, PlayerPrefs.GetInt("An_Insterstitialtime"));
            // The copied values also reach playerprefs.json on disk.
            Assert.Contains("\"An_Bombpower\": 5", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")));
        }
    }
}

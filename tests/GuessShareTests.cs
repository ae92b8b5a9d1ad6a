/*
 * Drives the game end to end through HostRun, a separate host process fed text commands, to check
 * guessing a model's word and the share screen that follows completion. The nested Rules class
 * instead calls components directly inside the in-process engine scene. Each host test opens a
 * model, sends clicks, waits and typed text, then reads the printed screen and the saved .pad and
 * PlayerPrefs files. Prefs ends the run before reading the file, so every screen check has to come
 * before it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuessShareTests
{
    /// <summary>
    /// Counts screen lines that equal the given text exactly: it is escaped and anchored with ^ and
    /// $ in multiline mode, so a longer line that merely contains it is not counted.
    /// </summary>
    static int Count(string screen, string line)
    {
        return Regex.Matches(screen, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
    }

    [Fact]
    public void GuessButtonFromThirtyPercentRightWordFillsTheRest()
    {
        var game = HostRun.Open();
        // Before any face is placed there is no guess button; after one bomb the first model
        // stands at 50% and the button offers one free guess.
        Assert.DoesNotContain("GuessBtn", game.Screen());
        game.Send("click BombBtn;wait 4");
        string screen = game.Screen();
        Assert.Contains("text OKBtn/ProgressText: 50%", screen);
        Assert.Contains("text GuessBtn/GuessNumText: 1", screen);
        game.Send("click GuessBtn;wait 1");
        screen = game.Screen();
        // One box per letter of DICE, and the on-screen keyboard opens with the panel.
        Assert.Equal(4, Count(screen, "image InputField(Clone)"));
        Assert.Contains("keyboard", screen);
        game.Send("type DICE;click GuessCheckBtn;wait 3");
        screen = game.Screen();
        // A box shows a typed letter, and the right word fills every remaining face, taking
        // progress from 50% to 100%.
        Assert.Contains("text Text: C", screen);
        Assert.Contains("text OKBtn/ProgressText: 100%", screen);
        Assert.Contains("text ExcellentText: Excellent!", screen);
        // The free guess is used up, so the saved count falls from 1 to 0.
        Assert.Contains("\"GuessNumber\": 0", game.Prefs());
    }

    // A wrong word shows the toast and still costs: the free guess, then gold at this model's price,
    // which rises by 200 each time; with neither the shop opens. Another model starts at 200.
    [Fact]
    public void Guess_ChargesFreeGuessThenRisingGoldPerModelThenShop()
    {
        var game = HostRun.Open();
        game.Send("click BombBtn;wait 4");
        // Indexed by attempt: the first wrong guess uses the free one, leaving 600 gold and a
        // price of 200; the second pays 200, leaving 400 and a price of 400; the third pays 400,
        // leaving 0 and a price of 600.
        string[] gold = { "600", "400", "0" };
        string[] price = { "200", "400", "600" };
        for (int i = 0; i < 3; i++)
        {
            game.Send("click GuessBtn;wait 1;type DUCK;click GuessCheckBtn;wait 0.5");
            Assert.Contains("text ToastText: Wrong word, try again!", game.Screen());
            game.Send("wait 1.5");
            string screen = game.Screen();
            Assert.Contains("text GoldBtn/GoldNumberText: " + gold[i], screen);
            Assert.Contains("text GuessBtn/GuessPriceText: " + price[i], screen);
            // A wrong word places nothing, so progress stays at the bomb's 50%.
            Assert.Contains("text OKBtn/ProgressText: 50%", screen);
        }
        // Fourth try: no free guess, 0 gold and a price of 600, so the shop's close button appears
        // instead of the panel.
        game.Send("click GuessBtn;wait 1");
        Assert.Contains("button IapCloseBtn", game.Screen());
        // Closes the shop, returns to the gallery and opens the second model, whose price is
        // tracked on its own.
        game.Send("click IapCloseBtn;click BackBtn;wait 3;click Item_2;wait 3;click BombBtn;wait 4");
        Assert.Contains("text GuessBtn/GuessPriceText: 200", game.Screen());
        // The first model's price, raised by two paid guesses, is saved under a key built from its
        // answer, DICE.
        Assert.Contains("\"DICEGuessPrice\": 600", game.Prefs());
    }

    // The cube's last block is partial (faces 11, 12): a right guess there completes the model too.
    [Fact]
    public void Guess_AtTheLastPartialBlockCompletesTheModel()
    {
        var game = HostRun.Open(item: "Item_2");
        game.Send("click BombBtn;wait 4;click GuessBtn;wait 1");
        // ICE CUBE has seven letters; the space gets no box.
        Assert.Equal(7, Count(game.Screen(), "image InputField(Clone)"));
        // The 18 s wait covers the completion sequence, up to the point where the home button
        // shows.
        game.Send("type ICE CUBE;click GuessCheckBtn;wait 18");
        Assert.Contains("button HomeBtn", game.Screen());
        Assert.Contains("\"id00000014_Progress\": 1", game.Prefs());
        // The saved face list holds twelve indices, 0 through 11, each followed by a comma.
        Assert.Equal("0,1,2,3,4,5,6,7,8,9,10,11,", System.IO.File.ReadAllText(game.File(".pad/id00000014.dat")));
    }

    // Faces of the block placed before the guess are counted once: 100%, not 130%.
    [Fact]
    public void Guess_AfterPlacedPiecesCompletesAtExactly100()
    {
        var game = HostRun.Open();
        for (int i = 1; i <= 6; i++)
        {
            game.Place(i);
        }
        // The placed pieces are dragged one at a time from the positions printed on the screen;
        // the guess then fills the rest of the model.
        game.Send("click GuessBtn;wait 1;type DICE;click GuessCheckBtn;wait 14");
        // A used guess shows the limited-time offer, as a bomb does.
        Assert.Contains("button OnePurchaseBtn", game.Screen());
        game.Send("click HomeBtn;wait 3");
        // The gallery card for the model reads exactly 100%.
        Assert.Contains("text Item_1/Progress: 100%", game.Screen());
        // Finish waits for the host to exit, so the .pad file is read in its final state.
        game.Finish();
        // Removing the empty entry after the trailing comma leaves one entry per face of the
        // model's 20.
        Assert.Equal(20, System.IO.File.ReadAllText(game.File(".pad/id00000013.dat")).Split(',', StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void CompletedModelShowsShareScreenAndSaves100()
    {
        var game = HostRun.Open();
        game.Send("click BombBtn;wait 4;click BombBtn;wait 2");
        // Two seconds after the second bomb the OK button has already gone, before the share
        // screen appears.
        Assert.DoesNotContain("OKBtn", game.Screen());
        game.Send("wait 6");
        string screen = game.Screen();
        Assert.Contains("button SaveBtn", screen);
        Assert.Contains("button ReplayBtn", screen);
        // Progress is saved as the fraction 1, not as a percentage.
        Assert.Contains("\"id00000013_Progress\": 1", game.Prefs());
    }

    [Fact]
    public void ShareRecordsThenSavesOrSharesAndReplays()
    {
        var game = HostRun.Open();
        // SaveBtn starts recording the model; the share buttons stay hidden while it runs.
        game.Send("click BombBtn;wait 4;click BombBtn;wait 8;click SaveBtn;wait 1");
        Assert.DoesNotContain("SaveBtn", game.Screen());
        Assert.Contains("Recorder: recording id00000013", game.Output);
        // Ten seconds later the video has been written to Gallery inside the run's data folder.
        game.Send("wait 10");
        Assert.Contains("text ToastText: Video saved", game.Screen());
        Assert.True(System.IO.File.Exists(game.File("Gallery/id00000013.mp4")));
        // Shares to Instagram and to More, then Replay, which hides Save again until the replay
        // has ended.
        game.Send("wait 1.5;click InstagramBtn;click MoreBtn;click ReplayBtn;wait 1");
        Assert.DoesNotContain("SaveBtn", game.Screen());
        game.Send("wait 11");
        Assert.Contains("button SaveBtn", game.Screen());
        // Finish returns all the output, including the lines printed by both shares, which use the
        // cached copy of the video rather than the Gallery file.
        string output = game.Finish();
        Assert.Contains("Device: shared to Instagram " + game.File("cache/id00000013.mp4"), output);
        Assert.Contains("Device: shared " + game.File("cache/id00000013.mp4"), output);
    }

    /// <summary>
    /// Classes in the engine collection are not run in parallel by xUnit, since they share the
    /// in-process engine's static scene and settings.
    /// </summary>
    [Collection("engine")]
    public class Rules
    {
        // Without the storage permission each share button asks for it and records nothing.
        [Fact]
        public void Share_WithoutPermissionAsksForIt()
        {
            EngineScene.Fresh();
            Application.streamingAssetsPath = Path.Combine(HostRun.Repo, "StreamingAssets");
            // The Toast singleton is given a text component, so messages can be read back after
            // each handler.
            Toast.instance = new GameObject("Toast").AddComponent<Toast>();
            Toast.instance.messageText = new GameObject("ToastText").AddComponent<Text>();
            var manager = new GameObject("GameManager");
            // The GameManager object is kept inactive, and its share handlers are called directly.
            manager.SetActive(false);
            GameManager game = manager.AddComponent<GameManager>();
            // This is a static flag; the finally block resets it and hides the toast, so later
            // engine tests do not see a refused permission.
            PELRINO.CommomUtils.permissionRefused = true;
            try
            {
                foreach (Action share in new Action[] { game.OnClickShare_Save, game.OnClickShare_Social, game.OnClickShare_More })
                {
                    // The toast text is cleared, so each handler has to write its own message.
                    Toast.instance.messageText.text = string.Empty;
                    share();
                    Assert.StartsWith("Please allow storage access", Toast.instance.messageText.text);
                }
                // No Gallery folder is created, so none of the three handlers started saving a
                // video.
                Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "Gallery")));
            }
            finally
            {
                PELRINO.CommomUtils.permissionRefused = false;
                Toast.instance.gameObject.SetActive(false);
            }
        }

        // A two-word answer gets two rows of boxes, one box per letter: ICE above, CUBE below.
        [Fact]
        public void GuessBoxes_TwoWordsTwoRows()
        {
            var boxes = new GameObject("Boxes").AddComponent<RectTransform>();
            // A 1000 by 400 container for the rows of boxes.
            boxes.sizeDelta = new Vector2(1000f, 400f);
            var field = new GameObject("InputField");
            // The template is marked as a prefab and holds a Text child, which each cloned box
            // carries.
            field.isPrefab = true;
            field.AddComponent<RectTransform>();
            new GameObject("Text").AddComponent<Text>().transform.SetParent(field.transform);
            var panel = new GameObject("GuessPanel");
            panel.SetActive(false);
            GuessWord guess = panel.AddComponent<GuessWord>();
            guess.inputFieldPre = field;
            guess.parent = boxes.transform;
            // LayoutInputField is private, so it is called by reflection with the answer text.
            typeof(GuessWord).GetMethod("LayoutInputField", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(guess, new object[] { "ICE CUBE" });
            Assert.Equal(7, guess.inputFields.Count);
            for (int i = 0; i < 7; i++)
            {
                // Each box's parent is its row; a positive y marks the upper row, so indices 0 to
                // 2 must be in it and 3 to 6 must not.
                Assert.Equal(i < 3, guess.inputFields[i].transform.parent.localPosition.y > 0f);
            }
            boxes.gameObject.SetActive(false);
        }
    }
}

/*
 * Covers behaviour outside the guess flow: copying hashtags, saving on pause, interstitials on
 * resume, a debug entry point, localized texts, the missing AR button and the JsonHelper array
 * wrapper. Most of it runs through the host process via HostRun. The nested Rules class builds
 * small GameObject trees in the in-process engine. Each of those tests resets the scene with
 * EngineScene.Fresh, creates objects inactive, wires their fields, then activates them and steps
 * the engine, so the components start with their fields already set.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PrineLia;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests
{
    static int Interstitials(HostRun game)
    {
        // Counts the "interstitial shown" lines in all the output so far; the tests compare the
        // count before and after an action.
        return Regex.Matches(game.Output, "interstitial shown").Count;
    }

    [Fact]
    public void CopyPutsTheHashtagsOnTheClipboard()
    {
        var game = HostRun.Open();
        // Complete fills the model with two bombs and returns the share screen, on which nothing
        // has been copied yet.
        string screen = game.Complete();
        Assert.Contains("button CopyBtn", screen);
        Assert.DoesNotContain("clipboard", screen);
        game.Send("click CopyBtn");
        // Once copied, the screen lists the clipboard content: the tag line ending with the studio
        // handle.
        Assert.Contains("clipboard #lowpoly #poly #polyart #lopoly #lowpolyart @example_studio", game.Screen());
        game.Finish();
    }

    [Fact]
    public void PauseSavesFacesResumeShowsInterstitialUnlessBackFromSharing()
    {
        var game = HostRun.Open();
        game.Send("click BombBtn;wait 5");
        game.Screen();
        // After one bomb, ten faces are placed but nothing has been written to the .pad file yet.
        Assert.False(File.Exists(game.File(".pad/id00000013.dat")));
        game.Send("pause");
        game.Screen();
        // The pause wrote the ten placed faces, indices 0 through 9.
        Assert.Equal("0,1,2,3,4,5,6,7,8,9,", File.ReadAllText(game.File(".pad/id00000013.dat")));
        int shown = Interstitials(game);
        game.Send("resume;wait 1");
        game.Screen();
        // Resuming from an ordinary pause shows exactly one interstitial.
        Assert.Equal(shown + 1, Interstitials(game));

        // Completes the model, shares to Instagram, waits out the share, then pauses and resumes.
        game.Send("click BombBtn;wait 25;click InstagramBtn;wait 15;pause;resume;wait 1");
        Assert.Contains("button NextBtn", game.Screen());
        Assert.Contains("Device: shared to Instagram", game.Output);
        // Coming back from sharing adds no interstitial, so the count stays at one more than
        // before.
        Assert.Equal(shown + 1, Interstitials(game));
        game.Finish();
    }

    [Fact]
    public void DebugButtonOpensTheFirstModel()
    {
        var plain = new HostRun();
        plain.Send("wait 3");
        // Without --debug the gallery has no debug button.
        Assert.DoesNotContain("DebugBtn", plain.Screen());
        plain.Finish();

        var game = new HostRun(options: "--debug");
        game.Send("wait 3;click DebugBtn;wait 3");
        // With --debug the button skips the gallery: the gallery item is gone and the first
        // model's numbered faces are on screen.
        string screen = game.Screen();
        Assert.DoesNotContain("DebugBtn", screen);
        Assert.DoesNotContain("Item_1", screen);
        Assert.Contains("number 10 at", screen);
        game.Send("click BombBtn;wait 5");
        // The opened model behaves as a normal one: one bomb gives 50%.
        Assert.Contains("text OKBtn/ProgressText: 50%", game.Screen());
        game.Finish();
    }

    [Fact]
    public void TextsComeFromTheLocalizationTable()
    {
        var game = HostRun.Open();
        // The share screen's tag line is the resolved text, not a key.
        Assert.Contains("text TagText: Tag your video with #lowpoly and share your art!", game.Complete());
        game.Send("click HomeBtn;wait 5;click SettingBtn;wait 1;click MusicBtn");
        string screen = game.Screen();
        // One click on MusicBtn turns music OFF, while vibration still reads ON.
        Assert.Contains("text MusicBtn/MusicState: OFF", screen);
        Assert.Contains("text VibrationBtn/VibrationState: ON", screen);
        game.Send("click CloseSetingBtn;wait 2;click PlusBtn;wait 1");
        // PlusBtn opens the unlock prompt with its price filled into the text.
        Assert.Contains("text UnlockText: Unlock with 400 gems", game.Screen());
        game.Finish();
    }

    [Fact]
    public void NoARButtonWithoutAR()
    {
        var game = HostRun.Open();
        string screen = game.Screen();
        Assert.Contains("button BombBtn", screen);
        // The AR button is missing both during play and on the finished screen, where NextBtn
        // shows.
        Assert.DoesNotContain("ARButton", screen);
        screen = game.Complete();
        Assert.Contains("button NextBtn", screen);
        Assert.DoesNotContain("ARButton", screen);
        game.Finish();
    }

    [Fact]
    public void JsonHelperWrapsArraysBothWays()
    {
        var items = new[] { new ItemInfo { id = 3, name = "id00000013", modelType = "0", progress = 0.5f } };
        string json = JsonHelper.ToJson(items);
        // ToJson wraps the array in an object under "Items"; FromJson unwraps it and restores
        // every field.
        Assert.StartsWith("{\"Items\":[", json);
        ItemInfo back = Assert.Single(JsonHelper.FromJson<ItemInfo>(json));
        Assert.Equal((3, "id00000013", "0", 0.5f), (back.id, back.name, back.modelType, back.progress));
        // Passing true pretty-prints the JSON, which adds line breaks.
        Assert.Contains("\n", JsonHelper.ToJson(items, true));
        // The shipped local.json uses the same wrapped form and lists the two models in order.
        var local = JsonHelper.FromJson<ItemInfo>(File.ReadAllText(Path.Combine(HostRun.Repo, "StreamingAssets", "local.json")));
        Assert.Equal(new[] { "id00000013", "id00000014" }, local.Select(i => i.name));
    }

    [Collection("engine")]
    public class Rules
    {
        /// <summary>
        /// An empty component, used only as the owner that TimerSchedule ties a callback to.
        /// </summary>
        public class Owner : MonoBehaviour
        {
        }

        /// <summary>
        /// Creates a child of parent named name, keeping local placement rather than world
        /// position, and returns the component added to it.
        /// </summary>
        static T Add<T>(string name, GameObject parent) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Builds a canvas while it is inactive, binds AdaptiveCanvas to its Canvas, then activates
        /// it and steps once so that AdaptiveCanvas sets the scaler. A new canvas on each call
        /// picks up the current device model.
        /// </summary>
        static CanvasScaler AdaptiveCanvas()
        {
            var go = new GameObject("Canvas");
            go.SetActive(false);
            go.AddComponent<CanvasScaler>();
            go.AddComponent<AdaptiveCanvas>().selectCanvas = go.AddComponent<Canvas>();
            go.SetActive(true);
            Engine.Step();
            return go.GetComponent<CanvasScaler>();
        }

        [Fact]
        public void CanvasLogoAndBackgroundFitTheScreen()
        {
            EngineScene.Fresh();
            var root = new GameObject("Root");
            root.SetActive(false);
            Camera camera = Add<Camera>("Main Camera", root);
            camera.gameObject.tag = "MainCamera";
            // An orthographic size of 6.4 gives a view 12.8 units high, matching the background's
            // 12.8 scale.
            camera.orthographicSize = 6.4f;
            Transform background = Add<LayoutBackground>("Background", camera.gameObject).transform;
            SpriteRenderer logo = Add<SpriteRenderer>("Logo", camera.gameObject);
            logo.sprite = Sprite.Create(new Texture2D(200, 80), new Rect(0, 0, 200, 80), new Vector2(0.5f, 0.5f), 100f);
            logo.transform.localPosition = new Vector3(0f, 5.6f, 5f);
            FitLogo fit = logo.gameObject.AddComponent<FitLogo>();
            fit.logo = logo;
            fit.captureCamera = camera;
            root.SetActive(true);
            Engine.Step();
            // FitLogo moves the logo across to x 2.6 and leaves its height of 5.6 alone.
            Assert.Equal(2.6f, logo.transform.localPosition.x, 3);
            Assert.Equal(5.6f, logo.transform.localPosition.y, 3);
            Assert.Equal(new Vector3(12.8f, 12.8f, 1f), background.localScale);
            Assert.Equal(new Vector2(1242, 2208), AdaptiveCanvas().referenceResolution);
            // An iPad model name switches the reference resolution from 1242 by 2208 to 1536 by
            // 2048.
            SystemInfo.deviceModel = "iPad8,1";
            Assert.Equal(new Vector2(1536, 2048), AdaptiveCanvas().referenceResolution);
        }

        [Fact]
        public void GPGameHelperPhoneFoldersAndImages()
        {
            EngineScene.Fresh();
            // IsPhone depends on both screen and model: the default setup counts as a phone, a
            // 1536 by 2048 screen at 264 dpi does not, an iPhone model makes it a phone again, and
            // a generic Android model at 1242 by 2208 with dpi 0 does not.
            Assert.True(GPGameHelper.IsPhone());
            Screen.SetSize(1536, 2048, 264f);
            Assert.False(GPGameHelper.IsPhone());
            SystemInfo.deviceModel = "iPhone12,1";
            Assert.True(GPGameHelper.IsPhone());
            SystemInfo.deviceModel = "Android";
            Screen.SetSize(1242, 2208, 0f);
            Assert.False(GPGameHelper.IsPhone());

            string folder = GPGameHelper.GetFolderInPersist("Thumbnail");
            Assert.Equal(Path.Combine(Application.persistentDataPath, "Thumbnail"), folder);
            // Both folder helpers create their folder, not just build its path.
            Assert.True(Directory.Exists(folder));
            Assert.True(Directory.Exists(GPGameHelper.GetFolderInTemp("Video")));
            string png = Path.Combine(folder, "a.png");
            File.WriteAllBytes(png, new Texture2D(4, 3).EncodeToPNG());
            Texture2D image = GPGameHelper.LoadImgFromFile(png);
            Assert.Equal((4, 3), (image.width, image.height));
            // A missing file yields null rather than an exception.
            Assert.Null(GPGameHelper.LoadImgFromFile(Path.Combine(folder, "none.png")));
        }

        [Fact]
        public void CExtensionTextsAndTimerSchedule()
        {
            EngineScene.Fresh();
            var go = new GameObject("Label");
            // Called before the Text component exists, SetText does nothing and raises no error.
            go.SetText("ignored");
            Text text = go.AddComponent<Text>();
            go.SetText("a");
            Assert.Equal("a", text.text);
            text.SetText("b");
            Assert.Equal("b", text.text);
            text.SetTimeText("Next ", 3725);
            // 3725 s is 1 h 2 min 5 s, shown as 02:05: minutes and seconds, without the hour.
            Assert.Equal("Next 02:05", text.text);

            int ran = 0;
            TimerSchedule.Schedule(new GameObject("A").AddComponent<Owner>(), 0.5f, () => ran += 1);
            var stopped = new GameObject("B").AddComponent<Owner>();
            TimerSchedule.Schedule(stopped, 0.5f, () => ran += 10);
            stopped.gameObject.SetActive(false);
            EngineScene.Steps(20);
            // Both callbacks are due after 0.5 s: after 20 steps neither has run; after 10 more
            // only A's has run, giving 1 and not 11, because B's owner was deactivated.
            Assert.Equal(0, ran);
            EngineScene.Steps(10);
            Assert.Equal(1, ran);
        }

        [Fact]
        public void GoldManager_StartsAt600SavesChangesWithNoFloor()
        {
            EngineScene.Fresh();
            var root = new GameObject("Root");
            root.SetActive(false);
            UIManager ui = Add<UIManager>("UIManager", root);
            // UIManager is disabled and only its three gold texts are wired.
            ui.enabled = false;
            ui.goldNumber_Text = Add<Text>("Gold", root);
            ui.GalleyGold_Text = Add<Text>("GalleryGold", root);
            ui.IAPGoldNumber_Text = Add<Text>("IapGold", root);
            GoldManager gold = Add<GoldManager>("GoldManager", root);
            root.SetActive(true);
            Engine.Step();
            // The static change callback is cleared after start-up, yet the texts below still
            // follow every change.
            GoldManager.whenNumberOfGoldChanges = null;
            // Starting up wrote the initial 600 to the texts.
            Assert.Equal("600", ui.GalleyGold_Text.text);

            gold.AddGold(100);
            Assert.Equal("700", ui.goldNumber_Text.text);
            gold.DecreaseGold(1000);
            // 700 minus 1000 gives -300, with no floor at zero.
            Assert.Equal("-300", ui.IAPGoldNumber_Text.text);
            string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"));
            // The change is saved to playerprefs.json at once, without a pause or exit.
            Assert.Matches("\"GoldNumber\":\\s*-300\\b", saved);
            Assert.Equal(-300, gold.GoldNumber);
        }
    }
}

/*
 * Checks the timed rewards: the gold offer that appears after an interval, the reward-guess
 * button, the gold box that pays out after ads, and the 48-hour one-time purchase offer. Host runs
 * seed PlayerPrefs, wait, and then read the printed screen. The Rules class calls GoldCoinsBox,
 * TimerCount and UIEvent directly and sets PlayerPrefs itself.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class RewardTests
{
    static string Day(DateTime day)
    {
        // Builds the three PlayerPrefs string members that store a saved day as year, month and
        // day of month.
        return "\"PreviousYear\":\"" + day.ToString("yyyy") + "\",\"PreviousMonth\":\"" + day.ToString("MM") + "\",\"PreviousDate\":\"" + day.ToString("dd") + "\"";
    }

    [Fact]
    public void RewardGoldAfter180sTappedOrLeftToTheGoldBox()
    {
        var game = HostRun.Open();
        game.Send("wait 174");
        // At 174 s the gold offer is not up; 6 s later it is, with its countdown still between 6
        // and 9.
        Assert.DoesNotContain("RewardGoldBtn", game.Screen());
        game.Send("wait 6");
        Assert.Matches("RewardGoldCountdownText: [6-9]\\.", game.Screen());
        game.Send("click RewardGoldBtn;wait 2");
        string screen = game.Screen();
        Assert.Contains("GoldNumberText: 700", screen);
        Assert.DoesNotContain("RewardGoldBtn", screen);
        // Tapping adds 100 to the 600 balance and hides both the offer and the gold box button.
        Assert.DoesNotContain("GoldBoxBtn", screen);
        game.Send("wait 185");
        // The next offer comes after another full interval.
        Assert.Contains("button RewardGoldBtn", game.Screen());
        game.Send("wait 12");
        screen = game.Screen();
        Assert.DoesNotContain("RewardGoldBtn", screen);
        // Left untapped, the offer hides after its countdown, and its 100 goes into the gold box
        // instead of the balance, which stays at 700.
        Assert.Contains("button GoldBoxBtn", screen);
        Assert.Contains("GoldNumberText: 700", screen);
        Assert.Matches("\"GoldNumberOfPool\": 100\\b", game.Prefs());
    }

    // Low on bombs and gold: 90 s. A bomb paid with gold 100 s into the 180 s count leaves the
    // player low with more than a low interval counted: the offer comes at once. Paid 60 s in,
    // leaving enough gold, the offer still comes at 180 s.
    [Fact]
    public void IntervalWhenLowWhenLowAfterAFullIntervalAndAfterAGoldChange()
    {
        // Three runs in parallel: low holds 100 gold, late holds 400, and paid keeps the default
        // 600.
        var low = HostRun.Open(HostRun.TutorialsDone + ",\"bombNumber\":0,\"GoldNumber\":100");
        var late = HostRun.Open(HostRun.TutorialsDone + ",\"bombNumber\":0,\"GoldNumber\":400");
        var paid = HostRun.Open(HostRun.TutorialsDone + ",\"bombNumber\":0");
        low.Send("wait 82");
        late.Send("wait 97");
        paid.Send("wait 60;click BombBtn;wait 65");
        // By now low is at 82 s, late at 97 s and paid at 125 s, and none of them shows the offer.
        Assert.DoesNotContain("RewardGoldBtn", low.Screen());
        Assert.DoesNotContain("RewardGoldBtn", late.Screen());
        Assert.DoesNotContain("RewardGoldBtn", paid.Screen());
        low.Send("wait 10");
        late.Send("click BombBtn;wait 3");
        paid.Send("wait 55");
        // low passes its 90 s interval at 92 s.
        Assert.Contains("button RewardGoldBtn", low.Screen());
        string screen = late.Screen();
        // late's bomb costs 200 of its 400, leaving it low with about 100 s already counted, so
        // the offer shows at once.
        Assert.Contains("GoldNumberText: 200", screen);
        Assert.Contains("button RewardGoldBtn", screen);
        // paid reaches 180 s with 400 gold left after its bomb and gets the offer on the normal
        // interval.
        Assert.Contains("button RewardGoldBtn", paid.Screen());
        low.Finish();
        late.Finish();
        paid.Finish();
    }

    [Fact]
    public void RewardGuessOpensTheGuessPanelWithoutCharge()
    {
        var game = HostRun.Open(HostRun.TutorialsDone + ",\"GuessNumber\":0,\"GoldNumber\":200", item: "Item_2");
        game.Send("click BombBtn;wait 4");
        string screen = game.Screen();
        // After one bomb Item_2 is at 83%; with no free guess and only 200 gold, the reward-guess
        // button appears.
        Assert.Contains("ProgressText: 83%", screen);
        Assert.Contains("button RewardGuessBtn", screen);
        game.Send("click RewardGuessBtn;wait 2");
        screen = game.Screen();
        Assert.Contains("button GuessCheckBtn", screen);
        Assert.DoesNotContain("RewardGuessBtn", screen);
        // The answer is typed without its space, since the boxes hold only letters.
        game.Send("type ICECUBE;click GuessCheckBtn;wait 8");
        string prefs = game.Prefs();
        Assert.Matches("\"GoldNumber\": 200\\b", prefs);
        Assert.Matches("\"GuessNumber\": 0\\b", prefs);
        // Nothing is charged, and a flag keyed by the answer text records that the reward was
        // used.
        Assert.Contains("\"ICE CUBEHasWhatchRewardGuess\": 1", prefs);
    }

    // Closed at once, the box leaves the pieces draggable. The ad's 8 s fallback ends with the ad.
    [Fact]
    public void GoldBoxEmptiedByTwoAdsIntoTheBalance()
    {
        // Saving today's date keeps the 300 already in the box when the run starts.
        var game = HostRun.Open(HostRun.TutorialsDone + ",\"GoldNumberOfPool\":300", Day(DateTime.Now));
        game.Send("click GoldBoxBtn;click GoldBoxCloseBtn;wait 1");
        game.Place(1);
        // After the box is closed, a piece can still be dragged and placed.
        Assert.Contains("ProgressText: 5%", game.Screen());
        game.Send("click GoldBoxBtn;wait 1");
        string screen = game.Screen();
        Assert.Contains("GoldBoxNumberText: 300", screen);
        Assert.Contains("GoldBoxAdsText: X2", screen);
        game.Send("click GoldBoxWatchBtn;wait 2");
        screen = game.Screen();
        Assert.Contains("GoldBoxAdsText: X1", screen);
        // The first ad only counts down, so the balance stays at 600.
        Assert.Contains("GoldNumberText: 600", screen);
        game.Send("click GoldBoxWatchBtn;wait 4");
        screen = game.Screen();
        // The second ad pays the whole 300 into the balance, and the empty box's button goes.
        Assert.Contains("GoldNumberText: 900", screen);
        Assert.DoesNotContain("button GoldBoxBtn", screen);
        game.Send("wait 3");
        Assert.Matches("\"GoldNumberOfPool\": 0\\b", game.Prefs());
        // The output has no line reporting a failed auto-play of the rewarded video.
        Assert.DoesNotContain("auto-play rewarded video False", game.Output);
    }

    [Fact]
    public void OfferCountsDownFrom48HoursAndHidesAtTheEnd()
    {
        var game = HostRun.Open();
        // A saved start 20 s short of 48 hours ago leaves ending about 20 s of offer.
        string start = DateTime.Now.AddSeconds(20 - 48 * 3600).ToString("o");
        var ending = HostRun.Open(strings: "\"CountTime\":\"" + start + "\"");
        Assert.DoesNotContain("OnePurchaseBtn", game.Screen());
        game.Send("click BombBtn;wait 0.02");
        // The first bomb starts the offer: it reads 48:00:00 or one second less right away, and
        // 47:59:55 or :56 three seconds later.
        Assert.Matches("TimerText: (48:00:00|47:59:59)", game.Screen());
        game.Send("wait 3");
        Assert.Matches("TimerText: 47:59:5[56]", game.Screen());
        ending.Send("click BombBtn;wait 1");
        Assert.Contains("TimerText: 00:00:", ending.Screen());
        // The 25 s wait outlasts the remaining 20 s, so the offer hides.
        ending.Send("wait 25");
        Assert.DoesNotContain("OnePurchaseBtn", ending.Screen());
        game.Finish();
        ending.Finish();
    }

    [Collection("engine")]
    public class Rules
    {
        static T Make<T>() where T : MonoBehaviour
        {
            // Creates a GameObject named after the type and adds T to it.
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        /// <summary>
        /// Saves a day in the three string keys that ResetData compares with today.
        /// </summary>
        static void SaveDay(DateTime day)
        {
            PlayerPrefs.SetString("PreviousYear", day.ToString("yyyy"));
            PlayerPrefs.SetString("PreviousMonth", day.ToString("MM"));
            PlayerPrefs.SetString("PreviousDate", day.ToString("dd"));
        }

        [Fact]
        public void GoldCoinsBoxAdsNeededCapAndNewDay()
        {
            EngineScene.Fresh();
            var box = Make<GoldCoinsBox>();
            int paid = 0;
            // refreshUI is cleared, and the payout delegate only counts its calls.
            GoldCoinsBox.refreshUI = null;
            GoldCoinsBox.getGoldCoinOfBox = () => paid++;
            int[] coins = { 0, 50, 100, 400, 450, 500, 800 };
            // Ads needed by pool size: 0 and 50 need none, 100 and 400 need 2, 450 needs none, and
            // 500 and 800 need 4.
            int[] ads = { 0, 0, 2, 2, 0, 4, 4 };
            for (int i = 0; i < coins.Length; i++)
            {
                box.cur_goldCoinsNumber = coins[i];
                Assert.Equal(ads[i], box.RewardNumToGetGoldOfPool());
            }
            box.cur_goldCoinsNumber = 750;
            // 750 plus 100 stops at 800.
            box.AddGoldPoolNum(100);
            Assert.Equal(800, box.Cur_GoldCoinsNumber);
            box.cur_goldCoinsNumber = 500;
            // With 500 in the box, each ad lowers the ads still needed by one, from 4 down to 1,
            // and nothing is paid out yet.
            for (int left = 3; left >= 1; left--)
            {
                box.RewardCallBackOfGoldCoinBox();
                Assert.Equal(left, box.RewardNumToGetGoldOfPool());
            }
            Assert.Equal(0, paid);
            // The fourth ad pays once, and the count reads 4 again.
            box.RewardCallBackOfGoldCoinBox();
            Assert.Equal(1, paid);
            Assert.Equal(4, box.RewardNumToGetGoldOfPool());

            box.cur_goldCoinsNumber = 0;
            box.AddGoldPoolNum(300);
            // 300 needs 2 ads; after one, a reset with today's date still leaves 1 to go.
            box.RewardCallBackOfGoldCoinBox();
            SaveDay(DateTime.Now);
            box.ResetData();
            Assert.Equal(1, box.RewardNumToGetGoldOfPool());
            SaveDay(DateTime.Now.AddDays(-1));
            var culture = CultureInfo.CurrentCulture;
            var dotTime = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dotTime.DateTimeFormat.TimeSeparator = ".";
            // For the reset, the culture is switched to one that uses a dot as time separator;
            // with yesterday saved, the reset still empties the box and the seen-ads count.
            CultureInfo.CurrentCulture = dotTime;
            box.ResetData();
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(0, box.Cur_GoldCoinsNumber);
            Assert.Equal(0, box.alreadySeenAdsNum);
            box.AddGoldPoolNum(100);
            // After the reset, 100 needs 2 ads again.
            Assert.Equal(2, box.RewardNumToGetGoldOfPool());
            // Clears the static delegate and hides the box so later engine tests do not use them.
            GoldCoinsBox.getGoldCoinOfBox = null;
            box.gameObject.SetActive(false);
        }

        // The first offer's countdown: 48 hours less the time since the saved CountTime, at least 0;
        // at 0 the offer button hides.
        [Fact]
        public void TimerCountRemainingTimeFromSavedStart()
        {
            EngineScene.Fresh();
            var button = new GameObject("OnePurchaseBtn");
            Make<UIEvent>().onePurchaseBtn = button;
            double[] hoursAgo = { 10, -2, 50 };
            // Hours since the saved start and the seconds left: 10 hours ago leaves 38 hours, and
            // 50 hours ago leaves 0.
            double[] remaining = { 38 * 3600, 46 * 3600, 0 };
            for (int i = 0; i < hoursAgo.Length; i++)
            {
                PlayerPrefs.SetString("CountTime", DateTime.Now.AddHours(-hoursAgo[i]).ToString("o"));
                var timer = Make<TimerCount>();
                timer.RemainingTime();
                // The two-second margin covers the time between writing CountTime and reading it.
                Assert.InRange(timer.remainingTime, remaining[i] - 2, remaining[i] + 2);
                timer.gameObject.SetActive(false);
            }
            // The 50-hour case reached 0, which deactivated the offer button.
            Assert.False(button.activeSelf);
            UIEvent.instance.gameObject.SetActive(false);
        }
    }
}

/*
 * Keeps a daily pool of gold coins, capped at max_goldCoinsNumber, together with a count of ads
 * watched toward claiming it; both are stored in PlayerPrefs. Awake sets the static Instance and
 * runs ResetData, which empties both counts when CheckIsNewDay sees a later date and otherwise
 * loads them. Changes are announced through the static refreshUI delegate. A completed ad run is
 * announced through getGoldCoinOfBox, whose listener performs the payout, while GetGoldOfPool pays
 * out directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

public class GoldCoinsBox : MonoBehaviour {

    public static GoldCoinsBox Instance;

    /// <summary>
    /// 刷新对应UI
    /// </summary>
    public static RefreshGoldCoinBoxUI refreshUI;
    /// <summary>
    /// Raised by RewardCallBackOfGoldCoinBox once enough ads are watched.
    /// </summary>
    public static RefreshGoldCoinBoxUI getGoldCoinOfBox;
    [HideInInspector]
    public int max_goldCoinsNumber = 800;
    [HideInInspector]
    public int cur_goldCoinsNumber;
    [HideInInspector]
    public int rewardNumOfGetGoldOfPool;
    [HideInInspector]
    public int alreadySeenAdsNum;

    private int goldNum100_400RewardNum = 2;
    private int goldNum500_800RewardNum = 4;
    private string year;
    private string month;
    private string today;

    private void Awake()
    {
        // Only the first instance becomes Instance, but every instance still runs ResetData.
        if (Instance == null)
        {
            Instance = this;
        }

        ResetData();
    }

    //存储金币数量
    public int Cur_GoldCoinsNumber
    {
        set { cur_goldCoinsNumber = value; SaveGoldNumOfPool(); }
        // The getter reads the saved value rather than the field, while the setter writes the
        // field and saves it.
        get { return LoadGoldNumOfPool(); }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //添加宝箱内的金币数量
    public void AddGoldPoolNum(int num)
    {
        // A full pool returns early, without saving or raising refreshUI.
        if (cur_goldCoinsNumber >= max_goldCoinsNumber)
        {
            return;
        }

        // Clamps to the cap; 750 plus 100 stores 800.
        if((cur_goldCoinsNumber + num) >= max_goldCoinsNumber)
        {
            cur_goldCoinsNumber = max_goldCoinsNumber;
        }
        else
        {
            cur_goldCoinsNumber += num;
        }

        SaveGoldNumOfPool();

        if (refreshUI != null)
        {
            refreshUI();
        }
    }

    public void GetGoldOfPool()
    {
        GoldManager.Instance.AddGold(cur_goldCoinsNumber);
        cur_goldCoinsNumber = 0;
        SaveGoldNumOfPool();

        if (refreshUI != null)
        {
            refreshUI();
        }
    }

    public void SaveGoldNumOfPool()
    {
        PlayerPrefs.SetInt("GoldNumberOfPool", cur_goldCoinsNumber);
        PlayerPrefs.Save();
    }

    public int LoadGoldNumOfPool()
    {
        return PlayerPrefs.GetInt("GoldNumberOfPool", 0);
    }

    //存储之前金币数量
    public void SavePreviousGoldNumber()
    {
        PlayerPrefs.SetInt("PreviousGoldNumber", cur_goldCoinsNumber);
        PlayerPrefs.Save();
    }

    public int GetPreviousGoldNumber()
    {
        return PlayerPrefs.GetInt("PreviousGoldNumber", 0);
    }

    public void ResetData()
    {
        if (CheckIsNewDay())
        {
            Cur_GoldCoinsNumber = 0;
            alreadySeenAdsNum = 0;
            SaveAlreadySeenAdsNum();
            SaveGoldNumOfPool();
        }
        else
        {
            cur_goldCoinsNumber = LoadGoldNumOfPool();
            alreadySeenAdsNum = LoadAlreadySeenAdsNum();
        }
        
    }

    //首先根据当前宝箱内金币数量，判断需要看的广告数量，再来判断目前已经看了几遍广告了
    public int RewardNumToGetGoldOfPool()
    {
        int needAdsNum;
        // Counts between 401 and 499, or below 100, need no ads and return 0. For 300 coins with
        // one ad seen, this returns 2 - 1 = 1.
        if (cur_goldCoinsNumber >= 100 && cur_goldCoinsNumber <= 400)
        {
            needAdsNum = goldNum100_400RewardNum - LoadAlreadySeenAdsNum();
            return needAdsNum;
        }
        else  if (cur_goldCoinsNumber >=500 && cur_goldCoinsNumber <=800)
        {
            needAdsNum = goldNum500_800RewardNum - LoadAlreadySeenAdsNum();
            return needAdsNum;
        }
        else
        {
            needAdsNum = 0;
            return needAdsNum;
        }
    }

    private void SaveAlreadySeenAdsNum()
    {
        PlayerPrefs.SetInt("AlreadySeenAdsForGoldOfPool_Num", alreadySeenAdsNum);
        PlayerPrefs.Save();
    }

    private int LoadAlreadySeenAdsNum()
    {
        return PlayerPrefs.GetInt("AlreadySeenAdsForGoldOfPool_Num", 0);
    }

    public void RewardCallBackOfGoldCoinBox()
    {
        // One ad has just finished, hence the minus one. With 600 coins and none seen, 4 - 0 - 1 =
        // 3 stays positive, so the seen count rises to 1. With 300 coins and one seen, 2 - 1 - 1 =
        // 0 resets the count and fires the payout. A pool needing no ads gives -1 and also fires
        // it.
        rewardNumOfGetGoldOfPool = RewardNumToGetGoldOfPool() - 1;
        if (rewardNumOfGetGoldOfPool <= 0)
        {
            alreadySeenAdsNum = 0;
            SaveAlreadySeenAdsNum();
            if (getGoldCoinOfBox != null)
            {
                getGoldCoinOfBox();
            }
        }
        else
        {
            alreadySeenAdsNum += 1;
            SaveAlreadySeenAdsNum();
            if (refreshUI != null)
            {
                refreshUI();
            }
        }
    }

    public bool CheckIsNewDay()
    {
        // The colons are quoted so they stay literal rather than becoming the culture's time
        // separator, which keeps the Split on ':' reliable.
        string timeString = System.DateTime.Now.ToString("yyyy':'MM':'dd");
        string[] timeArray = timeString.Split(':');
        year = timeArray[0];
        month = timeArray[1];
        today = timeArray[2];

        // Each part is compared on its own against the stored one, so a later month passes even
        // when the day number is smaller. When any part is greater, all three are saved and the
        // day counts as new.
        if (int.Parse(year) > LoadYear() || int.Parse(month) > LoadMonth() || int.Parse(today) > LoadDate())
        {
            SaveYear();
            SaveMonth();
            SaveDate();
            return true;
        }
        return false;
    }

    private void SaveDate()
    {
        PlayerPrefs.SetString("PreviousDate", today);
        PlayerPrefs.Save();
    }

    private int LoadDate()
    {
        return int.Parse(PlayerPrefs.GetString("PreviousDate", "12"));
    }

    private void SaveMonth()
    {
        PlayerPrefs.SetString("PreviousMonth", month);
        PlayerPrefs.Save();
    }

    private int LoadMonth()
    {
        return int.Parse(PlayerPrefs.GetString("PreviousMonth", "12"));
    }

    private void SaveYear()
    {
        PlayerPrefs.SetString("PreviousYear", year);
        PlayerPrefs.Save();
    }

    private int LoadYear()
    {
        return int.Parse(PlayerPrefs.GetString("PreviousYear", "2018"));
    }


    /// <summary>
    /// Parameterless callback type used by both static delegates above.
    /// </summary>
    public delegate void RefreshGoldCoinBoxUI();

}

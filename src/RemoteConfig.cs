/*
 * Holds game tuning values and refreshes part of them from Unity Remote Settings. LoadingConfig
 * subscribes HandleUpdatedEventHandler to RemoteSettings.Updated. On each update the handler reads
 * twelve remote values and assigns them to properties that store them in PlayerPrefs under the
 * same keys, then calls SendToPlatform. Properties without PlayerPrefs backing return fixed values
 * and discard assignments, so they never read their ios_ key constants. Until an update arrives,
 * the stored properties return their built-in defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class RemoteConfig
{
	///  加载配置数据发送本地
  public static void LoadingConfig (){
       // Each call adds the handler again, so calling this twice runs every update twice.
       RemoteSettings.Updated += HandleUpdatedEventHandler;
	}

	/// <summary>
	/// Json数据格式
	///  {"ios_fristingame":1,"ios_backtomain":1,"ios_sharescenesave":1,"ios_sharesceneback":1,"ios_sharescenetosocial":1,"ios_interstitialintervals":45,"an_rewardgethint":5,
	///  "ios_subscriptionButtonTitle":1,"ios_InterstitialActiveInterval":1,"ios_InterstitialActiveInterval_100":1,"ios_rewardcheck":1,"ios_liveMode":1,"ios_ReleaseVersion":"1.0.0",
	///  "ios_Updatetime":"2018-02-10","ios_Update":2}
	/// </summary>

	private static RemoteSettings.UpdatedEventHandler updatedHandler;
    /// <summary>
	/// 游戏场景插屏广告间隔
    /// </summary>
    /// <returns>The scene interstitial time.</returns>
    public static int game_Scene_interstitial_time{
		// Fixed at 45 whatever is assigned; the empty setter keeps the property writable without
		// any effect.
		get { return 45; }
		set { ;}
	}


	/// <summary>
	/// These key names match the remote JSON fields; they are plain constants and read nothing by
	/// themselves.
	/// </summary>
	public const string ios_fristIn_playAd_key = "ios_fristingame";

	/// <summary>
	/// 首次进入游戏播放插屏广告：等于1播放插屏，其他不播放
	/// </summary>
	/// <value><c>true</c> if fristin play UN. 1-off; ! 1 open</value>
	public static bool FristInPlayADS{
		// Always true; assigning false has no effect.
		get { return true; }
		set { ;}
	}

	public const string ios_backToMain_key = "ios_backtomain";

	/// <summary>
	/// 返回主页弹出插屏广告：等于1播放插屏，其他不播放
	/// </summary>
	/// <value><c>true</c> if ios backto main </value>
	public static bool BackToMain{
		// BackToMain, ShareSceneSave, ShareSceneBack and ShareSceneShareToSocial likewise return
		// true whatever is assigned.
		get { return true; }
		set { ;}
	}

	public const string ios_shareScene_save_key = "ios_sharescenesave";

	/// <summary>
	/// 分享场景保存按钮后弹出插屏广告，等于1播放插屏，其他不播放
	/// </summary>
	/// <value><c>true</c> if share scene save.</value>
	public static bool ShareSceneSave{
		get { return true; }
		set { ;}
	}

	public const string ios_shareScene_back_key = "ios_sharesceneback";

	/// <summary>
	/// 分享场景点击返回按钮后弹出插屏广告，等于1播放插屏，其他不播放
	/// </summary>
	/// <value><c>true</c> if share scene back.</value>
	public static bool ShareSceneBack{
		get { return true; }
		set { ;}
	}

	public const string ios_shareScene_toSocial_key = "ios_sharescenetosocial";

	/// <summary>
	/// 分享场景点击分享到社交平台后弹出插屏广告，等于1播放插屏，其他不播放
	/// </summary>
	/// <value><c>true</c> if share scene share to social.</value>
	public static bool ShareSceneShareToSocial{
		get { return true; }
		set { ;}
	}

	public const string ios_Game_Scene_Interstitial_time_key = "ios_interstitialintervals";

	/// <summary>
	/// RewardTipNum does not use this key; it reads and writes android_rewardTipNum_key.
	/// </summary>
	public const string ios_rewardTipNum_key = "ios_rewardgethint";

	/// <summary>
	/// 获得提示金币数目
	/// </summary>
	public  const string android_rewardTipNum_key = "an_rewardgethint";


	/// <summary>
	/// 获得提示金币数目
	/// </summary>
	/// <value>The reward tip number.</value>
	public static int RewardTipNum {
		// Falls back to 1 when PlayerPrefs holds no value; the setter saves to disk immediately.
		get { return PlayerPrefs.GetInt(android_rewardTipNum_key, 1); }
		set { 
			PlayerPrefs.SetInt(android_rewardTipNum_key, value); 
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// 内购页面的“馈赠”更改为“SUBSCRIPTION”
	/// </summary>
	 public const string ios_subscriptionButtonTitle_key = "ios_subscriptionButtonTitle";
    public static int SubscriptionButtonTitle {
		// Returns 1 regardless of any assignment.
		get { return 1; }
		set {  ;}
	}

	public const string ios_InterstitialActiveInterval_key = "ios_InterstitialActiveInterval";


	/// <summary>
	/// 填满多少个格子出现插屏，百分比转换，1等于5%，最大值20等于100%
	/// </summary>
	public static int InterstitialActiveInterval {
		// Fixed at 1, which is 5% on the summary's scale; a value of 4 would mean 20%.
		get { return 1; }
		set {  ;}
	}

	public const string ios_InterstitialActiveInterval_100_key = "ios_InterstitialActiveInterval_100";


	/// <summary>
	/// 填满多少个格子后出现插屏，100%看广告，百分比转换，1等于5%，最大值20等于100%
	/// </summary>
	public static int InterstitialActiveInterval_100 {
		// Also fixed at 1, on the same 5%-per-unit scale as InterstitialActiveInterval.
		get { return 1; }
		set {  ;}
	}

	public const string ios_rewardcheck_key = "ios_rewardcheck";

	/// <summary>
	///  目的:检查视频广告是否工作
	/// </summary>
	public static int RewardCheck {
		get { return 1; }
		set {  ;}
	}

	public const string ios_liveMode_key = "ios_liveMode";
	public static int LiveMode {
		// LiveMode and RewardCheck are both fixed at 1.
		get { return 1; }
		set {  ;}
	}

	public const string ios_ReleaseVersion_key = "ios_ReleaseVersion";


	/// <summary>
	///版本号由七牛检查覆盖此IK0S的游戏版本，确保用户没有在旧版本中
	/// </summary>
	public static string ReleaseVersion {
		// A constant string; assignments never change it.
		get { return "1.0.0"; }
		set {  ;}
	}

	/// <summary>
	///  提示每日更新,达到特定时间,自动升级,需要测试, 远程配置发送获取保存参数
	/// </summary>
	public  const string android_Updatetime_key = "an_Updatetime";


	///  提示每日更新,达到特定时间,自动升级,需要测试, 远程配置发送获取保存参数
	public static string UpdateTime {
		// Stored as a plain string; no date parsing or validation happens here or in the handler.
		get { return PlayerPrefs.GetString(android_Updatetime_key, "2019-01-26"); }
		set { 
			PlayerPrefs.SetString(android_Updatetime_key, value); 
			PlayerPrefs.Save();
		}
	}

	public const string ios_Updatetime_key = "ios_Updatetime";

	/// <summary>
	/// 小于2就恢复默认
	/// </summary>
	public const string ios_Update_key = "ios_Update";

	public const string ios_pad_banner_offset_key = "ios_pad_banner_offset";


	/// <summary>
	/// 平板数值
	/// </summary>
	public static int PadBannerOffset {
		// The three banner offsets are fixed: 1 for pads, 195 for full-screen phones and 105 for
		// other phones.
		get { return 1; }
		set { ;}
	}

	public const string ios_iphoneX_banner_offset_key = "ios_iphoneX_banner_offset";


	///全面屏数值
	public static int IphoneXBannerOffset {
		get { return 195; }
		set { ;}
	}

	public const string ios_phone_banner_offset_key = "ios_phone_banner_offset";


	///手机数值
	public static int PhoneBannerOffset {
		get { return 105; }
		set { ;}
	}

	/// <summary>
	/// 小于2就恢复默认
	/// </summary>
	public static int  IOS_Update {
		// Fixed at 2; assignments are ignored.
		get { return 2; }
		set { ;}
	}


	public  const string android_An_Bomb_power_key = "An_Bombpower";
  
    /// <summary>
    /// 远程配置发送获取保存参数
    /// </summary>
    public static int PaintPiecesToGiftBomb { 
		// The remote key doubles as the PlayerPrefs key, so this getter reads back what the
		// handler wrote; 80 applies until then.
		get { return PlayerPrefs.GetInt(android_An_Bomb_power_key, 80); }
		set { 
			PlayerPrefs.SetInt(android_An_Bomb_power_key, value); 
			PlayerPrefs.Save();
		}
	}

	public  const string android_An_Guess_word_key = "An_Guessword";


	/// <summary>
	/// 猜题出现概率-对应远程配置 表三-语境-G
	/// </summary>
	public static int PercentageOfGuess { 
		// Default 30; the value is stored as given, with no range check.
		get { return PlayerPrefs.GetInt(android_An_Guess_word_key, 30); }
		set { 
			PlayerPrefs.SetInt(android_An_Guess_word_key, value); 
			PlayerPrefs.Save();
		}
	}

	public  const string android_An_Guess_gold_key = "An_Guessgold";

	/// <summary>
	/// 猜一词首次价格堆栈
	/// </summary>
	public static int GuessWordPriceStack { 
		get { return PlayerPrefs.GetInt(android_An_Guess_gold_key, 200); }
		set { 
			PlayerPrefs.SetInt(android_An_Guess_gold_key, value); 
			PlayerPrefs.Save();
		}
	}


	/// <summary>
	/// 每日模块更新
	/// </summary>
	public  const string android_An_template_update = "An_Templateupdate";

	/// <summary>
	/// 主页模块更新
	/// </summary>
	/// <value>The template daily update.</value>
	public static int TemplateDailyUpdate { 
		// The default is 2 both here and in the handler, so the value is the same before any
		// update and after an update that lacks the key.
		get { return PlayerPrefs.GetInt(android_An_template_update, 2); }
		set { 
			PlayerPrefs.SetInt(android_An_template_update, value); 
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// 插屏间隔
	/// </summary>
	public  const string android_An_Insterstitial_time_key = "An_Insterstitialtime";

	/// <summary>
	/// 插屏间隔
	/// </summary>
	public static int InterstitialInterval { 
		// InterstitialInterval (default 2, stored) and game_Scene_interstitial_time (fixed 45) are
		// separate values under different keys.
		get { return PlayerPrefs.GetInt(android_An_Insterstitial_time_key, 2); }
		set { 
			PlayerPrefs.SetInt(android_An_Insterstitial_time_key, value); 
			PlayerPrefs.Save();
		}
	}

	public const string android_An_Reward_Gold_4_key = "An_Rewardgold4";

	/// <summary>
	/// 礼包间隔(教程阶段600金币以下)--(未来版本使用)
	/// </summary>
	public static int GoldNotEnoughGiftInterval { 
		// Default 90; stored as given, with no range check.
		get { return PlayerPrefs.GetInt(android_An_Reward_Gold_4_key, 90); }
		set { 
			PlayerPrefs.SetInt(android_An_Reward_Gold_4_key, value); 
			PlayerPrefs.Save();
		}
	}

	public const string  android_An_Reward_Gold_2_key = "An_Rewardgold2";


	/// <summary>
	/// 礼包间隔(可购买物品后)--(未来版本使用)
	/// </summary>
	public static int GoldEnoughGiftItemInterval { 
		get { return PlayerPrefs.GetInt(android_An_Reward_Gold_2_key, 180); }
		set { 
			PlayerPrefs.SetInt(android_An_Reward_Gold_2_key, value); 
			PlayerPrefs.Save();
		}
	}

	public const string android_An_Reward_guess_key = "An_Rewardguess";

	/// <summary>
	/// 赠送猜词--(未来版本使用)
	/// </summary>
	/// <value>The gift guess word appear.</value>
	public static int GiftGuessWordAppear { 
		// Default 80, the same as PaintPiecesToGiftBomb but under its own key.
		get { return PlayerPrefs.GetInt(android_An_Reward_guess_key, 80); }
		set { 
			PlayerPrefs.SetInt(android_An_Reward_guess_key, value); 
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// 获得奖励时间期限如主页面奖金后
	/// </summary>
	public  const string android_An_Rewardtimekeeping = "An_Rewardtimekeeping";

	/// <summary>
	/// 10S
	/// </summary>
	public static int RewardButtonTimeKeeping { 
		get { return PlayerPrefs.GetInt(android_An_Rewardtimekeeping, 10); }
		set { 
			PlayerPrefs.SetInt(android_An_Rewardtimekeeping, value); 
			PlayerPrefs.Save();
		}
	}

	/// <returns>金币奖励百分比</returns>
	public static int RewardGoldNumber { 
		// Refers to android_An_Rewardgoldnumber, which is declared below; this works because it is
		// a compile-time constant.
		get { return PlayerPrefs.GetInt(android_An_Rewardgoldnumber, 100); }
		set { 
			PlayerPrefs.SetInt(android_An_Rewardgoldnumber, value); 
			PlayerPrefs.Save();
		}
	}

	public  const string android_An_Rewardgoldnumber = "An_Rewardgoldnumber";

	private static void HandleUpdatedEventHandler() {
		// Each remote read uses the same default as the matching getter. A key missing from Remote
		// Settings therefore overwrites any earlier stored value with that default instead of
		// keeping it.
		RewardTipNum = RemoteSettings.GetInt(android_rewardTipNum_key, 1);


		// UpdateTime is read with GetString; the other eleven values are integers.
		UpdateTime = RemoteSettings.GetString(android_Updatetime_key, "2019-01-26");

		// Each assignment goes through a setter that calls PlayerPrefs.Save, so one update saves
		// twelve times.
		PaintPiecesToGiftBomb = RemoteSettings.GetInt(android_An_Bomb_power_key, 80);

		PercentageOfGuess = RemoteSettings.GetInt(android_An_Guess_word_key, 30);

		GuessWordPriceStack = RemoteSettings.GetInt(android_An_Guess_gold_key, 200);

		TemplateDailyUpdate = RemoteSettings.GetInt(android_An_template_update, 2);
		InterstitialInterval = RemoteSettings.GetInt(android_An_Insterstitial_time_key, 2);

		GoldNotEnoughGiftInterval = RemoteSettings.GetInt(android_An_Reward_Gold_4_key, 90);
		GoldEnoughGiftItemInterval = RemoteSettings.GetInt(android_An_Reward_Gold_2_key, 180);

		GiftGuessWordAppear = RemoteSettings.GetInt(android_An_Reward_guess_key, 80);

		RewardButtonTimeKeeping = RemoteSettings.GetInt(android_An_Rewardtimekeeping, 10);

		RewardGoldNumber = RemoteSettings.GetInt(android_An_Rewardgoldnumber, 100);
		// Runs after all twelve values are stored, so it sees the freshly written UpdateTime.
		SendToPlatform ();

	}

	private static void SendToPlatform(){
		// Builds a one-entry dictionary keyed by an_Updatetime and serializes it to a JSON object
		// string with MiniJSON.
		Dictionary<string,object> eventDic = new Dictionary<string, object>();
		
		eventDic.Add(android_Updatetime_key, UpdateTime);

		string jsonStr = Json.Serialize(eventDic);
	}   
}

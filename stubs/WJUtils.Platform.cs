// Stand-in for the phone's native bridge of the studio framework (the half of WJUtils that calls
// into the platform): ads, Chartboost, in-app purchase, reward videos, rating, more games,
// share/e-mail/photo album, analytics and the native loading view. There is no phone here: what
// is asked is logged in one line and nothing is shown. In-app purchase answers "not purchased",
// a reward video is never ready, and nothing unlocks content.
using System;
using UnityEngine;

public static partial class WJUtils
{
	/// <summary>
	/// The native loading view; there is none, so hiding it is done at once.
	/// </summary>
	public sealed class SceneLoadingView
	{
		public void HideSceneLoading(Action onHidden)
		{
			if (onHidden != null)
			{
				onHidden();
			}
		}
	}

	private static readonly SceneLoadingView s_sharedInstance = new SceneLoadingView();

	public static SceneLoadingView SharedInstance
	{
		get { return s_sharedInstance; }
	}

	/// <summary>
	/// What the store answers for purchases: false, not purchased. Only a test may set it, to see
	/// what the game does for a buyer; nothing in the game, the stand-ins or the start does.
	/// </summary>
	internal static bool PurchasedInTests = false;

	private static readonly System.Collections.Generic.HashSet<string> s_getFreeUnlocked =
		new System.Collections.Generic.HashSet<string>();

	/// <summary>
	/// Raised by the phone when a reward video closes; no video ever plays here.
	/// </summary>
	public static event Action<string, int> OnGetFreeRewardVideoClose;

	private static void Native(string what)
	{
		Debug.Log("[Native] " + what);
	}

	#region 启动
	public static void Start(string packageName, string appKey)
	{
		Native("Start(" + packageName + ")");
	}

	public static void Native_Callback(string param)
	{
		Native("Native_Callback(" + param + ")");
	}

	private static void NativeAction(int actionId, string param)
	{
		Native("CallAction_Void(" + actionId + ", \"" + param + "\")");
	}
	#endregion

	#region 内购
	public static void SetIapDisabled(bool disabled)
	{
		Native("SetIapDisabled(" + disabled + ")");
	}

	public static bool IsInAppPurchased(string iapId)
	{
		Native("IsInAppPurchased(" + iapId + ") -> " + (PurchasedInTests ? "purchased" : "not purchased"));
		return PurchasedInTests;
	}

	/// <summary>
	/// The store would call back when a purchase goes through; none does here. The game counts
	/// any answer to a purchase as bought, so there is no answer.
	/// </summary>
	public static void InAppPurchase(int tag, string iapId, OnActionCallbackDelegate callback)
	{
		Native("InAppPurchase(" + tag + ", " + iapId + ") -> not purchased, no callback");
	}

	/// <summary>
	/// Answers at once that nothing was restored (any value but "R").
	/// </summary>
	public static void InAppRestore(int tag, OnActionCallbackDelegate callback)
	{
		Native("InAppRestore(" + tag + ") -> nothing restored");
		if (callback != null)
		{
			callback(tag, string.Empty);
		}
	}
	#endregion

	#region 广告
	public static void ShowAds(string adsId, char size, int x, int y)
	{
		Native("ShowAds(" + adsId + ", '" + size + "', " + x + ", " + y + ") -> not shown");
	}

	public static void HideAds()
	{
	}

	public static bool IsAdsVisible()
	{
		return false;
	}

	public static bool IsAdsReallyVisible()
	{
		return false;
	}

	public static bool IsAdsRemoved()
	{
		return false;
	}

	public static Vector2 GetAdsRealSize(char size)
	{
		return Vector2.zero;
	}

	public static void PrepareAdsFullScreen(string adsId)
	{
		Native("PrepareAdsFullScreen(" + adsId + ")");
	}

	public static void ShowChartboost(ChartboostLocation location)
	{
		Native("ShowChartboost(" + location + ") -> not shown");
	}

	public static void ShowChartboostOnPlayButton(bool show)
	{
		Native("ShowChartboostOnPlayButton(" + show + ") -> not shown");
	}
	#endregion

	#region 激励视频
	public static bool IsGetFreeRewardVideoReady()
	{
		return false;
	}

	public static void PlayGetFreeRewardVideo(string lockKey)
	{
		Native("PlayGetFreeRewardVideo(" + lockKey + ") -> no video");
	}

	public static bool IsGetFreeUnlocked(string lockKey)
	{
		return s_getFreeUnlocked.Contains(lockKey);
	}

	public static void SetGetFreeUnlocked(string lockKey, bool unlocked)
	{
		if (unlocked)
		{
			s_getFreeUnlocked.Add(lockKey);
		}
		else
		{
			s_getFreeUnlocked.Remove(lockKey);
		}
	}

	public static string GetLastRewardVideoLockKey()
	{
		return string.Empty;
	}
	#endregion

	#region 更多游戏 评分
	public static void UpdateMoreGameData(string appId)
	{
		Native("UpdateMoreGameData(" + appId + ")");
	}

	public static bool IsMoreGameEnabled()
	{
		return false;
	}

	public static void ShowMoreGameButton(int x, int y, int w, int h, string appId, string url, char style, bool flag)
	{
		Native("ShowMoreGameButton(" + appId + ") -> not shown");
	}

	public static void HideMoreGameButton()
	{
	}

	public static void ShowMoreGameDialog(string appId, string url)
	{
		Native("ShowMoreGameDialog(" + appId + ") -> not shown");
	}

	public static void ShowForParentDialog(string appId, string url)
	{
		Native("ShowForParentDialog(" + url + ") -> not shown");
	}

	public static void CheckRatingOnStartup(string title, string message, string url, bool rateAgainOnNewVersion)
	{
		Native("CheckRatingOnStartup(" + url + ")");
	}

	public static void PromptForRating(string title, string message, string url, bool rateAgainOnNewVersion)
	{
		Native("PromptForRating(" + url + ") -> not shown");
	}

	public static void GameCenterShowLeaderBoard()
	{
		Native("GameCenterShowLeaderBoard() -> not shown");
	}
	#endregion

	#region 分享
	public static void OpenURL(string url)
	{
		Native("OpenURL(" + url + ")");
	}

	/// <summary>
	/// The text is "to|subject|body|attachment".
	/// </summary>
	public static void SendEMail(string content)
	{
		Native("SendEMail(" + content.Replace("\n", " ") + ") -> not sent");
	}

	public static void SharePhoto(string imagePath, string text, string fbAppId)
	{
		Native("SharePhoto(" + imagePath + ") -> not shared");
	}

	public static void SaveLastScreenshotToSystemAlbum(string album)
	{
		Native("SaveLastScreenshotToSystemAlbum(" + album + ") -> not saved");
	}

	public static void UmengEvent(string eventId)
	{
		Native("UmengEvent(" + eventId + ")");
	}
	#endregion
}

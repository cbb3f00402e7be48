using System;
using UnityEngine;

/// <summary>
/// The marketing task: a number of interstitials a day for users who came through the marketing
/// app. Its state is set by the game's configuration.
/// </summary>
public class MarketingScript
{
	public const string KInterstitialCount = "KInterstitialCount";
	public const string KMTodayAPI = "KMTodayAPI";

	public static string ClickPackage = string.Empty;
	public static string MarketInterstitialInterval = string.Empty;
	public static bool TodayTaskAvailable;
	public static int MarketInterCount;
	public static bool IsTaskErrorCorrection;
	public static bool IsImpression;
	public static string ImpressionUTC = string.Empty;

	/// <summary>
	/// Whether the marketing app is installed; asked as the cross-promo asks, so false off Android.
	/// </summary>
	public static bool checkClickPackageAppIsPresent()
	{
		return PhoenixCrossPromo.checkPackageAppIsPresent(ClickPackage);
	}

	public static string SetMarketDefaultValue()
	{
		if (MarketInterstitialInterval == string.Empty)
		{
			MarketInterstitialInterval = "45";
		}
		return MarketInterstitialInterval;
	}

	/// <summary>
	/// Counts one interstitial for today's task; a count stored on another day starts again.
	/// </summary>
	public static void ImpressionShow()
	{
		string today = DateTime.Now.ToString("dd-MM-yyyy");
		string count = DatabaseScript.GetDataWithoutKey(KInterstitialCount);
		if (count == string.Empty || DatabaseScript.GetDataWithoutKey(KMTodayAPI) != today)
		{
			count = "0";
		}
		PlayerPrefs.SetString(KInterstitialCount, (Convert.ToInt32(count) + 1).ToString());
		PlayerPrefs.SetString(KMTodayAPI, today);
		PlayerPrefs.Save();
	}
}

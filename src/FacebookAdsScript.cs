/*
 * Keeps one interstitial at a time. A request is skipped while one is loaded; otherwise the
 * previous ad is disposed and a new one is loaded. The static flag is set on load and cleared on
 * failure or close. On close, PhoenixAds.Instance.InterstitialAdsClose is also called. Show does
 * nothing unless the flag is set.
 */
using AlneZo;
using AudienceNetwork;
using UnityEngine;

/// <summary>
/// One Audience Network interstitial at a time; its close is handed on as Google's is.
/// </summary>
public class FacebookAdsScript : MonoBehaviour
{
	public static FacebookAdsScript Instance;

	// Set by the game's configuration.
	public static bool IsFbPriority;
	public static bool IsFbTesting;
	public static bool Isalternative;
	public static string FbInterstitialId = string.Empty;

	public static bool isInterstrialLoaded;

	private InterstitialAd interstitialAd;

	void Awake()
	{
		Instance = this;
	}

	public void RequestInterstitial()
	{
		if (isInterstrialLoaded)
		{
			return;
		}
		if (interstitialAd != null)
		{
			// Disposing the old ad makes its pending load answer skip its callbacks, so they
			// cannot touch the flag.
			interstitialAd.Dispose();
		}
		interstitialAd = new InterstitialAd(FbInterstitialId);
		interstitialAd.InterstitialAdDidLoad = () => isInterstrialLoaded = true;
		interstitialAd.InterstitialAdDidFailWithError = error => isInterstrialLoaded = false;
		interstitialAd.InterstitialAdDidClose = () =>
		{
			isInterstrialLoaded = false;
			// PhoenixAds.Instance must exist by the time the ad closes.
			PhoenixAds.Instance.InterstitialAdsClose();
		};
		interstitialAd.LoadAd();
	}

	public void ShowInterstitial()
	{
		if (isInterstrialLoaded)
		{
			interstitialAd.Show();
		}
	}
}

/*
 * Holds Google Mobile Ads banner and interstitial state in statics so PhoenixAds can drive it
 * without an instance. The interstitial and leave-app callbacks set static flags. Update reads
 * those flags each frame and forwards close and click events to PhoenixAds, so they are handled
 * only while an enabled GoogleAdsScript runs Update. The interstitial cycle is:
 * RequestInterstitial marks a pending load, the loaded callback sets IsInterstitialLoad,
 * ShowInterstitialAds shows the ad, and the close callback clears the flag and requests the next
 * one.
 */
using System;
using GoogleMobileAds.Api;
using AlneZo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoogleAdsScript : MonoBehaviour
{
	public static BannerView bannerView;

	public static InterstitialAd interstitial;

	/// <summary>
	/// Set by the close and leave-app callbacks, and cleared by Update once handled.
	/// </summary>
	private static bool isAdMobInterstitialClosed;

	/// <summary>
	/// The click is handled in Update only when the closed flag is also set; otherwise Update just
	/// clears it.
	/// </summary>
	public static bool isAdMobInterstitialClick;

	public static bool IsInterstitialLoad;

	/// <summary>
	/// Blocks a second load while one is pending. The loaded and failed callbacks clear it.
	/// </summary>
	private static bool IsInterstitialRequesting;

	/// <summary>
	/// Requires PhoenixAds.Instance to exist. The test request adds test devices and fixed
	/// targeting, while the live request carries nothing extra.
	/// </summary>
	public static AdRequest CreateAdRequest()
	{
		if (!PhoenixAds.Instance.IsTest)
		{
			return new AdRequest.Builder().Build();
		}
		return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("0123456789ABCDEF0123456789ABCDEF").AddKeyword("game")
			.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	private void Update()
	{
		// Clearing the closed flag inside the click branch keeps the close path below from running
		// in the same frame. Under the marketing condition, a click counts only if the stored
		// count is "0" and today's date in dd-MM-yyyy matches, or if the count is at least
		// MarketInterCount+1. For example, with MarketInterCount 3, a count of 4 counts and 3 does
		// not. An empty count does nothing.
		if (isAdMobInterstitialClick)
		{
			if (isAdMobInterstitialClosed)
			{
				if (PhoenixAdblock.Instance.PhoenixAdblockPanel.activeSelf)
				{
					PhoenixAdblock.Instance.PhoenixAdblockPanel.SetActive(false);
				}
				isAdMobInterstitialClosed = false;
				if (MarketingScript.checkClickPackageAppIsPresent() && MarketingScript.TodayTaskAvailable)
				{
					string dataWithoutKey = DatabaseScript.GetDataWithoutKey(MarketingScript.KInterstitialCount);
					if (dataWithoutKey != string.Empty)
					{
						if (dataWithoutKey == "0")
						{
							dataWithoutKey = DatabaseScript.GetDataWithoutKey(MarketingScript.KMTodayAPI);
							if (dataWithoutKey == DateTime.Now.ToString("dd-MM-yyyy"))
							{
								PhoenixAds.Instance.InterstitialAdsClick();
							}
						}
						else if (Convert.ToInt32(dataWithoutKey) >= Convert.ToUInt32(MarketingScript.MarketInterCount) + 1u)
						{
							PhoenixAds.Instance.InterstitialAdsClick();
						}
					}
				}
				else
				{
					PhoenixAds.Instance.InterstitialAdsClick();
				}
			}
			isAdMobInterstitialClick = false;
		}
		// The same count rules decide whether InterstitialAdsClose runs, and ImpressionShow is
		// called first in the marketing case.
		if (isAdMobInterstitialClosed)
		{
			if (MarketingScript.checkClickPackageAppIsPresent() && MarketingScript.TodayTaskAvailable)
			{
				MarketingScript.ImpressionShow();
				string dataWithoutKey = DatabaseScript.GetDataWithoutKey(MarketingScript.KInterstitialCount);
				if (dataWithoutKey != string.Empty)
				{
					if (dataWithoutKey == "0")
					{
						dataWithoutKey = DatabaseScript.GetDataWithoutKey(MarketingScript.KMTodayAPI);
						if (dataWithoutKey == DateTime.Now.ToString("dd-MM-yyyy"))
						{
							PhoenixAds.Instance.InterstitialAdsClose();
						}
					}
					else if (Convert.ToInt32(dataWithoutKey) >= Convert.ToUInt32(MarketingScript.MarketInterCount) + 1u)
					{
						PhoenixAds.Instance.InterstitialAdsClose();
					}
				}
			}
			else
			{
				PhoenixAds.Instance.InterstitialAdsClose();
			}
			isAdMobInterstitialClosed = false;
		}
	}

	public static void DestoryInterstitialAds()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
	}

	public static void RequestInterstitial()
	{
		// The guard stops a new load while an ad is ready or pending. The old object is destroyed
		// and fresh handlers are attached to its replacement.
		if (!IsInterstitialLoad && !IsInterstitialRequesting)
		{
			if (interstitial != null)
			{
				interstitial.Destroy();
			}
			interstitial = new InterstitialAd(PhoenixAds.Instance.CurrentAdsId(PhoenixAds.AdsType.Interstitial));
			interstitial.OnAdLoaded += HandleInterstitialLoaded;
			interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.OnAdOpening += HandleInterstitialOpened;
			interstitial.OnAdClosed += HandleInterstitialClosed;
			interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
			interstitial.LoadAd(CreateAdRequest());
			IsInterstitialRequesting = true;
		}
	}

	public static void ShowInterstitialAds()
	{
		// Needs both the static flag and the SDK's own IsLoaded check before calling
		// ToolResetPosition and showing the ad.
		if (IsInterstitialLoad && interstitial != null && interstitial.IsLoaded())
		{
			CommonScript.Instance.ToolResetPosition();
			interstitial.Show();
		}
	}

	public static void DestroyBannerAd()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
	}

	public static void ShowBanner(AdPosition pos)
	{
		// With no network the existing banner is kept; otherwise each call destroys it and loads a
		// new one at the given position.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		bannerView = new BannerView(PhoenixAds.Instance.CurrentAdsId(PhoenixAds.AdsType.Banner), AdSize.Banner, pos);
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
		bannerView.LoadAd(CreateAdRequest());
	}

	public static void HandleAdLoaded(object sender, EventArgs args)
	{
		// The banner becomes visible only after its load succeeds.
		bannerView.Show();
	}

	public static void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	public static void HandleAdOpened(object sender, EventArgs args)
	{
	}

	public static void HandleAdClosed(object sender, EventArgs args)
	{
	}

	public static void HandleAdLeftApplication(object sender, EventArgs args)
	{
		// Leaving the app from a banner sets the interstitial flags, so a banner click takes the
		// same click path in Update.
		isAdMobInterstitialClosed = true;
		isAdMobInterstitialClick = true;
	}

	public static void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		IsInterstitialLoad = true;
		IsInterstitialRequesting = false;
	}

	public static void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		IsInterstitialLoad = false;
		IsInterstitialRequesting = false;
	}

	public static void HandleInterstitialOpened(object sender, EventArgs args)
	{
	}

	public static void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// Clearing IsInterstitialLoad first lets RequestInterstitial's guard admit the next load.
		IsInterstitialLoad = false;
		isAdMobInterstitialClosed = true;
		RequestInterstitial();
	}

	public static void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		isAdMobInterstitialClick = true;
		isAdMobInterstitialClosed = true;
		// IsTaskErrorCorrection is set just before the check, so the impression time is recorded
		// only while IsImpression is false.
		MarketingScript.IsTaskErrorCorrection = true;
		if (!MarketingScript.IsImpression && MarketingScript.IsTaskErrorCorrection)
		{
			MarketingScript.ImpressionUTC = DateTime.Now.Ticks.ToString();
			MarketingScript.IsImpression = true;
		}
	}
}

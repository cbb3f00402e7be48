using System;
using System.Collections.Generic;
using System.Linq;
using AlneZo;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>
	/// With true, the interstitial is requested. The interval case passes false and expects nothing
	/// to load.
	/// </summary>
	private const string Show = "PhoenixAds.AlternativeInterstitialAds true";

	[Fact]
	public void TheBannerIsPlacedForTheActiveScene()
	{
		Screen.width = 1536;
		Host.Build();
		foreach (string scene in new[] { "SplashScene", "SceneSelection", "ReadyScene", "MakeUpScene" })
		{
			Run("scene " + scene, "PhoenixAds.ShowBanner", "frames 1");
		}
		PlayerManagment.IsBannerShow = false;
		Run("scene ReadyScene", "PhoenixAds.ShowBanner", "frames 1");
		string id = " (" + PlayerManagment.p_AdsiOSTestBannerId + ")";
		// Five ShowBanner calls yield only three placements. Each removal is printed before the
		// next placement, and only the shown lines carry the test banner id.
		Assert.Equal(new[] { "banner shown: Top" + id, "banner removed: Top", "banner shown: TopRight" + id, "banner removed: TopRight", "banner shown: Bottom" + id, "banner removed: Bottom" }, Printed);
	}

	[Fact]
	public void TheAdUnitIdFollowsPlatformAndTestMode()
	{
		Host.Build();
		PhoenixAds ads = PhoenixAds.Instance;
		(PlayerManagment.AdsAndroidBannerId, PlayerManagment.AdsiOSInterstitialId) = ("android-banner", "ios-interstitial");
		Application.platform = RuntimePlatform.Android;
		Assert.Equal(PlayerManagment.p_AdsAndroidTestBannerId, ads.CurrentAdsId(PhoenixAds.AdsType.Banner));
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal(PlayerManagment.p_AdsiOSTestInterstitialId, ads.CurrentAdsId(PhoenixAds.AdsType.Interstitial));
		ads.IsTest = false;
		Assert.Equal("ios-interstitial", ads.CurrentAdsId(PhoenixAds.AdsType.Interstitial));
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("android-banner", ads.CurrentAdsId(PhoenixAds.AdsType.Banner));
		// The editor platform gets the iOS id, and the Video type gets an empty string on any
		// platform shown here.
		Application.platform = RuntimePlatform.WindowsEditor;
		Assert.Equal("ios-interstitial", ads.CurrentAdsId(PhoenixAds.AdsType.Interstitial));
		Assert.Equal(string.Empty, ads.CurrentAdsId(PhoenixAds.AdsType.Video));
	}

	/// <summary>
	/// Each case changes one condition from the setup that loads an interstitial in the next test,
	/// so any load here means that gate failed.
	/// </summary>
	[Theory]
	[InlineData("ads off")]
	[InlineData("admin off")]
	[InlineData("new install")]
	[InlineData("ads removed")]
	[InlineData("click pause")]
	[InlineData("interval")]
	public void EachGateStopsTheInterstitial(string gate)
	{
		// The new install case is zero days old. Every other case uses the 30 days under which the
		// Google test loads.
		InstalledDaysAgo(gate == "new install" ? 0 : 30);
		PlayerManagment.IsAdsShow = gate != "ads off";
		PlayerManagment.IsAdminAdsShow = gate != "admin off";
		// Only the ads removed case writes KIsAdsShow; the others write the same value under an
		// unused key.
		PlayerPrefs.SetString(gate == "ads removed" ? "KIsAdsShow" : "unused", "false");
		// The click pause case stores the current ticks as the block start. The others store an
		// empty string.
		PlayerPrefs.SetString("KPhoenixAdsBlockTime", gate == "click pause" ? DateTime.Now.Ticks.ToString() : string.Empty);
		Host.Build();
		Run(gate == "interval" ? "PhoenixAds.AlternativeInterstitialAds false" : Show, "frames 2");
		Assert.False(GoogleAdsScript.IsInterstitialLoad);
		// The install time must still be stored after the build, including in the zero-day case.
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("KAppInstalledTime"));
	}

	[Fact]
	public void GoogleInterstitialIsRequestedShownAndItsCloseCounts()
	{
		InstalledDaysAgo(30);
		Host.Build();
		Run(Show, "frames 1");
		Assert.True(GoogleAdsScript.IsInterstitialLoad);
		GameObject tool = Host.Find<CommonScript>().Tools[0];
		// Zeroing the first tool first shows that the second Show request itself moves it to x
		// 100.
		tool.transform.localPosition = Vector3.zero;
		Run(Show);
		Assert.Equal(100f, tool.transform.localPosition.x);
		Run("frames 2");
		Assert.Equal(new[] { "interstitial opened (" + PlayerManagment.p_AdsiOSTestInterstitialId + ")", "interstitial closed" }, Printed);
		Assert.Equal(1, PlayerManagment.InterstitialCounter);
		Assert.True(Host.Find<PhoenixAdblock>().PhoenixAdblockPanel.activeSelf);
		// The load flag is true again after the close, so a new interstitial is requested once one
		// closes.
		Assert.True(GoogleAdsScript.IsInterstitialLoad);
	}

	[Fact]
	public void FacebookPriorityUsesAudienceNetwork()
	{
		InstalledDaysAgo(30);
		(FacebookAdsScript.IsFbPriority, FacebookAdsScript.FbInterstitialId) = (true, "fb-placement");
		Host.Build();
		Run(Show, "frames 1");
		// With priority set, only the Audience Network ad loads and Google's does not.
		Assert.Equal((true, false), (FacebookAdsScript.isInterstrialLoaded, GoogleAdsScript.IsInterstitialLoad));
		Run(Show, "frames 1");
		Assert.Equal(new[] { "Audience Network interstitial opened (fb-placement)", "Audience Network interstitial closed" }, Printed);
		Assert.Equal(1, PlayerManagment.InterstitialCounter);
		Assert.False(FacebookAdsScript.isInterstrialLoaded);
	}

	[Fact]
	public void AlternateModeTurnsToAudienceNetworkWhileGoogleReloads()
	{
		InstalledDaysAgo(30);
		(FacebookAdsScript.Isalternative, FacebookAdsScript.FbInterstitialId) = (true, "fb-placement");
		Host.Build();
		Run(Show, "frames 1");
		Assert.Equal((true, true), (FacebookAdsScript.isInterstrialLoaded, GoogleAdsScript.IsInterstitialLoad));
		// Both ads are loaded. The first request shows Google's ad, and the request made after its
		// close turns to Audience Network.
		Run(Show, "frames 1", Show);
		Assert.Equal(new[] { "interstitial opened (" + PlayerManagment.p_AdsiOSTestInterstitialId + ")", "interstitial closed", "Audience Network interstitial opened (fb-placement)" }, Printed);
	}

	[Fact]
	public void ThePopupShowsEveryNClosesOnceTheAppIsOldEnough()
	{
		// At one day old, a close neither shows the panel nor counts, though it still records
		// GameInterstitialTime.
		InstalledDaysAgo(1);
		PlayerManagment.InterCloseSkipPopUp = "2";
		Host.Build();
		GameObject panel = Host.Find<PhoenixAdblock>().PhoenixAdblockPanel;
		PhoenixAds.Instance.InterstitialAdsClose();
		Assert.Equal((false, 0), (panel.activeSelf, PlayerManagment.InterstitialCounter));
		Assert.NotEqual(string.Empty, PlayerManagment.GameInterstitialTime);
		InstalledDaysAgo(8);
		List<int> shown = new List<int>();
		for (int close = 1; close <= 7; close++)
		{
			panel.SetActive(false);
			PhoenixAds.Instance.InterstitialAdsClose();
			if (panel.activeSelf)
			{
				shown.Add(close);
			}
		}
		// With the skip set to 2, the panel appears on the first close and then after every two
		// skipped closes: 1, 4, 7.
		Assert.Equal(new[] { 1, 4, 7 }, shown);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AClickStartsThePauseThatBlocksBannersAndInterstitials(bool onInterstitial)
	{
		InstalledDaysAgo(30);
		Host.Build();
		Run("scene ReadyScene", "PhoenixAds.ShowBanner", Show, "frames 1");
		// An empty line stands in for the Show in the banner-only case. After the click, the later
		// ShowBanner and Show calls print nothing more.
		Run(onInterstitial ? Show : string.Empty, "click", "frames 1", "PhoenixAds.ShowBanner", Show, "frames 2");
		Assert.Equal("banner removed: Bottom", Printed.Last());
		// The banner case prints only its shown and removed lines. With the interstitial, its
		// opened and closed lines add two more, and the close is not counted.
		Assert.Equal(onInterstitial ? 4 : 2, Printed.Length);
		Assert.True(Host.Find<PhoenixAdblockActivated>().PhoenixAdblockActivatedPanel.activeSelf);
		Assert.Equal(0, PlayerManagment.InterstitialCounter);
		// With a zero-second pause, AdblockDeactived reports false and the stored block start is
		// cleared.
		PlayerManagment.AdblockTimeInSec = "0";
		Assert.False(PhoenixAds.Instance.AdblockDeactived());
		Assert.Equal(string.Empty, PlayerPrefs.GetString("KPhoenixAdsBlockTime"));
	}

	[Fact]
	public void OnAMarketingTaskOnlyClosesPastTheTaskCountCount()
	{
		Application.platform = RuntimePlatform.Android;
		InstalledDaysAgo(30);
		(MarketingScript.ClickPackage, MarketingScript.TodayTaskAvailable, MarketingScript.MarketInterCount) = ("com.example.market", true, 2);
		PlayerPrefs.SetString(MarketingScript.KInterstitialCount, "7");
		PlayerPrefs.SetString(MarketingScript.KMTodayAPI, "01-01-2020");
		Host.Build();
		// This first Show only loads the ad; each loop pass then shows and closes one.
		Run("install com.example.market", Show, "frames 2");
		List<int> counted = new List<int>();
		for (int close = 1; close <= 3; close++)
		{
			Run(Show, "frames 2");
			counted.Add(PlayerManagment.InterstitialCounter);
		}
		// With MarketInterCount at 2, the first two closes leave the counter at 0, and the third
		// raises it to 1.
		Assert.Equal(new[] { 0, 0, 1 }, counted);
		// The stored 7 under a past date is not carried on. The key ends at 3 after three closes,
		// and the date becomes today's in dd-MM-yyyy form.
		Assert.Equal("3", PlayerPrefs.GetString(MarketingScript.KInterstitialCount));
		Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), PlayerPrefs.GetString(MarketingScript.KMTodayAPI));
	}

	[Fact]
	public void RemoveAdsComesBackAfterItsWait()
	{
		Host.Build();
		Assert.False(PhoenixAds.Instance.IsRemoveAdsAgain());
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("KAppInstalledTime"));
		// Right after the build the check is false. An install time 901 seconds back makes it
		// true, unless KIsAdsShow is false.
		PlayerPrefs.SetString("KAppInstalledTime", DateTime.Now.AddSeconds(-901).Ticks.ToString());
		Assert.True(PhoenixAds.Instance.IsRemoveAdsAgain());
		PlayerPrefs.SetString("KIsAdsShow", "false");
		Assert.False(PhoenixAds.Instance.IsRemoveAdsAgain());
	}

	[Fact]
	public void ComingBackFromTheBackgroundFlagsASceneChange()
	{
		Host.Build();
		Run("pause");
		Assert.False(PlayerManagment.isSceneChange);
		// The flag stays false after pausing and turns true only on resume.
		Run("resume");
		Assert.True(PlayerManagment.isSceneChange);
	}
}

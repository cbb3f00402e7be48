/*
 * Decides whether and where ads appear and which network serves an interstitial. Its timers and
 * counters live in PlayerManagment statics and in tick-count strings stored through
 * DatabaseScript. Awake registers the first instance as a persistent singleton, which
 * GoogleAdsScript and others reach through Instance. Banner placement follows the active scene
 * name and ends in GoogleAdsScript.ShowBanner or DestroyBannerAd. AlternativeInterstitialAds
 * passes each request through a chain of flag and elapsed-time checks, then shows a loaded ad or
 * requests one. GoogleAdsScript reports close and click events back through InterstitialAdsClose
 * and InterstitialAdsClick.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlneZo
{
	public class PhoenixAds : MonoBehaviour
	{
		/// <summary>
		/// CurrentAdsId maps only Banner and Interstitial to an ad unit ID, so Video and AppId get
		/// an empty string there.
		/// </summary>
		public enum AdsType
		{
			Banner = 0,
			Interstitial = 1,
			Video = 2,
			AppId = 3
		}

		/// <summary>
		/// Set only by the first Awake, so later PhoenixAds components never replace it.
		/// </summary>
		public static PhoenixAds Instance;

		/// <summary>
		/// Selects the test ad unit IDs in CurrentAdsId and the test request built by
		/// GoogleAdsScript.CreateAdRequest.
		/// </summary>
		public bool IsTest = true;

		/// <summary>
		/// Picks the live or test ID according to IsTest. Any platform other than Android,
		/// including the editor, falls through to the iOS IDs, so the iOS branch and the final
		/// return in each block give the same value.
		/// </summary>
		public string CurrentAdsId(AdsType tp)
		{
			if (tp == AdsType.Banner)
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					return (!IsTest) ? PlayerManagment.AdsAndroidBannerId : PlayerManagment.p_AdsAndroidTestBannerId;
				}
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
				{
					return (!IsTest) ? PlayerManagment.AdsiOSBannerId : PlayerManagment.p_AdsiOSTestBannerId;
				}
				return (!IsTest) ? PlayerManagment.AdsiOSBannerId : PlayerManagment.p_AdsiOSTestBannerId;
			}
			if (tp == AdsType.Interstitial)
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					return (!IsTest) ? PlayerManagment.AdsAndroidInterstitialId : PlayerManagment.p_AdsAndroidTestInterstitialId;
				}
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
				{
					return (!IsTest) ? PlayerManagment.AdsiOSInterstitialId : PlayerManagment.p_AdsiOSTestInterstitialId;
				}
				return (!IsTest) ? PlayerManagment.AdsiOSInterstitialId : PlayerManagment.p_AdsiOSTestInterstitialId;
			}
			return string.Empty;
		}

		public void RemoveAds()
		{
			GoogleAdsScript.DestroyBannerAd();
		}

		/// <summary>
		/// Shows a banner only when ads are enabled, no post-click block window is running and
		/// banners are switched on.
		/// </summary>
		public void ChangeGoogleBannerAds(AdPosition bannerAdPosition)
		{
			if (PlayerManagment.IsAdsShow && !AdblockDeactived() && PlayerManagment.IsBannerShow)
			{
				GoogleAdsScript.ShowBanner(bannerAdPosition);
			}
		}

		/// <summary>
		/// With Facebook priority and Facebook testing both set, a banner appears only if
		/// MarketingScript reports the package present; otherwise nothing is shown in that case.
		/// Every other combination goes straight to GoogleBannerAds.
		/// </summary>
		public void ShowBanner()
		{
			if (FacebookAdsScript.IsFbPriority)
			{
				if (FacebookAdsScript.IsFbTesting)
				{
					if (MarketingScript.checkClickPackageAppIsPresent())
					{
						GoogleBannerAds();
					}
					else
					{
					}
				}
				else
				{
					GoogleBannerAds();
				}
			}
			else
			{
				GoogleBannerAds();
			}
		}

		public void GoogleBannerAds()
		{
			// Placement is chosen by scene name. The splash scene uses the top, and the selection
			// scene uses the top-right only when the screen width is exactly 1536, otherwise the
			// bottom. The ready scene uses the bottom, and the spa, make-up and dress-up scenes
			// destroy the banner. Any other scene leaves the current banner as it is.
			if (SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SplashScene.ToString())
			{
				ChangeGoogleBannerAds(AdPosition.Top);
			}
			else if (SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SceneSelection.ToString())
			{
				if (Screen.currentResolution.width == 1536)
				{
					ChangeGoogleBannerAds(AdPosition.TopRight);
				}
				else
				{
					ChangeGoogleBannerAds(AdPosition.Bottom);
				}
			}
			else if (SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.ReadyScene.ToString())
			{
				ChangeGoogleBannerAds(AdPosition.Bottom);
			}
			else if (SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SpaScene.ToString() || SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.MakeUpScene.ToString() || SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.DressUpScene.ToString())
			{
				RemoveAds();
			}
		}

		private void Awake()
		{
			// PlayerManagment.IsOneTimeAdsLoad is static, so only the first PhoenixAds to wake
			// becomes Instance and survives scene loads. Later copies are not registered.
			if (!PlayerManagment.IsOneTimeAdsLoad)
			{
				Instance = this;
				UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
				PlayerManagment.IsOneTimeAdsLoad = true;
			}
		}

		private void OnApplicationPause(bool pause)
		{
			// Resuming the app (pause false) flags a scene change for code that reads
			// isSceneChange.
			if (!pause)
			{
				PlayerManagment.isSceneChange = true;
			}
		}

		/// <summary>
		/// Returns true while the block window started by InterstitialAdsClick is running. The
		/// stored value is a DateTime tick count. For example, with AdblockTimeInSec "300", a click
		/// 120 seconds ago gives true. A click 400 seconds ago clears the key and gives false, so
		/// later calls skip the parse.
		/// </summary>
		public bool AdblockDeactived()
		{
			if (PlayerManagment.IsAdsShow)
			{
				string data = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime);
				if (data != string.Empty)
				{
					DateTime dateTime = new DateTime(Convert.ToInt64(data));
					if (DateTime.Now.Subtract(dateTime).TotalSeconds < Convert.ToDouble(PlayerManagment.AdblockTimeInSec))
					{
						return true;
					}
					DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, string.Empty, true);
					return false;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Runs after an interstitial closes. Until IsPhoenixPopLoadSec passes, it only restarts
		/// the interval timer. After that, a skip value of "0" (or empty, defaulted to "0") shows
		/// the popup on every close. A skip value of N shows it on the first counted close and then
		/// once the counter exceeds the last shown count plus N. For example, with N=2 and last=3,
		/// counts 4 and 5 reset the timer, and count 6 shows the popup and sets last=6.
		/// </summary>
		public void InterstitialAdsClose()
		{
			if (IsPhoenixPopLoadSec())
			{
				PlayerManagment.InterstitialCounter++;
				if (PlayerManagment.InterCloseSkipPopUp == string.Empty)
				{
					PlayerManagment.InterCloseSkipPopUp = "0";
				}
				if (PlayerManagment.InterCloseSkipPopUp == "0")
				{
					PhoenixAdblock.Instance.ShowAdblockPopUp();
				}
				else if (PlayerManagment.GamePlayLastInterstitialLoad == 0)
				{
					PlayerManagment.GamePlayLastInterstitialLoad = PlayerManagment.InterstitialCounter;
					PhoenixAdblock.Instance.ShowAdblockPopUp();
				}
				else if (PlayerManagment.GamePlayLastInterstitialLoad + Convert.ToInt32(PlayerManagment.InterCloseSkipPopUp) < PlayerManagment.InterstitialCounter)
				{
					PlayerManagment.GamePlayLastInterstitialLoad = PlayerManagment.InterstitialCounter;
					PhoenixAdblock.Instance.ShowAdblockPopUp();
				}
				else
				{
					PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
				}
			}
			else
			{
				PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
			}
		}

		/// <summary>
		/// Returns true once at least KInterSkipLoadSec seconds have passed since the stored
		/// install time. The first call stores now as the install time and 604800 seconds (seven
		/// days) as the default, persisting both, so a fresh install returns false.
		/// </summary>
		public bool IsPhoenixPopLoadSec()
		{
			string data = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime);
			if (data == string.Empty)
			{
				data = DateTime.Now.Ticks.ToString();
				DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, data, true);
			}
			DateTime dateTime = new DateTime(Convert.ToInt64(data));
			string skipLoadSec = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KInterSkipLoadSec);
			if (skipLoadSec == string.Empty)
			{
				skipLoadSec = "604800";
				DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KInterSkipLoadSec, skipLoadSec, true);
			}
			if (DateTime.Now.Subtract(dateTime).TotalSeconds >= Convert.ToDouble(skipLoadSec))
			{
				return true;
			}
			return false;
		}

		public void InterstitialAdsClick()
		{
			// Starting the block window here makes AdblockDeactived suppress banners and
			// interstitials until AdblockTimeInSec has elapsed.
			DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, DateTime.Now.Ticks.ToString(), true);
			RemoveAds();
			PhoenixAdblockActivated.Instance.ShowAdblockPopUp();
		}

		/// <summary>
		/// Returns false whenever KIsAdsShow holds any value. Otherwise it returns true once
		/// RemoveAdsPopupShowInSec (default 900 seconds) has elapsed since the install time, which
		/// is created on the first call.
		/// </summary>
		public bool IsRemoveAdsAgain()
		{
			string data = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow);
			if (data != string.Empty)
			{
				return false;
			}
			data = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime);
			if (data == string.Empty)
			{
				data = DateTime.Now.Ticks.ToString();
				DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, data, true);
			}
			DateTime dateTime = new DateTime(Convert.ToInt64(data));
			if (PlayerManagment.RemoveAdsPopupShowInSec == string.Empty)
			{
				PlayerManagment.RemoveAdsPopupShowInSec = "900";
			}
			if (DateTime.Now.Subtract(dateTime).TotalSeconds >= Convert.ToDouble(PlayerManagment.RemoveAdsPopupShowInSec))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same install-time gate as IsRemoveAdsAgain, but with
		/// MinimumInterstitialShowInSec.
		/// </summary>
		private bool InterstitialAdsMinmumTime()
		{
			string data = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow);
			if (data != string.Empty)
			{
				return false;
			}
			data = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime);
			if (data == string.Empty)
			{
				data = DateTime.Now.Ticks.ToString();
				DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, data, true);
			}
			// A marketing user on a device, not the editor, with the package present skips the
			// wait. The market interval is stored and persisted, the minimum is set to zero and
			// the method returns true at once.
			if (PhoenixAndroidPermission.Instance.CheckOurMarketingUser() && !Application.isEditor && MarketingScript.checkClickPackageAppIsPresent())
			{
				PlayerManagment.InterstitialInterval = MarketingScript.SetMarketDefaultValue();
				DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KInterstitialInterval, PlayerManagment.InterstitialInterval, true);
				PlayerManagment.MinimumInterstitialShowInSec = "0";
				return true;
			}
			DateTime dateTime = new DateTime(Convert.ToInt64(data));
			if (PlayerManagment.MinimumInterstitialShowInSec == string.Empty)
			{
				PlayerManagment.MinimumInterstitialShowInSec = "900";
			}
			if (DateTime.Now.Subtract(dateTime).TotalSeconds >= Convert.ToDouble(PlayerManagment.MinimumInterstitialShowInSec))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Measures time since GameInterstitialTime, which holds the ticks of the last close or
		/// failed attempt; isFirstTime bypasses the check. An empty interval defaults to 45
		/// seconds, and an empty timestamp becomes now, so that call returns false. For example,
		/// with interval 45 and the last attempt 30 seconds ago, it returns false.
		/// </summary>
		public bool InterstitialAdsTimeAchieve(bool isFirstTime)
		{
			if (isFirstTime)
			{
				return true;
			}
			if (PlayerManagment.InterstitialInterval == string.Empty)
			{
				PlayerManagment.InterstitialInterval = "45";
			}
			if (PlayerManagment.GameInterstitialTime == string.Empty)
			{
				PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
			}
			DateTime dateTime = new DateTime(Convert.ToInt64(PlayerManagment.GameInterstitialTime));
			if (DateTime.Now.Subtract(dateTime).TotalSeconds >= Convert.ToDouble(PlayerManagment.InterstitialInterval))
			{
				return true;
			}
			return false;
		}

		public void AlternativeInterstitialAds(bool isFirstTime = false)
		{
			// The gates run left to right and stop at the first failure. InterstitialAdsMinmumTime
			// and AdblockDeactived write to storage, so whether those writes happen depends on the
			// earlier checks.
			if (!PlayerManagment.IsAdsShow || !PlayerManagment.IsAdminAdsShow || !InterstitialAdsMinmumTime() || AdblockDeactived() || !InterstitialAdsTimeAchieve(isFirstTime))
			{
				return;
			}
			// Under Facebook priority, testing mode uses Google when the package is present and
			// Facebook otherwise. Alternative mode prefers Facebook, falls back to a loaded Google
			// ad while queueing a Facebook load, and otherwise uses Facebook alone. Each branch
			// that finds nothing loaded requests ads and resets GameInterstitialTime, so the next
			// attempt waits a full interval.
			if (FacebookAdsScript.IsFbPriority)
			{
				if (FacebookAdsScript.IsFbTesting)
				{
					if (MarketingScript.checkClickPackageAppIsPresent())
					{
						if (GoogleAdsScript.IsInterstitialLoad)
						{
							GoogleAdsScript.ShowInterstitialAds();
						}
						else
						{
							PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
							GoogleAdsScript.RequestInterstitial();
						}
					}
					else if (FacebookAdsScript.isInterstrialLoaded)
					{
						FacebookAdsScript.Instance.ShowInterstitial();
					}
					else
					{
						FacebookAdsScript.Instance.RequestInterstitial();
						PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
					}
				}
				else if (FacebookAdsScript.Isalternative)
				{
					if (FacebookAdsScript.isInterstrialLoaded)
					{
						FacebookAdsScript.Instance.ShowInterstitial();
					}
					else if (GoogleAdsScript.IsInterstitialLoad)
					{
						FacebookAdsScript.Instance.RequestInterstitial();
						GoogleAdsScript.ShowInterstitialAds();
					}
					else if (!GoogleAdsScript.IsInterstitialLoad)
					{
						FacebookAdsScript.Instance.RequestInterstitial();
						GoogleAdsScript.RequestInterstitial();
						PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
					}
				}
				else if (FacebookAdsScript.isInterstrialLoaded)
				{
					FacebookAdsScript.Instance.ShowInterstitial();
				}
				else
				{
					FacebookAdsScript.Instance.RequestInterstitial();
					PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
				}
			}
			else if (FacebookAdsScript.Isalternative)
			{
				if (GoogleAdsScript.IsInterstitialLoad)
				{
					GoogleAdsScript.ShowInterstitialAds();
				}
				else if (FacebookAdsScript.isInterstrialLoaded)
				{
					FacebookAdsScript.Instance.ShowInterstitial();
					GoogleAdsScript.RequestInterstitial();
				}
				else if (!FacebookAdsScript.isInterstrialLoaded)
				{
					PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
					GoogleAdsScript.RequestInterstitial();
					FacebookAdsScript.Instance.RequestInterstitial();
				}
			}
			else if (GoogleAdsScript.IsInterstitialLoad)
			{
				GoogleAdsScript.ShowInterstitialAds();
			}
			else
			{
				PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
				GoogleAdsScript.RequestInterstitial();
			}
		}
	}
}

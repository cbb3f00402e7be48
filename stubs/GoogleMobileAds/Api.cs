// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api). No ad service is reached: a
// request answers on a later frame, loaded when the device is online and the ad unit id is not
// empty, else failed; a shown interstitial is closed by the person on the next frame. A click comes
// only from the person (Click). What a person would see prints one line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center
	}

	public enum Gender
	{
		Unknown,
		Male,
		Female
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;

			public Builder AddKeyword(string keyword) => this;

			public Builder SetGender(Gender gender) => this;

			public Builder SetBirthday(DateTime birthday) => this;

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;

			public Builder AddExtra(string key, string value) => this;

			public AdRequest Build() => new AdRequest();
		}
	}

	public abstract class MobileAd
	{
		// The ads on the screen: the open interstitial and the shown banner.
		protected static MobileAd openInterstitial;
		protected static MobileAd shownBanner;
		protected readonly string adUnitId;
		protected bool loaded;
		protected bool destroyed;

		protected MobileAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public event EventHandler<EventArgs> OnAdLoaded;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public event EventHandler<EventArgs> OnAdOpening;

		public event EventHandler<EventArgs> OnAdClosed;

		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request)
		{
			Player.Later(() =>
			{
				if (destroyed)
				{
					return;
				}
				if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(adUnitId))
				{
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = string.IsNullOrEmpty(adUnitId) ? "No ad unit id" : "Network error" });
					return;
				}
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public virtual void Destroy() => destroyed = true;

		/// <summary>
		/// The person taps the ad on the screen, the open interstitial, else the shown banner, and
		/// the app is left, as for a real click.
		/// </summary>
		public static void Click()
		{
			MobileAd ad = openInterstitial ?? shownBanner;
			ad?.OnAdLeavingApplication?.Invoke(ad, EventArgs.Empty);
		}

		protected void Opening() => OnAdOpening?.Invoke(this, EventArgs.Empty);

		protected void Closed() => OnAdClosed?.Invoke(this, EventArgs.Empty);
	}

	public class BannerView : MobileAd
	{
		private readonly AdPosition position;
		private bool shown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
			: base(adUnitId)
		{
			this.position = position;
		}

		public void Show()
		{
			if (loaded && !destroyed && !shown)
			{
				shown = true;
				shownBanner = this;
				Console.WriteLine("banner shown: " + position + " (" + adUnitId + ")");
			}
		}

		public override void Destroy()
		{
			if (shown && !destroyed)
			{
				Console.WriteLine("banner removed: " + position);
				shownBanner = shownBanner == this ? null : shownBanner;
			}
			base.Destroy();
		}
	}

	public class InterstitialAd : MobileAd
	{
		public InterstitialAd(string adUnitId)
			: base(adUnitId)
		{
		}

		public bool IsLoaded() => loaded && !destroyed;

		public void Show()
		{
			if (!IsLoaded())
			{
				return;
			}
			loaded = false;
			Console.WriteLine("interstitial opened (" + adUnitId + ")");
			openInterstitial = this;
			Opening();
			Player.Later(() =>
			{
				openInterstitial = null;
				Console.WriteLine("interstitial closed");
				Closed();
			});
		}
	}
}

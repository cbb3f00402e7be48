// Stand-in for Facebook's Audience Network SDK (AudienceNetwork): an interstitial that answers its
// load on a later frame, loaded when the device is online and the placement id is not empty, else
// failed; once shown, the person closes it on the next frame. No ad service is reached.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public sealed class InterstitialAd : IDisposable
	{
		private readonly string placementId;
		private bool loaded;
		private bool disposed;

		public InterstitialAd(string placementId)
		{
			this.placementId = placementId;
		}

		public Action InterstitialAdDidLoad { get; set; }

		public Action<string> InterstitialAdDidFailWithError { get; set; }

		public Action InterstitialAdDidClose { get; set; }

		public void LoadAd()
		{
			Player.Later(() =>
			{
				if (disposed)
				{
					return;
				}
				loaded = Application.internetReachability != NetworkReachability.NotReachable && !string.IsNullOrEmpty(placementId);
				if (loaded)
				{
					InterstitialAdDidLoad?.Invoke();
				}
				else
				{
					InterstitialAdDidFailWithError?.Invoke(string.IsNullOrEmpty(placementId) ? "No placement id" : "Network error");
				}
			});
		}

		public bool Show()
		{
			if (!loaded || disposed)
			{
				return false;
			}
			loaded = false;
			Console.WriteLine("Audience Network interstitial opened (" + placementId + ")");
			Player.Later(() =>
			{
				Console.WriteLine("Audience Network interstitial closed");
				InterstitialAdDidClose?.Invoke();
			});
			return true;
		}

		public void Dispose() => disposed = true;
	}
}

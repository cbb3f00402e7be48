/*
 * Checks the cross-promotion banner built from the game list stored under KCrossPromo: which entry
 * appears on each platform, its label and icon, and what a click prints. StorePromo writes one
 * Android and one iOS entry whose icons are local file URLs. ShowBanner sets the platform, builds
 * the scene, runs setup lines, then calls ShowCrossPromoUI and lets ten frames pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrossPromoTests : GameTest
{
	private static PhoenixCrossPromo Promo => Host.Find<PhoenixCrossPromo>();

	private static string Icon(string file) => new Uri(Path.GetFullPath(file)).AbsoluteUri;

	private static void StorePromo(string androidIcon) => PlayerPrefs.SetString("KCrossPromo", JsonSerializer.Serialize(new
	{
		AndroidGames = new[] { new { Name = "Pet Salon", Bundle = "com.example.petsalon", ic_Android = Icon(androidIcon) } },
		iOSGames = new[] { new { Name = "Cake Shop", iOSStorelink = "https://apps.apple.com/app/id2", urlschema_iOS = "cakeshop://", ic_iOS = Icon("icon.png") } },
	}));

	private static void ShowBanner(RuntimePlatform platform, params string[] lines)
	{
		Application.platform = platform;
		Host.Build();
		Run(lines);
		Run("PhoenixCrossPromo.ShowCrossPromoUI", "frames 10");
	}

	/// <summary>
	/// The banner counts as shown only when the image, the button and the pad image are all on.
	/// </summary>
	private static bool Shown() => Promo.rawImage.enabled && Promo.GetComponent<Button>().enabled && Promo.GamePadImage.activeSelf;

	[Theory]
	[InlineData(RuntimePlatform.LinuxEditor)]
	[InlineData(RuntimePlatform.IPhonePlayer)]
	public void InTheEditorAndOniOSTheBannerShowsTheiOSGameAndOpensItsStoreLink(RuntimePlatform platform)
	{
		StorePromo("icon.webp");
		ShowBanner(platform);
		Assert.True(Shown());
		Assert.Equal("Cake Shop\n Install", Promo.GameNameText.text);
		Assert.Equal((4, 4), (Promo.rawImage.texture.width, Promo.rawImage.texture.height));
		// Once shown, the first adjustment object sits at UpdatePos.y.
		Assert.Equal(Promo.UpdatePos.y, Promo.AdjustmentObject[0].transform.localPosition.y);
		Run("PhoenixCrossPromo.PromoClick");
		Assert.Equal(new[] { "URL opened: https://apps.apple.com/app/id2" }, Printed);
	}

	[Fact]
	public void OnAndroidAnInstalledGameShowsPlayNowAndStarts()
	{
		StorePromo("icon.webp");
		// Installing the promoted bundle turns the label into Play Now, and a click starts that
		// app instead of opening a store.
		ShowBanner(RuntimePlatform.Android, "install com.example.petsalon");
		Assert.True(Shown());
		Assert.Equal("Pet Salon\n Play Now", Promo.GameNameText.text);
		Assert.Equal(4, Promo.rawImage.texture.width);
		Run("PhoenixCrossPromo.PromoClick");
		Assert.Equal(new[] { "app started: com.example.petsalon" }, Printed);
	}

	[Fact]
	public void OnAndroidAGameNotInstalledShowsInstallAndOpensThePlayStore()
	{
		StorePromo("icon.webp");
		ShowBanner(RuntimePlatform.Android, "install com.example.other");
		Assert.Equal("Pet Salon\n Install", Promo.GameNameText.text);
		Run("PhoenixCrossPromo.PromoClick");
		Assert.Equal(new[] { "URL opened: https://play.google.com/store/apps/details?id=com.example.petsalon" }, Printed);
	}

	[Fact]
	public void AnIconThatFailsToDecodeStillShowsTheBannerWithoutIt()
	{
		// A PNG given as the Android icon leaves the texture null, yet the banner itself still
		// shows.
		StorePromo("icon.png");
		ShowBanner(RuntimePlatform.Android);
		Assert.True(Shown());
		Assert.Null(Promo.rawImage.texture);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NothingShowsOfflineOrWithNothingStored(bool stored)
	{
		if (stored)
		{
			StorePromo("icon.webp");
			// The stored case goes offline; the other case stays online with nothing stored.
			// Neither may show any part of the banner.
			Application.internetReachability = NetworkReachability.NotReachable;
		}
		ShowBanner(RuntimePlatform.Android);
		Assert.False(Shown() || Promo.GetComponent<Image>().enabled || Promo.GameNameText.gameObject.activeSelf);
	}

	[Fact]
	public void TheWebPVersionsAreLibwebps()
	{
		Process dpkg = Process.Start(new ProcessStartInfo("dpkg-query", "-W -f=${Version} libwebp7") { RedirectStandardOutput = true });
		string version = dpkg.StandardOutput.ReadToEnd();
		// The versions must match the installed libwebp7 package version up to its Debian revision
		// suffix.
		Assert.StartsWith(WebP.Info.GetDecoderVersion() + "-", version);
		Assert.StartsWith(WebP.Info.GetEncoderVersion() + "-", version);
	}
}

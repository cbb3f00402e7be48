/// <summary>
/// The game's shared state. The ads strings are set by the game's remote configuration; empty
/// ones get their defaults where they are read.
/// </summary>
public class PlayerManagment
{
	public enum SceneNames
	{
		SplashScene,
		SceneSelection,
		ReadyScene,
		SpaScene,
		MakeUpScene,
		DressUpScene
	}

	// Outfit on the dress-up screen. IsDressUpReset is true until a visit has been made, so the
	// first visit starts from the scene's own outfit.
	public static int dressIndx;
	public static int topIndx;
	public static int jeansIndx;
	public static int hairIndx;
	public static int shoesIndx;
	public static int necklessIndx;
	public static int earringIndx;
	public static int micIndx;
	public static int guitarIndx;
	public static bool IsJeans;
	public static bool IsItemChange;
	public static bool IsDressUpReset = true;
	public static int DressUpButtonSelectedIndex;
	public static bool IsScrolllerp;

	// Ads.
	public static string InterCloseSkipPopUp = string.Empty;
	public static string GameInterstitialTime = string.Empty;
	public static string RemoveAdsPopupShowInSec = string.Empty;
	public static string InterstitialInterval = string.Empty;
	public static string MinimumInterstitialShowInSec = string.Empty;
	public static string AdblockTimeInSec = "900";
	public static string AdsAndroidBannerId = string.Empty;
	public static string AdsiOSBannerId = string.Empty;
	public static string AdsAndroidInterstitialId = string.Empty;
	public static string AdsiOSInterstitialId = string.Empty;
	public static string p_AdsAndroidTestBannerId = "ca-app-pub-3940256099942544/6300978111";
	public static string p_AdsAndroidTestInterstitialId = "ca-app-pub-3940256099942544/1033173712";
	public static string p_AdsiOSTestBannerId = "ca-app-pub-3940256099942544/2934735716";
	public static string p_AdsiOSTestInterstitialId = "ca-app-pub-3940256099942544/4411468910";
	public static bool IsAdsShow = true;
	public static bool IsAdminAdsShow = true;
	public static bool IsBannerShow = true;
	public static bool IsOneTimeAdsLoad;
	public static bool isSceneChange;
	public static int InterstitialCounter;
	public static int GamePlayLastInterstitialLoad;
}

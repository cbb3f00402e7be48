/// <summary>
/// Names of stored keys; DatabaseScript stores each under its enum name.
/// </summary>
public class PhoenixDatabaseKey
{
	public enum DatabaseKey
	{
		KAppInstalledTime,
		KInterSkipLoadSec,
		KIsAdsShow,
		KInterstitialInterval,
		KPhoenixAdsBlockTime
	}
}

/*
 * Keeps the last awakened instance; CheckOurMarketingUser is true only on Android with
 * IsMarketingUser set.
 */
using UnityEngine;

public class PhoenixAndroidPermission : MonoBehaviour
{
	public static PhoenixAndroidPermission Instance;

	// Set by the game's configuration.
	public static bool IsMarketingUser;

	void Awake()
	{
		Instance = this;
	}

	public bool CheckOurMarketingUser()
	{
		return Application.platform == RuntimePlatform.Android && IsMarketingUser;
	}
}

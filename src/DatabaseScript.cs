using UnityEngine;

/// <summary>
/// The game's stored values, as PlayerPrefs strings; an unset key reads as empty.
/// </summary>
public class DatabaseScript
{
	public static string GetData(PhoenixDatabaseKey.DatabaseKey key)
	{
		return GetDataWithoutKey(key.ToString());
	}

	public static string GetDataWithoutKey(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void SetData(PhoenixDatabaseKey.DatabaseKey key, string value, bool isSave)
	{
		PlayerPrefs.SetString(key.ToString(), value);
		if (isSave)
		{
			PlayerPrefs.Save();
		}
	}
}

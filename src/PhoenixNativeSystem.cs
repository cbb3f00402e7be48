using UnityEngine;

public class PhoenixNativeSystem : MonoBehaviour
{
	public static PhoenixNativeSystem Instance;

	public GameObject RateUsPanel;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// False while the rate-us prompt is open, so the game waits for it.
	/// </summary>
	public bool NotPlayingUntilRateUs()
	{
		return !RateUsPanel.activeSelf;
	}
}

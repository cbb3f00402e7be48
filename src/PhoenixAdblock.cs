using UnityEngine;

/// <summary>
/// The popup shown after interstitial closes once the app is old enough.
/// </summary>
public class PhoenixAdblock : MonoBehaviour
{
	public static PhoenixAdblock Instance;

	public GameObject PhoenixAdblockPanel;

	void Awake()
	{
		Instance = this;
	}

	public void ShowAdblockPopUp()
	{
		PhoenixAdblockPanel.SetActive(true);
	}
}

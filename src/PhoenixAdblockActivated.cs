using UnityEngine;

/// <summary>
/// The "ads paused" popup shown when an ad click starts the pause.
/// </summary>
public class PhoenixAdblockActivated : MonoBehaviour
{
	public static PhoenixAdblockActivated Instance;

	public GameObject PhoenixAdblockActivatedPanel;

	void Awake()
	{
		Instance = this;
	}

	public void ShowAdblockPopUp()
	{
		PhoenixAdblockActivatedPanel.SetActive(true);
	}
}

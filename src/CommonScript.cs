using UnityEngine;

public class CommonScript : MonoBehaviour
{
	public static CommonScript Instance;

	// The screen's draggable tools, filled by the scene.
	public GameObject[] Tools;

	private Vector3[] startPositions;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		startPositions = new Vector3[Tools.Length];
		for (int i = 0; i < Tools.Length; i++)
		{
			startPositions[i] = Tools[i].transform.localPosition;
		}
	}

	/// <summary>
	/// Puts the tools back where they were at Start, before an interstitial opens.
	/// </summary>
	public void ToolResetPosition()
	{
		for (int i = 0; i < Tools.Length; i++)
		{
			Tools[i].transform.localPosition = startPositions[i];
		}
	}
}

using UnityEngine;

/// <summary>
/// Works out how much the flying copies are scaled on this screen: 1 on a screen of the shape the
/// layout was made for, 1536 x 2048, more on a wider one and less on a narrower one.
/// </summary>
public class ResoluationWiseSet : MonoBehaviour
{
	public static ResoluationWiseSet Instance;

	public float scal = 1f;

	void Awake()
	{
		Instance = this;
		scal = ((float)Screen.width / Screen.height) / (1536f / 2048f);
	}
}

using UnityEngine;

/// <summary>
/// The item sprites of the dress-up screen, filled by the scene; an index into an array is the
/// item's number.
/// </summary>
public class ArrayManager : MonoBehaviour
{
	public static ArrayManager Instance;

	public Sprite[] dressArray;
	public Sprite[] topArray;
	public Sprite[] jeansArray;
	public Sprite[] hairArray;
	public Sprite[] shoesArray;
	public Sprite[] necklessArray;
	public Sprite[] earringArray;
	public Sprite[] micArray;
	public Sprite[] guitarArray;

	void Awake()
	{
		Instance = this;
	}
}

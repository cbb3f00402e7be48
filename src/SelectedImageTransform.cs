using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On each flying-copy prefab: flies the copy from its item button onto the doll.
/// </summary>
public class SelectedImageTransform : MonoBehaviour
{
	public float FlightTime = 0.3f;

	public void DelayScaling(Vector2 offset, GameObject basement, string partType)
	{
		StartCoroutine(Fly(offset, basement, partType));
	}

	/// <summary>
	/// Moves the copy by offset over FlightTime, easing its scale to one; on landing the slot, the
	/// basement's child 0, takes the copy's sprite, the copy goes and the next tap is freed.
	/// </summary>
	IEnumerator Fly(Vector2 offset, GameObject basement, string partType)
	{
		Vector3 start = transform.localPosition;
		Vector3 startScale = transform.localScale;
		float done = 0f;
		while (done < 1f)
		{
			yield return null;
			done = Mathf.MoveTowards(done, 1f, Time.deltaTime / FlightTime);
			transform.localPosition = start + (Vector3)offset * done;
			transform.localScale = Vector3.Lerp(startScale, Vector3.one, done);
		}
		basement.transform.GetChild(0).GetComponent<Image>().sprite = GetComponent<Image>().sprite;
		Destroy(gameObject);
		DollClothChanger.Instance.ActiveParticle(partType);
	}
}

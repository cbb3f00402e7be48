using UnityEngine;

namespace AlneZo
{
	public class SoundManager : MonoBehaviour
	{
		public static SoundManager Instance;

		public AudioClip ParticleSound;

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Plays the clip on this object's AudioSource; isOneShot plays it once over whatever is
		/// playing.
		/// </summary>
		public void PlaySound(AudioClip clip, bool isOneShot, float volume)
		{
			AudioSource source = GetComponent<AudioSource>();
			if (isOneShot)
			{
				source.PlayOneShot(clip, volume);
			}
			else
			{
				source.clip = clip;
				source.volume = volume;
				source.Play();
			}
		}
	}
}

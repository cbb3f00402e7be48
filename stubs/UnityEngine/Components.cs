// Stand-in for the Unity engine: the built-in components the game uses (UI, camera, particles,
// sound). Nothing is drawn; the host prints the scene, and a sound prints one line.
using System.Linq;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main => Player.Objects(Player.roots).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Sprite : Object
	{
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public void PlayOneShot(AudioClip clip, float volumeScale) => System.Console.WriteLine("sound played: " + clip.name);

		public void Play() => System.Console.WriteLine("sound played: " + clip.name);
	}

	public static class RectTransformUtility
	{
		/// <summary>The point less the rect's world position, in the rect's scale.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector3.Divide((Vector3)screenPoint - rect.position, rect.lossyScale);
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : Behaviour
	{
		public Texture texture { get; set; }
	}

	public class Text : Behaviour
	{
		public string text { get; set; } = string.Empty;
	}

	public class Button : Behaviour
	{
	}

	public class Scrollbar : Behaviour
	{
		public float value { get; set; }
	}
}

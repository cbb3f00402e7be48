// Stand-in for the Unity engine: the platform, screen, stored preferences, JSON and scenes. The
// host sets the platform, the network and the screen size.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;

		public static bool isEditor => platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void OpenURL(string url) => System.Console.WriteLine("URL opened: " + url);
	}

	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;

		public static int height { get; set; } = 1920;

		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}

	/// <summary>
	/// Strings kept in memory; Save writes them to playerprefs.json in the working folder, which is
	/// read on first use, as the device's storage outlives a run.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "playerprefs.json";
		private static Dictionary<string, string> prefs;

		private static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
			: new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string value) ? value : defaultValue;

		public static void SetString(string key, string value) => Prefs[key] = value;

		public static void DeleteAll() => Prefs.Clear();

		public static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(Prefs));
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects() => Player.roots.ToArray();
	}

	public static class SceneManager
	{
		private static string active = string.Empty;

		public static Scene GetActiveScene() => new Scene { name = active };

		/// <summary>The old scene's objects go, but those given to DontDestroyOnLoad.</summary>
		public static void LoadScene(string sceneName)
		{
			active = sceneName;
			Player.roots.Where(o => !o.keepOnLoad).ToList().ForEach(Object.Destroy);
		}
	}
}

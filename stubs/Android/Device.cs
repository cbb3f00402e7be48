// Stand-in for the Android device under the Unity player: the activity, its package manager and
// the installed packages, which the host adds. Reached through AndroidJavaClass/AndroidJavaObject.
using System.Collections.Generic;
using System.Linq;

namespace AndroidDevice
{
	public static class UnityPlayer
	{
		public static readonly Activity currentActivity = new Activity();
	}

	public class Activity
	{
		public PackageManager getPackageManager() => new PackageManager();

		public void startActivity(Intent intent) => System.Console.WriteLine("app started: " + intent.package);
	}

	public class PackageManager
	{
		public static readonly List<string> Installed = new List<string>();

		public PackageList getInstalledPackages(int flags) => new PackageList { items = Installed.Select(p => new PackageInfo { packageName = p }).ToList() };

		public Intent getLaunchIntentForPackage(string packageName) => Installed.Contains(packageName) ? new Intent { package = packageName } : null;
	}

	public class PackageList
	{
		internal List<PackageInfo> items;

		public int size() => items.Count;

		public PackageInfo get(int index) => items[index];
	}

	public class PackageInfo
	{
		public string packageName;
	}

	public class Intent
	{
		public string package;
	}
}

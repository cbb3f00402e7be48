using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AndroidDevice;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app afresh: the game and the engine keep their state in statics, so these
/// go back to what they were before the first test, with no objects, stored values or packages.
/// </summary>
public abstract class GameTest
{
	private static readonly Dictionary<FieldInfo, object> Initial = typeof(PlayerManagment).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsInitOnly && !f.IsLiteral)
		.ToDictionary(f => f, f => f.GetValue(null));

	private readonly StringWriter printed = new StringWriter();

	protected GameTest()
	{
		foreach (KeyValuePair<FieldInfo, object> field in Initial)
		{
			field.Key.SetValue(null, field.Value);
			(field.Value as IList)?.Clear();
		}
		Player.Reset();
		PlayerPrefs.DeleteAll();
		PackageManager.Installed.Clear();
		Console.SetOut(printed);
	}

	/// <summary>What the stand-ins printed: what a person saw or heard outside the scene.</summary>
	protected string[] Printed => printed.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);

	protected static void Run(params string[] lines) => Array.ForEach(lines, Host.Run);

	protected static void InstalledDaysAgo(double days) =>
		PlayerPrefs.SetString("KAppInstalledTime", DateTime.Now.AddDays(-days).Ticks.ToString());
}

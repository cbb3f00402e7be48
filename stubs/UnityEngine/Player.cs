// Stand-in for the Unity engine: the player loop. The host runs frames and sends the app to the
// background and back; behaviours get Awake, Start, Update, OnApplicationPause and coroutines as in
// Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static List<Action> later = new List<Action>();

		/// <summary>
		/// One frame: time moves one step, answers queued by the platform arrive, new behaviours
		/// start, every running behaviour updates, then due coroutines resume.
		/// </summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			List<Action> due = later;
			later = new List<Action>();
			due.ForEach(action => action());
			List<MonoBehaviour> behaviours = Behaviours(roots.ToList()).Where(Runs).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(Runs))
			{
				Send(b, "Update");
			}
			foreach (Coroutine c in coroutines.ToList().Where(c => c.frame <= Time.frameCount && c.time <= Time.time))
			{
				Step(c);
			}
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours(roots.ToList()).Where(Runs).ToList())
			{
				Send(b, "OnApplicationPause", paused);
			}
		}

		/// <summary>Destroys every object and clears time, as a fresh start of the app.</summary>
		public static void Reset()
		{
			roots.ToList().ForEach(Object.Destroy);
			coroutines.Clear();
			later.Clear();
			Time.time = 0;
			Time.frameCount = 0;
		}

		internal static void Later(Action action) => later.Add(action);

		internal static IEnumerable<GameObject> Objects(IEnumerable<GameObject> from) =>
			from.SelectMany(o => new[] { o }.Concat(Objects(o.transform.children.Select(t => t.gameObject))));

		private static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> from) =>
			Objects(from).SelectMany(o => o.components.OfType<MonoBehaviour>());

		private static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;

		/// <summary>Awake for each behaviour under the object that is active for the first time.</summary>
		internal static void Wake(GameObject gameObject)
		{
			if (gameObject.destroyed || !gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in Behaviours(new[] { gameObject }).Where(b => !b.awoken && b.gameObject.activeInHierarchy).ToList())
			{
				b.awoken = true;
				Send(b, "Awake");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		/// <summary>
		/// A coroutine stops with its object; WaitForSeconds waits game time, anything else one frame.
		/// </summary>
		private static void Step(Coroutine c)
		{
			if (c.owner.gameObject.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
			{
				coroutines.Remove(c);
				return;
			}
			c.frame = Time.frameCount + 1;
			c.time = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}

		private static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public static class Time
	{
		public static float deltaTime => 0.02f;

		public static float time { get; internal set; }

		public static int frameCount { get; internal set; }
	}
}

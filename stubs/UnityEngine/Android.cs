// Stand-in for the Unity engine's Java bridge: AndroidJavaClass and AndroidJavaObject call, by
// reflection, the same-named members of the device stand-in in stubs/Android.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly Type type;
		private readonly object target;

		internal AndroidJavaObject(Type type, object target)
		{
			this.type = type;
			this.target = target;
		}

		public T Call<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args));

		public void Call(string methodName, params object[] args) => Invoke(methodName, args);

		public T Get<T>(string fieldName) => Wrap<T>(type.GetField(fieldName).GetValue(target));

		public T GetStatic<T>(string fieldName) => Wrap<T>(type.GetField(fieldName).GetValue(null));

		public void Dispose()
		{
		}

		private object Invoke(string methodName, object[] args)
		{
			object[] values = args.Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();
			try
			{
				return type.GetMethod(methodName).Invoke(target, values);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		private static T Wrap<T>(object value) =>
			typeof(T) == typeof(AndroidJavaObject) ? (T)(object)(value == null ? null : new AndroidJavaObject(value.GetType(), value)) : (T)value;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>The Java class name's last part names the device stand-in's class.</summary>
		public AndroidJavaClass(string className)
			: base(Type.GetType("AndroidDevice." + className.Split('.').Last(), true), null)
		{
		}
	}
}

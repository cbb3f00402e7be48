// Stand-in for the Unity engine (UnityEngine): objects, components and the transform tree, enough
// for the game's scripts to run outside Unity. Not Unity's code: written from what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; } = string.Empty;

		/// <summary>
		/// Deep-copies the object, its components and children into a new root object at the same
		/// world position; the copy's behaviours wake when it is active.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			// Component fields are copied member by member, so a field that refers to an object
			// inside the original still refers to it here, whereas Unity points such a field at
			// the matching object in the clone.
			GameObject copy = original.Copy();
			copy.name = original.name + "(Clone)";
			copy.transform.position = original.transform.position;
			Player.Wake(copy);
			return copy;
		}

		/// <summary>
		/// Takes effect at once and sends no OnDestroy, unlike Unity, which destroys after the
		/// current frame's update; passing a component throws here, where Unity destroys just that
		/// component.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			gameObject.MarkDestroyed();
			gameObject.transform.SetParent(null, false);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).transform.root.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		internal bool keepOnLoad;
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			// Every new object gets a RectTransform, where Unity gives a plain Transform.
			components.Add(new RectTransform { gameObject = this });
			Player.roots.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			Player.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Player.Wake(this);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name) { active = active };
			copy.components.Clear();
			foreach (Component component in components)
			{
				Component c = component.Copy();
				c.gameObject = copy;
				copy.components.Add(c);
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy().transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Transform child in transform.children)
			{
				child.gameObject.MarkDestroyed();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float time;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Positions and scales are local to the parent; rotation is not modelled.
	/// </summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set => localPosition = parent == null ? value : Vector3.Divide(value - parent.position, parent.lossyScale);
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Transform root => parent == null ? this : parent.root;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			else
			{
				Player.roots.Remove(gameObject);
			}
			parent = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			else if (!gameObject.destroyed)
			{
				Player.roots.Add(gameObject);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				localScale = p == null ? worldScale : Vector3.Divide(worldScale, p.lossyScale);
			}
			Player.Wake(gameObject);
		}

		public void SetSiblingIndex(int index)
		{
			// An object without a parent throws here, where Unity also reorders root objects.
			parent.children.Remove(this);
			parent.children.Insert(index, this);
		}

		internal override Component Copy()
		{
			Transform copy = (Transform)base.Copy();
			copy.children = new List<Transform>();
			copy.parent = null;
			return copy;
		}
	}

	public class RectTransform : Transform
	{
	}

	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public sealed class SpaceAttribute : Attribute
	{
	}
}

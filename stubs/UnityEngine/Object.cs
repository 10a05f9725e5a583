// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. Plain object model, no rendering; the life cycle runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool x = a, y = b;
			return (x || y) ? ReferenceEquals(a, b) : true;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		/// <summary>Deep copy of a GameObject and its children; see Engine.Clone.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			// Only GameObjects can be cloned here; passing a component throws an invalid cast,
			// whereas Unity clones its GameObject and returns the copied component.
			return (T)(Object)Engine.Clone((GameObject)(Object)original);
		}

		public static void Destroy(Object o)
		{
			Engine.DestroyLater(o);
		}

		public static void DestroyImmediate(Object o)
		{
			Engine.DestroyNow(o);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		readonly Transform rectTransform;
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			// Every GameObject gets a RectTransform here, while a new GameObject in Unity has a
			// plain Transform.
			rectTransform = new RectTransform();
			rectTransform.gameObject = this;
			components.Add(rectTransform);
		}

		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types)
				AddComponent(t);
		}

		public Transform transform { get { return rectTransform; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this, false);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		/// <summary>Self included, depth first in sibling order; inactive objects are skipped.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy)
				return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform)
				Collect(child.gameObject, found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		/// <summary>Finds a live object by name or by a path of names ("/Canvas/Pages").</summary>
		public static GameObject Find(string path)
		{
			// The first part must be a root name and active state is not checked, whereas Unity's
			// Find searches every depth for a bare name and returns only active objects.
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in Engine.roots)
			{
				if (root.name != parts[0])
					continue;
				Transform t = root.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.Cast<Transform>().FirstOrDefault(c => c.name == parts[i]);
				if (t != null)
					return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isEnabled = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool enabledState;
		[NonSerialized] internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				Engine.Refresh(gameObject, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		/// <summary>No world matrices here: the local position stays as it is either way.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (parentTransform == p)
				return;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			parentTransform = p;
			if (p != null)
				p.children.Add(this);
			else
				Engine.roots.Add(gameObject);
			Engine.Refresh(gameObject, true);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = parentTransform != null ? parentTransform.children : null;
			// Root objects are not reordered here, unlike Unity, where SetSiblingIndex also moves
			// a root within the scene.
			if (list == null)
				return;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void Translate(Vector3 translation) { localPosition += translation; }
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 sizeDelta = new Vector2(100, 100);

		/// <summary>
		/// The pivot is fixed at the centre; Unity derives rect from the RectTransform's pivot.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
				sizeDelta.x = size;
			else
				sizeDelta.y = size;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}
}

// Stand-in for the Unity engine's player loop (not a Unity API): the live scene, the life-cycle
// messages, coroutines, deferred destroys, Instantiate's copy, scene loading and the host's input.
// The host (example/) registers scene builders, calls Frame() and delivers clicks, drags and Back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, Func<IEnumerable<GameObject>>> scenes = new Dictionary<string, Func<IEnumerable<GameObject>>>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> destroyQueue = new List<Object>();
		static List<Action> nextFrame = new List<Action>();
		static AsyncOperation loading;
		static string loadingName;
		internal static List<string> guiLabels = new List<string>();
		internal static bool escapePending;
		internal static bool escapeDown;

		public static int FrameCount { get; private set; }
		public static string SceneName { get; private set; }
		public static bool QuitRequested { get; internal set; }
		/// <summary>The GUI labels drawn in the last frame.</summary>
		public static List<string> Labels { get; private set; } = new List<string>();

		public static void RegisterScene(string name, Func<IEnumerable<GameObject>> builder)
		{
			scenes[name] = builder;
		}

		/// <summary>Destroys the current scene, then builds the named one and makes it live.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject root in roots.ToList())
				DestroyNow(root);
			roots.Clear();
			SceneName = name;
			Time.timeSinceLevelLoad = 0;
			List<GameObject> built = scenes[name]().ToList();
			foreach (GameObject go in built)
				if (go.transform.parent == null && !roots.Contains(go))
					roots.Add(go);
			foreach (GameObject go in built)
				Refresh(go, true);
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			loading = new AsyncOperation();
			loadingName = name;
			return loading;
		}

		/// <summary>Runs the action at the start of the next frame's coroutine pass.</summary>
		public static void NextFrame(Action action)
		{
			nextFrame.Add(action);
		}

		internal static bool IsLive(GameObject go)
		{
			Transform t = go.transform;
			while (t.parent != null)
				t = t.parent;
			return !go.destroyed && roots.Contains(t.gameObject);
		}

		/// <summary>
		/// Brings each behaviour of the object (and of its children, when deep) in line with its
		/// state: Awake once when first active in the hierarchy, OnEnable/OnDisable as it becomes
		/// active and enabled or stops being so. Coroutines stop when their object goes inactive.
		/// </summary>
		internal static void Refresh(GameObject go, bool deep)
		{
			if (go == null || !IsLive(go))
				return;
			foreach (Component c in go.components.ToList())
			{
				var b = c as Behaviour;
				if (b == null || b.destroyed)
					continue;
				if (go.activeInHierarchy && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
				bool should = go.activeInHierarchy && b.enabled && !b.destroyed;
				if (should && !b.enabledState)
				{
					b.enabledState = true;
					Send(b, "OnEnable");
				}
				else if (!should && b.enabledState)
				{
					b.enabledState = false;
					Send(b, "OnDisable");
				}
			}
			if (!go.activeInHierarchy)
				foreach (Coroutine co in coroutines)
					if (co.owner.gameObject == go)
						co.done = true;
			if (deep)
				foreach (Transform child in go.transform)
					Refresh(child.gameObject, true);
		}

		/// <summary>Calls a message by name, found on the runtime type or a base class, private too.</summary>
		internal static void Send(Behaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMessage(b.GetType(), message, args.Length);
			if (m == null)
				return;
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		static MethodInfo FindMessage(Type type, string message, int argCount)
		{
			MethodInfo found;
			if (messages.TryGetValue((type, message), out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == argCount);
			messages[(type, message)] = found;
			return found;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>Live behaviours in hierarchy order.</summary>
		static List<Behaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(go => go.components.OfType<Behaviour>()).ToList();
		}

		/// <summary>
		/// One frame: pending Starts, FixedUpdate, Update, coroutines, OnGUI, deferred destroys, and
		/// a step of a scene load in progress.
		/// </summary>
		public static void Frame()
		{
			Time.Advance();
			FrameCount++;
			escapeDown = escapePending;
			escapePending = false;
			foreach (Behaviour b in Behaviours())
				if (b.enabledState && !b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (Behaviour b in Behaviours())
					if (b.enabledState && b.started && !b.destroyed)
						Send(b, message);
			List<Action> actions = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action a in actions)
				a();
			RunCoroutines();
			guiLabels = new List<string>();
			foreach (Behaviour b in Behaviours())
				if (b.enabledState && !b.destroyed)
					Send(b, "OnGUI");
			Labels = guiLabels;
			List<Object> queue = destroyQueue;
			destroyQueue = new List<Object>();
			foreach (Object o in queue)
				DestroyNow(o);
			escapeDown = false;
			StepLoading();
		}

		static void StepLoading()
		{
			if (loading == null)
				return;
			if (loading.progress < 0.9f)
			{
				loading.progress = Math.Min(0.9f, loading.progress + 0.2f);
				return;
			}
			AsyncOperation op = loading;
			loading = null;
			LoadScene(loadingName);
			op.progress = 1f;
			op.isDone = true;
		}

		/// <summary>Sends OnApplicationPause to every live behaviour, as when the app goes to the background or comes back.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (Behaviour b in Behaviours())
				if (b.enabledState && !b.destroyed)
					Send(b, "OnApplicationPause", paused);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner)
					co.done = true;
		}

		static void Step(Coroutine co)
		{
			co.frame = FrameCount;
			try
			{
				bool more = co.routine.MoveNext();
				if (co.done)
					return;
				if (!more)
				{
					co.done = true;
					return;
				}
				co.waitingOn = co.routine.Current;
				var wait = co.waitingOn as WaitForSeconds;
				if (wait != null)
					co.resumeAt = Time.time + wait.seconds;
			}
			catch (Exception e)
			{
				co.done = true;
				LogException(e);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.frame == FrameCount)
					continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				object w = co.waitingOn;
				bool ready = w is WaitForSeconds ? Time.time >= co.resumeAt - 1e-4f
					: w is WWW ? ((WWW)w).isDone
					: w is AsyncOperation ? ((AsyncOperation)w).isDone
					: w is Coroutine ? ((Coroutine)w).done
					: true;
				if (ready)
					Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void DestroyLater(Object o)
		{
			if (o && !destroyQueue.Contains(o))
				destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
				return;
			var go = o as GameObject;
			var c = o as Component;
			if (go != null)
			{
				if (go.activeSelf)
					go.SetActive(false);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				MarkDestroyed(go);
			}
			else if (c != null)
			{
				var b = c as Behaviour;
				if (b != null && b.enabledState)
				{
					b.enabledState = false;
					Send(b, "OnDisable");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				StopOwned(c);
			}
			else
				o.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				var b = c as Behaviour;
				if (b != null && b.awoken)
					Send(b, "OnDestroy");
				c.destroyed = true;
				StopOwned(c);
			}
			foreach (Transform child in go.transform)
				MarkDestroyed(child.gameObject);
		}

		static void StopOwned(Component c)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == c)
					co.done = true;
		}

		/// <summary>
		/// Instantiate: copies the object and its children with every serialized component field;
		/// references into the copied hierarchy point at the copies, listeners are not copied. The
		/// copy is named "(Clone)", has no parent and is live at once.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			roots.Add(copy);
			Refresh(copy, true);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name);
			copy.tag = original.tag;
			if (!original.activeSelf)
				copy.SetActive(false);
			map[original] = copy;
			map[original.transform] = copy.transform;
			var from = (RectTransform)original.transform;
			var to = (RectTransform)copy.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.eulerAngles = from.eulerAngles;
			to.sizeDelta = from.sizeDelta;
			if (parent != null)
			{
				parent.children.Add(to);
				typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(to, parent);
			}
			foreach (Component c in original.components)
			{
				if (c is Transform)
					continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				var b = c as Behaviour;
				if (b != null)
					((Behaviour)cc).enabled = b.enabled;
				map[c] = cc;
			}
			foreach (Transform child in original.transform)
				CopyTree(child.gameObject, to, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType))
						continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(to, Activator.CreateInstance(f.FieldType));
						continue;
					}
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue(o, out mapped))
				return mapped;
			var array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		// The host's input.

		/// <summary>Back (Escape): GetKeyDown is true during the next frame.</summary>
		public static void PressBack()
		{
			escapePending = true;
		}

		/// <summary>True while a web request (WWW) is out.</summary>
		public static bool RequestsPending { get { return WWW.inFlight > 0; } }

		/// <summary>False while no enabled PointerInputModule is on the current EventSystem.</summary>
		public static bool InputEnabled
		{
			get
			{
				EventSystem system = EventSystem.current;
				return system && system.enabled && system.GetComponents<PointerInputModule>().Any(m => m.enabled);
			}
		}

		static readonly Vector2 screenCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);

		/// <summary>
		/// The nearest object up from the pressed one that has a handler of type T; null while input is
		/// blocked or the pressed object is not active.
		/// </summary>
		static Transform Nearest<T>(GameObject target)
		{
			if (!InputEnabled || !target || !target.activeInHierarchy)
				return null;
			Transform t = target.transform;
			while (t != null && t.GetComponents<T>().Length == 0)
				t = t.parent;
			return t;
		}

		/// <summary>A click on the object goes to the nearest object up from it that handles clicks.</summary>
		public static bool Click(GameObject target)
		{
			Transform t = Nearest<IPointerClickHandler>(target);
			if (t == null)
				return false;
			var selectable = t.GetComponent<UnityEngine.UI.Selectable>();
			if (selectable != null && !selectable.interactable)
				return false;
			var data = new PointerEventData { position = screenCenter, pointerPressRaycast = new RaycastResult { gameObject = target } };
			foreach (IPointerClickHandler h in t.GetComponents<IPointerClickHandler>())
				Deliver(() => h.OnPointerClick(data));
			return true;
		}

		/// <summary>
		/// A horizontal drag of dx pixels pressed on the object, in four moves, to the nearest object up
		/// from it that handles drags: each move goes to every IDragHandler there, then the end to
		/// every IEndDragHandler.
		/// </summary>
		public static bool Drag(GameObject target, float dx)
		{
			Transform t = Nearest<IDragHandler>(target);
			if (t == null)
				return false;
			const int moves = 4;
			var data = new PointerEventData { position = screenCenter, pointerPressRaycast = new RaycastResult { gameObject = target } };
			for (int i = 1; i <= moves; i++)
			{
				data.delta = new Vector2(dx / moves, 0);
				data.position = screenCenter + new Vector2(dx * i / moves, 0);
				foreach (IDragHandler h in t.GetComponents<IDragHandler>())
					Deliver(() => h.OnDrag(data));
			}
			foreach (IEndDragHandler h in t.GetComponents<IEndDragHandler>())
				Deliver(() => h.OnEndDrag(data));
			return true;
		}

		static void Deliver(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		/// <summary>Live objects that are active in the hierarchy, in hierarchy order.</summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject root in roots.ToList())
				CollectObjects(root, list);
			return list;
		}

		static void CollectObjects(GameObject go, List<GameObject> list)
		{
			if (!go.activeInHierarchy)
				return;
			list.Add(go);
			foreach (Transform child in go.transform)
				CollectObjects(child.gameObject, list);
		}

		/// <summary>Drops the scene and every engine state, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToList())
				DestroyNow(root);
			roots.Clear();
			coroutines = new List<Coroutine>();
			destroyQueue = new List<Object>();
			nextFrame = new List<Action>();
			loading = null;
			escapePending = escapeDown = false;
			QuitRequested = false;
			FrameCount = 0;
			Labels = new List<string>();
			Time.Reset();
			Application.targetFrameRate = -1;
			PlayerPrefs.Reload();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}

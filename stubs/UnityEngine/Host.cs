// Stand-in for the Unity engine's player loop: object lifecycle, the frame loop, coroutines, time, destroy,
// instantiate (cloning) and scene loading. Host is the stand-in's own entry point for the start program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;

		private static List<GameObject> _objects = new List<GameObject>();
		private static List<(Object obj, float time)> _destroys = new List<(Object, float)>();
		private static List<Component> _pendingLoad;
		private static float _fixedAccumulator;

		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static IEnumerable<GameObject> AllObjects() { return _objects.Where(g => !g.destroyed && !g.isAsset).ToList(); }

		public static IEnumerable<T> FindAll<T>() where T : Component
		{
			return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>();
		}

		/// <summary>Marks a GameObject as an asset (prefab): never awakened, not found, kept across loads.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.isAsset = true;
			return go;
		}

		/// <summary>Wipes every object, time, input and PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			foreach (GameObject go in _objects) go.destroyed = true;
			_objects = new List<GameObject>();
			_destroys.Clear();
			_pendingLoad = null;
			_fixedAccumulator = 0f;
			FrameCount = 0;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Physics.Reset();
			SceneManager.Reset();
			Resources.Reset();
			Social.Reset();
			Random.InitState(0);
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static void Frame()
		{
			FrameCount++;
			Time.BeginFrame(FrameTime);
			RunStarts();
			_fixedAccumulator += Time.deltaTime;
			while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
			{
				_fixedAccumulator -= Time.fixedDeltaTime;
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}
			RunStarts();
			Broadcast("Update");
			foreach (MonoBehaviour mb in LiveBehaviours())
				foreach (Coroutine c in mb.coroutines.ToList())
					if (!c.done && mb.gameObject.activeInHierarchy) c.Step();
			RunStarts();
			Broadcast("LateUpdate");
			EndOfFrame();
			Input.EndFrame();
			SceneManager.ProcessPending();
		}

		private static List<MonoBehaviour> LiveBehaviours()
		{
			return _objects.Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList();
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.started || !mb.live || mb.destroyed) continue;
				mb.started = true;
				Messages.Send(mb, "Start");
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.live && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, message);
		}

		/// <summary>Sends OnApplicationPause / OnApplicationFocus and the like to every live script.</summary>
		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in LiveBehaviours()) Messages.Send(mb, message, arg);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj.destroyScheduled) return;
			obj.destroyScheduled = delay <= 0f;
			_destroys.Add((obj, Time.time + delay));
		}

		private static void EndOfFrame()
		{
			List<(Object obj, float time)> due = _destroys.Where(d => d.time <= Time.time + 1e-5f).ToList();
			_destroys.RemoveAll(d => due.Contains(d));
			foreach ((Object obj, float _) in due) DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				_objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Here, destroying a Transform destroys its whole GameObject. Unity refuses to
				// destroy a Transform and logs an error instead.
				if (c is Transform) DestroyNow(c.gameObject);
				else
				{
					DestroyComponent(c);
					c.gameObject.components.Remove(c);
				}
			}
			else obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			SetLive(c, false);
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				if (mb.awoken) Messages.Send(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
				foreach (Component c in t.gameObject.components.ToList()) RefreshComponent(c);
		}

		internal static void RefreshComponent(Component c)
		{
			if (_pendingLoad != null && !c.gameObject.isAsset)
			{
				if (!_pendingLoad.Contains(c)) _pendingLoad.Add(c);
				return;
			}
			bool active = c.gameObject.activeInHierarchy && !c.destroyed;
			if (c is MonoBehaviour mb && active && !mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
				if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			}
			SetLive(c, active && (!(c is Behaviour b) || b.enabled));
		}

		private static void SetLive(Component c, bool live)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.live == live || !mb.awoken) return;
				mb.live = live;
				if (!live && !mb.gameObject.activeInHierarchy) mb.StopAllCoroutines();
				Messages.Send(mb, live ? "OnEnable" : "OnDisable");
			}
			else c.OnLive(live);
		}

		/// <summary>Builds a scene: objects made inside are awakened together afterwards (Awake, then OnEnable).</summary>
		internal static void Load(Action build)
		{
			if (_pendingLoad != null)
			{
				build();
				return;
			}
			_pendingLoad = new List<Component>();
			try
			{
				build();
			}
			finally
			{
				List<Component> pending = _pendingLoad;
				_pendingLoad = null;
				// Here, every pending Awake runs before any OnEnable, since OnEnable only comes
				// from the RefreshComponent pass below. Unity calls each script's OnEnable right
				// after that script's own Awake.
				foreach (MonoBehaviour mb in pending.OfType<MonoBehaviour>())
					if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy)
					{
						mb.awoken = true;
						Messages.Send(mb, "Awake");
					}
				foreach (Component c in pending) RefreshComponent(c);
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// This is fixed at Host.FrameTime (0.02 s) and has no setter here, unlike Unity, where
		/// scripts can set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get; } = Host.FrameTime;
		public static float timeScale { get; set; } = 1f;

		internal static void BeginFrame(float dt)
		{
			// Each frame adds the dt it is given, which is always Host.FrameTime from Frame, so
			// the times repeat exactly from run to run. In Unity, deltaTime follows the real
			// length of each frame.
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledTime = 0f;
			timeScale = 1f;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float _until;
		public WaitForSecondsRealtime(float time) { _until = Time.unscaledTime + time; }
		public override bool keepWaiting { get { return Time.unscaledTime < _until - 1e-5f; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;
		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return !_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;
		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return _predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator root;
		private readonly MonoBehaviour _owner;
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _waitingOn;
		private float _waitUntil;
		private int _lastFrame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			root = routine;
			_stack.Push(routine);
		}

		private bool Waiting()
		{
			switch (_waitingOn)
			{
				case WaitForSeconds _: return Time.time < _waitUntil - 1e-5f;
				case CustomYieldInstruction custom: return custom.keepWaiting;
				case Coroutine other: return !other.done;
				default: return false;
			}
		}

		internal void Step()
		{
			if (done || _lastFrame == Host.FrameCount) return;
			_lastFrame = Host.FrameCount;
			if (Waiting()) return;
			_waitingOn = null;
			while (_stack.Count > 0 && !done)
			{
				IEnumerator top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					_stack.Clear();
				}
				if (done) return;
				if (!more)
				{
					if (_stack.Count > 0) _stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				_waitingOn = current;
				if (current is WaitForSeconds wait) _waitUntil = Time.time + wait.seconds;
				if (Waiting() || current == null || !(current is CustomYieldInstruction || current is Coroutine)) return;
			}
			done = true;
			_owner.coroutines.Remove(this);
		}
	}

	// Instantiate: copies a hierarchy with its components and their serialized fields; references inside
	// the copy point at the copy.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
		{
			// A texture, clip, material or other ScriptableAsset comes back as the same instance
			// here. Unity's Instantiate makes a new copy of such an object.
			if (original is ScriptableAsset) return original;
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("Instantiate: nothing to clone");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Host.Load(() =>
			{
				copy = CopyObjects(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component from) CopyFields(from, pair.Value, map);
				foreach (Transform t in copy.GetComponentsInChildren<Transform>(true)) t.gameObject.isAsset = false;
				if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
				else Host.RefreshHierarchy(copy);
				place?.Invoke(copy.transform);
			});
			return original is GameObject ? copy : map[original];
		}

		private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform);
			go.isAsset = true;
			go.activeSelfValue = source.activeSelfValue;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				nc.name = go.name;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyObjects(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		private static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !Serialized(f)) continue;
					if (f.IsInitOnly && !engineType) continue;
					if (f.FieldType == typeof(List<Transform>) && t == typeof(Transform)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		private static bool Serialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return value;
				case Array array:
					Array a = (Array)array.Clone();
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(array.GetValue(i), map), i);
					return a;
				case IList list when value.GetType().IsGenericType:
					IList l = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) l.Add(CopyValue(item, map));
					return l;
			}
			Type type = value.GetType();
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && !(value is Delegate))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}

	// An asset that Instantiate hands back as it is (textures, clips, materials).
	public class ScriptableAsset : Object { }
}

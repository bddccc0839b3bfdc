// Stand-in for the Unity engine's static services: Input (set by the start program each frame), PlayerPrefs
// (a plain file in Application.persistentDataPath), Resources (assets the start program registers), Debug,
// Application, Screen, Cursor, QualitySettings and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// KeyCode holds only the few keys listed here; Unity's KeyCode has many more.
	/// </summary>
	public enum KeyCode { None, Space, Escape, Alpha1, I, K, L, W, UpArrow, Joystick1Button9 }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _heldBefore = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		private static bool _mouse, _mouseBefore;
		private static Vector3 _mousePositionBefore;

		// The engine's "Mouse X" / "Mouse Y" are the pointer's move since the last frame times the axis sensitivity,
		// 0.1 by default: a 200-pixel drag in one frame gives 20.
		private const float MouseSensitivity = 0.1f;

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// This is always 0 here, so touch code never runs; Unity reports the touches on the
		/// device.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool anyKey { get { return _held.Count > 0 || _mouse; } }

		public static bool GetKeyDown(KeyCode key) { return _held.Contains(key) && !_heldBefore.Contains(key); }
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Mouse X") return (mousePosition.x - _mousePositionBefore.x) * MouseSensitivity;
			if (axisName == "Mouse Y") return (mousePosition.y - _mousePositionBefore.y) * MouseSensitivity;
			return _axes.TryGetValue(axisName, out float v) ? v : 0f;
		}

		/// <summary>
		/// Only button 0 is modelled. Buttons 1 and 2 always read as released, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouse && !_mouseBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !_mouse && _mouseBefore; }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }

		// Host side.
		public static void SetKey(KeyCode key, bool held) { if (held) _held.Add(key); else _held.Remove(key); }
		public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
		// A press lands where the pointer already was, so the press's own frame shows no move.
		public static void SetMouse(Vector3 position, bool held)
		{
			if (held && !_mouse) _mousePositionBefore = position;
			mousePosition = position;
			_mouse = held;
		}

		internal static void EndFrame()
		{
			_heldBefore = new HashSet<KeyCode>(_held);
			_mouseBefore = _mouse;
			_mousePositionBefore = mousePosition;
		}

		internal static void Reset()
		{
			_held.Clear();
			_heldBefore.Clear();
			_axes.Clear();
			_mouse = _mouseBefore = false;
			mousePosition = _mousePositionBefore = Vector3.zero;
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> _values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return _values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), text = Unescape(parts[2]);
					switch (parts[0])
					{
						case "i": _values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
						case "f": _values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
						default: _values[key] = text; break;
					}
				}
				return _values;
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" +
				Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		// Host side: the value as the start program's `prefs` command shows it.
		public static string Show(string key)
		{
			return Values.TryGetValue(key, out object v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : "(none)";
		}

		internal static void Reset() { _values = null; }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

		// Host side.
		public static void Register(string path, Object asset) { _assets[path] = asset; }

		public static Object Load(string path)
		{
			if (_assets.TryGetValue(path, out Object asset)) return asset;
			Debug.LogWarning("Resources.Load: nothing at " + path, null);
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return _assets.Where(p => p.Key == path || p.Key.StartsWith(path + "/")).Select(p => p.Value).OfType<T>().ToArray();
		}

		internal static void Reset() { _assets.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		/// <summary>
		/// The context object is dropped here, while Unity uses it to select that object in the
		/// editor.
		/// </summary>
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// This is fixed to English, while Unity reports the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;
		public static string persistentDataPath { get; set; } =
			Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");

		/// <summary>
		/// This only prints the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1920 by 1080, while Unity reports the real screen or window size.
		/// </summary>
		public static int width { get; } = 1920;
		public static int height { get; } = 1080;
	}

	public enum CursorMode { ForceSoftware }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		/// <summary>
		/// The body is empty, so the cursor image never changes, unlike Unity.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public static class QualitySettings
	{
		public static int level { get; private set; }
		/// <summary>
		/// This records the index and ignores the flag; Unity also applies that quality level's
		/// settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public class AsyncOperation : YieldInstruction { }

	public static class SceneManager
	{
		private static Scene _active;
		private static string _pending;

		public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return _active; }

		public static void LoadScene(string sceneName) { _pending = sceneName; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			_pending = sceneName;
			return new AsyncOperation();
		}

		internal static void ProcessPending()
		{
			if (_pending == null) return;
			string name = _pending;
			_pending = null;
			foreach (GameObject go in Host.AllObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) Host.DestroyNow(go);
			_active = new Scene { name = name };
			Console.WriteLine("Loaded scene " + name);
			Host.Load(() => sceneLoaded?.Invoke(_active, LoadSceneMode.Single));
		}

		internal static void Reset()
		{
			_active = default(Scene);
			_pending = null;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEventBase
	{
		protected readonly List<UnityAction> listeners = new List<UnityAction>();
		public void RemoveAllListeners() { listeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
	}
}

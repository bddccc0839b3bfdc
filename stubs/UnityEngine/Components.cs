// Stand-in for the Unity engine's audio, animation, particle, rendering and camera components and assets:
// state only (isPlaying, parameters set, clip played); nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : ScriptableAsset
	{
		/// <summary>
		/// Every clip lasts one second unless this field is set; in Unity, length is read-only and
		/// comes from the clip's audio data.
		/// </summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		private bool _playing;
		private float _until;

		/// <summary>The clip last started by Play or PlayOneShot, and how many clips were started.</summary>
		public AudioClip lastPlayed { get; private set; }
		public int playCount { get; private set; }

		public bool isPlaying { get { return _playing && clip != null && (loop || Time.unscaledTime < _until); } }

		public void Play()
		{
			_playing = true;
			_until = Time.unscaledTime + (clip == null ? 0f : clip.length);
			Played(clip);
		}

		public void Stop() { _playing = false; }

		public void PlayOneShot(AudioClip oneShot) { Played(oneShot); }

		private void Played(AudioClip played)
		{
			lastPlayed = played;
			playCount++;
		}

		/// <summary>
		/// The body is empty here, so nothing is played or counted. Unity makes a temporary object
		/// at position that plays the clip once.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

		internal override void OnLive(bool live)
		{
			if (live && playOnAwake && clip != null) Play();
			if (!live) _playing = false;
		}
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name) hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		public void SetBool(int id, bool value) { parameters[id] = value; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetFloat(int id, float value) { parameters[id] = value; }
		public void SetTrigger(int id) { parameters[id] = true; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public bool GetBool(string name) { return parameters.TryGetValue(StringToHash(name), out object v) && v is bool b && b; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int playCount { get; private set; }

		public void Play()
		{
			isPlaying = true;
			playCount++;
		}

		public void Stop() { isPlaying = false; }
	}

	public class EllipsoidParticleEmitter : Component { }

	public class Material : ScriptableAsset { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
	}

	public class Texture : ScriptableAsset
	{
		public int width = 1;
		public int height = 1;
	}

	public class Texture2D : Texture { }

	public class Sprite : ScriptableAsset
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture?.name }; }
	}

	public enum CameraClearFlags { Skybox = 1, Depth = 3 }

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float orthographicSize = 5f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.FindAll<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
	}
}

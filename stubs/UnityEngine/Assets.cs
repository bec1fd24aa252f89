// Unity engine stand-in: Resources and assets; rendering, audio, camera and light as plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();
		static readonly string[] s_textExtensions = { ".csv", ".txt", ".bytes", ".json" };

		// Makes Resources.Load(path) return `asset` (e.g. an Engine.Prefab carrying components).
		public static void Register(string path, Object asset) { s_registered[path] = asset; }
		internal static void Clear() { s_registered.Clear(); s_cache.Clear(); }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (s_registered.TryGetValue(path, out Object reg) && type.IsInstanceOfType(reg)) return reg;
			if (s_cache.TryGetValue((path, type), out Object hit)) return hit;
			Object asset = null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string file = !Directory.Exists(dir) ? null : s_textExtensions.Select(e => Path.GetFileName(path) + e)
					.SelectMany(n => Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileName(f), n, StringComparison.OrdinalIgnoreCase))).FirstOrDefault();
				if (file != null) asset = new TextAsset(File.ReadAllBytes(file));
			}
			// A GameObject load goes to Engine.Prefab. Any other non-component type with a
			// parameterless constructor comes back as a new blank object whatever the path, where
			// Unity returns null when no asset is there.
			if (asset == null && type.IsAssignableFrom(typeof(GameObject))) asset = Engine.Prefab(Path.GetFileName(path));
			else if (asset == null && !type.IsAbstract && type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
				&& type.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(type);
			if (asset == null) return null;
			asset.name = Path.GetFileName(path);
			return s_cache[(path, type)] = asset;
		}
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text => new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF');
		public override string ToString() => text;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Shader : Object
	{
		/// <summary>
		/// This always gives a shader, unlike Unity, which returns null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[SerializeField] Material[] m_materials;
		/// <summary>
		/// This returns the shared material itself, creating one only when none is set, where Unity
		/// gives the renderer its own copy on first access.
		/// </summary>
		public Material material { get => sharedMaterial ??= new Material { name = name }; set { sharedMaterial = value; m_materials = null; } }
		public Material[] materials { get => m_materials ??= new[] { material }; set { m_materials = value; sharedMaterial = value.FirstOrDefault(); } }
	}

	// Plain state: which clip plays.
	public class Animation : Behaviour
	{
		public string playing;
		public bool Play(string clip) { playing = clip; return true; }
		public void Stop() { playing = null; }
	}

	public class AudioClip : Object
	{
		public float length;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		[SerializeField] internal bool m_playing;
		[SerializeField] internal double m_startedAt;
		public AudioClip lastOneShot;
		public bool isPlaying => m_playing && clip != null && (loop || Time.timeAsDouble - m_startedAt < clip.length);
		public void Play() { m_playing = true; m_startedAt = Time.timeAsDouble; }
		public void Stop() { m_playing = false; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
		void Awake() { if (playOnAwake && clip != null) Play(); }
	}

	// Screen <-> world is a plain mapping through the camera's transform: orthographic by orthographicSize, else by fieldOfView at depth z.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		float HalfHeight(float z) => orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = HalfHeight(p.z) / (Screen.height / 2f);
			var local = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = HalfHeight(local.z), k = h == 0 ? 0 : (Screen.height / 2f) / h;
			return new Vector3(local.x * k + Screen.width / 2f, local.y * k + Screen.height / 2f, local.z);
		}
	}
	public class Light : Behaviour { public Color color = Color.white; }
}

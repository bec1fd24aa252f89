// Unity engine stand-in: Resources and assets, rendering, audio, animation and camera as plain state.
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
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (s_registered.TryGetValue(path, out Object reg) && type.IsInstanceOfType(reg)) return reg;
			if (s_cache.TryGetValue((path, type), out Object hit)) return hit;
			Object asset = null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = s_textExtensions.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
				if (file != null) asset = new TextAsset(File.ReadAllBytes(file));
			}
			if (asset == null && type.IsAssignableFrom(typeof(GameObject))) asset = Engine.Prefab(Path.GetFileName(path));
			else if (asset == null && !type.IsAbstract && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
				&& type.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(type);
			if (asset == null) return null;
			asset.name = Path.GetFileName(path);
			return s_cache[(path, type)] = asset;
		}
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
		public static void UnloadAsset(Object asset) { }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes => m_bytes;
		public string text => new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF');
		public override string ToString() => text;
	}

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public byte[] m_data;
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool LoadImage(byte[] data) { m_data = data; return data != null; }
		public void Apply() { }
	}
	public class Sprite : Object { public Texture2D texture; public Rect rect; }
	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue;
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; else m_props[prop] = c; }
		public Color GetColor(string prop) => prop == "_Color" ? color : m_props.TryGetValue(prop, out object v) ? (Color)v : default;
		public void SetFloat(string prop, float f) { m_props[prop] = f; }
		public float GetFloat(string prop) => m_props.TryGetValue(prop, out object v) ? (float)v : 0;
		public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") mainTexture = t; else m_props[prop] = t; }
		public Texture GetTexture(string prop) => prop == "_MainTex" ? mainTexture : m_props.TryGetValue(prop, out object v) ? (Texture)v : null;
		public bool HasProperty(string prop) => prop == "_Color" || prop == "_MainTex" || m_props.ContainsKey(prop);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material[] sharedMaterials { get => sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; set => sharedMaterial = value.FirstOrDefault(); }
		public Material material { get => sharedMaterial ??= new Material { name = name }; set => sharedMaterial = value; }
		public Material[] materials { get => new[] { material }; set => sharedMaterial = value.FirstOrDefault(); }
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public int sortingOrder;
		public bool castShadows, receiveShadows;
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;
		[SerializeField] internal bool m_playing;
		[SerializeField] internal double m_startedAt;
		public AudioClip lastOneShot;
		public float time => m_playing ? (float)(Time.timeAsDouble - m_startedAt) : 0;
		public bool isPlaying => m_playing && clip != null && (loop || Time.timeAsDouble - m_startedAt < clip.length);
		public void Play() { m_playing = true; m_startedAt = Time.timeAsDouble; }
		public void Play(ulong delay) => Play();
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		void Awake() { if (playOnAwake && clip != null) Play(); }
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public class AnimationClip : Object { public float length; public WrapMode wrapMode; }
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1, time, weight, length;
		public bool enabled;
		public WrapMode wrapMode;
	}
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public string playing;
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] => m_states.TryGetValue(name, out var s) ? s : m_states[name] = new AnimationState { name = name };
		public System.Collections.IEnumerator GetEnumerator() => m_states.Values.ToList().GetEnumerator();
		public bool isPlaying => playing != null;
		public bool IsPlaying(string name) => playing == name;
		public bool Play() => Play(clip?.name ?? "");
		public bool Play(string name) { playing = name; this[name].enabled = true; return true; }
		public bool Play(string name, PlayMode mode) => Play(name);
		public void CrossFade(string name) => Play(name);
		public void CrossFade(string name, float fade) => Play(name);
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
		public int GetClipCount() => m_states.Count;
		public void Sample() { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	// Screen <-> world is a plain mapping through the camera's transform: orthographic by orthographicSize, else by fieldOfView at depth z.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
		public static Camera current => main;
		public float aspect => (float)Screen.width / Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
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
		public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
		public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Ray ScreenPointToRay(Vector3 p)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
		}
	}
	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1, range = 10; }
}

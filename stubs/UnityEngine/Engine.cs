// Unity engine stand-in: the runtime the host drives (frames, lifecycle, coroutines, destruction, level loads, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedDelta = 1f / 30f;
		public static Action<string> LevelLoader;
		public static bool QuitRequested;
		public static string OpenedUrl;
		// Set by the start program: Run paces its frames at the wall clock, a frame of FixedDelta taking that long, as in Unity.
		public static bool WallClock;
		public static readonly List<string> Errors = new List<string>();
		public static IEnumerable<GameObject> Objects => s_objects.Where(g => !g.m_destroyed).ToList();

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double time)> s_doomed = new List<(Object, double)>();
		static List<Component> s_building;
		static int s_buildDepth;
		static string s_pendingLevel;
		static double s_fixedAccum;

		public static void Reset()
		{
			foreach (GameObject g in s_objects) { g.m_destroyed = true; foreach (Component c in g.m_components) c.m_destroyed = true; }
			s_objects.Clear(); s_coroutines.Clear(); s_doomed.Clear();
			s_building = null; s_buildDepth = 0; s_pendingLevel = null; s_fixedAccum = 0;
			QuitRequested = false; OpenedUrl = null; Errors.Clear(); Handheld.vibrations = 0;
			Time.Reset();
			Input.Clear();
			Random.InitState(int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out int seed) ? seed : 1);
			Screen.Read();
			Application.Read();
			PlayerPrefs.Load();
			Resources.Clear();
		}

		public static GameObject Prefab(string name) => new GameObject(name, true);

		public static IDisposable BuildScene()
		{
			if (s_buildDepth++ == 0) s_building = new List<Component>();
			return new Scope(() => { if (--s_buildDepth == 0) { var built = s_building; s_building = null; Finish(built); } });
		}
		sealed class Scope : IDisposable
		{
			Action m_end;
			public Scope(Action end) { m_end = end; }
			public void Dispose() { m_end?.Invoke(); m_end = null; }
		}

		public static void Run(float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0, n = (int)Math.Round(seconds / FixedDelta); i < n; i++)
			{
				Step();
				double ahead = (i + 1) * FixedDelta - clock.Elapsed.TotalSeconds;
				if (WallClock && ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
		}

		public static void Step()
		{
			Input.BeginFrame();
			Time.Advance(FixedDelta);
			for (int pass = 0; pass < 10; pass++)
			{
				var fresh = Live().Where(c => c.m_awoken && !c.m_started && Enabled(c)).ToList();
				if (fresh.Count == 0) break;
				foreach (Component c in fresh)
					if (!c.m_destroyed && !c.m_started && Enabled(c)) { c.m_started = true; Call(c, "Start", null, true); }
			}
			if (Time.timeScale > 0)
				for (s_fixedAccum += Time.deltaTime; s_fixedAccum >= Time.fixedDeltaTime - 1e-6; s_fixedAccum -= Time.fixedDeltaTime)
					ForEachLive(c => c.m_started, "FixedUpdate");
			ForEachLive(c => c.m_started, "Update");
			RunCoroutines(false);
			ForEachLive(c => c.m_started, "LateUpdate");
			RunCoroutines(true);
			for (int i = 0; i < s_doomed.Count; i++)
				if (s_doomed[i].time <= Time.timeAsDouble) { Object o = s_doomed[i].obj; s_doomed.RemoveAt(i--); DestroyNow(o); }
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				foreach (GameObject g in s_objects.Where(g => g.m_transform.m_parent == null && !g.m_keep).ToList()) DestroyNow(g);
				s_doomed.RemoveAll(d => d.obj.m_destroyed);
				Application.loadedLevelName = level;
				LevelLoader?.Invoke(level);
			}
		}

		internal static void LoadLevel(string name) { s_pendingLevel = name; }

		static IEnumerable<Component> Live() =>
			s_objects.ToList().Where(g => !g.m_destroyed && g.activeInHierarchy).SelectMany(g => g.m_components.ToList()).Where(c => !c.m_destroyed);
		static bool Enabled(Component c) => !(c is Behaviour b) || b.m_enabled;
		static void ForEachLive(Func<Component, bool> filter, string method)
		{
			foreach (Component c in Live())
				if (!c.m_destroyed && c.m_gameObject.activeInHierarchy && Enabled(c) && filter(c)) Call(c, method, null, false);
		}

		// ---- reflection calls ----
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (s_methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= args && !x.IsGenericMethodDefinition)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return s_methods[(type, name, args)] = m;
		}
		internal static bool Call(Component c, string name, object arg, bool coroutineOk, bool hasArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name, hasArg ? 1 : 0);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt); }
					catch { Debug.LogError("Failed to call " + name + " on " + c.name + ": wrong argument"); return true; }
				}
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				object r = m.Invoke(c, args);
				if (coroutineOk && r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			return true;
		}
		internal static bool Send(GameObject g, string method, object value)
		{
			if (g.m_destroyed || !g.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in g.m_components.ToList()) if (!c.m_destroyed) any |= Call(c, method, value, true, true);
			return any;
		}

		// ---- objects, activation, lifecycle ----
		internal static void AddObject(GameObject g) { s_objects.Add(g); }
		internal static Component AddComponent(GameObject g, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: bad type " + type); return null; }
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = g;
			g.m_components.Add(c);
			if (s_building != null && !g.m_asset) { c.m_pending = true; s_building.Add(c); } else Wake(c);
			return c;
		}
		internal static void Wake(Component c)
		{
			GameObject g = c.m_gameObject;
			if (c.m_destroyed || g.m_asset || g.m_destroyed || !g.activeInHierarchy || c.m_pending) return;
			if (!c.m_awoken) { c.m_awoken = true; Call(c, "Awake", null, false); }
			if (!c.m_destroyed && !c.m_enabledSent && Enabled(c) && g.activeInHierarchy) { c.m_enabledSent = true; Call(c, "OnEnable", null, false); }
		}
		static void Sleep(Component c)
		{
			if (c.m_enabledSent) { c.m_enabledSent = false; Call(c, "OnDisable", null, false); }
		}
		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value) return;
			b.m_enabled = value;
			if (b.m_gameObject == null) return;
			if (value) Wake(b); else Sleep(b);
		}
		internal static void SetActive(GameObject g, bool value)
		{
			if (g.m_active == value) return;
			bool was = g.activeInHierarchy;
			g.m_active = value;
			Reparented(g, was);
		}
		// Called after g's active state or parent changed; wasActive is whether g was active in the hierarchy before.
		internal static void Reparented(GameObject g, bool wasActive)
		{
			bool asset = g.m_transform.m_parent != null && g.m_transform.m_parent.gameObject.m_asset;
			if (asset != g.m_asset)
				foreach (Transform t in g.m_transform.SelfAndDescendants())
				{
					t.gameObject.m_asset = asset;
					if (asset) s_objects.Remove(t.gameObject); else s_objects.Add(t.gameObject);
				}
			if (g.m_asset) return;
			bool now = g.activeInHierarchy;
			if (now)
			{
				foreach (Transform t in g.m_transform.SelfAndDescendants(true).ToList())
					foreach (Component c in t.gameObject.m_components.ToList()) Wake(c);
			}
			else if (wasActive)
			{
				foreach (Transform t in g.m_transform.SelfAndDescendants().ToList())
					foreach (Component c in t.gameObject.m_components.ToList())
					{
						Sleep(c);
						if (c is MonoBehaviour mb) StopCoroutines(mb);
					}
			}
		}

		static void Finish(List<Component> built)
		{
			s_building = built;
			foreach (Component c in built.ToList()) if (!c.m_destroyed) Placeholders(c);
			s_building = null;
			foreach (Component c in built) c.m_pending = false;
			foreach (Component c in built) Wake(c);
		}

		// Scene data the host did not set: blank children for public widget/object fields, blank assets for asset fields.
		static void Placeholders(Component c)
		{
			Assembly stubs = typeof(Object).Assembly;
			if (c.GetType().Assembly == stubs) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.DeclaringType.Assembly == stubs || f.IsInitOnly || !typeof(Object).IsAssignableFrom(t) || f.IsDefined(typeof(HideInInspector), true)) continue;
				if (f.GetValue(c) is Object cur && cur != null) continue;
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(TextAsset)) continue;
				if (t == typeof(GameObject) || t == typeof(Transform) || typeof(Component).IsAssignableFrom(t) && t.Assembly == stubs && !t.IsAbstract)
				{
					var g = new GameObject(f.Name);
					g.m_transform.SetParent(c.transform, false);
					f.SetValue(c, t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : g.GetComponent(t) ?? g.AddComponent(t));
				}
				else if (!typeof(Component).IsAssignableFrom(t) && t.Assembly == stubs && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
				{
					var a = (Object)Activator.CreateInstance(t);
					a.name = f.Name;
					f.SetValue(c, a);
				}
			}
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject g in s_objects)
			{
				if (g.m_destroyed || !g.activeInHierarchy || g.name != parts[^1]) continue;
				Transform t = g.m_transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.m_parent != null && t.m_parent.name == parts[i]; i--) t = t.m_parent;
				if (i < 0 && (!path.StartsWith("/") || t.m_parent == null)) return g;
			}
			return null;
		}

		// ---- destruction ----
		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			s_doomed.Add((obj, t <= 0 ? 0 : Time.timeAsDouble + t));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				Sleep(c);
				if (c.m_awoken && !c.m_gameObject.m_asset) Call(c, "OnDestroy", null, false);
				Forget(c);
				c.m_gameObject.m_components.Remove(c);
			}
			else if (obj is GameObject g)
			{
				var tree = g.m_transform.SelfAndDescendants().ToList();
				foreach (Transform t in tree) foreach (Component x in t.gameObject.m_components.ToList()) Sleep(x);
				foreach (Transform t in tree) foreach (Component x in t.gameObject.m_components.ToList())
					if (x.m_awoken && !g.m_asset) Call(x, "OnDestroy", null, false);
				foreach (Transform t in tree)
				{
					t.gameObject.m_destroyed = true;
					s_objects.Remove(t.gameObject);
					foreach (Component x in t.gameObject.m_components) Forget(x);
				}
				g.m_transform.m_parent?.m_children.Remove(g.m_transform);
			}
			else obj.m_destroyed = true;
		}
		static void Forget(Component c)
		{
			c.m_destroyed = true;
			s_coroutines.RemoveAll(x => x.m_owner == c);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy || owner.m_gameObject.m_asset)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.Where(x => x.m_owner == owner).ToList()) { co.m_done = true; s_coroutines.Remove(co); }
		}
		static void Advance(Coroutine co)
		{
			co.m_frame = Time.frameCount;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; co.m_stack.Clear(); }
				if (!more)
				{
					if (co.m_stack.Count > 0) co.m_stack.Pop();
					if (co.m_stack.Count == 0) { co.m_done = true; s_coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = y;
				co.m_until = y is WaitForSeconds w ? Time.timeAsDouble + w.m_seconds : 0;
				return;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToList())
			{
				if (co.m_done || co.m_frame == Time.frameCount && !endOfFrame || (co.m_wait is WaitForEndOfFrame) != endOfFrame) continue;
				bool ready = co.m_wait switch
				{
					WaitForSeconds _ => Time.timeAsDouble >= co.m_until - 1e-7,
					Coroutine c => c.m_done,
					YieldInstruction y => !y.keepWaiting,
					_ => true,
				};
				if (ready) Advance(co);
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)typeof(Object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.m_id = Object.NextId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			bool outer = s_building == null;
			if (outer) s_building = new List<Component>();
			var made = new List<(Component, Component)>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			foreach ((Component from, Component to) in made) CopyFields(from, to, map);
			if (position.HasValue) root.m_transform.position = position.Value;
			if (rotation.HasValue) root.m_transform.rotation = rotation.Value;
			if (outer) { var built = s_building; s_building = null; Finish(built); }
			return original is Component oc ? map[oc] : root;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> made)
		{
			var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, m_active = src.m_active };
			map[src] = g;
			map[src.m_transform] = g.m_transform;
			Transform st = src.m_transform, t = g.m_transform;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = g;
				g.m_components.Add(n);
				n.m_pending = true;
				s_building.Add(n);
				map[c] = n;
				made.Add((c, n));
			}
			foreach (Transform child in st.m_children) CloneTree(child.gameObject, t, map, made);
			return g;
		}
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}
		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) return false;
			Type t = f.FieldType;
			if (t.IsArray) t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case string _: return v;
				case Array a:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object x in l) nl.Add(CopyValue(x, map));
					return nl;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.FieldType.IsPrimitive && !f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}
	}

	public static class Time
	{
		static double s_time;
		public static float timeScale = 1;
		/// <summary>
		/// The fixed step defaults to FixedDelta, a thirtieth of a second, and Reset restores that
		/// value; Unity's default fixed timestep is 0.02 seconds.
		/// </summary>
		public static float fixedDeltaTime = Engine.FixedDelta;
		/// <summary>
		/// Advance sets this to FixedDelta times timeScale every frame, so it never varies with
		/// real frame time as Unity's does; with WallClock off, frames do not track the wall clock
		/// at all.
		/// </summary>
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This is deltaTime unchanged, whereas Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float time => (float)s_time;
		internal static double timeAsDouble => s_time;
		public static int frameCount { get; private set; }
		internal static void Reset() { s_time = 0; timeScale = 1; fixedDeltaTime = Engine.FixedDelta; deltaTime = 0; frameCount = 0; }
		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			s_time += deltaTime;
		}
	}

	public class YieldInstruction { internal virtual bool keepWaiting => false; }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal object m_wait;
		internal double m_until;
		internal int m_frame;
	}
	/// <summary>
	/// This carries no progress or completion state; because keepWaiting is false, a coroutine that
	/// yields one resumes at its next update pass, while Unity waits until the operation finishes.
	/// </summary>
	public class AsyncOperation : YieldInstruction { }

	public static class Debug
	{
		// Errors go to stderr and Engine.Errors.
		public static void LogError(object message) { Engine.Errors.Add(message?.ToString()); Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception ex) => LogError(ex.ToString());
	}
}

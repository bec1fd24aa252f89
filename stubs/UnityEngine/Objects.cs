// Unity engine stand-in: Object, GameObject, Component, Behaviour, MonoBehaviour and the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_id = NextId();
		internal static int NextId() => ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";
		public virtual string name { get => m_name; set => m_name = value; }
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override int GetHashCode() => m_id;
		public override bool Equals(object o) => o is Object x ? this == x : o == null && m_destroyed;
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object obj) { GameObject g = obj as GameObject ?? (obj as Component)?.gameObject; if (g != null) g.transform.root.gameObject.m_keep = true; }
		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject g in Engine.s_objects)
			{
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) list.Add(g);
				foreach (Component c in g.m_components) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true, m_asset, m_keep;
		internal Transform m_transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) Engine.AddObject(this);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public Renderer renderer => GetComponent<Renderer>();
		public Light light => GetComponent<Light>();
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => Engine.SetActive(this, value);

		public static GameObject Find(string name) => Engine.Find(name);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Engine.AddComponent(this, type);
		/// <summary>
		/// The lookup here finds only types named UnityEngine.&lt;type&gt; in this assembly, unlike
		/// Unity's string overload, which also adds script classes by name.
		/// </summary>
		public Component AddComponent(string type) => AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + type));

		public Component GetComponent(Type type) => m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) => m_components.FirstOrDefault(c => !c.m_destroyed && c.GetType().Name == type);
		public Component[] GetComponents(Type type) => m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
			m_transform.SelfAndDescendants(!includeInactive).SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken, m_started, m_enabledSent, m_pending;
		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject?.m_transform;
		public override string name { get => m_gameObject?.name; set { if (m_gameObject != null) m_gameObject.name = value; } }
		public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
		public void SendMessage(string method, object value, SendMessageOptions options) => m_gameObject.SendMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_enabled = true;
		public bool enabled { get => m_enabled; set => Engine.SetEnabled(this, value); }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

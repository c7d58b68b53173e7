// Stand-in for the Unity engine (not Unity): objects, components, transforms, the life cycle by
// reflection, prefab copies, scene loads and the frame loop, in their plainest form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			// Unity names a clone after its original with "(Clone)" appended, but CopyHierarchy
			// keeps the source name unchanged, so a lookup by name can return a copy here.
			GameObject copy = Host.CopyHierarchy(source, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) Host.CopyFields(c, (Component)pair.Value, map);
			if (!Host.building && copy.activeInHierarchy) Host.Activated(copy);
			return (T)map[original];
		}

		/// <summary>
		/// Unity destroys at the end of the current frame and sends OnDisable and OnDestroy. Here
		/// the object is gone at once and neither message is sent.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!o) return;
			if (o is GameObject go) Host.DestroyObject(go);
			else if (o is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); Host.components.Remove(c); }
			else o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.keep = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool keep;
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] readonly Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			// Unity gives an ordinary GameObject a plain Transform. This stub gives every object a
			// RectTransform, so a cast to RectTransform never fails here.
			trans = new RectTransform();
			trans.gameObject = this;
			components.Add(trans);
			Host.objects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (trans.parentT == null || trans.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (!was && now) Host.Activated(this);
			else if (was && !now) Host.Deactivated(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			Host.components.Add(c);
			if (!Host.building && activeInHierarchy) Host.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (var child in trans.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				if (mb && !destroyed) Host.Call(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		[NonSerialized] internal bool awoken, started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		[NonSerialized] public Vector3 localPosition;
		[NonSerialized] public Vector3 localScale = Vector3.one;
		[NonSerialized] public Vector3 eulerAngles;
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// Unity's world position also applies each parent's rotation and scale. Here it is
			// only the sum of local positions up the parent chain.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				Vector3 world = position;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = world;
				bool now = gameObject.activeInHierarchy;
				if (!was && now) Host.Activated(gameObject);
				else if (was && !now) Host.Deactivated(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
		public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
	}

	public class RectTransform : Transform { }

	/// <summary>
	/// The host's side: registered scene builders, the frame call, a reset, held keys and the sound log.
	/// </summary>
	public static class Host
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
		public static readonly List<string> SoundLog = new List<string>();
		public static string SceneName { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static bool building;
		internal static int frame;
		internal static string pendingLoad;
		internal static readonly List<Action> nextFrame = new List<Action>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static GameObject prefabRoot;

		/// <summary>An inactive root kept across loads: objects under it are prefabs that never run.</summary>
		public static Transform PrefabRoot
		{
			get
			{
				if (!prefabRoot)
				{
					prefabRoot = new GameObject("Prefabs");
					prefabRoot.active = false;
					prefabRoot.keep = true;
				}
				return prefabRoot.transform;
			}
		}

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		public static void Reset()
		{
			foreach (var o in objects.ToList()) DestroyObject(o);
			components.Clear();
			touching.Clear();
			nextFrame.Clear();
			HeldKeys.Clear();
			SoundLog.Clear();
			pendingLoad = null;
			SceneName = null;
			Time.timeScale = 1;
			Time.deltaTime = 0;
		}

		/// <summary>One frame: pending Starts, Updates, animators, 2D triggers, then a pending scene load.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			foreach (var action in nextFrame.ToList()) { nextFrame.Remove(action); action(); }
			while (true)
			{
				var pending = components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.started && m.isActiveAndEnabled).ToList();
				if (pending.Count == 0) break;
				foreach (var m in pending)
					if (!m.started && m.isActiveAndEnabled) { m.started = true; Call(m, "Start", null); }
			}
			foreach (var m in components.OfType<MonoBehaviour>().ToList())
				if (m.started && m.isActiveAndEnabled) Call(m, "Update", null);
			foreach (var a in components.OfType<Animator>().ToList())
				if (a.isActiveAndEnabled) a.Advance(Time.deltaTime * a.speed);
			Triggers();
			if (pendingLoad != null) Load();
		}

		static void Load()
		{
			string scene = pendingLoad;
			pendingLoad = null;
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyObject(o);
			touching.Clear();
			building = true;
			try { Scenes[scene](); }
			finally { building = false; }
			SceneName = scene;
			foreach (var c in components.ToList())
				if (!c.awoken && c.gameObject.activeInHierarchy) Awaken(c);
		}

		static void Triggers()
		{
			var live = components.OfType<BoxCollider2D>().Where(c => c.isActiveAndEnabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					BoxCollider2D a = live[i], b = live[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					// Unity sends trigger messages only when a trigger collider and a Rigidbody2D
					// are involved. Here any two enabled boxes whose centres and sizes overlap do,
					// and transform scale is ignored.
					if (Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y)
						now.Add((a, b));
				}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
			{
				pair.Item1.gameObject.SendMessage("OnTriggerEnter2D", pair.Item2);
				pair.Item2.gameObject.SendMessage("OnTriggerEnter2D", pair.Item1);
			}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
			{
				// 無効になったコライダーは何も送らずに離れる
				if (!pair.Item1.isActiveAndEnabled || !pair.Item2.isActiveAndEnabled) continue;
				pair.Item1.gameObject.SendMessage("OnTriggerExit2D", pair.Item2);
				pair.Item2.gameObject.SendMessage("OnTriggerExit2D", pair.Item1);
			}
			touching = now;
		}

		internal static void Awaken(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				Call(c, "OnEnable", null);
				if (c is Animator anim) anim.Enabled();
			}
		}

		internal static void Activated(GameObject go)
		{
			if (building) return;
			foreach (var c in go.components.ToList()) Awaken(c);
			foreach (var child in go.transform.children.ToList())
				if (child.gameObject.activeInHierarchy) Activated(child.gameObject);
		}

		internal static void Deactivated(GameObject go)
		{
			// Unity calls OnDisable on each enabled behaviour when its object goes inactive. This
			// stub sends nothing and only stops animators.
			foreach (var anim in go.components.OfType<Animator>()) anim.StopAll();
			foreach (var child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) Deactivated(child.gameObject);
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (var child in go.transform.children.ToList()) DestroyObject(child.gameObject);
			go.destroyed = true;
			foreach (var c in go.components) { c.destroyed = true; components.Remove(c); }
			go.transform.parentT?.children.Remove(go.transform);
			objects.Remove(go);
		}

		/// <summary>Calls a method by name, private ones included, with the value converted to its parameter.</summary>
		internal static void Call(Component target, string methodName, object value)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				methods[(type, methodName)] = method;
			}
			if (method == null) return;
			var parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { Convert(value, parameters[0].ParameterType) };
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(type.Name + "." + methodName + ": " + e.InnerException);
			}
		}

		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.active = source.active;
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition;
			ct.localScale = st.localScale;
			ct.eulerAngles = st.eulerAngles;
			ct.parentT = parent;
			parent?.children.Add(ct);
			map[source] = copy;
			map[st] = ct;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				components.Add(n);
				map[c] = n;
			}
			foreach (var child in st.children) CopyHierarchy(child.gameObject, ct, map);
			return copy;
		}

		internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(to, Map(f.GetValue(from), map));
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out object c) ? c : o;
			if (value is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
				return n;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(value.GetType());
				foreach (var e in list) n.Add(Map(e, map));
				return n;
			}
			return value;
		}
	}
}

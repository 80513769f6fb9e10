// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): objects with components, activation, the message calls, copies of
// prefabs and deferred destruction. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool keepOnLoad;
		string objName;
		static int nextID = 1;
		[NonSerialized] int instanceID = nextID++;

		public virtual string name { get { return objName; } set { objName = value; } }

		public int GetInstanceID() { return instanceID; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return instanceID; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Here the root of the object's hierarchy is kept on load even when the object has a
			// parent. In Unity, DontDestroyOnLoad works only for root GameObjects or components on
			// them, and it gives a warning for any other object.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original, null, null, Quaternion.identity, true); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Engine.Copy(original, parent, null, Quaternion.identity, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Copy(original, null, position, rotation, true);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Engine.Copy(original, parent, position, rotation, true);
		}

		public static Object Instantiate(Object original) { return Engine.Copy(original, null, null, Quaternion.identity, true); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Copy(original, null, position, rotation, true);
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType<Object>().FirstOrDefault(type.IsInstanceOfType); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy) {
					if (go is T g) found.Add(g);
					foreach (Component c in go.components) if (c is T t && !c.destroyed) found.Add(t);
				}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal Transform transformComp;
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Engine.Register(this);
			AddComponent(types.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, bool bare) { this.name = name; }

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return transformComp; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transformComp.parent == null || transformComp.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type) && transformComp != null) {
				if (type == transformComp.GetType() || type == typeof(Transform)) return transformComp;
				// a RectTransform replaces the plain Transform, keeping its place in the hierarchy
				Transform old = transformComp;
				Transform rect = (Transform)Activator.CreateInstance(type, true);
				rect.Attach(this);
				rect.TakePlaceOf(old);
				components[components.IndexOf(old)] = rect;
				components.Remove(rect);
				components.Insert(0, rect);
				transformComp = rect;
				return rect;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (c is Transform tr) transformComp = tr;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return Components<T>(false).FirstOrDefault(); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public T[] GetComponents<T>() { return Components<T>(false).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.Components<T>(false));
			foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			// This walk returns a match from an inactive object too. Without an includeInactive
			// argument, Unity's GetComponentInParent returns components only from active
			// GameObjects.
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		internal IEnumerable<T> Components<T>(bool dummy)
		{
			return components.Where(c => !c.destroyed).OfType<T>();
		}

		/// <summary>
		/// Here a tag that is not defined simply compares unequal and gives false. Unity reports an
		/// error when CompareTag is given a tag that is not defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string method) { foreach (Component c in components.ToList()) if (c is MonoBehaviour m) Engine.Call(m, method); }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && Engine.PathEndsWith(go, name)) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Here a tag that is not defined gives an empty array. Unity's FindGameObjectsWithTag
			// throws an exception when the tag does not exist.
			return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		internal void Attach(GameObject go) { owner = go; isAsset = go.isAsset; }

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		public bool CompareTag(string t) { return owner.tag == t; }

		public void SendMessage(string method) { owner.SendMessage(method); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && !isAsset && owner.activeInHierarchy) Engine.EnabledChanged(m, value);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Call(this, methodName)); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.Runs(routine)); }

		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.method == methodName); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil = -1f;
		internal Coroutine waitingFor;
		internal bool done;

		internal bool Runs(IEnumerator routine) { return stack.Contains(routine) || started == routine; }

		internal IEnumerator started;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		/// <summary>
		/// This class has only the one-type constructor and field. Unity's RequireComponent also
		/// takes two or three types, in m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

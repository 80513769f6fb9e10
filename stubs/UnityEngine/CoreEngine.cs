// Stand-in for the game engine's player loop, seen from the host: scene objects, the message
// calls in the engine's order, coroutines, Invoke, destruction at the end of the frame, scene
// loads, prefab copies and the asset registry. Time is simulated: a fixed frame of 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		public const float frameTime = 1f / 30f;
		public static Action<string> SceneBuilder;
		public static bool quitRequested;
		public static event Action Resetting;
		public static int frameCount;

		static List<GameObject> roots = new List<GameObject>();
		static List<MonoBehaviour> awaiting = new List<MonoBehaviour>();
		static List<MonoBehaviour> starting = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Action> frameHooks = new List<Action>();
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, Sprite[]> sheets = new Dictionary<string, Sprite[]>();
		static int building;
		static bool makingAsset;
		static string sceneToLoad;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time, repeat;
		}

		public static void Reset()
		{
			// the objects of a session before go as at the end of a run: their OnDestroy is called
			foreach (GameObject r in roots.ToList()) Guard(() => DestroyNow(r));
			roots.Clear(); awaiting.Clear(); starting.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); errors.Clear();
			assets.Clear(); sheets.Clear();
			building = 0; sceneToLoad = null; quitRequested = false; frameCount = 0;
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Reload();
			if (Resetting != null) Resetting();
		}

		// ---- assets ----

		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

		public static void RegisterSprites(string path, int frames)
		{
			Sprite[] sheet = new Sprite[frames];
			for (int i = 0; i < frames; i++) sheet[i] = new Sprite { name = path + "_" + i };
			sheets[path] = sheet;
			if (frames > 0) assets[path] = sheet[0];
		}

		public static GameObject MakeAsset(Func<GameObject> build)
		{
			makingAsset = true;
			try { return build(); }
			finally { makingAsset = false; }
		}

		internal static Object LoadAsset(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }

		internal static Object[] LoadSheet(string path)
		{
			Sprite[] sheet;
			if (sheets.TryGetValue(path, out sheet)) return sheet;
			Object o = LoadAsset(path);
			return o == null ? new Object[0] : new[] { o };
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			go.isAsset = makingAsset;
			if (!makingAsset) roots.Add(go);
		}

		internal static void RootChanged(GameObject go, bool isRoot)
		{
			if (go.isAsset) return;
			if (isRoot) roots.Add(go);
			else roots.Remove(go);
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject r in roots.ToList()) Walk(r.transform, all);
			return all;
		}

		static void Walk(Transform t, List<GameObject> all)
		{
			if (t.destroyed) return;
			all.Add(t.gameObject);
			foreach (Transform c in t.children) Walk(c, all);
		}

		/// <summary>The object's path ("a/b/c") ends with the given names.</summary>
		public static bool PathEndsWith(GameObject go, string path)
		{
			string[] parts = path.Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--) {
				if (t == null || t.name != parts[i]) return false;
				t = t.parent;
			}
			return true;
		}

		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		public static IEnumerable<GameObject> Roots() { return roots.ToList(); }

		// ---- messages ----

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
			methods[key] = m;
			return m;
		}

		/// <summary>Calls the named method if the script has it; a returned IEnumerator runs as a coroutine.</summary>
		public static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			object r;
			try { r = m.Invoke(mb, null); }
			catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (r is IEnumerator e2 && (name == "Start" || name.StartsWith("OnMouse"))) return StartCoroutine(mb, e2);
			return r;
		}

		public static void BeginBuild() { building++; }

		public static void EndBuild()
		{
			if (--building > 0) return;
			foreach (MonoBehaviour mb in awaiting.ToList())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.isAsset) return;
			awaiting.Add(mb);
			if (building == 0 && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			awaiting.Remove(mb);
			Call(mb, "Awake");
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) {
				Call(mb, "OnEnable");
				starting.Add(mb);
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset) return;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			Gather(go, scripts);
			foreach (MonoBehaviour mb in scripts) {
				if (mb.destroyed) continue;
				if (nowActive) {
					if (building > 0 && !mb.awoken) continue;
					if (!mb.awoken) Wake(mb);
					else if (mb.enabled) {
						Call(mb, "OnEnable");
						if (!mb.started && !starting.Contains(mb)) starting.Add(mb);
					}
				}
				else {
					if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
					StopCoroutines(mb, c => true);
				}
			}
		}

		static void Gather(GameObject go, List<MonoBehaviour> scripts)
		{
			scripts.AddRange(go.components.OfType<MonoBehaviour>());
			foreach (Transform c in go.transform.children.ToList())
				if (c.gameObject.activeSelf) Gather(c.gameObject, scripts);
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (!mb.awoken) return;
			Call(mb, enabled ? "OnEnable" : "OnDisable");
			if (enabled && !mb.started && !starting.Contains(mb)) starting.Add(mb);
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, started = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done) {
				if (c.owner.destroyed) { c.done = true; break; }
				if (c.waitingFor != null) {
					if (!c.waitingFor.done) return;
					c.waitingFor = null;
				}
				if (c.waitUntil >= 0) {
					if (Time.time < c.waitUntil - 1e-4f) return;
					c.waitUntil = -1f;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception) { c.done = true; coroutines.Remove(c); throw; }
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w) { c.waitUntil = Time.time + w.seconds; return; }
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				if (y is Coroutine other) { c.waitingFor = other; continue; }
				// A yielded null, or any value not handled above, resumes in the next frame; Unity
				// gives some such values, like an end-of-frame wait, their own timing.
				return;
			}
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) {
				c.done = true;
				coroutines.Remove(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && i.method == method);
		}

		/// <summary>Runs the action after the given game time, as an animation clip's event would.</summary>
		public static void After(MonoBehaviour owner, string method, float delay) { AddInvoke(owner, method, delay, -1f); }

		public static void AddFrameHook(Action hook) { frameHooks.Add(hook); }

		// ---- the frame ----

		public static void Frame()
		{
			frameCount++;
			Time.Advance(frameTime);
			while (starting.Count > 0) {
				List<MonoBehaviour> batch = starting.ToList();
				starting.Clear();
				foreach (MonoBehaviour mb in batch)
					if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled) {
						mb.started = true;
						Guard(() => Call(mb, "Start"));
					}
			}
			foreach (Invocation i in invokes.Where(i => Time.time >= i.time - 1e-4f).ToList()) {
				if (i.repeat >= 0) i.time += Math.Max(i.repeat, frameTime);
				else invokes.Remove(i);
				if (!i.owner.destroyed) Guard(() => Call(i.owner, i.method));
			}
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour mb in live) if (mb.started && mb.isActiveAndEnabled) Guard(() => Call(mb, "Update"));
			foreach (Action hook in frameHooks.ToList()) Guard(hook);
			foreach (Coroutine c in coroutines.ToList()) if (!c.done) Guard(() => Step(c));
			foreach (MonoBehaviour mb in live) if (mb.started && mb.isActiveAndEnabled) Guard(() => Call(mb, "LateUpdate"));
			Input.Clear();
			EndOfFrame();
		}

		/// <summary>Exceptions thrown by the scripts in the frames since the last Reset.</summary>
		public static List<Exception> errors = new List<Exception>();

		// As the engine does, a script's exception is logged and the frame goes on without it.
		static void Guard(Action act)
		{
			try { act(); }
			catch (Exception e) {
				errors.Add(e);
				Debug.Log(e);
			}
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects()) all.AddRange(go.components.OfType<MonoBehaviour>());
			return all;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / frameTime - 1e-3);
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in doomed.Where(d => Time.time >= d.Value - 1e-4f).ToList()) {
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			if (sceneToLoad != null) {
				string scene = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject r in roots.ToList()) if (!r.keepOnLoad) DestroyNow(r);
				StartScene(scene);
			}
		}

		public static void StartScene(string name)
		{
			BeginBuild();
			try { SceneBuilder(name); }
			finally { EndBuild(); }
		}

		internal static void LoadScene(string name) { sceneToLoad = name; }

		internal static void ScheduleDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy) go.SetActive(false);
				foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else roots.Remove(go);
				go.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken && !comp.isAsset) {
					if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
					StopCoroutines(mb, c => true);
					CancelInvokes(mb, null);
				}
				comp.gameObject.components.Remove(comp);
				awaiting.Remove(mb);
			}
			obj.destroyed = true;
		}

		// ---- copies ----

		internal static Object Copy(Object original, Transform parent, Vector3? position, Quaternion rotation, bool worldPositionStays)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a component comes back as the same object;
			// Unity's Instantiate makes a new copy of any object.
			if (source == null) return original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			BeginBuild();
			bool wasMakingAsset = makingAsset;
			makingAsset = false;
			GameObject copy;
			try {
				copy = Clone(source, map);
				foreach (KeyValuePair<object, object> pair in map.ToList())
					if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				copy.name = source.name + "(Clone)";
				copy.active = source.active;
				if (parent != null) copy.transform.SetParent(parent, worldPositionStays && position == null);
				if (position != null) {
					copy.transform.position = position.Value;
					copy.transform.rotation = rotation;
				}
			}
			finally {
				makingAsset = wasMakingAsset;
				EndBuild();
			}
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, true);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			roots.Add(go);
			foreach (Component c in source.components) {
				Component k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.Attach(go);
				go.components.Add(k);
				if (k is Transform t) go.transformComp = t;
				map[c] = k;
			}
			foreach (Transform child in source.transform.children) {
				GameObject kid = Clone(child.gameObject, map);
				kid.active = child.gameObject.active;
				roots.Remove(kid);
				kid.transformComp.parentTr = go.transformComp;
				go.transformComp.children.Add(kid.transformComp);
			}
			foreach (Component k in go.components) ComponentAdded(k);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					bool isEngineField = f.DeclaringType.Assembly == typeof(Engine).Assembly;
					// the engine copies what it saves: public fields and those marked to be saved
					if (!isEngineField && !engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array a) {
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)value) list.Add(Remap(o, map));
				return list;
			}
			// A delegate is carried over and retargeted onto the copy when its target is among the
			// copied objects; Unity does not save plain delegates, so its copy keeps the field's
			// initial value.
			if (value is Delegate d) {
				if (d.Target != null && map.TryGetValue(d.Target, out mapped)) return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
				return d;
			}
			if (value is Events.UnityEventBase ev) {
				Events.UnityEventBase copy = (Events.UnityEventBase)Activator.CreateInstance(type);
				FieldInfo f = typeof(Events.UnityEventBase).GetField("listeners", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				f.SetValue(copy, Remap(f.GetValue(ev), map));
				return copy;
			}
			// Any other value, such as a dictionary or a plain class, is returned as it is, so the
			// original and the copy share one instance; Unity deep-copies a serializable class and
			// leaves fields of types it cannot save at their initial value.
			return value;
		}
	}
}

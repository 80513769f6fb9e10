// Stand-in for the game engine's services and plain components: simulated time, the
// application (data folder, scene loads, quit), saved preferences, loaded assets, input set by the
// host, the log, the screen, cameras, sprites, audio, animators and colliders. Nothing is drawn or
// played: these keep their values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }

		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			time += deltaTime;
			unscaledTime += dt;
		}

		internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0f; scale = 1f; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath
		{
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }

		// this machine has no network
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static void LoadLevel(string name) { Engine.LoadScene(name); }

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		static Dictionary<string, string> Values
		{
			get {
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				if (values == null || file != path) {
					file = path;
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		// each change is kept at once, as a phone keeps it when the game is closed
		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
			Save();
		}

		public static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value)); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadAsset(path); }

		public static T Load<T>(string path) where T : Object { return Engine.LoadAsset(path) as T; }

		/// <summary>
		/// Gives the frames registered for a sheet, or else the one asset at the path; unlike
		/// Unity, it does not gather every asset under a folder.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return Engine.LoadSheet(path).OfType<T>().ToArray(); }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouseDown;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		/// <summary>
		/// Only button 0 can ever be down here, while Unity reports the other mouse buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		/// <summary>The host presses a key for one frame.</summary>
		public static void PressKey(KeyCode key) { keys.Add(key); }

		/// <summary>The host presses the mouse button at a screen position for one frame.</summary>
		public static void PressMouse(Vector3 position) { mouseDown = true; mousePosition = position; }

		internal static void Clear() { keys.Clear(); mouseDown = false; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values that the host may overwrite, unlike Unity, where these are read-only and
		/// come from the device.
		/// </summary>
		public static int width = 720, height = 1280;
		public static float dpi = 320f;
	}

	public static class ColorUtility
	{
		/// <summary>Reads "#RRGGBB" or "#RRGGBBAA".</summary>
		public static bool TryParseHtmlString(string html, out Color color)
		{
			color = Color.white;
			string hex = html.TrimStart('#');
			uint v;
			// Only six or eight hex digits are read, with or without a leading '#'; Unity also
			// accepts #RGB and #RGBA forms and colour names.
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return false;
			if (hex.Length == 6) v = v << 8 | 0xFF;
			color = new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	/// <summary>A download: this machine has no network, so each one ends at once with an error.</summary>
	public class WWW
	{
		public WWW(string url) { }

		public bool isDone { get { return true; } }

		public string error { get { return "no network"; } }

		public byte[] bytes { get { return new byte[0]; } }
	}

	public class TextAsset : Object
	{
		public string text;

		public override string ToString() { return text; }
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		// a copy, as the engine gives it: changing the copy changes nothing
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }

		float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Treats the camera as orthographic and unrotated, and the result's z is p.z itself;
			// Unity reads p.z as a distance in front of the camera, so for a camera at z = -10 and
			// p.z = 10 Unity gives z = 0 where this gives 10.
			return new Vector3(c.x + (p.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2f * orthographicSize, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3(p.x / (Screen.width * rect.width), p.y / (Screen.height * rect.height), p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width * rect.width, v.y * Screen.height * rect.height, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop or Pause, even for a clip that does not loop; in Unity
		/// it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }

		public void PlayDelayed(float delay) { isPlaying = true; }

		public void PlayOneShot(AudioClip clip) { }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public void Stop() { isPlaying = false; }

		public void Pause() { isPlaying = false; }

		public void UnPause() { isPlaying = true; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D { }

	public class PolygonCollider2D : Collider2D { }

	public class Animation : Behaviour
	{
		public bool Play() { return true; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, int> ints = new Dictionary<string, int>();
		HashSet<string> triggers = new HashSet<string>();
		// calls that an animation clip makes when the parameter that starts it is set
		public List<ClipEvent> clipEvents = new List<ClipEvent>();

		public class ClipEvent
		{
			public string parameter, method;
			public int value;
			public float delay;
		}

		public void SetTrigger(string name)
		{
			// The trigger stays set until ResetTrigger is called; in Unity a transition that uses
			// a trigger also clears it.
			triggers.Add(name);
			Fire(name, 0);
		}

		public void ResetTrigger(string name) { triggers.Remove(name); }

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
			Fire(name, value);
		}

		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }

		public void Play(string stateName) { }

		public bool IsTriggerSet(string name) { return triggers.Contains(name); }

		void Fire(string parameter, int value)
		{
			foreach (ClipEvent e in clipEvents.Where(e => e.parameter == parameter && e.value == value))
				foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
					if (Engine.FindMethod(mb.GetType(), e.method) != null) Engine.After(mb, e.method, e.delay);
		}
	}
}

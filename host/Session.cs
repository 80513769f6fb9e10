using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The engine's part seen by a user: starts the game on a data folder, runs frames, and carries
/// out the typed commands (show, click, toggle, type, choose, tap, drag, key, wait).
/// </summary>
public class Session
{
	public Session(string dataDir)
	{
		if (dataDir != null) Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Engine.Reset();
		Assets.Register();
		GameBoard.tileTypesObject = null;
		GameBoard.tileSprites = GameBoard.ladderSprites = GameBoard.snakeSprites = GameBoard.batSprites = null;
		GameSettings.Load();
		Engine.SceneBuilder = Scenes.Build;
		Engine.StartScene("Scene01");
		Engine.Frame();
	}

	public bool Quit { get { return Engine.quitRequested; } }

	/// <summary>Carries out one command line and returns what it prints.</summary>
	public string Do(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : null;
		StringBuilder output = new StringBuilder();
		switch (words[0]) {
			case "show":
				return Show();
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return "";
			case "key":
				Input.PressKey(KeyCode.Escape);
				break;
			case "click":
				Use<Button>(arg, output, b => { if (b.interactable) b.onClick.Invoke(); });
				break;
			case "toggle":
				Use<Toggle>(arg, output, t => { if (t.interactable) t.isOn = !t.isOn; });
				break;
			case "type":
				Use<InputField>(arg, output, f => {
					if (!f.interactable) return;
					f.text = rest ?? "";
				});
				break;
			case "choose":
				Use<Dropdown>(arg, output, d => { if (d.interactable) d.value = int.Parse(rest); });
				break;
			case "tap":
				Use<Transform>(arg, output, t => Tap(t.gameObject));
				break;
			case "drag":
				GameObject target = null;
				Use<Transform>(rest, output, t => target = t.gameObject);
				if (target != null) Use<Transform>(arg, output, t => Drag(t.gameObject, target));
				break;
			default:
				return "unknown command: " + words[0] + "\n";
		}
		Engine.Frame();
		return output.ToString();
	}

	/// <summary>The visible objects whose path ends with the given names and that carry a T.</summary>
	public static List<T> Find<T>(string path) where T : Component
	{
		return Engine.SceneObjects().Where(go => Engine.PathEndsWith(go, path) && Visible(go))
			.Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();
	}

	void Use<T>(string path, StringBuilder output, Action<T> act) where T : Component
	{
		List<T> found = path == null ? new List<T>() : Find<T>(path);
		if (found.Count == 1) {
			act(found[0]);
			return;
		}
		output.AppendLine((found.Count == 0 ? "no " : "more than one ") + typeof(T).Name + " at " + path);
		foreach (T c in found) output.AppendLine("  " + Engine.PathOf(c.gameObject));
		if (found.Count == 0)
			foreach (GameObject go in Engine.SceneObjects().Where(go => path != null && go.name == path.Split('/').Last() && Visible(go)))
				output.AppendLine("  " + Engine.PathOf(go));
	}

	static void Tap(GameObject go)
	{
		PointerEventData e = new PointerEventData();
		var downs = go.GetComponents<IPointerDownHandler>();
		var ups = go.GetComponents<IPointerUpHandler>();
		var clicks = go.GetComponents<IPointerClickHandler>();
		if (downs.Length + ups.Length + clicks.Length > 0) {
			foreach (IPointerDownHandler h in downs) h.OnPointerDown(e);
			// held for a frame, for what acts while the pointer is down
			if (downs.Length > 0 && ups.Length > 0) Engine.Frame();
			foreach (IPointerUpHandler h in ups) h.OnPointerUp(e);
			foreach (IPointerClickHandler h in clicks) h.OnPointerClick(e);
			return;
		}
		if (!TakesMouse(go)) return;
		Input.PressMouse(ScreenPoint(go));
		go.SendMessage("OnMouseDown");
		go.SendMessage("OnMouseOver");
		Engine.Frame();
		go.SendMessage("OnMouseUp");
	}

	static void Drag(GameObject go, GameObject target)
	{
		PointerEventData e = new PointerEventData { position = target.transform.position, delta = target.transform.position - go.transform.position };
		IBeginDragHandler[] begins = go.GetComponents<IBeginDragHandler>();
		if (begins.Length == 0 && go.GetComponents<IDragHandler>().Length == 0) {
			// a world object: pressed, held half a second, moved onto the target and released
			if (!TakesMouse(go)) return;
			Input.PressMouse(ScreenPoint(go));
			go.SendMessage("OnMouseDown");
			Engine.Run(0.5f);
			Input.PressMouse(ScreenPoint(target));
			go.SendMessage("OnMouseDrag");
			Engine.Frame();
			go.SendMessage("OnMouseUp");
			return;
		}
		// the press reaches the nearest object that takes it, such as the slot holding the item
		Transform pressed = go.transform;
		while (pressed != null && pressed.GetComponents<IPointerDownHandler>().Length == 0) pressed = pressed.parent;
		if (pressed != null) foreach (IPointerDownHandler h in pressed.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
		foreach (IBeginDragHandler h in begins) h.OnBeginDrag(e);
		foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(e);
		for (Transform t = target.transform; t != null; t = t.parent)
			foreach (IDropHandler h in t.GetComponents<IDropHandler>()) h.OnDrop(e);
		foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
	}

	/// <summary>The mouse reaches a world object unless all its colliders are off.</summary>
	static bool TakesMouse(GameObject go)
	{
		Collider2D[] colliders = go.GetComponents<Collider2D>();
		return colliders.Length == 0 || colliders.Any(c => c.enabled);
	}

	static Vector3 ScreenPoint(GameObject go)
	{
		return Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(go.transform.position);
	}

	/// <summary>Active, under no hidden canvas group, and at no zero scale.</summary>
	public static bool Visible(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		for (Transform t = go.transform; t != null; t = t.parent) {
			CanvasGroup cg = t.GetComponent<CanvasGroup>();
			if (cg != null && cg.alpha <= 0f) return false;
			if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
		}
		return true;
	}

	static bool TakesInput(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent) {
			CanvasGroup cg = t.GetComponent<CanvasGroup>();
			if (cg != null && !cg.interactable) return false;
		}
		Selectable s = go.GetComponent<Selectable>();
		return s == null || s.interactable;
	}

	/// <summary>The tile object nearest to the object's position.</summary>
	static string TileAt(GameObject go, List<GameObject> tiles)
	{
		GameObject nearest = tiles.OrderBy(t => Vector3.Distance(t.transform.position, go.transform.position)).FirstOrDefault();
		return nearest == null ? "" : " on " + nearest.name;
	}

	/// <summary>The screen: each visible element by its path, with its content.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		List<GameObject> tiles = Engine.SceneObjects().Where(t => t.GetComponent<TileObjectMethod>() != null && Visible(t)).ToList();
		foreach (GameObject go in Engine.SceneObjects()) {
			if (!Visible(go)) continue;
			string content = null, tile = "";
			if (go.GetComponent<Text>() != null) content = "\"" + go.GetComponent<Text>().text + "\"";
			else if (go.GetComponent<Toggle>() != null) content = go.GetComponent<Toggle>().isOn ? "[on]" : "[off]";
			else if (go.GetComponent<InputField>() != null) content = "<" + go.GetComponent<InputField>().text + ">";
			else if (go.GetComponent<Dropdown>() != null) {
				Dropdown d = go.GetComponent<Dropdown>();
				content = "{" + (d.value < d.options.Count ? d.options[d.value].text : d.value.ToString()) + "}";
			}
			else if (go.GetComponent<Button>() != null) content = "(button)";
			else if (go.GetComponent<Collider2D>() != null || go.GetComponent<GamePlayer>() != null) {
				// a world object the mouse may reach, or a piece whose sprite is on, by the art it
				// shows and where it stands
				SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
				if (go.GetComponent<GamePlayer>() != null && !renderer.enabled) continue;
				Sprite sprite = renderer == null ? null : renderer.sprite;
				content = "<" + (sprite == null ? "" : sprite.name) + ">" + (TakesMouse(go) ? "" : " (disabled)");
				if (go.GetComponent<TileObjectMethod>() == null) tile = TileAt(go, tiles);
			}
			if (content == null) continue;
			if (!TakesInput(go)) content += " (disabled)";
			sb.AppendLine(Engine.PathOf(go) + " " + content + tile);
		}
		return sb.ToString();
	}
}

// Stand-in for the game engine's UnityEngine.UI: buttons, toggles and their groups, input fields,
// dropdowns, scroll views, texts, images and layout elements, with the engine's Canvas and
// CanvasGroup. They keep their values and raise their events; nothing is drawn or laid out.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;

		// Nothing is laid out, so there is nothing to bring up to date.
		public static void ForceUpdateCanvases() { }
	}

	// Fades its object and the children, and lets them take input or not.
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	// The base of the elements that take input; one that is not interactable ignores the user.
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();

		// The image the button shows: the one on its own object.
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Toggle : Selectable
	{
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool on;
		ToggleGroup toggleGroup;

		// Raises onValueChanged only when the value changes. In a group (while the toggle is active)
		// turning one on turns the others off, and a group that does not allow switching off keeps
		// its last toggle on.
		public bool isOn
		{
			get { return on; }
			set { Set(value, true); }
		}

		internal void Set(bool value, bool groupRules)
		{
			if (value == on) return;
			bool grouped = groupRules && toggleGroup != null && isActiveAndEnabled;
			if (grouped && !value && !toggleGroup.allowSwitchOff && !toggleGroup.AnyOtherOn(this)) return;
			on = value;
			if (grouped && on) toggleGroup.TurnOffOthers(this);
			onValueChanged.Invoke(on);
		}

		// Joining a group while on turns the group's other toggles off.
		public ToggleGroup group
		{
			get { return toggleGroup; }
			set {
				if (toggleGroup != null) toggleGroup.toggles.Remove(this);
				toggleGroup = value;
				if (toggleGroup == null) return;
				if (!toggleGroup.toggles.Contains(this)) toggleGroup.toggles.Add(this);
				if (on && isActiveAndEnabled) toggleGroup.TurnOffOthers(this);
			}
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
		internal List<Toggle> toggles = new List<Toggle>();

		internal bool AnyOtherOn(Toggle toggle)
		{
			toggles.RemoveAll(t => t == null);
			return toggles.Exists(t => t != toggle && t.isOn);
		}

		internal void TurnOffOthers(Toggle toggle)
		{
			toggles.RemoveAll(t => t == null);
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}

		public void SetAllTogglesOff()
		{
			toggles.RemoveAll(t => t == null);
			foreach (Toggle t in toggles.ToArray()) t.Set(false, false);
		}
	}

	public class InputField : Selectable
	{
		public enum LineType { SingleLine, MultiLineNewline }

		public LineType lineType;
		// 0 means no limit.
		public int characterLimit;
		// The text element that shows the content.
		public Text textComponent;
		string content = "";

		// Text longer than characterLimit is cut to it, as when the user types.
		public string text
		{
			get { return content; }
			set {
				content = value ?? "";
				if (characterLimit > 0 && content.Length > characterLimit) content = content.Substring(0, characterLimit);
				if (textComponent != null) textComponent.text = content;
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData() { }

			public OptionData(string text) { this.text = text; }
		}

		public List<OptionData> options = new List<OptionData>();
		public UnityEvent<int> onValueChanged = new UnityEvent<int>();
		int chosen;

		// The index of the chosen option; raises onValueChanged only when it changes.
		public int value
		{
			get { return chosen; }
			set {
				if (value == chosen) return;
				chosen = value;
				onValueChanged.Invoke(chosen);
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		// 1 is the top of the content, 0 the bottom.
		public float verticalNormalizedPosition = 1f;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class LayoutElement : MonoBehaviour
	{
		public float preferredHeight = -1f;
	}
}

/*
 * Binds one player entry to its UI. Awake finds the button, selection toggle, name text, image and
 * auto toggle under ItemBody and hooks up their listeners. OnInstantiated then copies the name,
 * id, colour sprite, selection state and auto flag from the Player data. Every auto-toggle change,
 * whether made by the user or by SetTogAutoValue, is reported once through TogAutoChanged with
 * this item's ID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ObjectPlayerItemController : ObjectItemController
{
	public Image playerImage;
	public Toggle togAuto;

	void Awake()
	{
		// Transform.Find returns null for a missing child, so a renamed node under ItemBody fails
		// here with a null reference.
		button = transform.Find("ItemBody").GetComponent<Button>();
		togSelect = transform.Find("ItemBody").Find("TogSelection").GetComponent<Toggle>();
		itemName = transform.Find("ItemBody").Find("PlayerImage").Find("BackgroundName").Find("TxtBody").GetComponent<Text>();
		playerImage = transform.Find("ItemBody").Find("PlayerImage").GetComponent<Image>();
		togAuto = transform.Find("ItemBody").Find("TogAuto").GetComponent<Toggle>();
		button.onClick.AddListener(OnClicked);
		togSelect.onValueChanged.AddListener(OnTogSelectValueChanged);
		togAuto.onValueChanged.AddListener(OnTogAutoChanged);
		scaleVal = 1.2f;
		scaleTime = 0.3f;
	}
	public event System.Action<bool, int> TogAutoChanged;

	public override void OnInstantiated(SelectableObjectWithIdentifier d)
	{
		data = d;
		itemName.text = data.name;
		ID = data.id;
        Player playerData = (Player) data;
		// The cast requires data to be a Player. playerColorID indexes GameSettings.playersSprite
		// directly, so it must be in range.
		playerImage.sprite = GameSettings.playersSprite[playerData.playerColorID];
		SetTogSelectValue(data.isSelected);
		SetTogAutoValue(playerData.automatic);
	}

	public void SetTogAutoInteractivity(bool val)
	{
		// True locks the auto toggle and dims it to half alpha; false unlocks it and makes it
		// fully opaque.
		togAuto.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = !val;
		togAuto.gameObject.GetComponent<CanvasGroup>().interactable = !val;
		SetTogAutoTransparency(val);
	}

	public void SetTogAutoTransparency(bool val)
	{
		if (val) {
			togAuto.gameObject.GetComponent<CanvasGroup>().alpha = 0.5f;
		} else {
			togAuto.gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
		}
	}

	public void OnTogAutoChanged(bool val)
	{
		if (TogAutoChanged != null) {
			TogAutoChanged(val, ID);
		}
	}

	// Set the AUTO / MANUAL toggle value
	public void SetTogAutoValue(bool val)
	{
		// Set the toggle; a change fires onValueChanged, which raises TogAutoChanged
		bool unchanged = togAuto.isOn == val;
		togAuto.isOn = val;
		// Trigger the toggle changed event, unless the change above already did
		if (unchanged && TogAutoChanged != null) {
			TogAutoChanged(val, ID);
		}
	}

	public void SetImagePlayerColor(int i)
	{
		playerImage.sprite = GameSettings.playersSprite[i];
	}


}

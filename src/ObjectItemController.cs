using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A row of a selectable list: a button, a selection toggle and a name, bound to one item of data.
/// Rows that find their parts by name do it in their own Awake, which then runs instead of this one.
/// </summary>
public class ObjectItemController : MonoBehaviour
{
	public Button button;
	public Toggle togSelect;
	public Text itemName;

	public SelectableObjectWithIdentifier data;
	public int ID;

	// Size and duration of the highlight swell.
	public float scaleVal = 1.1f;
	public float scaleTime = 0.3f;

	public event Action<int> Clicked;
	public event Action<bool, int> TogSelectValueChanged;
	public event Action<ObjectItemController> ItemHighlighted;

	void Awake()
	{
		button.onClick.AddListener(OnClicked);
		togSelect.onValueChanged.AddListener(OnTogSelectValueChanged);
	}

	public virtual void OnInstantiated(SelectableObjectWithIdentifier d)
	{
		data = d;
		itemName.text = data.name;
		ID = data.id;
		SetTogSelectValue(data.isSelected);
	}

	public void OnClicked()
	{
		if (Clicked != null) {
			Clicked(ID);
		}
	}

	public void OnTogSelectValueChanged(bool val)
	{
		if (TogSelectValueChanged != null) {
			TogSelectValueChanged(val, ID);
		}
	}

	public void HighlightItemByScaling()
	{
		LeanTween.scale(gameObject, new Vector3(scaleVal, scaleVal, 1f), scaleTime);
		LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), scaleTime).setDelay(scaleTime);
		if (ItemHighlighted != null) {
			ItemHighlighted(this);
		}
	}

	public void SetTogSelectValue(bool val)
	{
		togSelect.isOn = val;
	}

	// Inverted: true locks the toggle (the list is in delete mode), false frees it.
	public void SetTogSelectInteractivity(bool val)
	{
		togSelect.interactable = !val;
	}

	public void SetToggleSelectVisibility(bool val)
	{
		togSelect.gameObject.SetActive(val);
	}

	public void SetName(string n)
	{
		itemName.text = n;
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-board row: besides the name and toggle, a box for each tile colour the board uses, its
/// size, and a mark shown when the board suits the selected players.
/// </summary>
public class ObjectGbItemController : ObjectItemController
{
	public OnOffItemContainer colorBoxes;
	public Text txtDimension;
	public GameObject highlight;

	// nColor[i] is the number of tiles of colour i; box i shows only if it is above 0.
	public void SetActiveColorBoxes(int[] nColor)
	{
		colorBoxes.SetActiveItem(nColor);
	}

	public void PutGbDimensionInfo(int height, int width)
	{
		txtDimension.text = height.ToString() + "x" + width.ToString();
	}

	public void SetHighlightVisibility(bool val)
	{
		highlight.SetActive(val);
	}

	public void EnableToggleSelection(bool val)
	{
		togSelect.interactable = val;
	}
}

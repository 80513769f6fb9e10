using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that tweens between two anchored positions along one axis.
/// </summary>
public class SlidingPanelController : MonoBehaviour {

	private RectTransform rect;

	public float slideTime;
	public int slidingDir; // 0 for Horizontal, 1 for Vertical

	public Vector2 posOpen;
	public Vector2 posClose;

	public Button btnContr; // the button for controlling the activation of the panel 
	private CanvasGroup cgBtnContr;

	public bool displayStatus {
		get;
		private set;
	}

	// Use this for initialization
	void Start () {

		rect = GetComponent<RectTransform>();

		if (btnContr != null)
		{
			btnContr.onClick.AddListener(Open); // just for fast debuggin
			
			cgBtnContr = btnContr.GetComponent<CanvasGroup>();
		}

		// Only the sliding axis comes from the inspector values; the other axis keeps the current
		// position so the panel never drifts sideways.
		if (slidingDir == 0) // need to apply to y dimension 
		{
			posOpen = new Vector2(posOpen.x, rect.anchoredPosition.y);
			posClose = new Vector2(posClose.x, rect.anchoredPosition.y);
		}
		else if (slidingDir == 1) // vice versa 
		{
			posOpen = new Vector2(rect.anchoredPosition.x, posOpen.y);
			posClose = new Vector2(rect.anchoredPosition.x, posClose.y);
		}
	}

	/// <summary>
	/// Open(true) moves to posClose and Open(false) to posOpen; the field names are the reverse of
	/// what the method does.
	/// </summary>
	public void Open(bool val)
	{
		if (val) {

			LeanTween.move (rect, posClose, slideTime).setEase (LeanTweenType.linear);
			displayStatus = true;
		} 
		else {
			LeanTween.move (rect, posOpen, slideTime).setEase (LeanTweenType.linear);
			displayStatus = false;
		}
	}

	/// <summary>
	/// The parameterless overloads only tween when the state changes, so repeated clicks don't
	/// restart the animation.
	/// </summary>
	public void Open()
	{
		if (displayStatus == false)
			Open(true);
	}

	public void Close()
	{
		if (displayStatus == true)
			Open(false);
	}

	public void ShowControllerButton(bool val)
	{
		PanelEngine.ShowPanelWithScaling(cgBtnContr, val);
	}
}

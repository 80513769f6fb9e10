using UnityEngine;
using UnityEngine.UI;

public class ToggleDeleteModeController : MonoBehaviour {

	Toggle toggle;
	CompoundButton cp;

	CanvasGroup background;
	CanvasGroup checkmark;

	public CanvasGroup btnBack; // in certain cases we need also to control the visblity of the back button when this is set to on

	Color graydark, graylight; // gray color used for highlighting the text field in the corner - in accordingly

	// Use this for initialization
	void Start () {
		// parse the colors
		graylight = new Color();
		// Same colour as graydark but with a lower alpha, used when the toggle is not
		// interactable.
		ColorUtility.TryParseHtmlString ("#5C595998", out graylight);
		graydark = new Color();
		ColorUtility.TryParseHtmlString ("#5C5959FF", out graydark);

		// initialize the components

		toggle = GetComponent<Toggle> ();
		background = transform.Find ("Background").GetComponent<CanvasGroup> ();
		checkmark = transform.Find ("Checkmark").GetComponent<CanvasGroup> ();

		toggle.onValueChanged.AddListener (OnToggleValueChanged);

	}

	public Toggle GetToggle () {
		return toggle;
	}

	void OnToggleValueChanged (bool val) {
		// When delete mode is on, the background and the optional back button are hidden through
		// alpha only; they can still receive input.
		if (val) {

			background.alpha = 0.0f;
			if (btnBack != null)
				btnBack.alpha = 0.0f;
		} else {

			background.alpha = 1.0f;
			if (btnBack != null)
				btnBack.alpha = 1.0f;
		}
	}

	public void SetToggleInteractivity (bool val) {
		toggle.interactable = val;
		if (val) {
			checkmark.GetComponent<Image> ().color = graydark;
		} else {
			checkmark.GetComponent<Image> ().color = graylight;
		}
	}
}

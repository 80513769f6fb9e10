using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forwards clicks to ButtonClicked subscribers; the button is only wired up in Start.
/// </summary>
public class ButtonProp : MonoBehaviour {
	// class is used for the buttons which are included on the blocks => for instance for activating a fight

	public event System.Action ButtonClicked;
	private Button btnObj;
	public PanelInputBoxController panInput;

	public string btnName;
	private string btnContent;

	// Use this for initialization
	void Start () {
		btnObj = gameObject.GetComponent<Button>();
		btnObj.onClick.AddListener(OnButtonClicked);
	}

	// is registered as click listener in Start method
	private void OnButtonClicked() {
		// send "button clicked" message to anyone who's interested
		if (ButtonClicked != null)
			ButtonClicked();
	}
}

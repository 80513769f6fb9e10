using UnityEngine;
using UnityEngine.UI;

public class ButtonGameBoardObjectLink : MonoBehaviour {
	// class is used for the buttons which are NOT on the game board but associated to the block and have to be removed (destroyed) if the block is destroyed
	// e.g.: button for clicking to a chest or button for activating an event which is associated to a block i.e. displayed on the block and not affecting the board itself

	private	Button		btn;
	/// <summary>
	/// Sent to listeners on click so one handler can tell several linked buttons apart.
	/// </summary>
	public	int			btnID;

	// Use this for initialization
	void Awake () {
		btn = GetComponent<Button>();
		btn.onClick.AddListener(OnButtonClicked);
	}

	public event System.Action<int> ButtonClickHandler;

	/// <summary>
	/// Does nothing when no listener is subscribed.
	/// </summary>
	public void OnButtonClicked() {
		// send the button's ID to anyone who's interested
		if (ButtonClickHandler != null)
			ButtonClickHandler(this.btnID);
	}
}

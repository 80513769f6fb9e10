/*
 * Toggles whether the Button on this object accepts clicks. The Button is fetched in Awake, so it
 * is unset before Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnDiceRollerController : MonoBehaviour {

	private Button btnDiceActivator;

	// Use this for initialization
	void Awake () {
		btnDiceActivator				= GetComponent<Button>();
	}

	public void MakeButtonDiceRollerInteractable() {
		btnDiceActivator.interactable = true;
	}

	public void MakeButtonDiceRollerNotInteractable() {
		btnDiceActivator.interactable = false;
	}
}

/*
 * Relays clicks from a set of buttons as one ButtonClicked event. The event carries the int
 * supplied by each button's ButtonGameBoardObjectLink.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionButtons : MonoBehaviour {

	public event System.Action<int> ButtonClicked;					//detecting when clicking on a button
	public Button[] btnSelections;
	private int nBtn;

	void Start(){
		nBtn = btnSelections.Length;

		for(int i=0; i<nBtn; i++){
			// Every button needs a ButtonGameBoardObjectLink component for this subscription.
			btnSelections[i].GetComponent<ButtonGameBoardObjectLink>().ButtonClickHandler += OnButtonClicked;
		}
	}

	public void OnButtonClicked(int i){
		if (ButtonClicked != null) {
			ButtonClicked (i);
		}
	}

}

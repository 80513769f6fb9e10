using UnityEngine;
using UnityEngine.UI;

public class PanelWithMultipleOutdoor : MonoBehaviour {
	// Parent panel notifies closing/freezing of its child panels based on doors it leads to (this script).
	PanelStandAloneController panNav;

	// Buttons which are page navigators.
	public Button[] btnDoors;
	// Panels behind doors.
	public PanelStandAloneController[] panelBehindDoors;

	int numDoors;

	// Use this for initialization
	void Start () {
		panNav = GetComponent<PanelStandAloneController>();

		numDoors = btnDoors.Length;
		// panelBehindDoors must be at least as long as btnDoors; each door index opens the panel
		// with the same index.
		for( int i = 0; i < numDoors; i++ ) {
			// Copied to a local so each listener captures its own panel and not the loop variable.
			PanelStandAloneController pan = panelBehindDoors[i];

			btnDoors[i].onClick.AddListener( () => {
				pan.OpenPanel( panNav, panNav.id );
			});
			btnDoors[i].onClick.AddListener( () => {
				// OpenPanel has already closed this panel as the caller, so it is closed only if still
				// open and PanelClosed fires once per door click.
				if( panNav.isOpen ) panNav.ClosePanel();
			});
		}
	}

	public void SetButtonInteractivity( int i, bool val) {
		btnDoors[i].interactable = val;
	}

	public void SetAllButtonInteractivity( bool val ) {
		foreach( var btn in btnDoors ) {
			btn.interactable = val;
		}
	}

}

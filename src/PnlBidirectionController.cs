using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( CanvasGroup ) )]
// PnlBidirectionController inherits PnlOneDirectionBackController.
public class PnlBidirectionController : PnlOneDirectionBackController {
	// Panel which is opened by next button in the control panel.
	public PanelStandAloneController nextPanel;
	public Button btnNext;

	/// <summary>
	/// This Awake hides the base class's private Awake if it has one, so ownPanel is set here;
	/// isOpen is not reset in this Awake.
	/// </summary>
	void Awake() {
		ownPanel = gameObject.GetComponent<CanvasGroup>();

		if( btnNext != null ) {
			btnNext.onClick.AddListener( OpenNextPanel );
		}
		if( btnBack != null ) {
			btnBack.onClick.AddListener( OpenPreviousPanel );
		}
	}

	public void OpenNextPanel() {
		// Passes this panel as caller, so it is closed when the next panel opens.
		nextPanel.OpenPanel( this, id );
	}

	// Assign panel to open when the next button is clicked.
	public void SetNextPanel( PanelStandAloneController p ) {
		nextPanel = p;
	}
}

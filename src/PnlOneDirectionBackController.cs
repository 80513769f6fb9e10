/*
 * Panel that returns to one stored previous panel: its back button reopens prevPanel, passing this
 * panel and its id, and then raises ButtonBackClicked, so subscribers run after the previous panel
 * has been asked to open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlOneDirectionBackController : PanelStandAloneController {
	public PanelStandAloneController prevPanel;
	public Button btnBack;

	public event System.Action ButtonBackClicked;

	void Awake () {
		ownPanel = gameObject.GetComponent<CanvasGroup> ();

		if (btnBack != null) {
			btnBack.onClick.AddListener (OpenPreviousPanel);
			btnBack.onClick.AddListener (() => {
				if (ButtonBackClicked != null){
					ButtonBackClicked();
				}
			});
		}
	}

	public void OpenPreviousPanel(){
		if (prevPanel != null) {
			prevPanel.OpenPanel (this, id);
		}
	}

	public void SetPreviousPanel(PanelStandAloneController prev){
		prevPanel = prev;
	}
}

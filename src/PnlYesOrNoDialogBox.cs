/*
 * Provides a modal yes/no dialog. OpenPanel shows it with scaling and can freeze or close a caller
 * panel; Ok or Cancel records the answer, hides the dialog, restores the caller, raises
 * PanelClosed with the answer and then the button's own event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PnlYesOrNoDialogBox : MonoBehaviour, IPanelYesNoDialogBox, IPanelWarningDialogBox {

	public Text header;
	public Button btnOk;
	public Button btnCancel;

	public event Action ButtonOkClicked;
	public event Action ButtonCancelClicked;
	public event Action PanelOpened;
	public event Action<bool> PanelClosed;

	PanelStandAloneController caller;

	/// <summary>
	/// The answer passed to PanelClosed.
	/// </summary>
	bool ok;
	public bool displayed = false;
	public PanelInputBoxController.MasterPanelMode masterMode;

	void Start() {
		btnOk.onClick.AddListener(() => OnButtonOkClicked());
		btnCancel.onClick.AddListener(() => OnButtonCancelClicked());
	}

	public void SetHeaderText (string s) {
		header.text = s;
	}

	public void OnButtonOkClicked () {
		ok = true;
		// ClosePanel runs first, so PanelClosed(true) fires before ButtonOkClicked. Unlike Cancel,
		// Ok keeps the subscribers.
		ClosePanel();
		if (ButtonOkClicked != null) {
			ButtonOkClicked();
		}
		displayed = false;
	}

	public void OnButtonCancelClicked() {
		ok = false;
		ClosePanel();
		if (ButtonCancelClicked != null) {
			ButtonCancelClicked();
		}
		// Cancel drops every subscriber, so listeners must be added again for the next use.
		RemoveEventListener();
		displayed = false;
	}

	public void RemoveEventListener() {
		ButtonOkClicked = null;
		ButtonCancelClicked = null;
		PanelOpened = null;
		PanelClosed = null;
	}

	public void OpenPanel (string msg) {
		displayed = true;
		SetHeaderText(msg);
		PanelEngine.ShowPanelWithScaling(gameObject.GetComponent<CanvasGroup>(), true);
		OnPanelOpened();
	}

	/// <summary>
	/// Freezed freezes the master and any other mode closes it. OnPanelClosed undoes this with
	/// FreePanel or OpenPanel.
	/// </summary>
	public void OpenPanel (PanelStandAloneController master, string h, PanelInputBoxController.MasterPanelMode mp) {
		displayed = true;
		SetHeaderText(h);
		PanelEngine.ShowPanelWithScaling(gameObject.GetComponent<CanvasGroup>(), true);
		if(master != null) {
			if (mp == PanelInputBoxController.MasterPanelMode.Freezed) {
				master.FreezePanel();
			} else {
				master.ClosePanel();
			}
		}
		masterMode = mp;
		caller = master;
		OnPanelOpened();
	}

	void OnPanelOpened () {
		if (PanelOpened != null) {
			PanelOpened();
		}
	}

	public void ClosePanel () {
		PanelEngine.ShowPanelWithScaling(gameObject.GetComponent<CanvasGroup>(), false);
		OnPanelClosed();
	}

	void OnPanelClosed () {

		if (caller != null) {
			if (masterMode == PanelInputBoxController.MasterPanelMode.Freezed) {
				caller.FreePanel();
			} else {
				caller.OpenPanel();
			}
		}
		// Cleared so a later OpenPanel(string) does not restore an old caller.
		caller = null;

		if (PanelClosed != null) {
			PanelClosed(ok);
		}
	}

}

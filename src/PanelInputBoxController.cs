/*
 * Drives one dialog that serves as a text input box, a yes/no box or a warning box. OpenPanel sets
 * the header, plus the text and filter for input, shows the dialog, and then either freezes or
 * closes the panel that opened it. OK or Cancel raise their event, hide the dialog, restore the
 * master, report the outcome through PanelClosed and then drop every subscriber. Handlers must be
 * attached again for each opening, and PanelOpened handlers must be attached before OpenPanel is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PanelStandAloneController))]
public class PanelInputBoxController : MonoBehaviour, IPanelInputBox, IPanelYesNoDialogBox, IPanelWarningDialogBox {
	public Text header;
	public InputField content;
	public Button btnOk;
	public Button btnCancel;
	PanelStandAloneController caller;
	public enum MasterPanelMode {
		Closed, Freezed // Masterpanel is the panel that opens the dialog
	}

	public event System.Action ButtonOkClicked;
	public event System.Action ButtonCancelClicked;
	public event System.Action PanelOpened;
	public event System.Action<bool> PanelClosed;
	public event System.Action EmptyInputHandler;
	public event System.Action InvalidInputHandler;

	/// <summary>
	/// Null means no validation. Otherwise it receives the trimmed text, and its result decides
	/// whether OK is accepted.
	/// </summary>
	InputFilter FilterInput;
	public MasterPanelMode masterMode;
	PanelStandAloneController masterPanel;
	/// <summary>
	/// Outcome passed to PanelClosed: only an accepted OK sets it to true, and Cancel sets it to
	/// false.
	/// </summary>
	bool ok;
	public bool displayed;

	void Start() {
		btnOk.onClick.AddListener(OnButtonOkClicked);
		btnCancel.onClick.AddListener(OnButtonCancelClicked);
	}

	public void SetHeaderText(string s) {
		header.text = s;
	}

	public void SetContent(string s) {
		content.text = s;
	}

	public void SetFilter(InputFilter f) {
		FilterInput = f;
	}

	public string GetContent() {
		// Content is trimmed here, and the empty check in OnButtonOkClicked uses the same text.
		return content.text.Trim();
	}

	public void OnButtonOkClicked() {
		// With no filter (the yes/no and warning use) OK closes whatever the content; true means
		// valid.
		bool checkEmptyString = FilterInput != null && string.IsNullOrEmpty(GetContent());
		bool passesFilter = FilterInput == null || FilterInput(GetContent());

		// With a filter set, text such as "   " trims to empty and goes to EmptyInputHandler
		// before the filter is considered. Non-empty text that the filter rejects goes to
		// InvalidInputHandler. In both cases the dialog stays open.
		if (!checkEmptyString && passesFilter) {
			ok = true;
			if (ButtonOkClicked != null) {
				ButtonOkClicked();
			}
			ClosePanel();
			RemoveEventListener();
			displayed = false;
		} else if(checkEmptyString) {
			if (EmptyInputHandler != null) {
				EmptyInputHandler();
			}
		} else {
			if (InvalidInputHandler != null) {
				InvalidInputHandler();
			}
		}
	}

	public void OnButtonCancelClicked() {
		ok = false;
		if (ButtonCancelClicked != null) {
			ButtonCancelClicked();
		}
		ClosePanel();
		RemoveEventListener();
		displayed = false;
	}

	public void RemoveEventListener() {
		// Runs after ClosePanel, so PanelClosed still reaches the current subscribers before they
		// are cleared.
		ButtonOkClicked = null;
		ButtonCancelClicked = null;
		PanelOpened = null;
		PanelClosed = null;
		EmptyInputHandler = null;
		InvalidInputHandler = null;
	}



	// This is use for IPanelYesNoDialogBox & IPanelWarningDialBox 
	public void OpenPanel(PanelStandAloneController master, string h, MasterPanelMode mp) {
		// This overload leaves the content from the previous use unchanged and clears the filter.
		displayed = true;

		SetHeaderText(h);
		SetFilter(null);

		PanelEngine.ShowPanelWithScaling(GetComponent<CanvasGroup>(), true);
		// Freezed leaves the master visible but frozen under the dialog; Closed hides it until the
		// dialog closes.
		if (mp == MasterPanelMode.Freezed) {
			master.FreezePanel();
		} else {
			master.ClosePanel();
		}

		caller = master;
		masterMode = mp;
		OnPanelOpened();
	}

	public void OpenPanel(PanelStandAloneController master, string h, string c, MasterPanelMode mp, InputFilter f) {
		displayed = true;

		SetHeaderText(h);
		SetContent(c);
		SetFilter(f);

		PanelEngine.ShowPanelWithScaling(GetComponent<CanvasGroup>(), true);
		if (mp == MasterPanelMode.Freezed) {
			master.FreezePanel();
		} else {
			master.ClosePanel();			
		}

		caller = master;
		masterMode = mp;
		masterPanel = master;
		OnPanelOpened();
	}

	void OnPanelOpened() {
		if (PanelOpened != null) {
			PanelOpened();
		}
	}

	// This is use for IPanelYesNoDialogBox
	public void ClosePanel() {
		PanelEngine.ShowPanelWithScaling(GetComponent<CanvasGroup>(), false);
		OnPanelClosed();
	}

	void OnPanelClosed() {
		if (masterMode == MasterPanelMode.Freezed) {
			caller.FreePanel();
		} else {
			// In Closed mode the master is reopened instead of unfrozen.
			caller.OpenPanel(GetComponent<PanelStandAloneController>(), -100);
		}
		// Because caller is cleared here, each ClosePanel must follow an OpenPanel; without one,
		// caller is null.
		caller = null;
		
		if (PanelClosed != null) {
			PanelClosed(ok);
		}
	}

	public void SetCharacterLimit(int n) {
		content.characterLimit = n;
    }
}

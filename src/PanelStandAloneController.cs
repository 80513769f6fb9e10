using UnityEngine;
using System;

// Controller class of an independent panel.
public class PanelStandAloneController : MonoBehaviour, IPanelController {
	// ID (only as info, not in list).
	public int id;
	// Boolean indicating whether a panel is open or closed.
	public bool isOpen;

	// CanvasGroup component of the panel.
	protected CanvasGroup ownPanel;

	// Panel calling this panel.
	protected PanelStandAloneController callerPanel;
	// ID of the calling-panel item by which this panel is open.
	protected int callerID;


	// Delegate and event regarding panel being opened.
	public event Action<PanelStandAloneController,int> PanelOpened; // Panel which opens this panel, ID of the button.
	// Delegate and event regarding panel being closed.
	public event Action PanelClosed;
	// Delegate and event regarding panel being freezed.
	public event Action PanelFreezed;
	// Delegate and event regarding panel being freed.
	public event Action PanelFreed;


	public event Action PanelOpenedNoArgs;

	// Use this for initialization before Start.
	void Awake () {
		// Making sure that at the start of the play, every panel is marked as closed.
		isOpen = false;
		ownPanel = gameObject.GetComponent<CanvasGroup>();
	}

	// Open a panel when triggered by a button in another panel.
	public void OpenPanel( PanelStandAloneController caller, int cid ) {
		// Opening also closes the caller, so only one of the two panels stays visible.
		PanelEngine.SetAllCanvGroupParameters( ownPanel, true );
		PanelEngine.ShowPanelWithScaling( ownPanel, true );
		caller.ClosePanel();

		isOpen = true;
		
		callerPanel = caller;
		callerID = cid;

		// callerPanel and callerID are stored first so PanelOpened handlers can read them.
		OnPanelOpened( caller, cid );
	}

	// Open a panel without args.
	public void OpenPanel() {
		// Unlike the other overload this does not close another panel, restore canvas group
		// settings, or set isOpen.
		PanelEngine.ShowPanelWithScaling( ownPanel, true );
		OnPanelOpened();
	}

	public void OnPanelOpened() {
		if( PanelOpenedNoArgs != null ) {
			PanelOpenedNoArgs();
		}
	}
	
	public void OnPanelOpened( PanelStandAloneController caller, int cid ) {
		if( PanelOpened != null ) {
			PanelOpened( caller, cid );
		}
	}

	// Closing panel.
	public void ClosePanel() {
		Debug.Log ( "BEFORE ONPANELCLOSED IN PANEL STAND ALONE CONTROLLER EXECUTED" );
		// Listeners run while the panel is still visible and marked open.
		OnPanelClosed();
		Debug.Log ( "AFTER ONPANELCLOSED IN PANEL STAND ALONE CONTROLLER EXECUTED" );

		PanelEngine.SetAllCanvGroupParameters( ownPanel, false );
		PanelEngine.ShowPanelWithScaling( ownPanel, false );
		isOpen = false;
		Debug.Log ( "AFTER PANEL IS CLOSED BY SCALING" );
	}

	public void OnPanelClosed() {
		if( PanelClosed != null ) {
			PanelClosed();
		}
	}

	// Freezing panel.
	public void FreezePanel() {
		// Freezing keeps the panel visible but stops it taking input.
		PanelEngine.SetCGInteractibilityAndRaycastBlockability( ownPanel, false );

		OnPanelFreezed();
	}

	public void OnPanelFreezed() {
		if( PanelFreezed != null ) {
			PanelFreezed();
		}
	}

	// Freeing panel.
	public void FreePanel() {
		PanelEngine.SetCGInteractibilityAndRaycastBlockability( ownPanel, true );

		OnPanelFreed();
	}

	public void OnPanelFreed() {
		if( PanelFreed != null ) {
			PanelFreed();
		}
	}
}

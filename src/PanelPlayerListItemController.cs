/*
 * Adds player controls to the generic list panel: each item's automation toggle and an
 * automate-all toggle, which mirror the base select and select-all pair, plus per-item color
 * changes. Awake hooks handlers onto the base events, so adding, deleting and delete mode also
 * update the automation controls.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class PanelPlayerListItemController : PanelListItemController {

	public Toggle togAutomateAll;

	CanvasGroup cgTogAutoAll;
	/// <summary>
	/// True only after the automate-all toggle has set every item, so repeated toggle events do not
	/// push values to the items again.
	/// </summary>
	[HideInInspector] public bool allAutomatic;
	[HideInInspector] public bool autoChanged;

	// Delegate and event regarding automation toggle.
	public event Action<bool,int> AutomationChanged; // bool val, int id.
	// Delegate and event regarding player color changed.
	public event Action<int,int> PlayerColorChanged;  // int, int cid.

	// Delegate and event regarding tog-all-automation value changed BEFORE child toggles processed.
	public event Action<bool> TogAutomateAllItemBeforeValueChanged; // bool val.
	// Delegate and event regarding tog-all-automation value changed AFTER child toggles processed.
	public event Action<bool> TogAutomateAllItemAfterValueChanged; // bool val.

	void Awake() {
		// The base setup, including its OnModeDeleteActivated(false) call, runs before the
		// handlers below are attached, so that first call leaves the automation controls
		// untouched.
		InitParamsForPlayerList();
		ModeDeleteActivated += SetTogAutoInteractivityOnModeDelete;
		ModeDeleteActivated += SetTogAutoAllVisibilityOnModeDelete;
		ItemAdded += OnPlayerAdded;
		ItemDeleted += OnPlayerDeleted;
	}

	// Use this for initialization
	void Start () {
		InitAfterSavedItemsLoaded();

		clickedItemID = -1;
	}

	protected void InitParamsForPlayerList() {
		InitBeforeSavedItemsLoaded();

		// Register events connected to automation mode toggle.
		if( togAutomateAll != null ) {
			togAutomateAll.onValueChanged.AddListener( OnTogAutomateAllItemValueChanged );
			cgTogAutoAll = togAutomateAll.GetComponent<CanvasGroup>();
		}
	}

	public override void InitAfterSavedItemsLoaded() {
		// Updating the ui display after loading items from the disk or resources.
		if( objectList.Count > 0 ) {
			SetToggleSelectAllVisibility( true );
			SetToggleDeleteVisibility( true );
			SetTogAutoAllVisibility( true );
		}
		else{
			SetToggleSelectAllVisibility( false );
			SetToggleDeleteVisibility( false );
			SetTogAutoAllVisibility( false );
		}

		UpdateTextListInfo();

		listChanged = false;
	}

	public void OnTogAutomateAllItemValueChanged( bool val ) {
		if( TogAutomateAllItemBeforeValueChanged != null ) {
			TogAutomateAllItemBeforeValueChanged( val );
		}

		// Example: ticking the all toggle while allAutomatic is false sets every item to automatic
		// and marks allAutomatic; a later untick clears every item only because allAutomatic is
		// still true.
		if( val ) {
			if( !allAutomatic ) {
				SetAllItemsTogAutoValue( val );
				allAutomatic = true;
			}
		}
		else{
			if( allAutomatic ) {
				SetAllItemsTogAutoValue( val );
				allAutomatic = false;
			}
		}

		if( TogAutomateAllItemAfterValueChanged != null ) {
			TogAutomateAllItemAfterValueChanged( val );
		}

	}

	void SetAllItemsTogAutoValue( bool val ) {
		foreach( var item in objectList ) {
			item.GetComponent<ObjectPlayerItemController>().SetTogAutoValue( val );
		}
	}

	
	protected void OnItemAutomationChanged( bool val, int id ) {
		autoChanged = true;

		// allAutomatic is cleared before isOn is set, so the resulting
		// OnTogAutomateAllItemValueChanged(false) leaves the other items alone. Example: after
		// automating three items together, unticking item 1 unticks the all toggle while items 0
		// and 2 stay automatic.
		if( ! val ) {
			allAutomatic = false;
			togAutomateAll.isOn = false;
		}

		if( AutomationChanged != null ) {
			AutomationChanged( val, id );
		}
	}

	/// <summary>
	/// ItemAdded is raised after the new object is appended, so Last() is the item just added.
	/// </summary>
	void OnPlayerAdded( SelectableObjectWithIdentifier item, ObjectItemController itemController ) {
		// Connect event regarding automation toggle.
		objectList.Last().GetComponent<ObjectPlayerItemController>().TogAutoChanged += OnItemAutomationChanged;

		if( objectList.Count > 0 ) {
			SetTogAutoAllVisibility( true );
		}
	}

	void SetTogAutoInteractivityOnModeDelete( bool val ) {
		foreach( var item in objectList ) {
			item.GetComponent<ObjectPlayerItemController>().SetTogAutoInteractivity( val );
		}
	}

	/// <summary>
	/// The automate-all toggle is hidden while delete mode is on and shown when it is switched off.
	/// </summary>
	void SetTogAutoAllVisibilityOnModeDelete( bool val ) {
		SetTogAutoAllVisibility( !val );
	}

	void SetTogAutoAllVisibility( bool val ) {
		if( val ) {
			cgTogAutoAll.alpha = 1f;
			cgTogAutoAll.blocksRaycasts = true;
		}
		else{
			cgTogAutoAll.alpha = 0f;
			cgTogAutoAll.blocksRaycasts = false;
		}
	}

	public override void ResetParameters() {
		listChanged = false;
		selectionChanged = false;
		autoChanged = false;
	}


	public void ChangePlayerColor( int i, int cid) {
		objectList[i].GetComponent<ObjectPlayerItemController>().SetImagePlayerColor( cid );

		if( PlayerColorChanged != null ) {
			PlayerColorChanged( i, cid);
		}
	}

	public void ChangePlayerAuto( int i, bool val) {
		objectList[i].GetComponent<ObjectPlayerItemController>().SetTogAutoValue( val );
	}


	/// <summary>
	/// Raised after removal, so Count already excludes the deleted item.
	/// </summary>
	void OnPlayerDeleted( int i ) {
		if( objectList.Count == 0 ) {
			SetTogAutoAllVisibility( false );
		}
	}
}

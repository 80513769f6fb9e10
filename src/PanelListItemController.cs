using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Keeps a scrollable list of instantiated item objects whose IDs always equal their index in
/// objectList; every add and delete is followed by renumbering or an append at the end, so IDs stay
/// contiguous from 0.
/// </summary>
public class PanelListItemController : MonoBehaviour, IPanelListItemController {
	// Resource path of the prototype object which is instantiated to create a new item.
	public string itemPrefab;
	// UI toggle for deletion mode.
	public Toggle togDelete;
	// UI toggle to select all items.
	public Toggle togSelectAll;
	// Container (parent) of instantiated items.
	public Transform container;

	public Button btnCreateNew;
	public Button btnDeleteAll;

	public ScrollRect scrollRect;

	// Text to inform user that the list is empty.
	public Text txtInfoList;
	CanvasGroup cgTextInfoList;

	// Input box for verification when delelte-all-item button is clicked.
	public PnlYesOrNoDialogBox inpYesNo;
	// The panel from where deletion is requested.
	public PanelStandAloneController panNavParent;

	// Canvasgroup of togDelete.
	CanvasGroup cgTogDelete;
	// Canvasgroup of togSelectAll.
	CanvasGroup cgTogSelectAll;
	// Canvasgroup, member of btnDeleteAll.
	CanvasGroup cgBtnDeleteAll;

	// Height of scrollRect.
	float scrollRectHeight;
	// Height of container.
	float cntnrHeight;
	// Height of item.
	float itemHeight;
	// The Y position of container (the vertical position of container relative to the top edge of scrollRect).
	float cntnrYPos;
	// The largest value of cntnrYPos.
	float cntnrMaxYPos;
	// cntnrMaxYPos - 0.
	float cntnrMovRange;
	// The Y position of an item (the vertical position of the item relative to the top edge of container) - this value is negative.
	float itemYPos;

	// The maximum margin (in unit of item) within which an item stays in the center when scrolling in view.
	// Example: if this is 2 and an item is clicked, then the clicked item will be brought to the center of scrollRect unless there are less than two items before or after the clicked item.
	int nItemMargin;

	// The ID of the last clicked item.
	// -1 is the returning value if no item is clicked.
	public int clickedItemID;

	// Determines whether all items are selected or not.
	[HideInInspector] public bool allSelected;
	// Determines whether the list is changed, either by item addition or item deletion.
	[HideInInspector] public bool listChanged;
	// Determines whether item selection is changed.
	[HideInInspector] public bool selectionChanged;


	[HideInInspector] public GameObject itemPrototype;
	[HideInInspector] public List<GameObject> objectList;

	public bool deleteMode;

	// Delegate and event regarding item addition.
	public event Action<SelectableObjectWithIdentifier, ObjectItemController> ItemAdded;
	// Delegate and event regarding item deletion.
	public event Action<int> ItemDeleted; // int id.

	// Delegate and event regarding deletion mode.
	public event Action<bool> ModeDeleteActivated; // bool val.

	// Delegate and event regarding before item object is destroyed.
	public event Action<ObjectItemController> BeforeItemObjectDestroyed;

	// Delegate and event regarding item selection toggle.
	public event Action<bool,int> SelectionChanged; // bool val, int id.

	// Delegate and event regarding name change.
	public event Action<int,string> ItemNameChanged; // int id, string n.

	// Delegate and event regarding tog-all-selection value changed BEFORE child toggles processed.
	public event Action<bool> TogSelectAllItemBeforeValueChanged; // bool val.
	// Delegate and event regarding tog-all-selection value changed AFTER child toggles processed.
	public event Action<bool> TogSelectAllItemAfterValueChanged; // bool val.

	// Delegate and event regarding button in the list which has been clicked.
	public event Action<int> ButtonInListClicked; // int id.

	// Delegate and event regarding button to create new item.
	public event Action ButtonCreateNewClicked;

	void Awake() {
		// Runs in Awake so listeners and canvas groups exist before saved items are added and
		// before InitAfterSavedItemsLoaded reads objectList.
		InitBeforeSavedItemsLoaded();
	}

	// Use this for initialization
	void Start () {
		// Reset after Awake, so a click made before Start is forgotten.
		clickedItemID = -1;
	}

	protected void InitBeforeSavedItemsLoaded() {
		// Load a prototype, to be cloned later.
		itemPrototype = Resources.Load( itemPrefab ) as GameObject;

		// Register events connected to deletion mode.
		if( togDelete != null ) {
			togDelete.onValueChanged.AddListener( OnModeDeleteActivated );
			cgTogDelete = togDelete.GetComponent<CanvasGroup>();
		}

		// Register events connected to create button.
		if( btnCreateNew != null ) {
			btnCreateNew.onClick.AddListener( OnButtonCreateNewClicked );
		}

		// Register events connected to select all toggle.
		if( togSelectAll != null ) {
			togSelectAll.onValueChanged.AddListener( OnTogSelectAllItemValueChanged );
			cgTogSelectAll = togSelectAll.GetComponent<CanvasGroup>();
		}

		// Register events connected to delete all button.
		if( btnDeleteAll != null ) {
			btnDeleteAll.onClick.AddListener( OpenDeleteConfirmationDialog );
			cgBtnDeleteAll = btnDeleteAll.GetComponent<CanvasGroup>();
		}

		// Get canvasgroup of txtInfoList.
		if( txtInfoList != null ) {
			cgTextInfoList = txtInfoList.GetComponent<CanvasGroup>();
		}

		// Initialization of ui with no item.
		if( togDelete != null ) {
			togDelete.isOn = false;
			// Called directly because setting isOn to a value it already holds does not fire
			// onValueChanged, and the delete-related widgets still need hiding.
			OnModeDeleteActivated( false );
		}
		if( txtInfoList != null ) {
			// cgTextInfoList is only set when txtInfoList is assigned, so this shares that null
			// guard.
			cgTextInfoList.alpha = 0f;
			cgTextInfoList.blocksRaycasts = false;
		}

	}

	public virtual void InitAfterSavedItemsLoaded() {
		// Updating the ui display after loading items from the disk or resources.
		if( objectList.Count > 0 ) {
			SetToggleSelectAllVisibility( true );
			SetToggleDeleteVisibility( true );
		}
		else{
			SetToggleSelectAllVisibility( false );
			SetToggleDeleteVisibility( false );
		}

		UpdateTextListInfo();

		// Loading saved items counts as no change, so the flag set by each OnItemAdded is cleared
		// here.
		listChanged = false;

	}


	// Insert an instance of an item (prototype).
	public void AddItemObject( SelectableObjectWithIdentifier item, bool add, bool hasTogGroup ) {
		// Precondition: itemPrefab must name an asset under a Resources folder, or itemPrototype
		// is null and Instantiate fails.
		GameObject itemObject = Instantiate( itemPrototype );
		itemObject.transform.SetParent( container ); // Instantiate object as child of container.
		// Reparenting under a scaled canvas can change localScale, so it is forced back to 1.
		itemObject.transform.localScale = new Vector3( 1f, 1f, 1f );

		// Reference to controller script of object item.
		ObjectItemController objectItemController = itemObject.GetComponent<ObjectItemController>();
		objectItemController.OnInstantiated( item );

		// Assign ID.
		objectItemController.ID = objectList.Count;

		if( hasTogGroup ) {
			// Putting every item's toggle in the container's ToggleGroup makes selection
			// single-choice; this needs a ToggleGroup on the container.
			objectItemController.togSelect.group = container.gameObject.GetComponent<ToggleGroup>();
		}

		// Connect events.
		objectItemController.TogSelectValueChanged += OnItemTogSelectionValueChanged;
		objectItemController.Clicked += OnButtonInListClicked;

		// The ID was taken from Count before this append, so the new item's ID equals its index.
		objectList.Add( itemObject );

		// Refreshing the graphics to prevent misalignment.
		Canvas.ForceUpdateCanvases();

		OnItemAdded( item, objectItemController );
	}

	protected void OnItemAdded( SelectableObjectWithIdentifier item, ObjectItemController itemController ) {
		// Adding always leaves deletion mode, but togDelete.isOn is not changed here.
		deleteMode = false;
		listChanged = true;

		if( scrollRect != null ) {
			// New items are appended at the bottom, so the view jumps there before the layout is
			// refreshed.
			scrollRect.verticalNormalizedPosition = 0f;
			Canvas.ForceUpdateCanvases();
		}

		UpdateDimension();
		UpdateTextListInfo();

		if( objectList.Count > 0 ) {
			SetToggleSelectAllVisibility( true );
			SetToggleDeleteVisibility( true );
		}

		if( ItemAdded != null ) {
			ItemAdded( item, itemController );
		}

	}

	protected void OnModeDeleteActivated( bool val ) {
		clickedItemID = -1;
		// With an empty list deleteMode stays false even when the toggle is on, so a click cannot
		// delete a missing item.
		if( objectList.Count > 0 ) {
			deleteMode = val;
		}
		foreach( var item in objectList ) {
			item.GetComponent<ObjectItemController>().SetTogSelectInteractivity( val );
		}

		SetBtnDeleteAllVisibility( val );
		// Disable button-create when toggle-delete is being pressed and viceversa.
		SetButtonCreateNewInteractivity( ! val );

		if( objectList.Count > 0 ) {
			SetToggleSelectAllVisibility( ! val );
		}

		if( ModeDeleteActivated != null ) {
			ModeDeleteActivated( val );
		}
	}

	public void DeleteItemObject( int id ) {
		OnBeforeItemObjectDestroyed( objectList[id].GetComponent<ObjectItemController>() );

		// Destroy is deferred to the end of the frame, so the object still exists while RemoveAt
		// and the deleted event run.
		Destroy( objectList[id] );
		objectList.RemoveAt( id );

		// Refreshing the graphics to prevent misalignment.
		Canvas.ForceUpdateCanvases();

		OnItemDeleted( id );
	}

	void OpenDeleteConfirmationDialog() {
		inpYesNo.OpenPanel( panNavParent, "Delete All?", PanelInputBoxController.MasterPanelMode.Freezed );
		// The dialog is shared and keeps its OK handlers, so this one removes itself when it runs.
		inpYesNo.ButtonOkClicked += DeleteAllItemOnConfirm;
	}

	void DeleteAllItemOnConfirm() {
		inpYesNo.ButtonOkClicked -= DeleteAllItemOnConfirm;
		DeleteAllItem();
	}

	public void DeleteAllItem() {
		int numOfItem = objectList.Count;
		// Deletes from the last index down so the indexes still to be visited are not shifted by
		// RemoveAt.
		for( int i = numOfItem-1; i > -1; i-- ) {
			DeleteItemObject( i );
		}
	}

	protected void OnBeforeItemObjectDestroyed( ObjectItemController o ) {
		if( BeforeItemObjectDestroyed != null ) {
			BeforeItemObjectDestroyed( o );
		}
	}

	protected void OnItemDeleted( int id ) {
		listChanged = true;

		// Closes the gap left by RemoveAt so IDs again equal indexes; removing item 2 of 5
		// renumbers the old 3 and 4 to 2 and 3.
		RenumberID();

		UpdateDimension();

		// If the item resides at the bottom of the list, push the list to the bottom
		// when this function is executed.
		if( id == objectList.Count && scrollRect != null ) {
			scrollRect.verticalNormalizedPosition = 0f;
			Canvas.ForceUpdateCanvases();

			// Set again after the canvas update because the layout rebuild can move the scroll
			// position.
			scrollRect.verticalNormalizedPosition = 0f;
		}

		UpdateTextListInfo();
		UpdateTogDeleteValue();

		if( objectList.Count == 0 ) {
			SetToggleDeleteVisibility( false );
			SetToggleSelectAllVisibility( false );
		}

		if( ItemDeleted != null ) {
			ItemDeleted( id );
		}

	}

	protected void OnButtonInListClicked( int id ) {
		// Heights and container position are read fresh because the list or the viewport may have
		// changed since the last measurement.
		UpdateDimension();

		if( scrollRect != null ) {
			BringItemToCenter( id );
		}

		clickedItemID = id;

		if( deleteMode ) {
			// In deletion mode a click removes the item, so listeners of ButtonInListClicked get
			// an id that may now point to another item or be past the end.
			DeleteItemObject( id );
		}

		if( ButtonInListClicked != null ) {
			ButtonInListClicked( id );
		}
	}

	protected void OnButtonCreateNewClicked() {
		clickedItemID = -1;

		if( ButtonCreateNewClicked != null ) {
			ButtonCreateNewClicked();
		}
	}

	protected void SetButtonCreateNewInteractivity( bool val ) {
		// Assumes btnCreateNew is assigned; unlike other widgets it has no null guard.
		btnCreateNew.interactable = val;
	}


	public void ChangeItemName( int id, string n) {
		objectList[id].GetComponent<ObjectItemController>().SetName( n );
		OnItemNameChanged( id, n);
	}

	protected void OnItemNameChanged( int id, string n) {
		listChanged = true;

		if( ItemNameChanged != null ) {
			ItemNameChanged( id, n);
		}
	}


	public void RenumberID() {
		for( int i = 0; i < objectList.Count; i++ ) {
			objectList[i].GetComponent<ObjectItemController>().ID = i;
		}
	}

	public void SetToggleDeleteValue( bool val ) {
		togDelete.isOn = val;
	}

	public void SetToggleDeleteVisibility( bool val ) {
		if( togDelete != null ) {
			if( val ) {
				cgTogDelete.alpha = 1f;
				cgTogDelete.blocksRaycasts = true;
			}
			else {
				cgTogDelete.alpha = 0f;
				cgTogDelete.blocksRaycasts = false;
			}
		}
	}

	public virtual void ResetParameters() {
		listChanged = false;
		selectionChanged = false;
	}

	protected void OnItemTogSelectionValueChanged( bool val, int id ) {
		selectionChanged = true;

		// Unticking any single item also unticks select-all so the two never disagree.
		if( ! val && togSelectAll != null ) {
			allSelected = false;
			togSelectAll.isOn = false;
		}

		if( SelectionChanged != null ) {
			SelectionChanged( val, id );
		}
	}

	public void OnTogSelectAllItemValueChanged( bool val ) {
		if( TogSelectAllItemBeforeValueChanged != null ) {
			TogSelectAllItemBeforeValueChanged( val );
		}
		if( val ) {
			// allSelected stops a select-all change set from code (by
			// OnItemTogSelectionValueChanged) from clearing every item again.
			if( !allSelected ) {
				SetAllItemsTogSelectValue( val );
				allSelected = true;
			}
		}
		else{
			if( allSelected ) {
				SetAllItemsTogSelectValue( val );
				allSelected = false;
			}
		}

		if( TogSelectAllItemAfterValueChanged != null ) {
			TogSelectAllItemAfterValueChanged( val );
		}

	}

	void SetAllItemsTogSelectValue( bool val ) {
		foreach( var item in objectList ) {
			item.GetComponent<ObjectItemController>().SetTogSelectValue( val );
		}
	}

	public List<int> FindSelectedItemIDs() {
		List<int> ids = new List<int>();
		foreach( var item in objectList ) {
			if( item.GetComponent<ObjectItemController>().togSelect.isOn ) {
				ids.Add( item.GetComponent<ObjectItemController>().ID );
			}
		}
		return ids;
	}


	public void SetScrollValue( float v ) {
		scrollRect.verticalNormalizedPosition = v;
	}

	public void ScrollViewToTop() {
		SetScrollValue( 1f );
	}

	public void ScrollViewToBottom() {
		SetScrollValue( 0f );
	}

	void UpdateDimension() {
		if( scrollRect != null ) {
			scrollRectHeight = scrollRect.gameObject.GetComponent<RectTransform>().rect.height;

			cntnrHeight = container.GetComponent<RectTransform>().rect.height;

			if( objectList.Count > 0 ) {
				itemHeight = objectList[0].GetComponent<RectTransform>().rect.height;
				// Number of items filling half the viewport; a 400 high viewport with 50 high
				// items gives 4.
				nItemMargin = (int) Mathf.Floor( 0.5f * scrollRectHeight / itemHeight );
			}
			cntnrYPos = container.GetComponent<RectTransform>().anchoredPosition.y;
			// Scroll range of the container; zero or negative when all items fit in the viewport.
			cntnrMaxYPos = cntnrHeight - scrollRectHeight;
			cntnrMovRange = cntnrMaxYPos;
		}
	}


	public void BringItemToCenter( int i ) {
		itemYPos = objectList[i].GetComponent<RectTransform>().anchoredPosition.y;
		
		float abs_itemYPos = cntnrYPos + itemYPos;
		// Offset that would move the item's top to half the viewport height; anchored y of items
		// is negative downward.
		float abs_itemYPosTransf = - 0.5f * scrollRectHeight - abs_itemYPos;
		float abs_cntnrYPosTransf = cntnrYPos + abs_itemYPosTransf;

		// Targets within 0.01 of either end snap to that end instead of scrolling by a fraction.
		if( ( abs_cntnrYPosTransf ) < 0.01f ) {
			ScrollViewToTop();
		}
		else if ( ( abs_cntnrYPosTransf ) > cntnrMaxYPos - 0.01f ) {
			ScrollViewToBottom();
		}
		else{
			// Converts the pixel offset into normalized scroll units; divides by zero when the
			// content exactly fits the viewport.
			float normalized_newcntnrYPos = ( abs_itemYPosTransf ) / Mathf.Abs( cntnrMovRange );
			
			float oldcntnrPosNormalized = scrollRect.verticalNormalizedPosition;
			
			// Subtracted because verticalNormalizedPosition is 1 at the top and 0 at the bottom,
			// opposite to the container's y.
			float newcntnrPosNormalized = oldcntnrPosNormalized - normalized_newcntnrYPos;
			SetScrollValue( newcntnrPosNormalized );
		}

		
		Debug.Log( " scrollRect.verticalNormalizedPosition: " + scrollRect.verticalNormalizedPosition.ToString() );


	}

	public void HighlightItem( int i ) {
		objectList[i].GetComponent<ObjectItemController>().HighlightItemByScaling();
	}


	public void HighlightClickedItem() {
		// clickedItemID is -1 until an item is clicked, which is out of range for objectList.
		HighlightItem( clickedItemID );
	}

	public void HighlightLastItem() {
		HighlightItem( objectList.Count-1 );
	}

	public void SetItemToggleSelectVisibility( int i, bool val ) {
		objectList[i].GetComponent<ObjectItemController>().SetToggleSelectVisibility( val );
	}

	public void SetToggleSelectVisibilityForAllItem( bool val ) {
		foreach( var item in objectList ) {
			item.GetComponent<ObjectItemController>().SetToggleSelectVisibility( val );
		}
	}

	public void UpdateTextListInfo() {
		// Text to say that the list is empty is displayed when the list is empty
		// and vice versa.
		if( cgTextInfoList != null ) {
			if( objectList.Count == 0 ) {
				SetTextInfoListVisibility( true );
			}
			else{
				SetTextInfoListVisibility( false );
			}
		}
	}

	void UpdateTogDeleteValue() {
		if( objectList.Count == 0 && togDelete != null ) {
			togDelete.isOn = false;
		}
	}

	public void SetToggleSelectAllVisibility( bool val ) {
		if( togSelectAll != null ) {
			if( val ) {
				cgTogSelectAll.alpha = 1f;
				cgTogSelectAll.blocksRaycasts = true;
			}
			else{
				cgTogSelectAll.alpha = 0f;
				cgTogSelectAll.blocksRaycasts = false;
			}
		}
	}

	public void SetBtnDeleteAllVisibility( bool val ) {
		if( btnDeleteAll != null ) {
			if( val ) {
				cgBtnDeleteAll.alpha = 1f;
				cgBtnDeleteAll.blocksRaycasts = true;
			}
			else{
				cgBtnDeleteAll.alpha = 0f;
				cgBtnDeleteAll.blocksRaycasts = false;
			}
		}
	}

	public void SetTextInfoListVisibility( bool val ) {
		if( txtInfoList != null ) {
			if( val ) {
				cgTextInfoList.alpha = 1f;
				cgTextInfoList.blocksRaycasts = true;
			}
			else{
				cgTextInfoList.alpha = 0f;
				cgTextInfoList.blocksRaycasts = false;
			}
		}
	}

}

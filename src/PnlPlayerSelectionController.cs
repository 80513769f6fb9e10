/*
 * Controls the player list panel and keeps GameSettings.players.theList in step with the list
 * view: list events for add, delete, select, rename, recolour and automatic changes each update
 * the matching Player. Saved players are loaded into the view at start. New and edited players go
 * through PnlNewPlayerSettingsController, whose OK button creates or edits the entry. On closing,
 * the selected players and their set of colours are recomputed and the players are saved. List
 * clicks play sounds at sfxClickVolume, which the select-all and automate-all toggles mute while
 * they run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Linq;

public class PnlPlayerSelectionController : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake; the last instance to wake is the one kept.
	/// </summary>
	public static PnlPlayerSelectionController instance;
	private PnlOneDirectionBackController panNav;
	public PnlOneDirectionBackController panNavGameSet;
	/// <summary>
	/// Volume for the per-item click sounds; the bulk toggles set it to 0 for the duration of their
	/// change.
	/// </summary>
	private float sfxClickVolume = 1.0f;



	public PanelPlayerListItemController panList;
	public GameObject panInput;
	public PnlNewPlayerSettingsController playerSetting;

	public PnlOneDirectionBackController panNavPlayerSet;

	/// <summary>
	/// Scroll position saved on close and restored on open; it starts at the top (1).
	/// </summary>
	public float lastVertNormPos = 1f;

	public BlinkText infoText;
	public CanvasGroup cgLeavesOrnament;

	private PanelInputBoxController inpForm;
	private PanelStandAloneController inpPanel;
	public Animator binAnim;

	/// <summary>
	/// True while the open form edits an existing player or after a cancel, and false after
	/// creating; OnPanelOpened uses it to choose which item to highlight on return.
	/// </summary>
	private bool editing;

	private int[] playersColor;
	public GameObject headerTitleBackg;
	public EventTrigger eventTrigger_headerTitleBackgr;

	public GameAudio gAud;

	public List<Player> playerAdded;
	public List<Player> playerDeleted;
	public List<Player> playerEdited;


	void Awake () {
		instance = this;
	}

	void Start () {
		panNav = gameObject.GetComponent<PnlOneDirectionBackController> ();
		panList = gameObject.GetComponent<PanelPlayerListItemController> ();

		inpForm = panInput.GetComponent<PanelInputBoxController> ();
		inpPanel = panInput.GetComponent<PanelStandAloneController> ();

		///Resume items from save
		panList.ItemAdded += AddSoundEffectsToListItem;
		// Saved players are added with only the sound handler attached, not OnItemAdded, so they
		// get click sounds without being appended to theList a second time or recorded in
		// playerAdded.
		if (GameSettings.players.theList.Count > 0) {
			foreach (Player s in GameSettings.players.theList) {
				panList.AddItemObject (s, false, false);
			}
		}
		panList.ItemAdded -= AddSoundEffectsToListItem; 

		panList.InitAfterSavedItemsLoaded ();
		panList.ScrollViewToTop ();
		///Resume items from save finished


		//handle addition of new item
		panList.ButtonCreateNewClicked += OpenInputPanelForCreatingNewPlayer;
		panList.ItemAdded += OnItemAdded;

		//handle deletion of an item
		panList.BeforeItemObjectDestroyed += OnBeforeItemDeleted;		
		panList.ItemDeleted += OnItemDeleted;	

		//handle Selection change of an item
		panList.SelectionChanged += OnItemSelectionChanged;
		panList.AutomationChanged += OnTogAutoChanged;
		panList.ItemNameChanged += OnItemNameChanged;
		panList.PlayerColorChanged += OnPlayerColorChanged;

		//handle open panel to edit player
		panList.ButtonInListClicked += OpenInputPanelForEditingPlayer; 

		//handle modedelete activated/deactivated
		panList.ModeDeleteActivated += OnModeDeleteActivated;

		//handle stop blink
		panList.btnDeleteAll.onClick.AddListener (() => {
			infoText.StopBlinkAnimation ();
		});

		//Select all changes volume
		panList.TogSelectAllItemBeforeValueChanged += (bool x) => {sfxClickVolume = 0f;};
		// Each bulk toggle mutes click sounds before it changes every item and restores full
		// volume after, so no click plays for each item it changes.
		panList.TogSelectAllItemAfterValueChanged += (bool x) => {sfxClickVolume = 1f;};
		//Automate all changes volume
		panList.TogAutomateAllItemBeforeValueChanged += (bool x) => {sfxClickVolume = 0f;};
		panList.TogAutomateAllItemAfterValueChanged += (bool x) => {sfxClickVolume = 1f;};

		panNav.PanelOpened += OnPanelOpened;
		panNav.PanelClosed += OnPanelClosed;







		//update colors
		UpdateSelectedPlayersColor();
		// Clicking the header background shows the player counts.
		EventTrigger.Entry entry_PointerClick_on_Background;
		entry_PointerClick_on_Background = new EventTrigger.Entry();
		entry_PointerClick_on_Background.eventID = EventTriggerType.PointerClick;

		entry_PointerClick_on_Background.callback.AddListener(DisplayNumberOfPlayersInfo);
		eventTrigger_headerTitleBackgr.triggers.Add (entry_PointerClick_on_Background);

		playerAdded = new List<Player> ();
		playerDeleted = new List<Player> ();
		playerEdited = new List<Player> ();

	}

	///this is to create new
	public void CreateNewItem () {
		string playerName = inpForm.GetContent ();
		///this passes the current active index
		int i = GameSettings.players.theList.Count;

		int pcid = playerSetting.GetColorID();
		bool auto = playerSetting.GetAuto();

		// The id is the current count, and OnItemAdded appends the player to theList, so the id
		// equals its index there: with three players, the new one gets id 3.
		Player p = new Player (playerName, i, pcid, true, auto);

		panList.AddItemObject (p, true, false);

	}



	void OnModeDeleteActivated(bool val){
		if (val) {
			infoText.SetTargetObject (panList.gameObject);
			infoText.DisplayText ("Tap item to delete", BlinkText.TextAnchoredPos.center);
		} else {
			infoText.StopBlinkAnimation ();
		}
	}


	void OnPanelOpened(PanelStandAloneController ps, int i){
		AdManager.instance.HideBannerAdBottom ();
		AdManager.instance.HideBannerAdTop ();


		panList.SetScrollValue (lastVertNormPos);

		cgLeavesOrnament.alpha = 1f;
		DisplayNumberOfPlayersInfo (null);

		// On return from the settings form, the new last item is highlighted after a creation only
		// if the list really changed, and the clicked item is highlighted after an edit; any other
		// caller becomes the panel to go back to.
		if (ps == panNavPlayerSet) {
			if (!editing) {
				//Post conditions for end of creation
				if (panList.clickedItemID == -1 && panList.listChanged) {
					panList.ScrollViewToBottom ();
					panList.HighlightLastItem ();
					Debug.Log("1");
				}
			}
			//Post conditions for end of editing
			else {
				if (panList.clickedItemID != -1) {
					panList.HighlightClickedItem ();
					Debug.Log ("2");
				}
			}
		}
		else {
			panNav.prevPanel = ps;
			panList.ScrollViewToTop ();
			Debug.Log ("3");
		}
	}

	void OnPanelClosed(){
		// Selected players must be recomputed before their colours, since
		// UpdateSelectedPlayersColor reads GameSettings.playersSelected.
		UpdateSelectedPlayers ();
		UpdateSelectedPlayersColor ();
		GameSettings.SavePlayers ();
		infoText.StopBlinkAnimation ();

		lastVertNormPos = panList.scrollRect.verticalNormalizedPosition;

	}

	void OnItemSelectionChanged(bool val, int pid){
		GameSettings.players.theList [pid].isSelected = val;
	}

	void OnItemAdded(SelectableObjectWithIdentifier p, ObjectItemController o){
		// Each added player starts selected and is stored both in the saved list and in
		// playerAdded.
		p.isSelected = true;
		GameSettings.players.theList.Add ((Player)p);


		AddSoundEffectsToListItem(p, o);
		playerAdded.Add ((Player)p);




	}

	void AddSoundEffectsToListItem(SelectableObjectWithIdentifier p, ObjectItemController o){
		// Expects list items to be ObjectPlayerItemController for their automatic toggle; the
		// highlight sound plays at twice the click volume, so it is also silent while a bulk
		// toggle runs.
		ObjectPlayerItemController op = (ObjectPlayerItemController)o;
		o.button.onClick.AddListener (() => {
			gAud.PlayClick02Sound (0f, sfxClickVolume);
		});

		o.togSelect.onValueChanged.AddListener ((bool x) => {
			gAud.PlayClick02Sound (0f, sfxClickVolume);
		});

		op.togAuto.onValueChanged.AddListener ((bool x) => {
			gAud.PlayClick02Sound (0f, sfxClickVolume);
		});

		o.ItemHighlighted += (ObjectItemController x) => {
			gAud.PlayBlobSound(0f, 2f * sfxClickVolume);
		};
	}

	void OnItemDeleted(int i){
		// Removing by index shifts every later player down by one.
		GameSettings.players.theList.RemoveAt (i);
	}



	void ShakeBin(){

		binAnim.SetTrigger ("shake");
	}

	void PlayItemDeletedSound(){
		gAud.PlayTrashEnteredIntoBinSound (0f, 1f);
	}

	void OnBeforeItemDeleted(ObjectItemController o){
		ShakeBin ();
		PlayItemDeletedSound ();
	}



	void OpenInputPanelForCreatingNewPlayer(){
		// The number of items in the view is checked against the limit; at the limit, only a
		// 3-second notice is shown.
		if (panList.objectList.Count < GameSettings.maxNumOfPlayers) {
			panList.listChanged = false;
			playerSetting.OpenPanel (-1, panNav,
				"New Player Settings", string.Empty, new InputFilter (FilterInputForNewPlayerName));
			// OK creates the player and clears editing, while cancel sets editing, so
			// OnPanelOpened treats a cancelled creation like an edit rather than highlighting a
			// last item.
			inpForm.ButtonOkClicked += CreateNewItem;
			inpForm.ButtonOkClicked += SetEditingAsFalse;
			inpForm.ButtonCancelClicked += SetEditingAsTrue;
		} else {
			infoText.SetTargetObject (panList.gameObject);
			infoText.DisplayText ("Maximum number of players is reached.", 
				0f, 3f, BlinkText.TextAnchoredPos.center);
		}
	}

	void OpenInputPanelForEditingPlayer(int i){
		panList.listChanged = false;
		// The form opens only outside delete mode.
		if (!panList.deleteMode) {
			Player p = GameSettings.players.theList [i];
			playerSetting.OpenPanel (i, panNav,
				"Edit Player", p.name, new InputFilter (FilterInputForEditingPlayerName));

			inpForm.ButtonOkClicked += EditPlayer;
			SetEditingAsTrue ();
		}
	}
	bool FilterInputForNewPlayerName(string s){
		// Names are compared ignoring case, so "ABC" is rejected when "abc" already exists.
		return !GameSettings.players.theList.Exists (x => x.name.ToLower () == s.ToLower ());
	}

	bool FilterInputForEditingPlayerName(string s){
		// A taken name is still accepted when it is the edited player's own current name, ignoring
		// case, so keeping the name or changing only its case passes.
		return !GameSettings.players.theList.Exists (x => x.name.ToLower () == s.ToLower ()) ||
			inpForm.GetContent ().ToLower() == (GameSettings.players.theList [panList.clickedItemID].name).ToLower();
	}




	void EditPlayer(){
		string playerName = inpForm.GetContent ();
		int pcid = playerSetting.GetColorID ();
		bool auto = playerSetting.GetAuto ();

		panList.ChangeItemName (panList.clickedItemID, playerName);
		panList.ChangePlayerColor (panList.clickedItemID, pcid);
		panList.ChangePlayerAuto (panList.clickedItemID, auto);

	}

	void OnItemNameChanged(int i, string n){
		GameSettings.players.theList [i].name = n;
	}

	void OnPlayerColorChanged(int i, int cid){
		GameSettings.players.theList [i].playerColorID = cid;
	}

	void OnTogAutoChanged(bool val, int pid){
		GameSettings.players.theList [pid].automatic = val;
	}


	void UpdateSelectedPlayers(){
		GameSettings.playersSelected = GameSettings.players.theList.FindAll (x => x.isSelected == true);

	}

	void SetEditingAsTrue(){
		editing = true;
	}

	void SetEditingAsFalse(){
		editing = false;
	}

	public void UpdateSelectedPlayersColor(){

		// One flag per colour id from 0 to 5: selected players with colours 2, 2 and 5 give
		// [0,0,1,0,0,1]. The loop stops early once all six flags are set.
		int[] colorUsed = new int[6];
		for (int i = 0; i < GameSettings.playersSelected.Count; i++) {
			int colorID = GameSettings.playersSelected [i].playerColorID;
			if (colorUsed [colorID] == 0) {
				colorUsed [colorID] = 1;
			}

			if (colorUsed.Sum () == 6) {
				break;
			}
		}
		playersColor = colorUsed;

	}

	public int[] GetSelectedPlayersColor(){
		return playersColor;
	}

	public void DisplayNumberOfPlayersInfo(BaseEventData bed){
		infoText.SetTargetObject (headerTitleBackg);
		var pAll = GameSettings.players.theList.Count;
		// Both counts come from theList rather than GameSettings.playersSelected, so they reflect
		// selections made since the panel last closed.
		var pSel = GameSettings.players.theList.FindAll(x => x.isSelected == true).Count;
		string infoTotPlayers = "Number of players: " + pAll.ToString ();
		string infoSelected = "(selected: " + pSel.ToString () + ")";
		infoText.DisplayText (infoTotPlayers + "\n" + infoSelected);
	}




}

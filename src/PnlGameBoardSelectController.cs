/*
 * Manages the game-board list panel. Start fills the list from the saved board summaries, makes
 * sure a board is selected, and wires the list, navigation and header events. List events keep
 * GameSettings.gameBoardsSummary in step with the UI: selection flags, and deletions with
 * renumbering, saving and file removal. Each opening restores the scroll position, refreshes the
 * player-colour indicator and highlights boards whose colour slots match the selected players. On
 * return from the board editor it adds or updates only the affected item. Summary entries and list
 * item objects are matched by index throughout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class PnlGameBoardSelectController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the latest instance, so other code can reach this panel statically.
	/// </summary>
	public static PnlGameBoardSelectController instance;

	PnlOneDirectionBackController panNav;
	public PnlOneDirectionBackController panNavNewGbSet;
	public PnlOneDirectionBackController panNavGameSet;
	public PnlOneDirectionBackController panNavEditGb;
	public PnlEditGameBoard panEditGb;
	PanelListItemController panList;

	public PnlPlayerSelectionController pnlPlayerSel; //a panel where the active player colors are stored
	public OnOffItemContainer playersColorIndicator;

	public CanvasGroup cg_panNavContr;

	public Button btnPlayersColor;
	public BlinkText infoText;
	/// <summary>
	/// Multiplier for item sounds; it is set to 0 while a select-all toggle changes every item,
	/// then back to 1.
	/// </summary>
	float sfxClickVolume = 1;

	public Animator binAnim;
	/// <summary>
	/// Scroll position saved on close and restored on the next open; 1 is the top.
	/// </summary>
	float lastVertNormPos = 1f;

	public CanvasGroup cgLeavesOrnament;
	PanelStandAloneController prevPanel;

	public GameObject headerTitleBackgr;
	public EventTrigger eventTrigger_headerTitleBackgr;

	public GameAudio gAud;

	int[] playersColor;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		panNav = this.gameObject.GetComponent<PnlOneDirectionBackController>();
		panList = this.gameObject.GetComponent<PanelListItemController>();
		panList.ItemAdded += OnItemAdded;
		// Boards are added one by one; if none was saved as selected, the first item and its
		// summary entry are selected.
		if (GameSettings.gameBoardsSummary.theList.Count > 0)
		{
			foreach(var p in GameSettings.gameBoardsSummary.theList)
			{
				panList.AddItemObject(p, false, true);
			}

			if (!GameSettings.gameBoardsSummary.theList.Exists(x => x.isSelected == true)) 
			{
				Debug.Log("NO GAMEBOARD IS SELECTED");
				panList.objectList[0].GetComponent<ObjectItemController>().togSelect.isOn = true;
				GameSettings.gameBoardsSummary.theList[0].isSelected = true;
			}
		}

		panList.InitAfterSavedItemsLoaded();
		panList.scrollRect.verticalNormalizedPosition = 1f;
		panList.ButtonCreateNewClicked += OpenInputSettingPanelForCreatingNewItem;
		panList.ButtonInListClicked += OpenSelectedGameBoard;
		panList.ItemDeleted += OnItemDeleted;
		panList.SelectionChanged += OnToggleItemValueChanged;
		panList.ModeDeleteActivated += OnModeDeleteActivated;
		panList.btnDeleteAll.onClick.AddListener(() => {infoText.StopBlinkAnimation();});

		panList.TogSelectAllItemBeforeValueChanged += (bool x) => {sfxClickVolume = 0;};
		panList.TogSelectAllItemAfterValueChanged += (bool x) => {sfxClickVolume = 1;};

		panNav.PanelOpened += OnPanelOpened;
		panNav.PanelClosed += OnPanelClosed;

		// Runs after the default selection above, so nTileY follows a selected board whenever the
		// list is not empty.
		SetNTileY();

		btnPlayersColor.onClick.AddListener(DisplayInfoForActivePlayersColors);

		EventTrigger.Entry pointerDownEntry = new EventTrigger.Entry();
		// Tapping the header background shows the board counts; the handler ignores its event
		// data, so null is also accepted.
		pointerDownEntry.eventID = EventTriggerType.PointerDown; pointerDownEntry.callback.AddListener(DisplayNumberOfGameBoardInfo);
		eventTrigger_headerTitleBackgr.triggers.Add(pointerDownEntry);
	}

	void OnModeDeleteActivated(bool val)
	{
		// The colour indicator is hidden while delete mode is on and shown again when it ends.
		playersColorIndicator.SetVisibility(!val);

		if (val)
		{
			infoText.SetTargetObject(panList.gameObject);
			infoText.DisplayText("Tap item to delete", BlinkText.TextAnchoredPos.center);
		}
		else
		{
			infoText.StopBlinkAnimation();
		}
	}

	void OnItemAdded(SelectableObjectWithIdentifier s, ObjectItemController o)
	{
		GameBoardSummary gbs = (GameBoardSummary)s;
		ObjectGbItemController oc = (ObjectGbItemController)o;

		oc.SetActiveColorBoxes(gbs.nColor);
		oc.PutGbDimensionInfo(gbs.height, gbs.width);

		AddSoundEffectsToListItem(s, o);

		// Here, only the first retrieved item is selected by default
		if (GameSettings.gameBoardsSummary.theList.Count == 1)
		{
			o.togSelect.isOn = true;
			GameSettings.gameBoardsSummary.theList[gbs.id].isSelected = true;
		}
	}

	void AddSoundEffectsToListItem(SelectableObjectWithIdentifier p, ObjectItemController o)
	{
		// The volume is read when the sound plays, so the select-all muting applies to clicks
		// raised during it.
		o.button.onClick.AddListener(() => {gAud.PlayClick02Sound(0f, sfxClickVolume);});
		o.togSelect.onValueChanged.AddListener((bool x) => {gAud.PlayClick02Sound(0f, sfxClickVolume);});
		o.ItemHighlighted += (x) => {gAud.PlayBlobSound(0f, 2f * sfxClickVolume);};
	}

	void OnItemDeleted(int i)
	{
		// The name is read before removal because the board's file is deleted by name afterwards;
		// renumbering runs before the save, so the stored summary carries the new ids.
		string gbName = GameSettings.gameBoardsSummary.theList[i].name;
		GameSettings.gameBoardsSummary.theList.RemoveAt(i);
		GameSettings.gameBoardsSummary.RenumberID();
		GameSettings.SaveGameBoardsSummary();
		GameSettings.DeleteGameBoardXMLFile(gbName);
		ShakeBin();
		PlayItemDeletedSound();
	}

	void ShakeBin()
	{
		binAnim.SetTrigger("shake");
	}

	void OnPanelClosed()
	{
		lastVertNormPos = panList.scrollRect.verticalNormalizedPosition;
		infoText.StopBlinkAnimation();
		GameSettings.SaveGameBoardsSummary();
	}

	public void OpenInputSettingPanelForCreatingNewItem()
	{
		// Creating is refused once the list holds maxNumOfGameboards items; a message is shown
		// instead.
		if (panList.objectList.Count < GameSettings.maxNumOfGameboards)
		{
			panNavNewGbSet.OpenPanel(panNav, panNav.id);
		}
		else
		{
			infoText.SetTargetObject(panList.gameObject);
			infoText.DisplayText("Maximum number of gameboards is reached.", 0f, 3f, BlinkText.TextAnchoredPos.center);
		}
	}

	public void OpenSelectedGameBoard(int gbid)
	{
		// While delete mode is on, a tap does not open the editor.
		if (!panList.deleteMode)
		{
			panEditGb.OpenPanel(panNav, 
				panNav.id, 
				gbid,
				PnlEditGameBoard.DisplayMode.Edit);
		}
	}

	public void OnBtnBackClicked()
	{
	}

	public void AddGameBoardSummaryItemObject(GameBoardSummary gs)
	{
		panList.AddItemObject(gs ,false,true);
	}

	void OnToggleItemValueChanged(bool val, int i)
	{
		GameSettings.gameBoardsSummary.theList[i].isSelected = val;
	}

	void OnPanelOpened(PanelStandAloneController ps, int i)
	{
		panList.SetScrollValue(lastVertNormPos);
		
		cgLeavesOrnament.alpha = 1;
		panList.selectionChanged = false;
		panList.listChanged = false;

		AdManager.instance.HideBannerAdBottom();
		AdManager.instance.HideBannerAdTop();

		playersColor = pnlPlayerSel.GetSelectedPlayersColor();
		playersColorIndicator.SetActiveItem(playersColor);
		if (playersColor.Length > 0)
		{
			playersColorIndicator.SetVisibility(true);
		}
		else
		{
			playersColorIndicator.SetVisibility(false);
		}

		DisplayNumberOfGameBoardInfo(null);

		if (ps == panNavEditGb)
		{
			if (panEditGb.createNewGbName)
			{
				// A newly created board is taken as the last summary entry, and the item added for
				// it is likewise the last in objectList.
				GameBoardSummary gb = GameSettings.gameBoardsSummary.theList.Last();
				AddGameBoardSummaryItemObject(gb);
				ObjectGbItemController oc = panList.objectList.Last().GetComponent<ObjectGbItemController>();

				bool isEligible = CheckIfGameBoardAndPlayersColorMatch(gb, playersColor);
				oc.SetHighlightVisibility(isEligible);
				oc.HighlightItemByScaling();
				panList.ScrollViewToBottom();
			}
			else
			{
				// An edited board keeps its position, so one index picks both its summary and its
				// item; only the colour boxes and the highlight are refreshed.
				int index = panEditGb.gbEditedID;
				GameBoardSummary gb = GameSettings.gameBoardsSummary.theList[index];
				ObjectGbItemController oc = panList.objectList[index].GetComponent<ObjectGbItemController>();
				oc.SetActiveColorBoxes(gb.nColor);

				bool isEligible = CheckIfGameBoardAndPlayersColorMatch(gb, playersColor);
				oc.SetHighlightVisibility(isEligible);
				oc.HighlightItemByScaling();
			}
		}
		else
		{
			if (ps != panNavNewGbSet)
			{
				panNav.prevPanel = ps;
			}
			
			panList.ScrollViewToTop();
			// Loops over objectList but indexes the summary list with the same j, so both lists
			// need the same order and at least as many summaries as items.
			for (int j = 0; j < panList.objectList.Count; j++)
			{
				GameBoardSummary gbs = GameSettings.gameBoardsSummary.theList[j];
				bool isEligible = CheckIfGameBoardAndPlayersColorMatch(gbs, playersColor);
				panList.objectList[j].GetComponent<ObjectGbItemController>().SetHighlightVisibility(isEligible);
			}
		}

		prevPanel = ps;
	}

	void SetNTileY()
	{
		// Takes the height of the first selected board; with no selection nTileY keeps its
		// previous value.
		int index = GameSettings.gameBoardsSummary.theList.FindIndex(x => x.isSelected == true);
		if (index != -1)
		{
			GameSettings.nTileY = GameSettings.gameBoardsSummary.theList[index].height;	
		}
	}

	/// <summary>
	/// A board matches when each of the first six colour slots is used by both or by neither. E.g.
	/// board {1,0,2,0,0,0} with players {3,0,1,0,0,0} matches, but players {1,1,0,0,0,0} fail at
	/// slot 1. Only zero versus non-zero matters, and both arrays need at least six entries.
	/// </summary>
	public bool CheckIfGameBoardAndPlayersColorMatch(GameBoardSummary gbs, int[] playersColor)
	{
		int[] gbColor = gbs.nColor;
		bool isMatched = true;
		for (int i = 0; i < 6; i++) 
		{
			if ((gbColor[i] == 0 && playersColor[i] > 0) || (gbColor[i] > 0 && playersColor[i] == 0)) 
			{
				isMatched = false;
				break;
			}
		}
		return isMatched;
	}

	void DisplayInfoForActivePlayersColors()
	{
		infoText.SetTargetObject(btnPlayersColor.gameObject);
		infoText.DisplayText("Selected Players' Color", BlinkText.TextAnchoredPos.below);
	}

	public void DisplayNumberOfGameBoardInfo(BaseEventData pData)
	{
		infoText.SetTargetObject(headerTitleBackgr);
		int numOfGb = GameSettings.gameBoardsSummary.theList.Count;
		// E.g. 5 boards with 2 selected display "Number of gameboards: 5" and "(selected: 2)" on
		// two lines.
		int numOfGbSel = GameSettings.gameBoardsSummary.theList.FindAll(x => x.isSelected).Count;
		string s1 = "Number of gameboards: " + numOfGb.ToString() + "\n";
		string s2 = "(selected: " + numOfGbSel.ToString() + ")";

		infoText.DisplayText(s1 + s2);
	}

	void PlayItemDeletedSound()
	{
		gAud.PlayTrashEnteredIntoBinSound(0f, 1f);
	}
}

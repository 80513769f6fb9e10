/*
 * Drives the pre-game settings preview panel. Awake reads two rule flags from PlayerPrefs and
 * wires the buttons, toggles and list events, and Start pushes those flags into GameSettings and
 * the toggles. Each PanelOpened from the navigation controller refreshes the status texts, score
 * texts, dice illustration, the selected board item and the play-turn slots from GameSettings.
 * PanelClosed saves the flags and remembers the scroll position. The Play button requires at least
 * one selected player and one selected board, then copies the slot order and board size into
 * GameSettings and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class PnlSettingsPreviewController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so each Awake replaces it with the newest instance.
	/// </summary>
	public static PnlSettingsPreviewController instance;

	/// <summary>
	/// Taken from this same GameObject in Awake; its open and close events drive the refresh and
	/// save cycle below.
	/// </summary>
	PnlOneDirectionBackController panNav;
	public PanelWithMultipleOutdoor pnlBtnDoors;
	public PanelStandAloneController pnlFront;

	public ScrollRect scrollRectMainPanel;
	public SlotsController playerSlotsContr;
	/// <summary>
	/// Snapshot of GameSettings.playersSelected taken each time the slots are rebuilt. Later opens
	/// compare against it by reference to decide whether the slots can be kept.
	/// </summary>
	List<Player> lastSelectedPlayers;
	public GameObject scrollvw_PlayerSlots;
	public GameObject container_PlayerTurn;
	public PanelListItemController panListGb;
	public PnlEditGameBoard panEditGb;
	public CanvasGroup cg_panNavContr;
	public CanvasGroup cg_txtPlayerSelectionStatus;
	public CanvasGroup cg_txtGbSelectionStatus;
	public Dropdown dropdwn_DiceMode;
	public Dropdown dropdwn_GameMode;

	/// <summary>
	/// Shadow size and position pairs: the Min values are used for three or fewer players and the
	/// Max values for four or more (see DisplaySelectedPlayers).
	/// </summary>
	float playerTurnShadowMinHeight = 328;
	float playerTurnShadowMaxHeight = 430;
	float playerTurnShadowMinYPos = -176;
	float playerTurnShadowMaxYPos = -212;
	/// <summary>
	/// Scroll position restored on every open; 1 is the top.
	/// </summary>
	float lastVertNormPos = 1f;

	public AudioSource gAudSrc;
	public GameAudio gAud;

	/// <summary>
	/// Counts completed OnPanelOpened calls. While it is 0, DisplaySelectedPlayers builds the slots
	/// for the first time.
	/// </summary>
	int openCount = 0;

	public Button btn_Play;
	public RectTransform rect_playerTurnShadow;
	public RectTransform rect_selectedGbShadow;
	public RectTransform rect_diceScoringShadow;

	public CanvasGroup cgOneDiceIllustration;
	public CanvasGroup cgTwoDiceIllustration;
	public Text txtDiceSrcSingle;
	public Text txtDiceSrcDouble;
	public CanvasGroup cgLeavesOrnament;

	/// <summary>
	/// Closes since the last open. Only the first close after an open records the scroll position.
	/// </summary>
	int closePanelCount = 0;

	public Text txtPlayTurn;
	public Text txtScorePresets;
	public Text txtMaxHealth;
	public Text txtHealthGain;
	public Text txtHealthLoss;

	/// <summary>
	/// Kept equal to GameSettings.strictFinishCrit by the toggle listener and by
	/// UpdateGameSettings.
	/// </summary>
	public bool strictFinish;
	public bool treatInterconAsOne;

	public Toggle togStrictFinish;
	public Toggle togTreatInterconAsOne;

	public Button btnStrictFinishInfo;
	public Button btnTreatInterconAsOneInfo;

	public BlinkTextClickable infoText2;
	public GameObject anchorTop;
	public GameObject anchorMiddle;
	public GameObject anchorBottom;
	public CanvasGroup cgClosingPanel;

	public PnlOneDirectionBackController pnlStrictFinishInfo;
	public ScrollRect scrStrictFinishInfo;
	public PnlOneDirectionBackController pnlChainInfo;
	public ScrollRect scrChainInfo;


	void Awake () {
		instance = this;
		// Runs before Start, so the flags are loaded by the time Start copies them into
		// GameSettings and the toggles.
		LoadPlayerPrefs();

		panNav = GetComponent<PnlOneDirectionBackController>();
		panNav.PanelOpened += OnPanelOpened;
		panNav.PanelClosed += OnPanelClosed;

		btn_Play.onClick.AddListener(() => OnBtnPlayClicked());

		playerSlotsContr.ItemAdded += OnPlayerAddedToSlots;
		playerSlotsContr.ListOrderChanged += UpdatePlayerPlayOrderByID;
		playerSlotsContr.btnShuffle.onClick.AddListener(() => PlaySwingSoundTwice());
		playerSlotsContr.btnReset.onClick.AddListener(() => ResetSound());

		togStrictFinish.onValueChanged.AddListener((bool x) => { UpdateStrictFinishCritSetting(x); });
		togTreatInterconAsOne.onValueChanged.AddListener((bool x) => { UpdateConnectedSLAsSingleSetting(x); });

		panListGb.ItemAdded += OnGbItemAdded;
		panListGb.ButtonInListClicked += OpenSelectedGameBoard;

		// The first open decides whether the no-player text shows.
		DisplayNoPlayerSelectedStatusText(false);

		btnStrictFinishInfo.onClick.AddListener(() => {
			
			PanelEngine.ShowPanelWithScaleAnimWithAction(0, pnlStrictFinishInfo.GetComponent<RectTransform>(),
				pnlStrictFinishInfo.GetComponent<CanvasGroup>(),
				() => {
					// Runs as the show action, so the help panel always starts scrolled to the
					// top.
					scrStrictFinishInfo.verticalNormalizedPosition = 1;
				}
			);
		});

		pnlStrictFinishInfo.ButtonBackClicked += () => {
			PanelEngine.ClosePanelWithScaleAnim(pnlStrictFinishInfo.GetComponent<RectTransform>(),
				pnlStrictFinishInfo.GetComponent<CanvasGroup>());
			Debug.Log("Btn Back Clicked");
		};

		btnTreatInterconAsOneInfo.onClick.AddListener(() => {
			
			PanelEngine.ShowPanelWithScaleAnimWithAction(0, pnlChainInfo.GetComponent<RectTransform>(),
				pnlChainInfo.GetComponent<CanvasGroup>(),
				() => {
					scrChainInfo.verticalNormalizedPosition = 1;
				}
			);
		});

		pnlChainInfo.ButtonBackClicked += () => {
			PanelEngine.ClosePanelWithScaleAnim(pnlChainInfo.GetComponent<RectTransform>(),
				pnlChainInfo.GetComponent<CanvasGroup>());
			Debug.Log("Btn Back Clicked");
		};
    }

	void Start () {
		// Must come before UpdateToggleValue, which reads GameSettings. Setting isOn there can
		// fire the Awake listeners, but they write back the same values.
		UpdateGameSettings();
		UpdateToggleValue();

		SetScoreSettingsText();
		UpdateNavContrBackgVisibility();
		PanelEngine.SetAllCanvGroupParameters(cgClosingPanel, false);
	}

	void LoadPlayerPrefs () {

		// Any nonzero stored value, negative ones included because of Mathf.Abs, reads as true. A
		// missing key gives 0, which reads as false.
		int sF = Mathf.Abs(PlayerPrefs.GetInt("strictFinish", 0));
		strictFinish = (sF > 0) ? true : false;

		int tO1 = Mathf.Abs(PlayerPrefs.GetInt("treatInterconAsOne", 0));
		treatInterconAsOne = (tO1 > 0) ? true : false;
	}

	void UpdateGameSettings () {
		GameSettings.strictFinishCrit = strictFinish;
		GameSettings.connectedSLAsSingle = treatInterconAsOne;
	}

	void UpdateToggleValue () {
		togStrictFinish.isOn = GameSettings.strictFinishCrit;
		togTreatInterconAsOne.isOn = GameSettings.connectedSLAsSingle;
	}

	void UpdateStrictFinishCritSetting (bool val) {
		strictFinish = val;
		GameSettings.strictFinishCrit = val;
	}

	void UpdateConnectedSLAsSingleSetting (bool val) {
		treatInterconAsOne = val;
		GameSettings.connectedSLAsSingle = val;
	}

	void SavePlayerPrefs () {
		// Reads the toggles rather than the fields; the onValueChanged listeners keep both in
		// step.
		int sF = ((togStrictFinish.isOn) ? 1 : 0);
		PlayerPrefs.SetInt("strictFinish", sF);

		int tO1 = ((togTreatInterconAsOne.isOn) ? 1 : 0);
		PlayerPrefs.SetInt("treatInterconAsOne", tO1);
	}

	void DisplayNoPlayerSelectedStatusText (bool val) {
		// Only 0 or 1 is used, and only alpha changes, so this is a show/hide.
		int alpha = (val) ? 1 : 0;
		cg_txtPlayerSelectionStatus.alpha = alpha;
	}

	void DisplayNoGbSelectedStatusText (bool val) {
		int alpha = (val) ? 1 : 0;
		cg_txtGbSelectionStatus.alpha = alpha;
	}

	void OnPanelOpened (PanelStandAloneController ps, int cid) {

		// Lets the first close after this open record the scroll position again.
		closePanelCount = 0;
		cgLeavesOrnament.alpha = 1f;

		// Recomputes the score settings from the current difficulty dropdown and saves them before
		// SetScoreSettingsText reads GameSettings.scoreSettings.
		PnlScoreSettings.instance.OnGameDifficultyDropdownChanged(PnlScoreSettings.instance.dropdown_GameDifficulty.value);
		PnlScoreSettings.instance.UpdateGameSettings();
		PnlScoreSettings.instance.SavePlayerPrefs();

		PanelEngine.SetAllCanvGroupParameters(cgClosingPanel, false);

		// May be overridden below when arriving from the front panel.
		scrollRectMainPanel.verticalNormalizedPosition = lastVertNormPos;

		if(GameSettings.playersSelected.Count == 0) {
			DisplayNoPlayerSelectedStatusText(true);
		} else
		{
			DisplayNoPlayerSelectedStatusText(false);
		}

		// The board warning shows only when no summary in the list has isSelected set.
		if(GameSettings.gameBoardsSummary.theList
			.Exists(x => x.isSelected == true)) {
			DisplayNoGbSelectedStatusText(false);
		} else
		{
			DisplayNoGbSelectedStatusText(true);
		}

		SetPlayerTurnHeaderText();
		// Runs before openCount is incremented, so on the first open it sees 0.
		DisplaySelectedPlayers();
		DisplaySelectedGbItem();
		DisplayDiceSettings();
		SetScoreSettingsText();
		AdManager.instance.HideBannerAdBottom();
		AdManager.instance.HideBannerAdTop();

		//Get Scroll to top
		if(ps == pnlFront)
        {
			// Arriving from the front panel overrides the restored position.
			scrollRectMainPanel.verticalNormalizedPosition = 1f;
			Debug.Log("Prev Panel == Front Panel");
		}

		// Incremented last so that every refresh in this call still sees the pre-open count.
		openCount++;
		Debug.Log("scrollRectMainPanel.verticalNormalizedPosition = " + scrollRectMainPanel.verticalNormalizedPosition);
    }

	void UpdateLastSelectedPlayers () {
		// A new list holding the same Player references. Later changes to the playersSelected list
		// do not alter this snapshot, but the players themselves are shared.
		lastSelectedPlayers = new List<Player>();
		for(int l = 0; l < GameSettings.playersSelected.Count; l++) {
			lastSelectedPlayers.Add(GameSettings.playersSelected[l]);
		}
	}

    void SetPlayerTurnHeaderText() {
        // For example, four selected players give "Play-turn Order (4)".
        txtPlayTurn.text = "Play-turn Order (" + GameSettings.playersSelected.Count + ")";
    }

    void SetScoreSettingsText() {
        txtScorePresets.text = "Preset: " + GameSettings.gameDifficulty.ToString();
        txtMaxHealth.text = GameSettings.scoreSettings.maxHealth.ToString();
        txtHealthGain.text = GameSettings.scoreSettings.healthPlus.ToString();
        txtHealthLoss.text = GameSettings.scoreSettings.healthMinus.ToString();
    }

	void OnGbItemAdded (SelectableObjectWithIdentifier s, ObjectItemController o) {
		// Board items here are display only: selection toggling is off and the highlight hidden.
		// Clicks reach OpenSelectedGameBoard through ButtonInListClicked.
		ObjectGbItemController gbItem = (ObjectGbItemController)o;
		gbItem.EnableToggleSelection(false);
		gbItem.SetHighlightVisibility(false);
	}

	public void OnBtnPlayClicked () {
		
		// Both conditions must hold to start; otherwise the else branch shows one warning.
		if(GameSettings.playersSelected.Count > 0 &&
			GameSettings.gameBoardsSummary.theList
			.Exists(x => x.isSelected == true))
        {

			PanelEngine.SetAllCanvGroupParameters(cgClosingPanel, true);

			//Save Player Prefs
			SavePlayerPrefs();

			// Assigns the same list object the slot controller holds, not a copy.
			GameSettings.selectedPlayersTurnOrder = playerSlotsContr.order;

			// Blocks further clicks on this panel while the music fades and the scene loads.
			PanelEngine.SetCGInteractibilityAndRaycastBlockability(GetComponent<CanvasGroup>(), false);

			StartCoroutine(AudioFading.FadeOut(gAudSrc, 3f));

			GameBoardSummary gSummary =
				GameSettings.gameBoardsSummary.theList.Find(x => x.isSelected == true);

			// The board's height and width become the tile counts used by the next scene.
			GameSettings.nTileY = gSummary.height;
			GameSettings.nTileX = gSummary.width;

			Application.LoadLevel("Scene02");
		}
		else {

			// When both selections are missing, only the player warning shows, because this check
			// comes first.
			if (GameSettings.playersSelected.Count == 0) {
				ShowNoSelectedPlayerWarning();
			}
			else if (!GameSettings.gameBoardsSummary.theList
				.Exists(x => x.isSelected == true)) {
				ShowNoSelectedGameboardWarning();
			}

		}

	}

	/// <summary>
	/// Any style other than SingleDice shows the two-dice picture, and any source other than
	/// Computer shows "M".
	/// </summary>
	void DisplayDiceSettings () {

		//DISPLAY Dice Style
		if (GameSettings.diceStyle == GameSettings.DiceStyle.SingleDice) 
        {
			cgOneDiceIllustration.alpha = 1f;
			cgTwoDiceIllustration.alpha = 0f;
		} 
		else
        {
			cgOneDiceIllustration.alpha = 0f;
			cgTwoDiceIllustration.alpha = 1f;
		}

		//DISPLAY Dice Source
		if(GameSettings.diceSource == GameSettings.DiceSource.Computer) {
			txtDiceSrcSingle.text = "C";
			txtDiceSrcDouble.text = "C";
		}
		else
        {
			txtDiceSrcSingle.text = "M";
			txtDiceSrcDouble.text = "M";
		}

	}

	void DisplaySelectedGbItem () {

		// The list is rebuilt from empty on every open. It holds at most one item, because Find
		// returns only the first selected summary.
		panListGb.DeleteAllItem();

		GameBoardSummary gSelected =
			GameSettings.gameBoardsSummary.theList
			.Find(x => x.isSelected == true);

		// FindIndex returns -1 when nothing is selected; the value is only logged.
		int selectedIndex =
			GameSettings.gameBoardsSummary.theList.FindIndex(x => x.isSelected == true);

		Debug.Log("Selected Gameboard ID: " + selectedIndex);

		if (gSelected != null) {
			// With no selected board the list stays empty and the warning text set in
			// OnPanelOpened is shown.
			panListGb.AddItemObject(gSelected, false, true);
		}

	}

	void DisplaySelectedPlayers () {

		#region RESIZE_LAYOUTS
		//Adjust container/layout size to fit play-turn slots content
		if (GameSettings.playersSelected.Count <= 3) {
			// For example, three players give a 100 slot view, a 300 container and the Min shadow;
			// four give 210, 380 and the Max shadow.
			scrollvw_PlayerSlots.GetComponent<LayoutElement>().preferredHeight = 100;
			container_PlayerTurn.GetComponent<LayoutElement>().preferredHeight = 300;

			// Keeps the current width and changes only the height.
			rect_playerTurnShadow.sizeDelta = new Vector2(rect_playerTurnShadow.rect.width, playerTurnShadowMinHeight);
			rect_playerTurnShadow.anchoredPosition = new Vector2(0, playerTurnShadowMinYPos);
		} else {
			scrollvw_PlayerSlots.GetComponent<LayoutElement>().preferredHeight = 210;
			container_PlayerTurn.GetComponent<LayoutElement>().preferredHeight = 380;

			rect_playerTurnShadow.sizeDelta = new Vector2(rect_playerTurnShadow.rect.width, playerTurnShadowMaxHeight);
			rect_playerTurnShadow.anchoredPosition = new Vector2(0, playerTurnShadowMaxYPos);
		}
		#endregion


		// First build. Before any game has been played the default order is used; afterwards the
		// saved turn order is restored.
		if(openCount == 0)
        {
			if(GameSettings.gamePlayedCount == 0) {

				// For three players this builds [0, 1, 2]. Each index is added before AddItem,
				// because OnPlayerAddedToSlots reads selectedPlayersTurnOrder[i] when the item is
				// added.
				GameSettings.selectedPlayersTurnOrder = new List<int>();

				for (int x = 0; x < GameSettings.playersSelected.Count; x++) {

					Player p = GameSettings.playersSelected[x];
					string oName = p.name;
					int cID = p.playerColorID;

					GameSettings.selectedPlayersTurnOrder.Add(x);

					playerSlotsContr.AddItem(GameSettings.playersSprite[cID], oName);
				}

				UpdateLastSelectedPlayers();
				AddSwingSoundOnEndDragEvent();

			}
			else
			{
				// Items are added in turn order: with order [2, 0, 1], slot 0 shows player 2. The
				// saved order must have at least playersSelected.Count entries, each a valid
				// index.
				for (int x = 0; x < GameSettings.playersSelected.Count; x++) {

					int id = GameSettings.selectedPlayersTurnOrder[x];
					Player p = GameSettings.playersSelected[id];
					string oName = p.name;
					int cID = p.playerColorID;

					playerSlotsContr.AddItem(GameSettings.playersSprite[cID], oName);
				}

				playerSlotsContr.order = GameSettings.selectedPlayersTurnOrder;
				// The items were created in turn order, so they are remapped into index order for
				// the drag handlers.
				FixItemsInFixedDefaultOrder();

				UpdateLastSelectedPlayers();
				AddSwingSoundOnEndDragEvent();
			}


			
		} else {

			// Same count, and every current player is found in the snapshot by reference, means
			// the slots and their order are kept. Only the names, icons and auto markers are
			// refreshed.
			if(GameSettings.playersSelected.Count == lastSelectedPlayers.Count) {
				bool same = true;
				foreach(Player p in GameSettings.playersSelected) {
					bool contains = lastSelectedPlayers.Exists(x => x == p);
					if (contains == false) {
						same = false;
						break;
					}
				}

				if (same == true) {

					UpdatePlayersNameColorAndAutomateSym();

				} else {

					// The player set changed, so any custom order is dropped and the default
					// 0..n-1 order rebuilt.
					playerSlotsContr.ResetSlots();

					GameSettings.selectedPlayersTurnOrder = new List<int>();

					for (int x = 0; x < GameSettings.playersSelected.Count; x++) {

						Player p = GameSettings.playersSelected[x];
						string oName = p.name;
						int cID = p.playerColorID;

						GameSettings.selectedPlayersTurnOrder.Add(x);

						playerSlotsContr.AddItem(GameSettings.playersSprite[cID], oName);
					}

					UpdateLastSelectedPlayers();
					AddSwingSoundOnEndDragEvent();
				}

			} else {

				// A different player count always rebuilds the slots in default order.
				playerSlotsContr.ResetSlots();

				GameSettings.selectedPlayersTurnOrder = new List<int>();

				for (int x = 0; x < GameSettings.playersSelected.Count; x++) {

					Player p = GameSettings.playersSelected[x];
					string oName = p.name;
					int cID = p.playerColorID;

					GameSettings.selectedPlayersTurnOrder.Add(x);

					playerSlotsContr.AddItem(GameSettings.playersSprite[cID], oName);
				}

				UpdateLastSelectedPlayers();
				AddSwingSoundOnEndDragEvent();
			}

		}

		// Scrolls the play-turn list back to its top.
		scrollvw_PlayerSlots.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

	}

	void AddSwingSoundOnEndDragEvent () {
		// Called after every rebuild, so each current slot item plays a bounce when a drag ends.
		for (int i = 0; i < playerSlotsContr.itemsInFixedDefaultOrder.Count; i++) {
			ObjectItemDragHandler handler = playerSlotsContr.itemsInFixedDefaultOrder[i].GetComponent<ObjectItemDragHandler>();
			handler.EndDragHandler += PlaySwingSoundOnce;
		}
	}

	/// <summary>
	/// i is a slot index. The turn order maps it to an index into playersSelected, whose automatic
	/// flag shows or hides the item's "Auto" child.
	/// </summary>
	void OnPlayerAddedToSlots (int i) {
		//alpha 1 if player is automatic, alpha 0 if player is not
		CanvasGroup g = playerSlotsContr.itemsInSlots[i].transform.Find("Auto").GetComponent<CanvasGroup>();
		int pid = GameSettings.selectedPlayersTurnOrder[i];
		if (GameSettings.playersSelected[pid].automatic) g.alpha = 1;
		else g.alpha = 0;
	}

	void FixItemsInFixedDefaultOrder() {
		// Copied first so that reading items[x] is not affected by the writes into the
		// controller's list.
		List<GameObject> items = new List<GameObject>(playerSlotsContr.itemsInFixedDefaultOrder);
		playerSlotsContr.order = GameSettings.selectedPlayersTurnOrder;
		for (int x = 0; x < items.Count; x++) {
			// Item x was built for player order[x], so it moves to index order[x] and its handler
			// gets that ID. With order [2, 0, 1], item 0 goes to index 2, item 1 to index 0 and
			// item 2 to index 1.
			int id = GameSettings.selectedPlayersTurnOrder[x];
			playerSlotsContr.itemsInFixedDefaultOrder[id] = items[x];
			ObjectItemDragHandler handler = playerSlotsContr.itemsInFixedDefaultOrder[id].GetComponent<ObjectItemDragHandler>();
			handler.ID = id;
		}
	}

	void OpenSelectedGameBoard (int i) {
		// Opens the board flagged isSelected in View mode, with this panel passed as the one to
		// return to.
		int selectedIndex = GameSettings.gameBoardsSummary.theList
				.FindIndex(x => x.isSelected == true);
		panEditGb.OpenPanel(panNav, panNav.id, selectedIndex,
						PnlEditGameBoard.DisplayMode.View);
	}

	/// <summary>
	/// Unity calls this when the RectTransform changes size, for example on rotation.
	/// </summary>
	void OnRectTransformDimensionsChange() {
		UpdateNavContrBackgVisibility();
	}

	void UpdateNavContrBackgVisibility () {
		// In landscape the nav background is hidden; square or portrait screens show it.
		if(Screen.width > Screen.height) {
			cg_panNavContr.alpha = 0;
		} else {
			cg_panNavContr.alpha = 1;
		}
	}

	/// <summary>
	/// Handles ListOrderChanged. GameSettings is given the slot controller's own order list, so
	/// later drags are already reflected there.
	/// </summary>
	void UpdatePlayerPlayOrderByID () {
		List<int> tempOrder = new List<int>();
		for (int x = 0; x < GameSettings.playersSelected.Count; x++) {
			int i = playerSlotsContr.order[x];
			int id = GameSettings.playersSelected[i].id;
			tempOrder.Add(id);
		}

		//Updating selected players turn order
		GameSettings.selectedPlayersTurnOrder = playerSlotsContr.order;
	}

	void PlaySwingSoundOnce () {
		gAud.PlaySpringBouncedSound(0f, 1f);
	}

	void PlaySwingSoundTwice () {
		// Skipped with fewer than two players. The two calls differ only in their first argument,
		// 0f and 0.2f.
		if(GameSettings.playersSelected.Count > 1) {
			gAud.PlaySpringBouncedSound(0f, 1f);
			gAud.PlaySpringBouncedSound(0.2f, 1f);
		}
	}

	void ResetSound () {
		// For three slots the default is [0, 1, 2]. An order such as [1, 0, 2] plays the sound,
		// and an order already at default stays silent.
		List<int> defaultOrder = Enumerable.Range(0, playerSlotsContr.order.Count).ToList<int>();
		bool isDefault = playerSlotsContr.order.SequenceEqual(defaultOrder);
		if(!isDefault) { PlaySwingSoundTwice(); }
	}

	void UpdatePlayersNameColorAndAutomateSym () {
		// Index h in the fixed default order matches playersSelected[h]. This holds here because
		// the player set is unchanged since the last rebuild.
		for (int h = 0; h < playerSlotsContr.itemsInFixedDefaultOrder.Count; h++) {

			Player p = GameSettings.playersSelected[h];
			string oName = p.name;
			int cID = p.playerColorID;

			playerSlotsContr.SetItemNameAndImage(h, GameSettings.playersSprite[cID], oName);

			CanvasGroup g = playerSlotsContr.itemsInFixedDefaultOrder[h].transform.Find("Auto").GetComponent<CanvasGroup>();
			if (GameSettings.playersSelected[h].automatic) g.alpha = 1;
			else g.alpha = 0;
		}
	}

	void OnPanelClosed () {

		// Saves first, then pushes the toggle-backed fields into GameSettings.
		SavePlayerPrefs();
		UpdateGameSettings();

		infoText2.StopBlinkAnimation();

		//Replacing last vertical normalized pos only on first close click
		if(closePanelCount == 0) {
			// Later closes before the next open keep this first value.
			lastVertNormPos = scrollRectMainPanel.verticalNormalizedPosition;
		}

		closePanelCount++;
	}

	void ShowInfo1 () {

		string msg = "\n" +
		"<b>Strict Finish Criteria</b>\n\n" +

		"This toggle value will determine the\n" +
		"behaviour of the player's movement when\n" +
		"the outcome of a dice-roll dictates a\n" +
		"player to go to a position beyond the\n" +
		"limit of the gameboard.\n\n" +

		"If the toggle is off (unchecked), the\n" +
		"player would just stop on the last tile\n" +
		"of the gameboard and moves no further,\n" +
		"thus completing the game.\n\n" +

		"If the toggle is on (checked), the player\n" +
		"will continue his movement after reaching\n" +
		"the last tile of the gameboard by moving\n" +
		"in backward direction (thus taking him/her\n" +
		"away from the last tile and extending\n" +
		"his/her participation in the game) until\n" +
		"all of the steps are completed.\n" +
		"";

		// The rule help text is shown on anchorMiddle with 44f as its third argument, while the
		// warnings below use anchorBottom and 3f.
		infoText2.SetTargetObject(anchorMiddle);
		infoText2.DisplayText(msg, 0f, 44f, BlinkTextClickable.TextAnchoredPos.center);
	}

	void ShowInfo2 () {

		string msg = "\n" +
		"<b>Chain of Snakes\n" +
		"and/or Ladders Treatment</b>\n\n" +

		"This toggle value will determine the\n" +
		"behaviour of the player's movement when\n" +
		"the tile onto which he has just landed\n" +
		"is occupied with both the beginning\n" +
		"of a snake/ladder and the end of some\n" +
		"other snakes/ladders, or, in other words,\n" +
		"when the player lands on the middle part\n" +
		"of a chain of snakes and/or ladders.\n\n" +

		"If the toggle is off (unchecked), the\n" +
		"player will proceed as usual by sliding\n" +
		"down the snake or climbing up the ladder,\n" +
		"depending on whether it is a snake or a\n" +
		"ladder who places its head/bottom on\n" +
		"the tile.\n\n" +

		"If the toggle is on (checked), the player\n" +
		"would just stay on. A player can go down\n" +
		"or up the chain if and only if he/she lands\n" +
		"on the beginning part of the chain (a head\n" +
		"of a snake or the bottom of a ladder in the\n" +
		"chain which shares no tile with any other\n" +
		"snake's tail or ladder's top).\n" +
		"";

		infoText2.SetTargetObject(anchorMiddle);
		infoText2.DisplayText(msg, 0f, 44f, BlinkTextClickable.TextAnchoredPos.center);
	}

	/// <summary>
	/// Shown by OnBtnPlayClicked when no player is selected.
	/// </summary>
	void ShowNoSelectedPlayerWarning () {

		string msg = "No player is selected.\n" +
		"Please select some players.";

		infoText2.SetTargetObject(anchorBottom);
		infoText2.DisplayText(msg, 0f, 3f, BlinkTextClickable.TextAnchoredPos.center);
	}

	/// <summary>
	/// Shown by OnBtnPlayClicked when players exist but no board summary is selected.
	/// </summary>
	void ShowNoSelectedGameboardWarning () {

		string msg = "No gameboard is selected.\n" +
		"Please select a gameboard.";

		infoText2.SetTargetObject(anchorBottom);
		infoText2.DisplayText(msg, 0f, 3f, BlinkTextClickable.TextAnchoredPos.center);
	}

}

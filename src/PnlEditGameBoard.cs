using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using GoogleMobileAds.Api;

public class PnlEditGameBoard : MonoBehaviour
{
	public enum DisplayMode
	{
		Edit,
		Create,
		View
	}

	// Type of mostly used GameBoardObject in this script
	enum GameBoardObject
	{
		LadderLevel1 = 0,
		LadderLevel2 = 1,
		SnakeLevel1 = 2,
		SnakeLevel2 = 3,
		ExtraOneTurn = 4,
		MoveBackward = 5,
		Swap = 6,
		RewardOrPunishment = 7
	}

	public enum EditMode
	{
		MoveGbo,
		ChangeTileColor,
		AddGbo,
		DeleteGbo
	}

	public static PnlEditGameBoard instance;

	// Defining other GameObjects
	private CameraSecondEngine cam2ndEng;

	private DisplayMode dispMode;
	private PnlBidirectionController panNav;
	public PnlNewGameBoardSettingController panNewGbSet;
	public PnlOneDirectionBackController panSelGb;

	// Slider panel
	public SelectionToggles pnlEditModeSelection;

	public PnlMovableLinear pnlEditModeSlider;

	// Input box
	// (Panels to input gameboard name)
	public GameObject panNameInput;

	// (Panels to confirm saving)
	public GameObject panYesNoInput;

	private PanelInputBoxController inpNameForm;

	private PnlYesOrNoDialogBox inpYesNo;

	public Transform gbParent;
	public string newGbName;

	public string oldGbName;

	public int gbEditedID;

	// Indicate whether the gameboard that is modified is created from this function or it is existing one
	public bool createNewGbName;

	public GameObject camObj;

	public SelectionToggles pnlColorSelection;
	public PnlMovableLinear pnlColorSlider;

	public SelectionToggles pnlGboSelection;
	public PnlMovableLinear pnlGboSlider;

	public Button btnSave;
	public Button btnBack;
	public Button btnFinishEdit;
	public Button btnHelp;
	public Button leftPanelOpener;

	//SLIDER
	public PnlMovableLinear btnSaveSlider;

	public PnlMovableLinear btnBackSlider;
	public PnlMovableLinear btnFinishEditSlider;
	public PnlMovableLinear btnHelpSlider;

	// Navigation on y direction
	public DragListener sliderNavVert;

	public PointerListener pushButtonNavVertUp;
	public PointerListener pushButtonNavVertDown;
	public DragListener sliderNavVertRight;
	public PointerListener pushButtonNavVertUpRight;
	public PointerListener pushButtonNavVertDownRight;

	// Animation
	public BlinkText infoText;

	public BlinkTextClickable infoText2;

	private CanvasGroup cgBtnAccept;
	public CanvasGroup cgHandScrolling;

	public Animator animHandScrolling;

	public int prevPanelID;

	private static Dictionary<int, GameBoardObject> gmBoardObjBuildOrder = new Dictionary<int, GameBoardObject>
	{
		{ 0, GameBoardObject.LadderLevel1 },
		{ 1, GameBoardObject.LadderLevel2 },
		{ 2, GameBoardObject.SnakeLevel1 },
		{ 3, GameBoardObject.SnakeLevel2 },
		{ 4, GameBoardObject.ExtraOneTurn },
		{ 5, GameBoardObject.MoveBackward },
		{ 6, GameBoardObject.Swap },
		{ 7, GameBoardObject.RewardOrPunishment }
	};

	private float cameraMovingDownIntroDuration = 1f;

	// Dict for gbo type defined in this script (PnlEditGameBoard.GameBoardObject) and GameSettings.GameBoardObject
	private Dictionary<int, GameSettings.GameBoardObject> dictGboSelection;

	public GameBoard gb;
	private float gbVertDist;

	private Vector3 goOrigin;

	// References from GameObject
	// (Color selection)
	public Image img_btnCurSel;

	public RectTransform rect_btnCurSel;
	public CanvasGroup cg_curSel;
	public CanvasGroup cg_ladderSel;
	public CanvasGroup cg_snakeSel;
	public Sprite[] sprt_tileColor;

	// (Gameboard object selection)
	public Sprite[] sprt_gbo;

	public Sprite sprt_deleteGbo;
	public Sprite sprt_moveGbo;
	public Sprite sprt_trashbin;

	private bool panelOpened;

	// (Audio)
	public GameAudio gAud;

	public GameObject anchorUpper;
	public GameObject anchorLower;
	public GameObject anchorMiddle;

	private bool shortGb;

	/* Ad dependent objects */

	private bool showHandScrollingAnim = true;

	private float curSelAnchorYPosNoAd = 30f;
	private float curSelAnchorYPosWAd = -27f;

	/* Ad dependent objects */

	public GameObject helpSliderAnchorNoAd_A;
	public GameObject helpSliderAnchorNoAd_B;
	public GameObject helpSliderAnchorWAd_A;
	public GameObject helpSliderAnchorWAd_B;

	public GameObject curSelParent;

	private float leafAnchorYPosNoAd = -50f;
	private float leafAnchorYPosWAd = -110f;

	public GameObject leafParent;

	private float adUpFrac;

	// Use this for initialization
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		panNav = gameObject.GetComponent<PnlBidirectionController>();
		inpNameForm = panNameInput.GetComponent<PanelInputBoxController>();
		inpYesNo = panYesNoInput.GetComponent<PnlYesOrNoDialogBox>();
		cgBtnAccept = btnSave.GetComponent<CanvasGroup>();

		panNav.PanelOpened += OnPanelOpened;
		panNav.PanelClosed += OnPanelClosed;
		panNav.PanelFreed += OnPanelFreed;
		panNav.PanelFreezed += OnPanelFreezed;

		dictGboSelection = new Dictionary<int, GameSettings.GameBoardObject>();
		// Keys are the index of the toggle in pnlGboSelection; -1 stands for no selection. Keys 0
		// and 1 are ladder and snake, and 2..5 are sign objects. AddBatOnAllTilesWithTheSameColor
		// relies on this split through its "> 1" test.
		dictGboSelection.Add(-1, GameSettings.GameBoardObject.None);
		dictGboSelection.Add(0, GameSettings.GameBoardObject.Ladder);
		dictGboSelection.Add(1, GameSettings.GameBoardObject.Snake);
		dictGboSelection.Add(2, GameSettings.GameBoardObject.ExtraOneTurn);
		dictGboSelection.Add(3, GameSettings.GameBoardObject.MoveBackward);
		dictGboSelection.Add(4, GameSettings.GameBoardObject.Swap);
		dictGboSelection.Add(5, GameSettings.GameBoardObject.RewardOrPunishment);

		// Register the info text to EditModeSelection

		pnlEditModeSelection.SelectionToggleValueChanged += SetWhichObjectsListenToMouseClick;
		pnlEditModeSelection.SelectionToggleValueChanged += ShowOrHideGboSelectionPanel;
		pnlEditModeSelection.SelectionToggleValueChanged += ShowOrHideTileColorSelectionPanel;
		pnlEditModeSelection.SelectionToggleValueChanged += DisplayEditModeInfo;
		// Every edit-mode change runs this chain in registration order: colliders, then slider
		// panels, then info text, then button controllers, then the current-selection badge, then
		// the hand hint.
		pnlEditModeSelection.SelectionToggleValueChanged += delegate()
		{
			pnlGboSlider.DisplayButtonController(false);
			pnlColorSlider.DisplayButtonController(false);
		};
		pnlEditModeSelection.SelectionToggleValueChanged += ChangeButtonCurrSelectSprite;
		pnlEditModeSelection.SelectionToggleValueChanged += HideHandScrollingAnimation;

		// Btn Accept: Confirm save process
		// Btn back: Confirm return back to another panel without saving a gameboard
		pnlColorSelection.SelectionToggleValueChanged += ChangeButtonCurrSelectSprite;
		pnlGboSelection.SelectionToggleValueChanged += ChangeButtonCurrSelectSprite;

		btnSave.onClick.AddListener(OnBtnAcceptClicked);
		btnBack.onClick.AddListener(OnBtnBackClicked);
		btnFinishEdit.onClick.AddListener(pnlEditModeSlider.DisplayPanel);
		btnFinishEdit.onClick.AddListener(btnBackSlider.DisplayPanel);
		btnFinishEdit.onClick.AddListener(btnSaveSlider.DisplayPanel);
		btnFinishEdit.onClick.AddListener(btnFinishEditSlider.HidePanel);
		btnFinishEdit.onClick.AddListener(pnlColorSlider.HidePanel);
		btnFinishEdit.onClick.AddListener(pnlGboSlider.HidePanel);
		btnFinishEdit.onClick.AddListener(delegate()
		{
			// Edit-mode selection indices are 0 = tile colour, 1 = add object, 2 = delete. An
			// empty selection means drag-and-drop mode.
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 0)
				{
					if (pnlColorSlider.displayed)
					{
						// If the slider is still showing, the button controller is shown only
						// after the slide time dt, so it appears once the panel has moved away.
						LeanTween.delayedCall(pnlColorSlider.dt, delegate
						{
							pnlColorSlider.DisplayButtonController(true);
						});
					}
					else
					{
						pnlColorSlider.DisplayButtonController(true);
					}

					pnlGboSlider.DisplayButtonController(false);
				}
				else if (pnlEditModeSelection.selection[0] == 1)
				{
					if (pnlGboSlider.displayed)
					{
						LeanTween.delayedCall(pnlGboSlider.dt, delegate
						{
							pnlGboSlider.DisplayButtonController(true);
						});
					}
					else
					{
						pnlGboSlider.DisplayButtonController(true);
					}

					pnlColorSlider.DisplayButtonController(false);
				}
				else
				{
					pnlGboSlider.DisplayButtonController(false);
					pnlColorSlider.DisplayButtonController(false);
				}
			}
		});

		btnHelp.onClick.AddListener(DisplayHelpInfo);

		// The finish-edit button is shown only while the edit-mode panel is hidden, and vice
		// versa.
		pnlEditModeSlider.PanelDisplayed += btnFinishEditSlider.HidePanel;
		pnlEditModeSlider.PanelClosed += btnFinishEditSlider.DisplayPanel;

		// *** NAVIGATION FOR MOVING THE CAMERA VERTICALLY ***
		sliderNavVert.DragHandler += DragCameraVertically;

		pushButtonNavVertUp.PointerDownHandler += MoveCameraUpWithConstantVelocity;
		pushButtonNavVertDown.PointerDownHandler += MoveCameraDownWithConstantVelocity;

		sliderNavVertRight.DragHandler += DragCameraVertically;

		pushButtonNavVertUpRight.PointerDownHandler += MoveCameraUpWithConstantVelocity;
		pushButtonNavVertDownRight.PointerDownHandler += MoveCameraDownWithConstantVelocity;

		// When a colour or object slider closes, its button controller comes back so the user can
		// reopen it.
		pnlColorSlider.PanelClosed += ShowSelectionPanelButtonControllerOnSliderPanelClosed;
		pnlGboSlider.PanelClosed += ShowSelectionPanelButtonControllerOnSliderPanelClosed;

		pnlColorSlider.PanelDisplayed += delegate()
		{
			pnlColorSlider.DisplayButtonController(false);
		};
		pnlGboSlider.PanelDisplayed += delegate()
		{
			pnlGboSlider.DisplayButtonController(false);
		};

		// Reset default selection
		pnlColorSelection.UnselectAll();
		pnlGboSelection.UnselectAll();
		pnlEditModeSelection.UnselectAll();

		// Looked up last in Start. Camera methods must not run before Start has finished.
		cam2ndEng = camObj.GetComponent<CameraSecondEngine>();
	}

	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		Debug.Log("Handle On Banner Ad Loaded.");
		AdjustMaxMinYCamPosForAdPlacement();
	}

	/// <summary>
	///  CAMERA AND VISIBILITY FUNCTIONS
	/// </summary>

	public void InitCamera()
	{
		float xCameraPos = GameSettings.tileWidth * GameSettings.nTileX;
		float screenUpperPartYFrac = 1.3f;
		float screenLowerPartYFrac = 0.02f;
		float camSpeedMouseDown = 0.3f;

		cam2ndEng.InitCamera(xCameraPos, gb.maxYPosObj, gb.minYPosObj, screenLowerPartYFrac, camSpeedMouseDown,
			screenUpperPartYFrac);
		gbVertDist = Math.Abs(gb.maxYPosObj - gb.minYPosObj);
	}

	public void OpenPanel(PanelStandAloneController caller, int cid, int gbID, DisplayMode dm)
	{
		showHandScrollingAnim = true;
		dispMode = dm;
		panelOpened = true;

		// A board is loaded or generated only when none is held. OnPanelClosed sets gb to null, so
		// reopening after a close always rebuilds.
		if (gb == null)
		{
			if (gbID == -1)
			{
				// Generate new GameBoard (for Game Creator)
				Debug.Log("GENERATE NEW GAMEBOARD");
				createNewGbName = true;

				GenerateNewGameBoard();

				GenerateNewGameBoardObjects();

				InitCamera();
			}
			else
			{
				// Open a GameBoard to be edited (from select gameboard panel)
				Debug.Log("LOAD EXISTING GAMEBOARD");
				gbEditedID = gbID;
				createNewGbName = false;

				LoadGameBoard(gbID);
			}
		}

		// Open panel only when it is closed
		if (!panNav.isOpen)
		{
			panNav.OpenPanel(caller, cid);
		}
	}

	public void ShowSaveButton(bool val)
	{
		PanelEngine.ShowPanelWithScaling (cgBtnAccept, val);
	}

	public void LoadGameBoard(int gbID)
	{
		// Find gameboard.id in the list (not necessarily the same as index)
		int gbIndex = GameSettings.gameBoardsSummary.theList.FindIndex(x => x.id == gbID);

		// Load game board from a file
		gb = GameSettings.LoadGameBoard(Path.Combine(GameSettings.persistentDataFolder, GameSettings.GetGameBoardNameForSaving(GameSettings.gameBoardsSummary.theList[gbIndex].name)));
		// nTileX and nTileY in GameSettings are overwritten from the loaded board. Code that later
		// reads GameSettings (drop bounds, tile id lookups) then matches this board.
		GameSettings.nTileX = gb.nTileX;
		GameSettings.nTileY = gb.GetNTileY();
		gb.InitializeField();
		InitCamera();

		gb.InitializeFreeTiles();

		// Fill the data
		gb.FillData();

		// Instantiate tiles first
		gb.InstantiateTiles();

		// Instantiate GameBoardObjects
		gb.InstantiteAllGameBoardObjects();
		// Edit GameBoardObject as well as Tile inside add the object
		gb.AddMouseListenerToAllGameBoardObjects();
		gb.AddMouseListenerToAllTiles();
		// Tile colliders start disabled. SetWhichObjectsListenToMouseClick enables them only in
		// colour or add mode.
		gb.EnableAllTilesBoxCollider(false);

		gb.SetObjectParents(gbParent);
	}

	private void GenerateNewGameBoard()
	{
		// The candidate id is the current list count, e.g. 3 boards give id 3. It is used only as
		// the in-memory id while editing; SaveGameBoard assigns the stored id separately for new
		// boards.
		int gbID = GetUniqueGameBoardNumber();
		gbEditedID = gbID;

		// Create a new gameboard
		// Set spot to Parent game object
		gb = new GameBoard(GameSettings.nTileX, GameSettings.nTileY, GameSettings.tileWidth, GameSettings.tileWidth,
			gbParent);

		gb.SetGameBoardId(gbID);

		gb.SetColorList(panNewGbSet.colorList);
		gb.SetColorPattern(panNewGbSet.colorPattern);
		gb.AutoGenerateTileColor(true);
		gb.InstantiateTiles();

		gb.AddMouseListenerToAllTiles();
		gb.EnableAllTilesBoxCollider(false);
	}

	// Get ID candidate when adding a new game board
	private int GetUniqueGameBoardNumber()
	{
		int number = 0;
		if (GameSettings.gameBoardsSummary != null)
		{
			number = GameSettings.gameBoardsSummary.theList.Count;
		}

		return number;
	}

	public void GenerateNewGameBoardObjects()
	{
		gb.ClearGameBoardObject();

		bool buildAssistObjFromOutside = true;

		for (int i = 0; i < GameSettings.gmBoardObjBuildOrder.Count; i++)
		{
			int numOfObj = 0;

			// Object types are built in the order given by PnlOrderedObjects.objOrder, so earlier
			// types get first pick of free tiles.
			GameSettings.GameBoardObject gboType = GameSettings.gmBoardObjBuildOrder[PnlOrderedObjects.objOrder[i]];

			if (gboType == GameSettings.GameBoardObject.Ladder)
			{
				// Level-2 snakes and ladders are generated before level-1 ones within each type,
				// so the larger pairs get first choice of free tiles.
				numOfObj = panNewGbSet.GboNumberSettings[panNewGbSet.inputNumberOrderDict[
					(int) PnlNewGameBoardSettingController.NumberVarsInNewGbPanel.NLadderLevel2]];
				gb.GenerateTransporterPosition(gboType, 2, numOfObj, buildAssistObjFromOutside);

				numOfObj = panNewGbSet.GboNumberSettings[panNewGbSet.inputNumberOrderDict[
					(int) PnlNewGameBoardSettingController.NumberVarsInNewGbPanel.NLadderLevel1]];
				gb.GenerateTransporterPosition(gboType, 1, numOfObj, buildAssistObjFromOutside);
			}
			else if (gboType == GameSettings.GameBoardObject.Snake)
			{
				numOfObj = panNewGbSet.GboNumberSettings[panNewGbSet.inputNumberOrderDict[
					(int) PnlNewGameBoardSettingController.NumberVarsInNewGbPanel.NSnakeLevel2]];
				gb.GenerateTransporterPosition(gboType, 2, numOfObj, buildAssistObjFromOutside);

				numOfObj = panNewGbSet.GboNumberSettings[panNewGbSet.inputNumberOrderDict[
					(int) PnlNewGameBoardSettingController.NumberVarsInNewGbPanel.NSnakeLevel1]];
				gb.GenerateTransporterPosition(gboType, 1, numOfObj, buildAssistObjFromOutside);
			}
			else
			{
				// For sign objects, the count setting is found at objOrder[i] + 5 in
				// inputNumberOrderDict. Transporters use their named NLadder/NSnake cases instead.
				numOfObj = panNewGbSet.GboNumberSettings[panNewGbSet.inputNumberOrderDict[PnlOrderedObjects.objOrder[i] + 5]];
				gb.GenerateBatLocation(gboType, numOfObj);
			}
		}

		gb.InstantiteAllGameBoardObjects();
		gb.AddMouseListenerToAllGameBoardObjects();
	}

	/// <summary>
	///  VISIBILITY FUNCTIONS
	/// </summary>
	private void OnPanelOpened(PanelStandAloneController caller, int cid)
	{

		oldGbName = gb.name;
		newGbName = string.Empty;

		// Very important for animation
		cg_curSel.alpha = 0f;
		cg_ladderSel.alpha = 0f;
		cg_snakeSel.alpha = 0f;

		if (dispMode == DisplayMode.Edit)
		{
			LeanTween.delayedCall(cameraMovingDownIntroDuration, pnlEditModeSlider.DisplayPanel);
			ShowSaveButton(true);
			infoText.SetTargetObject(anchorLower);
			infoText.DisplayText("Drag and drop mode.", 1f, 4f);
			
		}
		else if (dispMode == DisplayMode.View)
		{
			ShowSaveButton(false);
			infoText.SetTargetObject(anchorLower);
			infoText.DisplayText("View only mode.", 1f, 4f);
		}
		else if (dispMode == DisplayMode.Create)
		{
			LeanTween.delayedCall(cameraMovingDownIntroDuration, pnlEditModeSlider.DisplayPanel);
			ShowSaveButton(true);
			infoText.SetTargetObject(anchorLower);
			infoText.DisplayText("Drag and drop mode.", 1f, 4f);
		}

		// Sound handlers are attached on each open and detached in OnPanelClosed. Attaching them
		// in Start as well would play each sound twice.
		pnlEditModeSelection.SelectionToggleValueChanged += PlayClick02Sound;
		pnlColorSelection.SelectionToggleValueChanged += PlayClick02Sound;
		pnlGboSelection.SelectionToggleValueChanged += PlayClick02Sound;
		pnlColorSlider.PanelDisplayed += PlayBoardSlidingDownSound;
		pnlGboSlider.PanelDisplayed += PlayBoardSlidingDownSound;
		pnlEditModeSlider.PanelDisplayed += PlayBoardSlidingDownSound;
		pnlColorSlider.PanelClosed += PlayBoardSlidingDownSound;
		pnlGboSlider.PanelClosed += PlayBoardSlidingDownSound;
		pnlEditModeSlider.PanelClosed += PlayBoardSlidingDownSound;

		gAud.PlayBoardSlidingDown02Sound(0f, 2f);

		AddActionListenerToMouseClickEventToAllTiles();
		AddEditActionOnMouseClickEventToAllGbo();

		btnSaveSlider.DisplayPanel();
		btnBackSlider.DisplayPanel();

		// The maximum camera Y must be set from the board height before the ad offset is applied
		// and before the intro animation reads min and max.
		UpdateMaxMinYCamPos();

		AdjustMaxMinYCamPosForAdPlacement();
		// In the previous version, the camera position changes after all previous slider animations stop.
		// In this version, the gameboard flies up from below and stops on a certain position.
		CameraIntro();

		if (dispMode == DisplayMode.Edit)
		{
			LeanTween.delayedCall(1f, pnlEditModeSlider.DisplayPanel);
			LeanTween.delayedCall(1f, btnHelpSlider.DisplayPanel);
		}
		else if (dispMode == DisplayMode.View)
		{
			gb.EnableAllTilesBoxCollider(false);
			gb.EnableAllGboPolygonCollider(false);
		}
		else if (dispMode == DisplayMode.Create)
		{
			LeanTween.delayedCall(1f, pnlEditModeSlider.DisplayPanel);
			LeanTween.delayedCall(1f, btnHelpSlider.DisplayPanel);
		}

		// The hand-scroll hint is shown only when the board is taller than 80% of the visible
		// height. Example: a visible height of 10 units means boards over 8 units get the hint.
		float camRange = 2f*cam2ndEng.Engine.GetHalfScreenHeightInWorldSpace();
		if (gbVertDist > 0.8f * camRange)
		{
			ShowHandScrollAnim(2f);
		}

		// prevPanelID == 4 means the coming panel is SelectOrCreateInEdit
		prevPanelID = cid;
		// Panel id 4 is the previous panel that returns to panSelGb and panNewGbSet. Any other
		// caller becomes both the next and the previous panel.
		if (prevPanelID == 4)
		{
			panNav.SetNextPanel(panSelGb);
			panNav.SetPreviousPanel(panNewGbSet.panNav);
		}
		else
		{
			// Set the next panel when the forward button clicked (next_pan)
			panNav.SetNextPanel(caller);

			// Set the previous panel when the back button on panel clicked (back_pan)
			panNav.SetPreviousPanel(caller);
		}

        // A failed load also runs HandleOnAdLoaded, so the layout is recomputed from the reported
        // banner height either way. These handlers are removed again in OnPanelClosed.
        AdManager.instance.bannerAdTop.OnAdLoaded += HandleOnAdLoaded;
        AdManager.instance.bannerAdTop.OnAdFailedToLoad += HandleOnAdLoaded;
        AdManager.instance.BannerAdTopFailedToLoadDueToInternetConnectionProblem += AdjustMaxMinYCamPosForAdPlacement;
        AdManager.instance.ShowBannerAdTop();
	}

	// Linearly scale the ad dependent objects
	private void UpdateAdDependentObjectPosition()
	{
		// A fraction below the 0.01 used to hide the banner selects the no-ad layout.
		if (adUpFrac < 0.01f)
		{
			btnHelpSlider.objPos1 = helpSliderAnchorNoAd_A;
			btnHelpSlider.objPos2 = helpSliderAnchorNoAd_B;
			btnHelpSlider.UpdateObjRefCoordinates();
			btnHelpSlider.UpdatePanelPosition();

			leafParent.GetComponent<RectTransform>().anchoredPosition =
				new Vector2(leafParent.GetComponent<RectTransform>().anchoredPosition.x, leafAnchorYPosNoAd);
			curSelParent.GetComponent<RectTransform>().anchoredPosition =
				new Vector2(curSelParent.GetComponent<RectTransform>().anchoredPosition.x, curSelAnchorYPosNoAd);
		}
		else
		{
			btnHelpSlider.objPos1 = helpSliderAnchorWAd_A;
			btnHelpSlider.objPos2 = helpSliderAnchorWAd_B;
			btnHelpSlider.UpdateObjRefCoordinates();
			btnHelpSlider.UpdatePanelPosition();

			leafParent.GetComponent<RectTransform>().anchoredPosition =
				new Vector2(leafParent.GetComponent<RectTransform>().anchoredPosition.x, leafAnchorYPosWAd);
			curSelParent.GetComponent<RectTransform>().anchoredPosition =
				new Vector2(curSelParent.GetComponent<RectTransform>().anchoredPosition.x, curSelAnchorYPosWAd);
		}
	}

	private int handScrollAnimLTDescrID_0;
	private int handScrollAnimLTDescrID_1;
	private int handScrollAnimLTDescrID_2;
	private int handScrollAnimLTDescrID_3;
	private int handScrollAnimLTDescrID_4;

	// Display the hand scrolling animation 2 seconds after the intro animation finished (1s +2 s)
	private void ShowHandScrollAnim(float delay)
	{
		// The ids are kept so StopHandScrollingAnimation can cancel every stage. Stage timing
		// after the delay: fade in for 1 s, trigger at 1 s, fade out from 3 s to 4 s.
		handScrollAnimLTDescrID_0 = LeanTween.delayedCall(delay, delegate ()
		{
			float dur = 1f;
			// Smoothly inscrease alpha to 1
			handScrollAnimLTDescrID_1 = LeanTween.value(cgHandScrolling.gameObject, 0f, 1f, dur).setOnUpdate(
					delegate (float x)
					{
						// Every stage checks showHandScrollingAnim, so once the user picks an edit
						// mode, the stages still running stop touching the hint.
						if (showHandScrollingAnim)
						{
							cgHandScrolling.alpha = x;
						}
					}).id;

			// Start animation delayed call
			handScrollAnimLTDescrID_2 = LeanTween.delayedCall(1.0f, delegate ()
			{
				if (showHandScrollingAnim)
				{
					animHandScrolling.ResetTrigger("animate");
					animHandScrolling.SetTrigger("animate");
				}
			}).id;

			// Smoothly reduce alpha into 0 (invisible)
			handScrollAnimLTDescrID_3 = LeanTween.delayedCall(dur + 2f, delegate ()
			{
				handScrollAnimLTDescrID_4 = LeanTween.value(cgHandScrolling.gameObject, 1f, 0f, dur).setOnUpdate(
					delegate(float x)
					{
						
						if (showHandScrollingAnim)
						{
							cgHandScrolling.alpha = x;
						}
					}).id;
			}
			).id;

		}).id;
	}


	private void CameraIntro()
	{
		float camRange = 2f * cam2ndEng.Engine.GetHalfScreenHeightInWorldSpace();
		// Tall boards sweep the camera from the top limit to the bottom limit. Short boards only
		// spring-centre, and dragging is disabled for them through shortGb.
		if (gbVertDist > 0.8f * camRange)
		{
			// The gameboard is tall, so just moving the camera down
			camObj.transform.position = new Vector3(camObj.transform.position.x, cam2ndEng.Engine.maxYCamPos,
				camObj.transform.position.z);

			LeanTween.move(camObj,
					new Vector3(camObj.transform.position.x, cam2ndEng.Engine.minYCamPos, camObj.transform.position.z),
					cameraMovingDownIntroDuration)
				.setEaseOutQuad();
			shortGb = false;
		}
		else
		{
			// The gameboard is short, so we adjust it to be always in the center

			// The camera position is set in the middle of the screen
			float camPosBefore = gb.minYPosObj + 0.3f*gbVertDist;
			float camPosAfter = gb.minYPosObj + 0.5f * gbVertDist;

			camObj.transform.position = new Vector3(camObj.transform.position.x, camPosBefore, camObj.transform.position.z);
			LeanTween.move(camObj, new Vector3(camObj.transform.position.x, camPosAfter,
				camObj.transform.position.z), cameraMovingDownIntroDuration).setEaseSpring();

			shortGb = true;
		}

		
	}

	/// <summary>
	///  NAVIGATION BETWEEN MENU
	/// </summary>
	private void DragCameraVertically(PointerEventData eventData)
	{
		if (!shortGb)
		{
			float camSpeedMouseMove = -0.05f;
			// A drag of +20 pixels upward moves the camera by -1 world unit, so the board follows
			// the finger. The result is clamped to the engine's min/max.
			float yCameraPos = camObj.transform.position.y + camSpeedMouseMove*eventData.delta.y;
			camObj.transform.position = new Vector3(camObj.transform.position.x, yCameraPos, camObj.transform.position.z);

			float maxYCamPos = cam2ndEng.Engine.maxYCamPos;
			float minYCamPos = cam2ndEng.Engine.minYCamPos;

			if (camObj.transform.position.y > maxYCamPos)
			{
				camObj.transform.position = new Vector3(camObj.transform.position.x, maxYCamPos, camObj.transform.position.z);
			}
			else if (camObj.transform.position.y < minYCamPos)
			{
				camObj.transform.position = new Vector3(camObj.transform.position.x, minYCamPos, camObj.transform.position.z);
			}
		}
	}

	private void MoveCameraUpWithConstantVelocity(PointerEventData eventData)
	{
		MoveCameraVerticallyWithConstantVelocity(eventData, 1, 15f);
	}

	private void MoveCameraDownWithConstantVelocity(PointerEventData eventData)
	{
		MoveCameraVerticallyWithConstantVelocity(eventData, -1, 15f);
	}

	// Camera speed in cm/s
	private void MoveCameraVerticallyWithConstantVelocity(PointerEventData eventData, int dir, float camSpeed)
	{
		if (!shortGb)
		{
			// The step is deltaTime * 15 per pointer-down event, so each event moves a single
			// frame's worth, about 0.25 units at 60 fps.
			camObj.transform.Translate(new Vector3(0f, Time.deltaTime*dir*camSpeed, 0));

			float maxYCamPos = cam2ndEng.Engine.maxYCamPos;
			float minYCamPos = cam2ndEng.Engine.minYCamPos;
			if (camObj.transform.position.y > maxYCamPos)
			{
				camObj.transform.position = new Vector3(camObj.transform.position.x, maxYCamPos, camObj.transform.position.z);
			}
			if (camObj.transform.position.y < minYCamPos)
			{
				camObj.transform.position = new Vector3(camObj.transform.position.x, minYCamPos, camObj.transform.position.z);
			}
		}
	}

	private void OnPanelFreed()
	{
		// Freed after a dialog: if the panel is still open, restore the colliders for the current
		// mode; otherwise hide the panel.
		if (panelOpened)
		{
			SetWhichObjectsListenToMouseClick();
		}
		else
		{
			PanelEngine.ShowPanelWithScaling (gameObject.GetComponent<CanvasGroup> (), false);
		}
	}

	private void OnPanelFreezed()
	{
		// While another panel is on top, objects must not react to taps or drags.
		gb.EnableAllGboPolygonCollider(false);
	}

	private void OnPanelClosed()
	{
        AdManager.instance.bannerAdTop.OnAdLoaded -= HandleOnAdLoaded;
        AdManager.instance.bannerAdTop.OnAdFailedToLoad -= HandleOnAdLoaded;
        AdManager.instance.BannerAdTopFailedToLoadDueToInternetConnectionProblem -= AdjustMaxMinYCamPosForAdPlacement;

        // Clear all actions in the panel
        inpYesNo.RemoveEventListener();
        inpNameForm.RemoveEventListener();

        pnlEditModeSelection.SelectionToggleValueChanged -= PlayClick02Sound;
        pnlColorSelection.SelectionToggleValueChanged -= PlayClick02Sound;
        pnlGboSelection.SelectionToggleValueChanged -= PlayClick02Sound;
        pnlColorSlider.PanelDisplayed -= PlayBoardSlidingDownSound;
        pnlGboSlider.PanelDisplayed -= PlayBoardSlidingDownSound;
        pnlEditModeSlider.PanelDisplayed -= PlayBoardSlidingDownSound;
        pnlColorSlider.PanelClosed -= PlayBoardSlidingDownSound;
        pnlGboSlider.PanelClosed -= PlayBoardSlidingDownSound;
        pnlEditModeSlider.PanelClosed -= PlayBoardSlidingDownSound;

        // Clear color selections
        pnlColorSelection.UnselectAll();
		pnlGboSelection.UnselectAll();
		pnlEditModeSelection.UnselectAll();

		ClearGameBoardObjects();
		// Objects are cleared before gb is set to null, because ClearGameBoardObjects goes through
		// gb.
		gb = null;

		// Reset all slider panels
		pnlEditModeSlider.HidePanel();
		pnlColorSlider.HidePanel();
		pnlGboSlider.HidePanel();
		btnHelpSlider.HidePanel();
		pnlColorSlider.DisplayButtonController(false);
		pnlGboSlider.DisplayButtonController(false);

		btnFinishEditSlider.HidePanel();

		// Stop anim
		infoText.StopBlinkAnimation();
		StopHandScrollingAnimation();

		leafParent.GetComponent<RectTransform>().anchoredPosition =
			new Vector2(leafParent.GetComponent<RectTransform>().anchoredPosition.x, leafAnchorYPosNoAd);
	
		// This is necessary because when the program is started at the first time, the default
		// ad panel size is shown
		AdManager.instance.HideBannerAdTop();
		panelOpened = false;
	}

	// If the hand scrolling animation is still being played or is about the
	// be played, interrupt the animation by disabling the displaying
	// Then smoothly hide the alpha of the animation.
	private void HideHandScrollingAnimation()
	{
		// != 2 means Not DeleteMode
		if (pnlEditModeSelection.selection.Count > 0 && pnlEditModeSelection.selection[0] != 2)
		{
			showHandScrollingAnim = false;

			LeanTween.value(cgHandScrolling.gameObject, cgHandScrolling.alpha, 0f, 0.5f).setOnUpdate(
				delegate(float x)
				{
					cgHandScrolling.alpha = x;
				});
		}
	}

	private void StopHandScrollingAnimation()
	{
		// Cancelling LeanTween doesn't cause exception even if the LeanTween has been completed
		LeanTween.cancel(handScrollAnimLTDescrID_0);
		LeanTween.cancel(handScrollAnimLTDescrID_1);
		LeanTween.cancel(handScrollAnimLTDescrID_2);
		LeanTween.cancel(handScrollAnimLTDescrID_3);
		LeanTween.cancel(handScrollAnimLTDescrID_4);
		cgHandScrolling.alpha = 0f;
	}

	// (Slider panels)
	private void ShowOrHideGboSelectionPanel()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 1)
				{
					pnlGboSlider.DisplayPanel();
				}
				else
				{
					pnlGboSlider.HidePanel();
				}
			}
			else
			{
				pnlGboSlider.HidePanel();
			}
		}
	}

	private void ShowOrHideTileColorSelectionPanel()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 0)
				{
					pnlColorSlider.DisplayPanel();
				}
				else
				{
					pnlColorSlider.HidePanel();
				}
			}
			else
			{
				pnlColorSlider.HidePanel();
			}
		}
	}

	private void ShowOrHideSelectionPanelButtonControllerOnScreenClick()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				// The button controller returns only once a colour or object has been chosen. Its
				// appearance waits for the slider's dt.
				if (pnlEditModeSelection.selection[0] == 0 && pnlColorSelection.selection.Count > 0)
				{
					LeanTween.delayedCall(pnlColorSlider.dt, delegate
					{
						pnlColorSlider.DisplayButtonController(true);
					});

					pnlGboSlider.DisplayButtonController(false);
				}
				else if (pnlEditModeSelection.selection[0] == 1 && pnlGboSelection.selection.Count > 0)
				{
					LeanTween.delayedCall(pnlGboSlider.dt, delegate
					{
						pnlGboSlider.DisplayButtonController(true);
					});

					pnlColorSlider.DisplayButtonController(false);
				}
				else
				{
					pnlGboSlider.DisplayButtonController(false);
					pnlColorSlider.DisplayButtonController(false);
				}
			}
			else
			{
				LeanTween.delayedCall(pnlGboSlider.dt, delegate
				{
					pnlGboSlider.DisplayButtonController(false);
				});
				LeanTween.delayedCall(pnlColorSlider.dt, delegate
				{
					pnlColorSlider.DisplayButtonController(false);
				});
			}
		}
	}

	private void ShowSelectionPanelButtonControllerOnSliderPanelClosed()
	{
		// The slider panel can only display if no dialogbox is displayed
		if (!isAnyDialogBoxDisplayed())
		{
			// With the edit-mode panel open, the sub-panel buttons stay hidden.
			if (!pnlEditModeSlider.displayed)
			{
				if (pnlEditModeSelection.selection.Count > 0)
				{
					if (pnlEditModeSelection.selection[0] == 0)
					{
						LeanTween.delayedCall(pnlColorSlider.dt, delegate
						{
							pnlColorSlider.DisplayButtonController(true);
						});

						pnlGboSlider.DisplayButtonController(false);
					}
					else if (pnlEditModeSelection.selection[0] == 1)
					{
						LeanTween.delayedCall(pnlGboSlider.dt, delegate
						{
							pnlGboSlider.DisplayButtonController(true);
						});

						pnlColorSlider.DisplayButtonController(false);
					}
				}
			}
		}
	}

	// This function only takes effect if the gameboard name is a new name
	// If the gameboard name is selected from the existing ones, changing
	// the gameboard name is not possible in this class
	private void SetInputFieldEntryAsGbName()
	{
		// The name typed by the user replaces both the board name and its summary name, and marks
		// the save as a new entry.
		newGbName = inpNameForm.GetContent();
		gb.name = newGbName;
		gb.gbSum.name = newGbName;

		createNewGbName = true;
	}

	/// <summary>
	///  DISPLAY OF GAMEBOARD
	/// </summary>
	// Clear active objects in the previous existing game board
	// So they will not overlap another game board
	private void ClearGameBoardObjects()
	{
		gb.ClearGameBoardObject();
		gb.ClearTilesObject();
	}

	/// <summary>
	///  ACTION HANDLER
	/// </summary>

	// Check the input from box whether an entry name already exists in the list or not
	private bool FilterInputForGbName(string content)
	{
		// Returns true if not a single item has its lower name == content (input to be inserted)
		return !GameSettings.gameBoardsSummary.theList.Exists(x => x.name.ToLower() == content.ToLower());
	}

	public void OnBtnAcceptClicked()
	{
		// An unnamed board goes straight to the name prompt. A named one first asks whether to
		// overwrite; Cancel opens the prompt with the current name as default.
		if (string.IsNullOrEmpty(gb.name)) // The gameboard name is not given
		{
			// Display dialog box to enter game board name
			// The gameboard name can fully be a new name

			DisplayGameBoardNameInputBox(string.Empty);
		}
		else
		{
			// Display dialog box to save file as a new file or overwrite the existing file
			DisplaySaveAsNewConfirmationDialog();
		}

		// Stop current animations
		infoText.StopBlinkAnimation();
		infoText2.StopBlinkAnimation();
		HideHandScrollingAnimation();
	}

	public void OnBtnBackClicked()
	{
		if (dispMode == DisplayMode.View)
		{
			panNav.OpenPreviousPanel();

		}
		else
		{
			inpYesNo.OpenPanel(panNav,
				"Any modifications on the current gameboard will not be saved." + "Continue?",
				PanelInputBoxController.MasterPanelMode.Freezed);

			// Added to the shared yes/no box. It is cleared through RemoveEventListener in
			// OnPanelClosed.
			inpYesNo.ButtonOkClicked += panNav.OpenPreviousPanel;
		}

		// Stop current animations
		infoText.StopBlinkAnimation();
		infoText2.StopBlinkAnimation();
		HideHandScrollingAnimation();
	}

	// Display dialog box with default name
	private void DisplayGameBoardNameInputBox(string defaultName)
	{
		// Order matters: the name is set before SaveGameBoard runs, and the panel advances only
		// after saving.
		inpNameForm.ButtonOkClicked += SetInputFieldEntryAsGbName;
		inpNameForm.EmptyInputHandler += ThrowEmptyInputWarning;
		inpNameForm.InvalidInputHandler += ThrowInvalidInputWarning;
		inpNameForm.ButtonOkClicked += SaveGameBoard;
		inpNameForm.ButtonOkClicked += panNav.OpenNextPanel;

		inpNameForm.SetCharacterLimit(GameSettings.charLimGbName);
		inpNameForm.OpenPanel(panNav, "Enter game-board name: ", defaultName, PanelInputBoxController.MasterPanelMode.Freezed,
			FilterInputForGbName);
	}

	private void DisplayGameBoardNameInputBoxWithDefaultName()
	{
		DisplayGameBoardNameInputBox(gb.name);
	}

	private void DisplaySaveAsNewConfirmationDialog()
	{
		// Overwrite keeps createNewGbName as it is. A loaded board (false) updates only nColor in
		// its existing summary entry.
		inpYesNo.ButtonOkClicked += SaveGameBoard;
		inpYesNo.ButtonOkClicked += panNav.OpenNextPanel;
		inpYesNo.ButtonCancelClicked += DisplayGameBoardNameInputBoxWithDefaultName;

		inpYesNo.OpenPanel(panNav, "Overwrite this gameboard:" + "\n" + "\"" + gb.name + "\"? ",
			PanelInputBoxController.MasterPanelMode.Freezed);
	}

	public void SaveGameBoard()
	{
		// The board file is written before the summary is updated. The summary takes nColor from
		// gb.gbSum after UpdateGbSumTileColorNumber.
		gb.SaveGameBoard();

		gb.UpdateGbSumTileColorNumber();

		// (games that created from Game Editor)
		if (createNewGbName)
		{
			int gbID = -1;
			if (GameSettings.gameBoardsSummary.theList != null)
			{
				if (GameSettings.gameBoardsSummary.theList.Count > 0)
				{
					// Last() in System.Linq package takes an object at a position of element count -1
					gbID = GameSettings.gameBoardsSummary.theList.Last().id;
				}

			}
			else
			{
				gbID = -1;
			}

			AddSummaryToGameBoardsSummary(gb.GetGameBoardSummary(), gbID + 1);
		}
		else
		{
			// (existing games)
			// Only update nColor contents
			// Find gameboard.id in the list (not necessarily the same as index)
			int gbIndex = GameSettings.gameBoardsSummary.theList.FindIndex(x => x.id == gbEditedID);
			// If the edited id is no longer in the summary list, only the board file is written
			// and the summary entry is left untouched.
			if (gbIndex != -1)
			{
				GameSettings.gameBoardsSummary.theList[gbIndex].nColor = gb.gbSum.nColor;
			}
		}

		GameSettings.SaveGameBoardsSummary();
	}

	public void AddSummaryToGameBoardsSummary(GameBoardSummary gbs, int id)
	{
		gbs.id = id;
		GameSettings.gameBoardsSummary.theList.Add(gbs);
	}

	public void RenameEditedGameBoard(string gbName)
	{
		gb.RenameGameBoard(gbName);
	}

	// Add delegates to all gbo's mouse events
	public void AddEditActionOnMouseClickEventToAllGbo()
	{
		foreach (GameObject go in gb.laddersObject)
		{
			AddActionListenerToGboMouseClickEvent(go);
		}

		foreach (GameObject go in gb.snakesObject)
		{
			AddActionListenerToGboMouseClickEvent(go);
		}

		foreach (GameObject go in gb.mvBackwardObject)
		{
			AddActionListenerToGboMouseClickEvent(go);
		}

		foreach (GameObject go in gb.swapObject)
		{
			AddActionListenerToGboMouseClickEvent(go);
		}

		foreach (GameObject go in gb.extraTurnObject)
		{
			AddActionListenerToGboMouseClickEvent(go);
		}

		foreach (GameObject go in gb.rewOrPunObject)
		{
			AddActionListenerToGboMouseClickEvent(go);
		}
	}

	// Define which game objects (tile or gbo) listen to the mouse
	public void SetWhichObjectsListenToMouseClick()
	{
		// Exactly one collider group is active at a time: objects in drag and delete modes, tiles
		// in colour and add modes.
		if (pnlEditModeSelection.selection.Count == 0)
		{
			// Then please choose option at the right bottom panel
			gb.EnableAllGboPolygonCollider(true);
			gb.EnableAllTilesBoxCollider(false);
		}
		else if (pnlEditModeSelection.selection[0] == 0)
		{
			// Tile color edit mode
			gb.EnableAllGboPolygonCollider(false);
			gb.EnableAllTilesBoxCollider(true);
		}
		else if (pnlEditModeSelection.selection[0] == 1)
		{
			// Add GBO edit mode
			gb.EnableAllGboPolygonCollider(false);
			gb.EnableAllTilesBoxCollider(true);
		}
		else if (pnlEditModeSelection.selection[0] == 2)
		{
			// Delete GBO edit mode
			gb.EnableAllGboPolygonCollider(true);
			gb.EnableAllTilesBoxCollider(false);
		}
	}

	public void DisplayEditModeInfo()
	{
		if (pnlEditModeSelection.selection.Count == 0)
		{
			infoText.SetTargetObject(anchorLower);
			infoText.DisplayText("Drag and drop mode is activated.", 0f, 4f);
		}
		else if (pnlEditModeSelection.selection[0] == 0)
		{
			infoText.SetTargetObject(anchorLower);
			infoText.DisplayText("Color editor mode is activated.", 0f, 4f);
		}
		else if (pnlEditModeSelection.selection[0] == 1)
		{
			infoText.SetTargetObject(anchorLower);
			infoText.DisplayText("Object builder mode is activated.", 0f, 4f);
		}
		else if (pnlEditModeSelection.selection[0] == 2)
		{
			infoText.SetTargetObject(anchorLower);
			infoText.DisplayText("Delete mode is activated.", 0f, 4f);
		}
	}

	public void DisplayHelpInfo()
	{
		if (pnlEditModeSelection.selection.Count == 0)
		{
			infoText2.SetTargetObject(anchorMiddle);
			string dispText =
				"" +
				"" +
				"\n" +
				"<b>Drag and drop mode</b>" +
				"\n" +
				"" +
				"\n" +
				"Drag and drop an object to" +
				"\n" +
				"relocate it." +
				"\n" +
				"" +
				"\n" +
				"Single tap an object to change" +
				"\n" +
				"its orientation (for snakes and" +
				"\n" +
				"ladders) or to change its sign" +
				"\n" +
				"(for sign objects)." +
				"\n" +
				"" +
				"\n" +
				"Double tap an object to change" +
				"\n" +
				"its height (for snakes and" +
				"\n" +
				"ladders) or to change the sign" +
				"\n" +
				"of all objects whose sign is" +
				"\n" +
				"equal to the object that is" +
				"\n" +
				"tapped to another sign." +
				"\n";

			infoText2.DisplayText(dispText, 0f, 16f, BlinkTextClickable.TextAnchoredPos.center);
		}
		else if (pnlEditModeSelection.selection[0] == 0)
		{
			infoText2.SetTargetObject(anchorMiddle);

			string dispText =
				"" +
				"" +
				"\n" +
				"<b>Color editor mode</b>" +
				"\n" +
				"" +
				"\n" +
				"Single tap a tile to change its" +
				"\n" +
				"color to a color of your selection." +
				"\n" +
				"" +
				"\n" +
				"Double tap a tile to change the" +
				"\n" +
				"color of all tiles that has the" +
				"\n" +
				"same color as the one that is" +
				"\n" +
				"tapped to a color of your" +
				"\n" +
				"selection." +
				"\n";

			string dispText2 = string.Empty;

			// Triple-tap regeneration is offered only for boards created in this session, matching
			// the createNewGbName guard in the regenerate methods.
			if (createNewGbName)
			{
				dispText2 =
					"" +
					"\n" +
					"Triple tap anywhere on the tile" +
					"\n" +
					"to regenerate all tile colors" +
					"\n" +
					"based on the last color settings." +
					"\n";
			}

			infoText2.DisplayText(dispText + dispText2, 0f, 8f, BlinkTextClickable.TextAnchoredPos.center);
		}
		else if (pnlEditModeSelection.selection[0] == 1)
		{
			infoText2.SetTargetObject(anchorMiddle);

			string dispText =
				"" +
				"" +
				"\n" +
				"<b>Object builder mode</b>" +
				"\n" +
				"" +
				"\n" +
				"Tap a tile to create an object" +
				"\n" +
				"of your selection on top of it." +
				"\n" +
				"" +
				"\n" +
				"Single-tap a tile to create a" +
				"\n" +
				"'1st-level' snake/ladder or a" +
				"\n" +
				"single sign object." +
				"\n" +
				"" +
				"\n" +
				"Double-tap a tile to create a" +
				"\n" +
				"'2nd-level'snake/ladder" +
				"\n" +
				"or batch-create sign objects" +
				"\n" +
				"on all tiles whose color is the" +
				"\n" +
				"same as the tile that is tapped." +
				"\n";

			string dispText2 = string.Empty;

			if (createNewGbName)
			{
				dispText2 =
					"" +
					"\n" +
					"Triple tap anywhere on the tile to" +
					"\n" +
					"regenerate all gameboard objects" +
					"\n" +
					"based on the last settings." +
					"\n";
			}

			infoText2.DisplayText(dispText + dispText2, 0f, 8f, BlinkTextClickable.TextAnchoredPos.center);
		}
		else if (pnlEditModeSelection.selection[0] == 2)
		{
			infoText2.SetTargetObject(anchorMiddle);

			string dispText =
				"" +
				"" +
				"\n" +
				"<b>Delete mode</b>" +
				"\n" +
				"" +
				"\n" +
				"Single tap an object to delete it." +
				"\n" +
				"" +
				"\n" +
				"Double tap an object to delete all" +
				"\n" +
				"objects that have the same type as" +
				"\n" +
				"the one that is tapped." +
				"\n" +
				"" +
				"\n" +
				"Triple tap an object to delete all" +
				"\n" +
				"objects on the game-board." +
				"\n";

			infoText2.DisplayText(dispText, 0f, 8f, BlinkTextClickable.TextAnchoredPos.center);
		}
	}

	// Add delegates to all tiles' mouse events
	public void AddActionListenerToMouseClickEventToAllTiles()
	{
		foreach (GameObject go in gb.tilesObject)
		{
			// Each tile listener gets all handlers. Every handler checks the current edit mode
			// itself, so only one acts on a tap.
			TileMouseListener tmlTmp = go.GetComponent<TileMouseListener>();

			tmlTmp.mouseFirstDownActionHandler += HideColorSelectionPanel;
			tmlTmp.mouseFirstDownActionHandler += HideGboSelectionPanel;
			tmlTmp.mouseFirstDownActionHandler += HideEditModeSelectionPanel;
			tmlTmp.mouseFirstDownActionHandler += HideLowerPartButtons;
			tmlTmp.mouseFirstDownActionHandler += ShowOrHideSelectionPanelButtonControllerOnScreenClick;
			tmlTmp.mouseFirstDownActionHandler += infoText.StopBlinkAnimation;
			tmlTmp.mouseFirstDownActionHandler += infoText2.StopBlinkAnimation;

			tmlTmp.mouseSingleClickActionHandler += AddBatOrTransporterLevel01;
			tmlTmp.mouseSingleClickActionHandler += ChangeIndividualTileColor;

			tmlTmp.mouseDoubleClickActionHandler += AddTransporterLevel02;
			tmlTmp.mouseDoubleClickActionHandler += ChangeTileColorBatch;
			tmlTmp.mouseDoubleClickActionHandler += AddBatOnAllTilesWithTheSameColor;

			tmlTmp.mouseTripleClickActionHandler += RegenerateTileColors;
			tmlTmp.mouseTripleClickActionHandler += RegenerateGameBoardObjects;
		}
	}

	// When the change tile color mode or set gbo mode is inactive, hide the panel
	private void HideColorSelectionPanel()
	{
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 0 && pnlColorSelection.selection.Count > 0)
				{
					pnlColorSlider.HidePanel();
				}
			}
		}
	}

	private void HideGboSelectionPanel()
	{
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 1 && pnlGboSelection.selection.Count > 0)
				{
					pnlGboSlider.HidePanel();
				}
			}
		}
	}

	private void HideEditModeSelectionPanel()
	{
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count == 0)
			{
				pnlEditModeSlider.HidePanel();
			}
			else if (pnlEditModeSelection.selection[0] == 0 && pnlColorSelection.selection.Count > 0)
			{
				pnlEditModeSlider.HidePanel();
			}
			else if (pnlEditModeSelection.selection[0] == 1 && pnlGboSelection.selection.Count > 0)
			{
				pnlEditModeSlider.HidePanel();
			}
			else if (pnlEditModeSelection.selection[0] == 2)
			{
				pnlEditModeSlider.HidePanel();
			}
		}
	}

	private void HideLowerPartButtons()
	{
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count == 0)
			{
				btnSaveSlider.HidePanel();
				btnBackSlider.HidePanel();

				// Keep btnHelpSlider
			}
			else if (pnlEditModeSelection.selection[0] == 0 && pnlColorSelection.selection.Count > 0)
			{
				btnSaveSlider.HidePanel();
				btnBackSlider.HidePanel();
			}
			else if (pnlEditModeSelection.selection[0] == 1 && pnlGboSelection.selection.Count > 0)
			{
				btnSaveSlider.HidePanel();
				btnBackSlider.HidePanel();
			}
			else if (pnlEditModeSelection.selection[0] == 2)
			{
				// If the delete mode is activated, there is no pnlColorSlider or pnlGboSlider
				// showed
				btnSaveSlider.HidePanel();
				btnBackSlider.HidePanel();
			}
		}
	}

	// Add delegates to game board object's mouse events
	// This function is adapted with adding GBO
	private void AddActionListenerToGboMouseClickEvent(GameObject go)
	{
		TileMouseListener tmlTmp = go.GetComponent<TileMouseListener>();
		GameBoardObjectMethod method = go.GetComponent<GameBoardObjectMethod>();

		tmlTmp.mouseFirstDownActionHandler += HideColorSelectionPanel;
		// Hide the button controller only
		tmlTmp.mouseFirstDownActionHandler += HideGboSelectionPanel;
		tmlTmp.mouseFirstDownActionHandler += HideEditModeSelectionPanel;
		tmlTmp.mouseFirstDownActionHandler += HideLowerPartButtons;

		tmlTmp.mouseFirstDownActionHandler += ShowOrHideSelectionPanelButtonControllerOnScreenClick;

		tmlTmp.mouseFirstDownActionHandler += infoText.StopBlinkAnimation;

		tmlTmp.mouseFirstDownActionHandler += infoText2.StopBlinkAnimation;

		// When comes to single/double tap
		tmlTmp.mouseSingleClickActionHandler += DeleteSingleGbo;
		tmlTmp.mouseSingleClickActionHandler += SwitchGboOrientationOrType;

		tmlTmp.mouseDoubleClickActionHandler += ChangeGboLevelOrSwitchBatTypeBatch;
		tmlTmp.mouseDoubleClickActionHandler += DeleteAllGboOfOneType;

		tmlTmp.mouseTripleClickActionHandler += DeleteAllGbo;

		// Drag delay raises the sprite. The handlers for mouse-up after a drag and for a plain
		// mouse-up both drop, so a release always restores the layer.
		tmlTmp.mouseDragDelayActionHandler += method.PutObjectSpriteOnTop;

		tmlTmp.mouseUpAfterDraggingActionHandler += DropDraggedGameBoardObject;
		tmlTmp.mouseUpActionHandler += DropDraggedGameBoardObject;
	}

	// Return true, if one of dialog box that allows user to input something is
	// displayed on the screen
	private bool isAnyDialogBoxDisplayed()
	{
		bool yesNoBoxDisplayed = inpYesNo.displayed;
		bool nameBoxDisplayed = inpNameForm.displayed;

		if (yesNoBoxDisplayed || nameBoxDisplayed)
		{
			Debug.Log("There is at least one dialog box opened.");
		}
		else
		{
			Debug.Log("There is no dialog box opened.");
		}

		return yesNoBoxDisplayed || nameBoxDisplayed;
	}

	private void DeleteSingleGbo()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			// If this function is activated and Delete Gbo Mode is active
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 2)
				{
					GameSettings.GameBoardObject gboType = GameBoardObjectMethod.gboIDClicked;
					int tid = GameBoardObjectMethod.tileClicked;

					// Highlight the game board object that chosen
					gb.GetGboInTile(tid).GetComponent<GameBoardObjectMethod>().HighlightByScalingDown();

					if (gboType == GameSettings.GameBoardObject.Snake || gboType == GameSettings.GameBoardObject.Ladder)
					{
						// The delete is delayed 0.6 s so the scale-down highlight can play on the
						// object before it is removed.
						LeanTween.delayedCall(0.6f, delegate ()
						{
							gb.DeleteTransporter(gboType, tid, true);
						});
					}
					else
					{
						LeanTween.delayedCall(0.6f, delegate ()
						{
							gb.DeleteBat(gboType, tid, true);
						});
					}

					PlayBlobSound();
				}
			}
		}
	}

	private void SwitchGboOrientationOrType()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			// If this function is activated and no edit mode is active
			if (pnlEditModeSelection.selection.Count == 0)
			{
				GameSettings.GameBoardObject gboType = GameBoardObjectMethod.gboIDClicked;
				int tid = GameBoardObjectMethod.tileClicked;

				if (gboType == GameSettings.GameBoardObject.Snake || gboType == GameSettings.GameBoardObject.Ladder)
				{
					gb.SwitchTransporterOrientation(tid);
					PlaySwapSound();
				}
				else
				{
					gb.SwitchBatType(tid);
					GameBoardObjectMethod.gboObjClicked.GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();
					PlayBlobSound();
				}
			}
		}
	}

	// Button "Delete Mode"
	// Double tap: delete all objects with the same sign
	private void DeleteAllGboOfOneType()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			// If this function is activated and Delete Gbo Mode is active
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 2)
				{
					GameSettings.GameBoardObject gboType = GameBoardObjectMethod.gboIDClicked;

					List<GameObject> goList = gb.GetAllGboOfType(gboType);

					foreach (GameObject go in goList)
					{
						go.GetComponent<GameBoardObjectMethod>().HighlightByScalingDown();
					}

					// Transporters and signs are stored and deleted through different board
					// methods, so the type decides which one runs.
					if (GameSettings.Transporter.Contains(gboType))
					{
						LeanTween.delayedCall(0.6f, delegate ()
						{
							gb.DeleteAllTranspObjectOfParticularType(gboType);
						});
					}
					else
					{
						LeanTween.delayedCall(0.6f, delegate ()
						{
							gb.DeleteAllBatsObjectOfParticularType(gboType);
						});
					}

					PlayBlobSoundTwice();
				}
			}
		}
	}

	private void DeleteAllGbo()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				// Delete all gameboard objects, if the edit mode is delete mode
				if (pnlEditModeSelection.selection[0] == 2)
				{
					gb.DeleteAllGameBoardObject();
					PlayBlobSoundTwice();
				}
			}
		}
	}

	private void ChangeGboLevelOrSwitchBatTypeBatch()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count == 0)
			{
				// We don't know what type is tapped by the user
				// It may be Snake/Ladder (GameBoardObject) or Sign (GameBonusObject)
				GameSettings.GameBoardObject gboType = GameBoardObjectMethod.gboIDClicked;
				int tid = GameBoardObjectMethod.tileClicked;

				if (gboType == GameSettings.GameBoardObject.Snake || gboType == GameSettings.GameBoardObject.Ladder)
				{
					gb.ChangeTransporterLevel(tid);
					gb.GetSnakeOrLadderInTile(tid).GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();
					GameAudio.instance.PlayBlobSound(0f, 1f);
				}
				else
				{
					List<GameObject> goList = gb.SwitchBatTypeBatch(tid);
					foreach (GameObject go in goList)
					{
						go.GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();
					}
					
					PlayBlobSoundTwice();
				}

			}
		}
	}

	// Drop the GBO at a tile with a particular tile
	private void DropDraggedGameBoardObject()
	{
		// Get TID, GboID, gboObject and Origin Position
		int tid = GameBoardObjectMethod.tileClicked;
		// The partner tile is read from the tile the drag started on, before the drop target is
		// checked. So tileClicked must still hold the origin tile when the mouse is released.
		int friendTID = gb.tilesData[tid].friend_id;
		GameSettings.GameBoardObject gboType = GameBoardObjectMethod.gboIDClicked;
		GameObject go = GameBoardObjectMethod.gboObjClicked;
		goOrigin = GameBoardObjectMethod.gboClickedOrigin;

		// SnapToTileID returns -1 when the drop point is not over any tile. In that case the
		// object springs back to goOrigin in the last else branch.
		int newTileID = gb.SnapToTileID(go.transform.position.x, go.transform.position.y);
		if (newTileID != -1)
		{
			TileData td = gb.tilesData[newTileID];
			// The drop target must be empty, and it can be neither tile 0 nor the last tile (nTile
			// - 1). The first and last tiles never hold an object in this editor.
			if (td.gameBoardObject == GameSettings.GameBoardObject.None && newTileID != 0 &&
			    newTileID != gb.nTile - 1)
			{
				// Only when Snake or Ladder gameboard object is displaced, its displacement be defined based on the previous tile and the sign
				// tile. When other game board objects (except for snake or ladder) is displaced, the displacement is unlimited.

				if (gb.tilesData[tid].gameBoardObject == GameSettings.GameBoardObject.Ladder ||
				    gb.tilesData[tid].gameBoardObject == GameSettings.GameBoardObject.Snake)
				{
					// In this area: check whether the GBO can be moved to
					// the new position given by its displacement

					// Old tile before transporter displaced 
					int oldColPos = gb.tilesData[tid].pCol;
					int oldRowPos = gb.tilesData[tid].pRow;

					// Temporary new tile of transporter when it's displaced
					int newColPos = gb.tilesData[newTileID].pCol;
					int newRowPos = gb.tilesData[newTileID].pRow;

					// Temporary new friend tile of transporter
					int oldColPosFriendTile = gb.tilesData[friendTID].pCol;
					// The snake or ladder is moved as a rigid pair: the partner keeps the same
					// column and row offset from the head. Example: head at (col 3, row 2) and
					// partner at (col 5, row 6) give difX = 2 and difY = 4. Dropping the head at
					// (col 4, row 7) puts the partner at (col 6, row 11).
					int difX = oldColPosFriendTile - oldColPos;
					int tmpFriendColPos = newColPos + difX;

					int oldRowPosFriendTile = gb.tilesData[friendTID].pRow;

					int difY = oldRowPosFriendTile - oldRowPos;
					int tmpFriendRowPos = newRowPos + difY;

					// Columns and rows are 1-based here: a valid partner lies in 1..nTileX and
					// 1..GetNTileY(). If the shifted partner falls outside this range, the drop is
					// rejected and the object springs back.
					if (tmpFriendColPos > 0 && tmpFriendColPos <= GameSettings.nTileX && tmpFriendRowPos > 0 &&
					    tmpFriendRowPos <= gb.GetNTileY())
					{
						int tmpFriendTID = TileObjectMethod.GetTileIDFromRC(GameSettings.nTileX, tmpFriendRowPos,
							tmpFriendColPos);

						// The shifted partner may not land on the last tile, even when that tile
						// is empty. The warning is shown on the partner tile, not on the drop
						// tile.
						if (tmpFriendTID == gb.nTile - 1) // This case is rare
						{
							LeanTween.move(go, goOrigin, 1f).setEaseOutElastic();
							
							gb.tilesObject[tmpFriendTID].GetComponent<Animator>().SetTrigger("emitWarning");

							PlayError01Sound();
							PlaySpringBouncedSound();
						}
						else if (gb.tilesData[tmpFriendTID].gameBoardObject == GameSettings.GameBoardObject.Ladder ||
						         gb.tilesData[tmpFriendTID].gameBoardObject == GameSettings.GameBoardObject.Snake)
						{
							// If the partner would land on another snake or ladder, the move is
							// refused in two cases: when it would close a loop of transporters, or
							// when that transporter already points back at the drop tile.
							bool isCircular = gb.IsTransportersCircular(tmpFriendTID, newTileID, tid);
							bool pointsBackToNewTile = gb.tilesData[tmpFriendTID].friend_id == newTileID;

							if (isCircular || pointsBackToNewTile)
							{
								// Move the object back to its origin position
								LeanTween.move(go, goOrigin, 1f).setEaseOutElastic();

								// Emit a warning animation for the destination tile
								gb.tilesObject[newTileID].GetComponent<Animator>().SetTrigger("emitWarning");

								PlayError01Sound();
								PlaySpringBouncedSound();
							}
							else
							{
								// Snap the transporter to the gameboard
								float xTo = td.xCoord;
								float yTo = td.yCoord;
								LeanTween.move(go, new Vector3(xTo, yTo), 0.3f).setEaseOutBounce();

								// The function gb.MoveTransporter(...) puts the gameboard object back to the origin
								// if it can't be placed at the tile it is dropped, therefore put this method in the
								// last line of this statement;
								gb.MoveTransporter(gboType, tid, newTileID, go);
								PlaySnapToBoardSound();
							}
						}
						else
						{
							// Snap the transporter to the gameboard
							float xTo = td.xCoord;
							float yTo = td.yCoord;
							LeanTween.move(go, new Vector2(xTo, yTo), 0.3f).setEaseOutBounce();

							// The function gb.MoveTransporter(...) puts the gameboard object back to the origin
							// if it can't be placed at the tile it is dropped, therefore put this method in the
							// last line of this statement;
							gb.MoveTransporter(gboType, tid, newTileID, go);
							PlaySnapToBoardSound();
						}
					}
					else
					{
						// Move the object back to its origin position if out of the tile panel
						LeanTween.move(go, goOrigin, 1f).setEaseOutElastic();

						PlaySpringBouncedSound();
					}
				}
				else
				{
					// Snap the sign object to the gameboard
					float x = td.xCoord;
					float y = td.yCoord;
					LeanTween.move(go, new Vector2(x, y), 0.3f).setEaseOutBounce();

					// Sign objects have no partner tile, so only the empty, non-end target tile is
					// checked before moving.
					gb.MoveBat(gboType, tid, newTileID);
					PlaySnapToBoardSound();
				}
			}
			else
			{
				// Move the object back to its origin position
				LeanTween.move(go, goOrigin, 1f).setEaseOutElastic();
				PlaySpringBouncedSound();

				// Not displaying error msg if the time dropped at the same tile
				if (newTileID != tid)
				{
					// Emit a warning animation for the destination tile
					gb.tilesObject[newTileID].GetComponent<Animator>().SetTrigger("emitWarning");
					PlayError01Sound();
				}
			}
		}
		else
		{
			// Move the object back to its origin position
			LeanTween.move(go, goOrigin, 1f).setEaseOutElastic();
			PlaySpringBouncedSound();
		}

		// Put back in its origin sortinglayer (bonus trap), so the bonus
		// trap appear lower than the dragged game board object
		if (gboType == GameSettings.GameBoardObject.Ladder || gboType == GameSettings.GameBoardObject.Snake)
		{
			if (gboType == GameSettings.GameBoardObject.Ladder)
			{
				go.GetComponent<SpriteRenderer>().sortingLayerName = "ladders";
			}
			else
			{
				go.GetComponent<SpriteRenderer>().sortingLayerName = "snakes";
			}
		}
		else
		{
			go.GetComponent<SpriteRenderer>().sortingLayerName = "bonus_traps";
		}
	}

	// (Adjusting shape of panel)
	private void UpdateMaxMinYCamPos()
	{
		// The nTileY in each scene is not always 11, therefore the maxPosY is also changed when
		// each scene is loaded
		int nTileY = gb.GetNTileY();
		// Example: tileWidth 1 and 11 rows give a top camera limit of 11. The upper offset is
		// reset to 0 here and set again by AdjustMaxMinYCamPosForAdPlacement.
		float yLocalCamPos = GameSettings.tileWidth*nTileY;

		camObj.GetComponent<CameraSecondEngine>().Engine.SetMaxYPosObj(yLocalCamPos);
		camObj.GetComponent<CameraSecondEngine>().Engine.SetOffsetUpperFrac(0f);
		
	}

	public void ChangeIndividualTileColor()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				// 0 means 'change tile color mode' is selected
				if (pnlEditModeSelection.selection[0] == 0)
				{
					if (pnlColorSelection.selection.Count > 0)
					{
						// Get active tile ID and change the active tile color to a color
						// as indicated by pnlColorSelection.selection
						int tid = TileObjectMethod.tileClicked;
						gb.ChangeTileColor(tid, pnlColorSelection.selection[0]);
						PlayClick02Sound();
					}
					else
					{
						infoText.SetTargetObject(gameObject);
						string dispText = "Please choose a color from" + "\n" + "the left panel.";
						infoText.DisplayText(dispText, BlinkText.TextAnchoredPos.center);

						pnlColorSlider.DisplayPanel();
					}
				}
			}
		}
	}

	public void ChangeTileColorBatch()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			if (pnlEditModeSelection.selection.Count > 0)
			{
				if (pnlEditModeSelection.selection[0] == 0)
				{
					if (pnlColorSelection.selection.Count > 0)
					{
						gb.ChangeAllTilesWithAParticularColorToAnother(pnlColorSelection.selection[0]);
						PlayClick02SoundTwice();
					}
				}
			}
		}
	}

	public void AddBatOrTransporterLevel01()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			int gmBoardObjSelIndex = -1;
			if (pnlGboSelection.selection.Count > 0)
			{
				gmBoardObjSelIndex = pnlGboSelection.selection[0];
			}

			int editMode = -1;
			if (pnlEditModeSelection.selection.Count > 0)
			{

				editMode = pnlEditModeSelection.selection[0];
			}

			int tid = TileObjectMethod.tileClicked;

			// 1 means 'Add GBO mode' is selected
			if (editMode == 1 && gmBoardObjSelIndex != -1)
			{
				GameSettings.GameBoardObject gbo = dictGboSelection[gmBoardObjSelIndex];
				{
					if (tid != 0 && tid != gb.nTile - 1)
					{
						if (gb.tilesData[tid].gameBoardObject == GameSettings.GameBoardObject.None)
						{
							if (gbo == GameSettings.GameBoardObject.Ladder || gbo == GameSettings.GameBoardObject.Snake)
							{
								int buildLvl = 1;
								// FindNearestEmptyTileForNewTail returns -1 in element 0 when no
								// partner tile fits. Then nothing is added and no error is shown.
								int[] coordsFriendTile = gb.FindNearestEmptyTileForNewTail(dictGboSelection[gmBoardObjSelIndex],
									tid, buildLvl);

								int friendTID = coordsFriendTile[0];
								if (friendTID != -1)
								{
									gb.AddTransporter(gbo, tid, friendTID, null, true);

									// Add Mouse Listener to the last added transporter object
									GameObject go = gb.transpObjDict[gbo].Last();

									gb.AddMouseListenerToGameBoardObject(go);
									AddActionListenerToGboMouseClickEvent(go);
									go.GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();
									PlayBlobSound();
								}
							}
							else
							{
								// Build sign object first level
								gb.AddBat(gbo, tid, true);

								GameObject go = gb.batObjDict[gbo].Last();

								gb.AddMouseListenerToGameBoardObject(go);
								AddActionListenerToGboMouseClickEvent(go);
								go.GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();

								PlayBlobSound();
							}

							// After an object is placed on the tile, its polygon collider is
							// disabled so that, in add mode, taps keep reaching the tile and not
							// the new object.
							gb.EnablePolygonCollider(tid, false);
						}
						else
						{
							// Emit a warning animation for the destination tile
							gb.tilesObject[tid].GetComponent<Animator>().SetTrigger("emitWarning");

							PlayError01Sound();
						}
					}
					else
					{
						// Emit a warning animation for the destination tile
						gb.tilesObject[tid].GetComponent<Animator>().SetTrigger("emitWarning");

						PlayError01Sound();
					}
				}
			}
			else if (editMode == 1 && gmBoardObjSelIndex == -1)
			{
				infoText.SetTargetObject(gameObject);
				string dispText = "Please choose an object from" + "\n" + "the left panel.";
				infoText.DisplayText(dispText, BlinkText.TextAnchoredPos.center);

				pnlGboSlider.DisplayPanel();
			}
		}
	}

	// There's no corresponding function AddTransporterLevel01OnAllTilesWithTheSameColor because the transporters
	// need a pair of objects on the friend position
	public void AddBatOnAllTilesWithTheSameColor()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			int gmBoardObjSelIndex = -1;
			if (pnlGboSelection.selection.Count > 0)
			{
				gmBoardObjSelIndex = pnlGboSelection.selection[0];
			}

			int editMode = -1;
			if (pnlEditModeSelection.selection.Count > 0)
			{

				editMode = pnlEditModeSelection.selection[0];
			}

			int tid = TileObjectMethod.tileClicked;

			// 1 means 'Add GBO mode' is selected
			if (editMode == 1 && gmBoardObjSelIndex > 1)
			{
				GameSettings.GameBoardObject gbo = dictGboSelection[gmBoardObjSelIndex];
				{
					if (tid != 0 && tid != gb.nTile - 1)
					{
						if (gb.tilesData[tid].gameBoardObject == GameSettings.GameBoardObject.None)
						{
							// Only execute this command for sign objects
							if (gbo != GameSettings.GameBoardObject.Ladder && gbo != GameSettings.GameBoardObject.Snake)
							{
								// Only empty tiles with the tapped tile's colour are filled. Tile
								// 0 and the last tile are skipped in the loop below.
								List<TileData> tilesD = gb.tilesData.FindAll(x =>
									x.tileColorID == gb.tilesData[tid].tileColorID
									&& x.gameBoardObject == GameSettings.GameBoardObject.None);

								foreach (TileData td in tilesD)
								{
									int tid2 = td.tilePosID;
									if (tid2 != 0 && tid2 != gb.nTile - 1)
									{
										// Build sign object first level at the specified tile
										gb.AddBat(gbo, tid2, true);

										GameObject go = gb.batObjDict[gbo].Last();

										gb.AddMouseListenerToGameBoardObject(go);
										AddActionListenerToGboMouseClickEvent(go);

										gb.EnablePolygonCollider(tid2, false);
										go.GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();
										
									}
								}

								PlayBlobSoundTwice();
							}
						}
						else
						{
							// Emit a warning animation for the destination tile
							gb.tilesObject[tid].GetComponent<Animator>().SetTrigger("emitWarning");

							PlayError01Sound();
						}
					}
					else
					{
						// Emit a warning animation for the destination tile
						gb.tilesObject[tid].GetComponent<Animator>().SetTrigger("emitWarning");

						PlayError01Sound();
					}
				}
			}
			else if (editMode == 1 && gmBoardObjSelIndex == -1)
			{
				infoText.SetTargetObject(gameObject);
				string dispText = "Please choose an object from" + "\n" + "the left panel.";
				infoText.DisplayText(dispText, BlinkText.TextAnchoredPos.center);

				pnlGboSlider.DisplayPanel();
			}
		}
	}

	public void AddTransporterLevel02()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed())
		{
			int gmBoardObjSelIndex = -1;
			if (pnlGboSelection.selection.Count > 0)
			{
				gmBoardObjSelIndex = pnlGboSelection.selection[0];
			}

			int editMode = -1;
			if (pnlEditModeSelection.selection.Count > 0)
			{

				editMode = pnlEditModeSelection.selection[0];
			}

			int tid = TileObjectMethod.tileClicked;

			// 1 means 'Add GBO mode' is selected
			if (editMode == 1 && gmBoardObjSelIndex != -1)
			{
				{
					if (tid != 0 && tid != gb.nTile - 1)
					{
						if (gb.tilesData[tid].gameBoardObject == GameSettings.GameBoardObject.None)
						{
							if (dictGboSelection[gmBoardObjSelIndex] == GameSettings.GameBoardObject.Ladder ||
								dictGboSelection[gmBoardObjSelIndex] == GameSettings.GameBoardObject.Snake)
							{
								int buildLvl = 2;

								int[] coordsFriendTile = gb.FindNearestEmptyTileForNewTail(dictGboSelection[gmBoardObjSelIndex],
									tid, buildLvl);

								int friendTID = coordsFriendTile[0];
								if (friendTID != -1)
								{
									gb.AddTransporter(dictGboSelection[gmBoardObjSelIndex], tid, friendTID, null, true);

									if (dictGboSelection[gmBoardObjSelIndex] == GameSettings.GameBoardObject.Ladder)
									{
										GameObject go = gb.laddersObject.Last();
										gb.AddMouseListenerToGameBoardObject(go);
										AddActionListenerToGboMouseClickEvent(go);

										go.GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();
										PlayBlobSound();
									}
									else
									{
										GameObject go = gb.snakesObject.Last();
										gb.AddMouseListenerToGameBoardObject(go);
										AddActionListenerToGboMouseClickEvent(go);

										go.GetComponent<GameBoardObjectMethod>().HighlightByScalingUp();
										PlayBlobSound();
									}
								}
							}

							gb.EnablePolygonCollider(tid, false);
						}
						else
						{
							// Emit a warning animation for the destination tile
							gb.tilesObject[tid].GetComponent<Animator>().SetTrigger("emitWarning");
							PlayError01Sound();
							Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
						}
					}
					else
					{
						// Emit a warning animation for the destination tile
						gb.tilesObject[tid].GetComponent<Animator>().SetTrigger("emitWarning");
						PlayError01Sound();
						Debug.Log("WWWWWWWWWWWWWWWWWWWWWWWWWWWW");
					}
				}
			}
			else if (editMode == 1 && gmBoardObjSelIndex == -1)
			{
				infoText.SetTargetObject(gameObject);
				string dispText = "Please choose an object from" + "\n" + "the left panel.";
				infoText.DisplayText(dispText, BlinkText.TextAnchoredPos.center);

				pnlGboSlider.DisplayPanel();
			}
		}
	}

	// Regenerate GBO if triple clicked in the current tile
	public void RegenerateGameBoardObjects()
	{
		// If any dialog box is displayed, do nothing
		// This event only takes effect if the different gameboard is selected
		if (!isAnyDialogBoxDisplayed() && createNewGbName)
		{
			// Retrieve index to determine whether which menu has been selected
			int editMode = -1;
			if (pnlEditModeSelection.selection.Count > 0)
			{
				editMode = pnlEditModeSelection.selection[0];
			}

			if (editMode == 1)
			{
				GenerateNewGameBoardObjects();
				SetWhichObjectsListenToMouseClick();
				AddEditActionOnMouseClickEventToAllGbo();
				PlaySpringBouncedSoundThrice();

				Debug.Log("New Gameobjects is Generated");
			}
		}
	}

	public void RegenerateTileColors()
	{
		// If any dialog box is displayed, do nothing
		if (!isAnyDialogBoxDisplayed() && createNewGbName)
		{
			int editMode = -1;
			if (pnlEditModeSelection.selection.Count > 0)
			{
				editMode = pnlEditModeSelection.selection[0];
			}

			// Regenerating colours applies only in colour mode. The tile objects are repainted
			// after the data is regenerated.
			if (editMode == 0)
			{
				gb.AutoGenerateTileColor(true);
				gb.UpdateTileObjectColor();
				PlaySpringBouncedSoundThrice();

				Debug.Log("New Color is Generated");
			}
		}
	}

	private void PlaySpringBouncedSoundThrice()
	{
		gAud.PlaySpringBouncedSound(0f, 1f);
		// Three plays staggered 0.15 s apart.
		gAud.PlaySpringBouncedSound(0.15f, 1f);
		gAud.PlaySpringBouncedSound(0.3f, 1f);
	}

	/// <summary>
	///  * Error
	/// </summary>
	private void ThrowEmptyInputWarning()
	{
		infoText.SetTargetObject(inpNameForm.content.gameObject);
		infoText.DisplayText("Input Error. Please type a name.", BlinkText.TextAnchoredPos.below);
	}

	private void ThrowInvalidInputWarning()
	{
		infoText.SetTargetObject(inpNameForm.content.gameObject);
		infoText.DisplayText(
			"Input Error. Name already exists." + "\n" + " Please try another name.", BlinkText.TextAnchoredPos.below);
	}

	/// <summary>
	///  * Display the selected button above the button Color/Game Object Selection
	/// </summary>
	// Change the sprite on the displayed button corresponding to the current selection
	private void ChangeButtonCurrSelectSprite()
	{
		// Badges are shown at 0.6 alpha; 0 hides them.
		float curSelAlpha = 0.6f;
		if (pnlEditModeSelection.selection.Count == 0)
		{
			// If none selection has been made to be selected
			cg_curSel.alpha = 0f;
			cg_ladderSel.alpha = 0f;
			cg_snakeSel.alpha = 0f;
		}
		else if (pnlEditModeSelection.selection[0] == 0)
		{
			// EditMode:: Change the current sprite in btn_curSel to the chosen color if the edit mode is on color selection
			Debug.Log("CHANGE TILE COLOR MODE");
			if (pnlColorSelection.selection.Count > 0)
			{
				cg_curSel.alpha = curSelAlpha;
				cg_ladderSel.alpha = 0f;
				cg_snakeSel.alpha = 0f;

				// Change current selection
				img_btnCurSel.sprite = sprt_tileColor[pnlColorSelection.selection[0]];
				// The colour sprite is mirrored on x; object and trash-bin sprites use normal
				// scale.
				rect_btnCurSel.localScale = new Vector3(-1f, 1f, 1f);
			}
			else
			{
				cg_curSel.alpha = 0f;
				cg_ladderSel.alpha = 0f;
				cg_snakeSel.alpha = 0f;
			}
		}
		else if (pnlEditModeSelection.selection[0] == 1)
		{
			// EditMode:: Change the current sprite in btn_curSel to the chosen color if the edit move is on gbo selection
			Debug.Log("ADD GBO MODE");
			if (pnlGboSelection.selection.Count > 0)
			{
				// Ladder and snake have dedicated badges. Other objects reuse the generic badge,
				// with sprt_gbo indexed by selection.
				if (pnlGboSelection.selection[0] == 0)
				{
					cg_curSel.alpha = 0f;
					cg_ladderSel.alpha = curSelAlpha;
					cg_snakeSel.alpha = 0f;
				}
				else if (pnlGboSelection.selection[0] == 1)
				{
					cg_curSel.alpha = 0f;
					cg_ladderSel.alpha = 0f;
					cg_snakeSel.alpha = curSelAlpha;
				}
				else
				{
					cg_curSel.alpha = curSelAlpha;
					cg_ladderSel.alpha = 0f;
					cg_snakeSel.alpha = 0f;

					// Change current selection
					img_btnCurSel.sprite = sprt_gbo[pnlGboSelection.selection[0]];
					rect_btnCurSel.localScale = new Vector3(1f, 1f, 1f);
				}
			}
			else
			{
				cg_curSel.alpha = 0f;
				cg_ladderSel.alpha = 0f;
				cg_snakeSel.alpha = 0f;
			}
		}
		else if (pnlEditModeSelection.selection[0] == 2)
		{
			// EditMode:: Change the current sprite in btn_curSel to the trash bin if the edit mode is on delete gbo
			cg_curSel.alpha = curSelAlpha;
			cg_ladderSel.alpha = 0f;
			cg_snakeSel.alpha = 0f;

			// Change current selection
			img_btnCurSel.sprite = sprt_trashbin;
			rect_btnCurSel.localScale = new Vector3(1f, 1f, 1f);

			Debug.Log("DELETE MODE");
		}
	}

	private void ShowButtonCurrentSelectionOnColorGboSelectionChanged()
	{
		if (pnlEditModeSelection.selection.Count > 0)
		{
			// If Color Edit Mode has been chosen
			if (pnlEditModeSelection.selection[0] == 0)
			{
				// If user deselect all colors at once, then hide the button
				if (pnlColorSelection.selection.Count == 0)
				{
					btnFinishEditSlider.HidePanel();
				}
				else
				{
					btnFinishEditSlider.DisplayPanel();
				}

			}
			// If GBO Edit Mode has been chosen
			else if (pnlEditModeSelection.selection[0] == 1)
			{
				// If user deselect all GBOs at once, then hide the button
				if (pnlGboSelection.selection.Count == 0)
				{
					btnFinishEditSlider.HidePanel();
				}
				else
				{
					btnFinishEditSlider.DisplayPanel();
				}
			}
		}
	}

	/// <summary>
	///  * Audio in Game Board Editor Script
	/// </summary>
	private void PlayClick02Sound()
	{
		gAud.PlayClick02Sound(0f, 1f);
	}

	private void PlayBlobSound()
	{
		gAud.PlayBlobSound(0f, 1f);
	}

	private void PlaySwapSound()
	{
		gAud.PlaySwapSound(0f, 1f);
	}

	private void PlayBoardSlidingDownSound()
	{
		gAud.PlayBoardSlidingDownSound(0f, 1f);
	}

	private void PlayError01Sound()
	{
		gAud.PlayError01Sound(0f, 1f);
	}

	private void PlaySpringBouncedSound()
	{
		gAud.PlaySpringBouncedSound(0f, 1f);
	}

	private void PlaySnapToBoardSound()
	{
		// Snap sound is delayed 0.1 s to land with the end of the 0.3 s bounce.
		gAud.PlaySnapToBoardSound(0.1f, 2f);
	}

	private void PlayClick02SoundTwice()
	{
		gAud.PlayClick02Sound(0f, 1f);
		LeanTween.delayedCall(0.1f, delegate () { gAud.PlayClick02Sound(0f, 1f); });
	}

	private void PlayBlobSoundTwice()
	{
		gAud.PlayBlobSound(0f, 1f);
		LeanTween.delayedCall(0.1f, delegate () { gAud.PlayBlobSound(0f, 1f); });
	}

	// Adjust the position of the camera in the gameboard depending on whether the ad is placed at the top
	// or the bottom
	private void AdjustMaxMinYCamPosForAdPlacement()
	{
		Debug.Log("Adjust MaxMinYCamPos For Ad Placement. Banner Ad Loaded.");

        adUpFrac = AdManager.instance.GetSmartBannerAdHeightRelToScreenHeight();

		// Set offset, 2% relative to absolute screen height if not ad is being displayed
		// If ad is displayed, the offset must greater than this value

		// Adding 2% offset
		float EditGbAdditionalOffset = 0.02f;
		// Example: a banner covering 8% of the screen gives an upper offset of 0.10. Without an
		// ad, the offset is 0.02.
		float offsetFrac = adUpFrac + EditGbAdditionalOffset;

		cam2ndEng.Engine.SetOffsetUpperFrac(offsetFrac);

		// A banner under 1% of the screen height is treated as absent and hidden.
		if (adUpFrac < 0.01f)
		{
			AdManager.instance.HideBannerAdTop();
		}
		else
		{
			AdManager.instance.ShowBannerAdTop();
		}

		// Run last so the help slider and badges follow the adUpFrac just read.
		UpdateAdDependentObjectPosition();
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using NumberVar = PnlNewGameBoardSettingController.NumberVarsInNewGbPanel;

/// <summary>
/// The game-board panels: the list of saved boards, the new-board settings with the build order,
/// and the board editor with its camera and the board's parent in the world.
/// </summary>
public static partial class Scene01
{
	public static CameraSecondEngine editorCamera;

	static GameAudio gameAudio;

	static partial void BuildGameBoards()
	{
		gameAudio = UnityEngine.Object.FindObjectOfType<GameAudio>();
		sliders.Clear();
		PnlEditGameBoard editor = editGameBoard.gameObject.AddComponent<PnlEditGameBoard>();
		BuildBoardList(editor);
		PnlNewGameBoardSettingController newGb = BuildNewBoardSettings(editor);
		BuildBuildOrder();
		BuildEditor(editor, newGb);
	}

	/// <summary>The list of boards, with its delete mode and the door to the new-board settings.</summary>
	static void BuildBoardList(PnlEditGameBoard editor)
	{
		Transform panel = gameBoards.transform;
		Kit.Add<Text>("title", panel).text = "Game boards";
		PanelListItemController list = panel.gameObject.AddComponent<PanelListItemController>();
		list.itemPrefab = "ItemGameBoard";
		list.objectList = new List<GameObject>();
		list.togDelete = Kit.Node("togDelete", panel, typeof(Toggle), typeof(CanvasGroup)).GetComponent<Toggle>();
		list.togSelectAll = Kit.Node("togSelectAll", panel, typeof(Toggle), typeof(CanvasGroup)).GetComponent<Toggle>();
		list.btnDeleteAll = Kit.Node("btnDeleteAll", panel, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		list.txtInfoList = Kit.Node("txtInfoList", panel, typeof(Text), typeof(CanvasGroup)).GetComponent<Text>();
		list.txtInfoList.text = "No game board yet.";
		list.scrollRect = Kit.Add<ScrollRect>("scrollRect", panel);
		list.container = Kit.Add<ToggleGroup>("container", list.scrollRect.transform).transform;
		list.inpYesNo = yesNo;
		list.panNavParent = gameBoards;
		// Rows are copies of one prefab; each is named after its board, so that it can be pointed at.
		list.ItemAdded += (data, row) => row.gameObject.name = data.name;

		PnlGameBoardSelectController select = panel.gameObject.AddComponent<PnlGameBoardSelectController>();
		select.panNavNewGbSet = (PnlOneDirectionBackController)newGbSetting;
		select.panNavGameSet = (PnlOneDirectionBackController)hub;
		select.panNavEditGb = (PnlOneDirectionBackController)editGameBoard;
		select.panEditGb = editor;
		select.pnlPlayerSel = UnityEngine.Object.FindObjectOfType<PnlPlayerSelectionController>();
		if (select.pnlPlayerSel == null) {
			// Without the players' panel, a holder of the selected players' colours: none.
			select.pnlPlayerSel = Kit.Node("pnlPlayerSel", null, typeof(PnlPlayerSelectionController)).GetComponent<PnlPlayerSelectionController>();
			select.pnlPlayerSel.gameObject.SetActive(false);
			Kit.Set(select.pnlPlayerSel, "playersColor", new int[6]);
		}
		select.playersColorIndicator = Kit.Node("playersColorIndicator", panel, typeof(CanvasGroup), typeof(OnOffItemContainer)).GetComponent<OnOffItemContainer>();
		for (int i = 0; i < 6; i++) Kit.Add<Text>("color" + i, select.playersColorIndicator.transform).text = i.ToString();
		select.infoText = Blink("infoText", panel);
		select.cgLeavesOrnament = ornament;
		select.headerTitleBackgr = Kit.Node("headerTitleBackgr", panel, typeof(EventTrigger));
		select.eventTrigger_headerTitleBackgr = select.headerTitleBackgr.GetComponent<EventTrigger>();
		select.gAud = gameAudio;
	}

	/// <summary>
	/// The settings of a new board: eleven number buttons (height, ladders, snakes, signs), the lock
	/// toggles of the levels, width and colour dropdowns, the colour toggles, and Generate.
	/// </summary>
	static PnlNewGameBoardSettingController BuildNewBoardSettings(PnlEditGameBoard editor)
	{
		Transform panel = newGbSetting.transform;
		// The editor tells a new board (opened from here) by this id.
		newGbSetting.id = 4;
		Kit.Add<ScrollRect>("scrollRect", panel);

		PnlButtonInputList numbers = panel.gameObject.AddComponent<PnlButtonInputList>();
		string[] labels = { "Height", "Ladders, level 1", "Ladders, level 2", "Ladders", "Snakes, level 1",
			"Snakes, level 2", "Snakes", "Double step signs", "Move backward signs", "Swap signs", "Punishment signs" };
		numbers.btnList = new ButtonGameBoardObjectLink[labels.Length];
		numbers.btnInfo = labels;
		for (int i = 0; i < labels.Length; i++) {
			numbers.btnList[i] = LinkButton("btn" + (NumberVar)i, panel, i);
			Kit.Add<Text>("Text", numbers.btnList[i].transform).text = "0";
		}

		PnlNewGameBoardSettingController settings = panel.gameObject.AddComponent<PnlNewGameBoardSettingController>();
		settings.panEditGb = editor;
		settings.colorList = new List<int>();
		settings.panBuildOrder = (PnlOneDirectionBackController)buildOrder;
		settings.pnlInputForm = input.gameObject;
		settings.infoText = Blink("infoText", panel);
		settings.infoText2 = BlinkClickable("infoText2", panel);

		settings.togSetIndividualLevel = Kit.Add<Toggle>("togSetIndividualLevel", panel);
		settings.selTogLadderLocks = Locks("selTogLadderLocks", panel, "Ladder");
		settings.seltogSnakeLocks = Locks("seltogSnakeLocks", panel, "Snake");
		// The levels are set one by one only in the individual-level mode, which starts off.
		foreach (int i in new[] { 1, 2, 4, 5 }) numbers.btnList[i].GetComponent<Button>().interactable = false;

		settings.drpdwn_GbWidth = Choice("drpdwn_GbWidth", panel, "4", "5", "6");
		settings.drpdwn_TileColors = Choice("drpdwn_TileColors", panel, "All colors", "Selected colors", "Players' colors");
		settings.drpdwn_TileColorPattern = Choice("drpdwn_TileColorPattern", panel, "Random", "Alternating", "Alternating by column");
		settings.cg_TogsParent = Kit.Add<CanvasGroup>("cg_TogsParent", panel);
		settings.tog_ColorList = new Toggle[6];
		for (int i = 0; i < 6; i++) settings.tog_ColorList[i] = Kit.Add<Toggle>("togTileColor" + i, settings.cg_TogsParent.transform);

		string[] signs = { "ExtraOneTurn", "MoveBackward", "Swap", "RewardOrPunishment" };
		settings.panBtnListInfo = Kit.Add<PnlButtonInputList>("panBtnListInfo", panel);
		settings.panBtnListInfo.btnList = new ButtonGameBoardObjectLink[signs.Length];
		for (int i = 0; i < signs.Length; i++) settings.panBtnListInfo.btnList[i] = LinkButton("btnInfo" + signs[i], settings.panBtnListInfo.transform, i);
		return settings;
	}

	/// <summary>Six slots holding the object types in their default order, as the generator takes them.</summary>
	static void BuildBuildOrder()
	{
		Transform panel = buildOrder.transform;
		SlotsController slots = panel.gameObject.AddComponent<SlotsController>();
		slots.itemPrefab = "BuildOrderSlot";
		slots.slotsContainer = Kit.Node("slotsContainer", panel);
		slots.slots = new List<GameObject>();
		slots.itemsInFixedDefaultOrder = new List<GameObject>();
		for (int i = 0; i < GameSettings.gmBoardObjBuildOrder.Count; i++) {
			GameObject slot = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BuildOrderSlot"));
			slot.name = "slot" + (i + 1);
			slot.transform.SetParent(slots.slotsContainer.transform, false);
			slot.GetComponent<ObjectItemSlot>().ID = i;
			slot.transform.Find("SlotNumber").GetComponent<Text>().text = (i + 1).ToString();
			GameObject item = slot.transform.Find("Item").gameObject;
			string type = GameSettings.gmBoardObjBuildOrder[i].ToString();
			item.name = "item" + type;
			item.GetComponent<ObjectItemDragHandler>().ID = i;
			item.transform.Find("Text").GetComponent<Text>().text = type;
			slots.slots.Add(slot);
			slots.itemsInFixedDefaultOrder.Add(item);
		}
		slots.btnReset = Kit.Add<Button>("btnReset", panel);
		slots.btnShuffle = Kit.Add<Button>("btnShuffle", panel);

		PnlOrderedObjects ordered = panel.gameObject.AddComponent<PnlOrderedObjects>();
		ordered.slc = slots;
		ordered.gAud = gameAudio;
		ordered.btnReset = slots.btnReset;
		ordered.infoText = Blink("infoText", panel);
	}

	/// <summary>
	/// The editor: the board in the world under gbParent seen by its own camera, the sliding panels
	/// of the edit modes, colours and objects, and the save, back, finish and help buttons.
	/// </summary>
	static void BuildEditor(PnlEditGameBoard editor, PnlNewGameBoardSettingController newGb)
	{
		Transform panel = editGameBoard.transform;
		editor.panNewGbSet = newGb;
		editor.panSelGb = (PnlOneDirectionBackController)gameBoards;
		editor.panNameInput = input.gameObject;
		editor.panYesNoInput = yesNo.gameObject;
		editor.gbParent = new GameObject("gbParent").transform;
		editor.camObj = new GameObject("camEditor", typeof(Camera), typeof(CameraSecondEngine));
		editorCamera = editor.camObj.GetComponent<CameraSecondEngine>();
		editor.gAud = gameAudio;
		editor.infoText = Blink("infoText", panel);
		editor.infoText2 = BlinkClickable("infoText2", panel);

		editor.pnlEditModeSlider = Slider("pnlEditModeSelection", panel, "leftPanelOpener");
		editor.pnlEditModeSelection = Choices(editor.pnlEditModeSlider.gameObject, "togModeColor", "togModeAdd", "togModeDelete");
		editor.leftPanelOpener = editor.pnlEditModeSlider.btnController;
		editor.pnlColorSlider = Slider("pnlColorSelection", panel, "btnColorSlider");
		editor.pnlColorSelection = Choices(editor.pnlColorSlider.gameObject, "togColor0", "togColor1", "togColor2", "togColor3", "togColor4", "togColor5");
		editor.pnlGboSlider = Slider("pnlGboSelection", panel, "btnGboSlider");
		editor.pnlGboSelection = Choices(editor.pnlGboSlider.gameObject, "togLadder", "togSnake", "togExtraOneTurn", "togMoveBackward", "togSwap", "togRewardOrPunishment");

		editor.btnSaveSlider = Slider("btnSaveSlider", panel, null);
		editor.btnSave = Kit.Node("btnSave", editor.btnSaveSlider.transform, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		editor.btnBackSlider = Slider("btnBackSlider", panel, null);
		editor.btnBack = ((PnlOneDirectionBackController)editGameBoard).btnBack;
		editor.btnBack.transform.SetParent(editor.btnBackSlider.transform, false);
		editor.btnFinishEditSlider = Slider("btnFinishEditSlider", panel, null);
		editor.btnFinishEdit = Kit.Add<Button>("btnFinishEdit", editor.btnFinishEditSlider.transform);
		editor.btnHelpSlider = Slider("btnHelpSlider", panel, null);
		editor.btnHelp = Kit.Add<Button>("btnHelp", editor.btnHelpSlider.transform);
		// The help button slides between the anchors for the layout with or without the top banner.
		editor.helpSliderAnchorNoAd_A = Anchor("helpSliderAnchorNoAd_A", panel, true);
		editor.helpSliderAnchorNoAd_B = Anchor("helpSliderAnchorNoAd_B", panel, false);
		editor.helpSliderAnchorWAd_A = Anchor("helpSliderAnchorWAd_A", panel, true);
		editor.helpSliderAnchorWAd_B = Anchor("helpSliderAnchorWAd_B", panel, false);

		editor.sliderNavVert = Kit.Add<DragListener>("sliderNavVert", panel);
		editor.sliderNavVertRight = Kit.Add<DragListener>("sliderNavVertRight", panel);
		editor.pushButtonNavVertUp = Kit.Add<PointerListener>("pushButtonNavVertUp", panel);
		editor.pushButtonNavVertDown = Kit.Add<PointerListener>("pushButtonNavVertDown", panel);
		editor.pushButtonNavVertUpRight = Kit.Add<PointerListener>("pushButtonNavVertUpRight", panel);
		editor.pushButtonNavVertDownRight = Kit.Add<PointerListener>("pushButtonNavVertDownRight", panel);
		editor.sprt_tileColor = Sprites("tile", 6);
		editor.sprt_gbo = Sprites("gbo", 6);
	}

	/// <summary>A button that reports its index through ButtonGameBoardObjectLink.</summary>
	static ButtonGameBoardObjectLink LinkButton(string name, Transform parent, int id)
	{
		ButtonGameBoardObjectLink link = Kit.Node(name, parent, typeof(Button), typeof(ButtonGameBoardObjectLink)).GetComponent<ButtonGameBoardObjectLink>();
		link.btnID = id;
		return link;
	}

	/// <summary>The three lock toggles of one object type (level 1, level 2, total); one at most is on.</summary>
	static SelectionToggles Locks(string name, Transform parent, string type)
	{
		SelectionToggles locks = Kit.Node(name, parent, typeof(ToggleGroup), typeof(SelectionToggles)).GetComponent<SelectionToggles>();
		locks.togGroup = locks.GetComponent<ToggleGroup>();
		locks.togGroup.allowSwitchOff = true;
		locks.togSelections = new Toggle[3];
		string[] which = { "Level1", "Level2", "Total" };
		for (int i = 0; i < 3; i++) {
			locks.togSelections[i] = Kit.Node("togLock" + type + which[i], locks.transform, typeof(Toggle), typeof(ToggleDeleteModeController)).GetComponent<Toggle>();
			locks.togSelections[i].interactable = false;
			Kit.Add<CanvasGroup>("Background", locks.togSelections[i].transform);
			Kit.Node("Checkmark", locks.togSelections[i].transform, typeof(CanvasGroup), typeof(Image));
		}
		return locks;
	}

	/// <summary>Toggles of which at most one is on, none meaning the default.</summary>
	static SelectionToggles Choices(GameObject go, params string[] toggles)
	{
		SelectionToggles sel = go.AddComponent<SelectionToggles>();
		sel.togGroup = go.AddComponent<ToggleGroup>();
		sel.togGroup.allowSwitchOff = true;
		sel.togSelections = Array.ConvertAll(toggles, t => Kit.Add<Toggle>(t, go.transform));
		return sel;
	}

	static Dropdown Choice(string name, Transform parent, params string[] options)
	{
		Dropdown d = Kit.Add<Dropdown>(name, parent);
		foreach (string o in options) d.options.Add(new Dropdown.OptionData(o));
		return d;
	}

	static List<PnlMovableLinear> sliders = new List<PnlMovableLinear>();
	static bool watchingSliders;

	/// <summary>
	/// A panel that slides in from out of the screen and back; its controller button, shown while
	/// it is out, sits beside it, or is a hidden part of it where it has none.
	/// </summary>
	static PnlMovableLinear Slider(string name, Transform parent, string controller)
	{
		PnlMovableLinear slider = Kit.Node(name, parent, typeof(CanvasGroup), typeof(PnlMovableLinear)).GetComponent<PnlMovableLinear>();
		slider.dt = 0.3f;
		slider.objPos1 = Anchor("objPos1", parent, true);
		slider.objPos2 = Anchor("objPos2", parent, false);
		slider.btnController = Kit.Node(controller ?? "btnController", controller == null ? slider.transform : parent, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		PanelEngine.SetCGAlphaAndRaycastBlockability(slider.btnController.GetComponent<CanvasGroup>(), false);
		if (!watchingSliders) Engine.AddFrameHook(HideSlidOut);
		watchingSliders = true;
		sliders.Add(slider);
		return slider;
	}

	/// <summary>A place a slider goes to: on the screen, or out of it.</summary>
	static GameObject Anchor(string name, Transform parent, bool outOfScreen)
	{
		GameObject anchor = Kit.Node(name, parent);
		if (outOfScreen) anchor.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2f * Screen.width, 0f);
		return anchor;
	}

	/// <summary>What a slider has taken out of the screen is out of sight and out of reach.</summary>
	static void HideSlidOut()
	{
		sliders.RemoveAll(s => s == null);
		foreach (PnlMovableLinear s in sliders) {
			Vector2 p = s.GetComponent<RectTransform>().anchoredPosition;
			PanelEngine.SetAllCanvGroupParameters(s.GetComponent<CanvasGroup>(), Mathf.Abs(p.x) < Screen.width && Mathf.Abs(p.y) < Screen.height);
		}
	}

	/// <summary>A hint that fades in beside its target and out again.</summary>
	static BlinkText Blink(string name, Transform parent)
	{
		GameObject go = Kit.Node(name, parent, typeof(CanvasGroup), typeof(BlinkText));
		go.GetComponent<CanvasGroup>().alpha = 0f;
		Kit.Add<Text>("Text", go.transform);
		BlinkText blink = go.GetComponent<BlinkText>();
		blink.parentDefault = parent;
		return blink;
	}

	/// <summary>A hint that a tap anywhere closes.</summary>
	static BlinkTextClickable BlinkClickable(string name, Transform parent)
	{
		GameObject go = Kit.Node(name, parent, typeof(Image), typeof(Button), typeof(BlinkTextClickable));
		GameObject text = Kit.Node("panel", go.transform, typeof(CanvasGroup));
		text.GetComponent<CanvasGroup>().alpha = 0f;
		Kit.Add<Text>("Text", text.transform);
		return go.GetComponent<BlinkTextClickable>();
	}

	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
		return sprites;
	}
}

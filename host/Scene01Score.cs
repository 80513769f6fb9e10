using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score and dice settings panel, and the setup preview: the play-turn slots of the selected
/// players, the selected board, the rules, the dice and score summary, and Play.
/// </summary>
public static partial class Scene01
{
	static partial void BuildScore()
	{
		Transform p = score.transform;

		// The three score buttons, in the order GetInputs reads them, showing the scene's defaults.
		PnlButtonInputList list = score.gameObject.AddComponent<PnlButtonInputList>();
		string[] names = { "btnMaxHealth", "btnHealthPlus", "btnHealthMinus" };
		string[] values = { "30", "1", "1" };
		list.btnList = new ButtonGameBoardObjectLink[names.Length];
		for (int i = 0; i < names.Length; i++) {
			ButtonGameBoardObjectLink link = Kit.Node(names[i], p, typeof(Button), typeof(ButtonGameBoardObjectLink))
				.GetComponent<ButtonGameBoardObjectLink>();
			link.btnID = i;
			Kit.Add<Text>("Text", link.transform).text = values[i];
			list.btnList[i] = link;
		}
		list.btnInfo = new[] { "maximum health", "health bonus", "health loss" };

		PnlScoreSettings s = score.gameObject.AddComponent<PnlScoreSettings>();
		s.pnlGameSettings = hub;
		s.pnlInputForm = input.gameObject;
		s.panBtnList = list;
		s.dropdown_GameDifficulty = Choice("dropdown_GameDifficulty", p, "Easy", "Normal", "Hard", "User-defined");
		s.dropdown_DiceType = Choice("dropdown_DiceType", p, "Single Dice", "Double Dice");
		s.dropdown_DiceSource = Choice("dropdown_DiceSource", p, "Computer", "Manual");
		s.infoText = Blink("infoText", p);
		s.infoText2 = BlinkClickable("infoText2", p);
		s.cgLeavesOrnament = ornament;
		s.cgOneDiceIllustration = Kit.Add<CanvasGroup>("cgOneDiceIllustration", p);
		s.txtDiceSrcSingle = Kit.Add<Text>("txtDiceSrcSingle", s.cgOneDiceIllustration.transform);
		s.cgTwoDiceIllustration = Kit.Add<CanvasGroup>("cgTwoDiceIllustration", p);
		s.txtDiceSrcDouble = Kit.Add<Text>("txtDiceSrcDouble", s.cgTwoDiceIllustration.transform);
	}

	static partial void BuildPreview()
	{
		Transform p = preview.transform;
		PnlSettingsPreviewController c = preview.gameObject.AddComponent<PnlSettingsPreviewController>();
		c.pnlFront = front;
		c.gAudSrc = music;
		c.gAud = GameObject.Find("GameAudio").GetComponent<GameAudio>();
		c.cgLeavesOrnament = ornament;
		c.panEditGb = editGameBoard.GetComponent<PnlEditGameBoard>();
		c.infoText2 = BlinkClickable("infoText2", p);

		// The play-turn slots, one from the slot prefab per selected player.
		c.container_PlayerTurn = Kit.Node("container_PlayerTurn", p, typeof(LayoutElement));
		c.scrollvw_PlayerSlots = Kit.Node("scrollvw_PlayerSlots", c.container_PlayerTurn.transform, typeof(ScrollRect), typeof(LayoutElement));
		SlotsController slots = Kit.Add<SlotsController>("playerSlotsContr", c.scrollvw_PlayerSlots.transform);
		slots.itemPrefab = "PlayerTurnSlot";
		slots.slots = new List<GameObject>();
		slots.itemsInFixedDefaultOrder = new List<GameObject>();
		// Each new slot is named after its place, so that commands can tell the slots apart.
		slots.ItemAdded += i => slots.slots[i].name = "slot" + (i + 1);
		c.playerSlotsContr = slots;

		// The selected board, a one-row list that only opens the board in the editor.
		PanelListItemController gb = Kit.Add<PanelListItemController>("panListGb", p);
		gb.itemPrefab = "ItemGameBoard";
		gb.objectList = new List<GameObject>();
		gb.container = Kit.Add<ToggleGroup>("container", gb.transform).transform;
		// The list's own editing widgets stay out of sight: the preview only shows the board.
		Transform unused = Kit.Node("unused", p).transform;
		unused.gameObject.SetActive(false);
		gb.togDelete = Kit.Node("togDelete", unused, typeof(Toggle), typeof(CanvasGroup)).GetComponent<Toggle>();
		gb.togSelectAll = Kit.Node("togSelectAll", unused, typeof(Toggle), typeof(CanvasGroup)).GetComponent<Toggle>();
		gb.btnCreateNew = Kit.Add<Button>("btnCreateNew", unused);
		gb.btnDeleteAll = Kit.Node("btnDeleteAll", unused, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		gb.txtInfoList = Kit.Node("txtInfoList", unused, typeof(Text), typeof(CanvasGroup)).GetComponent<Text>();
		gb.scrollRect = Kit.Add<ScrollRect>("scrollRect", unused);
		c.dropdwn_DiceMode = Kit.Add<Dropdown>("dropdwn_DiceMode", unused);
		c.dropdwn_GameMode = Kit.Add<Dropdown>("dropdwn_GameMode", unused);
		c.panListGb = gb;

		c.cg_txtPlayerSelectionStatus = Kit.Add<CanvasGroup>("cg_txtPlayerSelectionStatus", p);
		Kit.Add<Text>("Text", c.cg_txtPlayerSelectionStatus.transform).text = "No player is selected.";
		c.cg_txtGbSelectionStatus = Kit.Add<CanvasGroup>("cg_txtGbSelectionStatus", p);
		Kit.Add<Text>("Text", c.cg_txtGbSelectionStatus.transform).text = "No gameboard is selected.";

		c.cgOneDiceIllustration = Kit.Add<CanvasGroup>("cgOneDiceIllustration", p);
		c.txtDiceSrcSingle = Kit.Add<Text>("txtDiceSrcSingle", c.cgOneDiceIllustration.transform);
		c.cgTwoDiceIllustration = Kit.Add<CanvasGroup>("cgTwoDiceIllustration", p);
		c.txtDiceSrcDouble = Kit.Add<Text>("txtDiceSrcDouble", c.cgTwoDiceIllustration.transform);

		// The rules' info panels, shown over the preview and closed by their own back buttons.
		c.pnlStrictFinishInfo = PreviewInfoPanel("pnlStrictFinishInfo", "Strict Finish Criteria");
		c.pnlChainInfo = PreviewInfoPanel("pnlChainInfo", "Chain of Snakes and/or Ladders Treatment");
		c.scrStrictFinishInfo = Kit.Add<ScrollRect>("scrStrictFinishInfo", c.pnlStrictFinishInfo.transform);
		c.scrChainInfo = Kit.Add<ScrollRect>("scrChainInfo", c.pnlChainInfo.transform);
	}

	/// <summary>A rule's info panel, hidden until its info button opens it.</summary>
	static PnlOneDirectionBackController PreviewInfoPanel(string name, string header)
	{
		PnlOneDirectionBackController info = Kit.Panel(name, canvas, typeof(PnlOneDirectionBackController))
			.GetComponent<PnlOneDirectionBackController>();
		info.btnBack = Kit.Add<Button>("btnBack", info.transform);
		Kit.Add<Text>("header", info.transform).text = header;
		PanelEngine.ShowPanelWithScaling(info.GetComponent<CanvasGroup>(), false);
		return info;
	}
}

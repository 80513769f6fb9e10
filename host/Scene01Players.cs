using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The players panel with its new-player form, and the punishments panel: their lists, the
/// list controls, the headers that count the items, and the hint texts.
/// </summary>
public static partial class Scene01
{
	static partial void BuildPlayers()
	{
		PanelPlayerListItemController list = players.gameObject.AddComponent<PanelPlayerListItemController>();
		ListControls(list, players, "PlayerItem");
		list.togAutomateAll = Kit.Node("togAutomateAll", players.transform, typeof(Toggle), typeof(CanvasGroup)).GetComponent<Toggle>();

		PnlPlayerSelectionController contr = players.gameObject.AddComponent<PnlPlayerSelectionController>();
		contr.panNavGameSet = (PnlOneDirectionBackController)hub;
		contr.panList = list;
		contr.panInput = newPlayer.gameObject;
		contr.panNavPlayerSet = (PnlOneDirectionBackController)newPlayer;
		contr.infoText = Hint(players.transform);
		contr.cgLeavesOrnament = ornament;
		contr.headerTitleBackg = Header("headerTitleBackg", players.transform, "Players");
		contr.eventTrigger_headerTitleBackgr = contr.headerTitleBackg.GetComponent<EventTrigger>();
		contr.gAud = Object.FindObjectOfType<GameAudio>();

		// The form: the input box with the colour button, its pop-up of six colours, and the
		// computer-control toggle with its info panel.
		Transform form = newPlayer.transform;
		PnlNewPlayerSettingsController setting = newPlayer.gameObject.AddComponent<PnlNewPlayerSettingsController>();
		contr.playerSetting = setting;
		setting.pnlInput = newPlayer.GetComponent<PanelInputBoxController>();
		// The form's back button is its Cancel, which reopens the list itself.
		setting.pnlInput.btnCancel = ((PnlOneDirectionBackController)newPlayer).btnBack;
		((PnlOneDirectionBackController)newPlayer).prevPanel = null;
		setting.btnPlayerColorInput = Kit.Node("btnPlayerColorInput", form, typeof(Button), typeof(Image)).GetComponent<Button>();
		setting.imgPlayer = setting.btnPlayerColorInput.image;
		setting.infoText = Hint(form);
		GameObject pop = Kit.Node("selBtns", form, typeof(CanvasGroup), typeof(Image), typeof(Button), typeof(SelectionButtons));
		PanelEngine.SetAllCanvGroupParameters(pop.GetComponent<CanvasGroup>(), false);
		setting.selBtns = pop.GetComponent<SelectionButtons>();
		setting.selBtns.btnSelections = new Button[6];
		for (int i = 0; i < 6; i++) {
			GameObject b = Kit.Node("btnColor" + i, pop.transform, typeof(Button), typeof(ButtonGameBoardObjectLink));
			b.GetComponent<ButtonGameBoardObjectLink>().btnID = i;
			setting.selBtns.btnSelections[i] = b.GetComponent<Button>();
		}
		GameObject info = Kit.Panel("pnlAutoInfo", form, typeof(PnlOneDirectionBackController));
		PanelEngine.SetAllCanvGroupParameters(info.GetComponent<CanvasGroup>(), false);
		setting.pnlAutoInfo = info.GetComponent<PnlOneDirectionBackController>();
		setting.pnlAutoInfo.btnBack = Kit.Add<Button>("btnBack", info.transform);
		setting.scrAutoInfo = Kit.Add<ScrollRect>("scrAutoInfo", info.transform);
	}

	static partial void BuildRewOrPun()
	{
		PanelListItemController list = rewOrPun.gameObject.AddComponent<PanelListItemController>();
		ListControls(list, rewOrPun, "RewOrPunItem");

		PnlRewOrPunSelectionController contr = rewOrPun.gameObject.AddComponent<PnlRewOrPunSelectionController>();
		contr.panInput = input.gameObject;
		contr.itemContainer = list.container.gameObject;
		contr.infoText = Hint(rewOrPun.transform);
		contr.headerTitleBackgr = Header("headerTitleBackgr", rewOrPun.transform, "Punishments");
		contr.eventTrigger_headerTitleBackgr = contr.headerTitleBackgr.GetComponent<EventTrigger>();
		contr.gAud = Object.FindObjectOfType<GameAudio>();
		contr.cgLeavesOrnament = ornament;
		// No panel is named to follow this one, so its next button stays off.
		PnlBidirectionController nav = (PnlBidirectionController)rewOrPun;
		nav.btnNext = Kit.Add<Button>("btnNext", rewOrPun.transform);
		nav.btnNext.gameObject.SetActive(false);
	}

	/// <summary>
	/// The controls of a list on its panel: the delete-mode toggle (which hides the panel's back
	/// button while on), select-all, create, delete-all with the shared yes/no dialog, the empty-list
	/// text, and the scroll view holding the rows.
	/// </summary>
	static void ListControls(PanelListItemController list, PanelStandAloneController panel, string itemPrefab)
	{
		Transform p = panel.transform;
		list.itemPrefab = itemPrefab;
		list.objectList = new List<GameObject>();
		list.inpYesNo = yesNo;
		list.panNavParent = panel;
		list.btnCreateNew = Kit.Add<Button>("btnCreateNew", p);
		list.btnDeleteAll = Kit.Node("btnDeleteAll", p, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		list.togSelectAll = Kit.Node("togSelectAll", p, typeof(Toggle), typeof(CanvasGroup)).GetComponent<Toggle>();
		list.togDelete = Kit.Node("togDelete", p, typeof(Toggle), typeof(CanvasGroup), typeof(ToggleDeleteModeController)).GetComponent<Toggle>();
		Kit.Add<CanvasGroup>("Background", list.togDelete.transform);
		Kit.Node("Checkmark", list.togDelete.transform, typeof(CanvasGroup), typeof(Image));
		list.togDelete.GetComponent<ToggleDeleteModeController>().btnBack =
			((PnlOneDirectionBackController)panel).btnBack.gameObject.AddComponent<CanvasGroup>();
		list.txtInfoList = Kit.Node("txtInfoList", p, typeof(Text), typeof(CanvasGroup)).GetComponent<Text>();
		list.txtInfoList.text = "The list is empty.";
		list.scrollRect = Kit.Add<ScrollRect>("scrollRect", p);
		list.container = Kit.Node("container", list.scrollRect.transform).transform;
		NameRows(list);
	}

	/// <summary>
	/// Names the rows row0, row1, ... in list order, so that a typed path reaches one; the engine
	/// would leave every copy named after its prefab.
	/// </summary>
	static void NameRows(PanelListItemController list)
	{
		list.ItemAdded += (item, row) => row.gameObject.name = "row" + (list.objectList.Count - 1);
		list.ItemDeleted += id => {
			for (int i = 0; i < list.objectList.Count; i++) list.objectList[i].name = "row" + i;
		};
	}

	/// <summary>A panel's title, which takes a tap.</summary>
	static GameObject Header(string name, Transform panel, string title)
	{
		GameObject h = Kit.Node(name, panel, typeof(EventTrigger));
		Kit.Add<Text>("txtTitle", h.transform).text = title;
		return h;
	}

	/// <summary>A hint text, hidden under the given object until it blinks beside a target.</summary>
	static BlinkText Hint(Transform parent)
	{
		BlinkText hint = Blink("infoText", parent);
		hint.targetParent = parent;
		hint.targetObject = parent.gameObject;
		return hint;
	}
}

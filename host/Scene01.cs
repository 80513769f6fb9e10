using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The menu scene: the front panel, the settings hub and the panels behind its doors, the dialogs,
/// and the audio and ad objects. The panels' contents are built by the parts of this class in
/// the files beside it.
/// </summary>
public static partial class Scene01
{
	public static Transform canvas;
	public static PanelEngine engine;
	public static PnlYesOrNoDialogBox yesNo;
	public static PanelInputBoxController input;
	public static AudioSource music;
	public static CanvasGroup ornament;

	// The panels in the order of PanelEngine.cgPanels; the new player's form must stay at 7.
	public static PanelStandAloneController front, hub, players, rewOrPun, gameBoards, newGbSetting,
		buildOrder, newPlayer, editGameBoard, score, otherSettings, credits, preview;

	public static void Build()
	{
		Kit.Node("EventSystem", null, typeof(EventSystem));
		GameObject cam = Kit.Node("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		Kit.Node("AdManager", null, typeof(AdManager));
		GameObject audio = Kit.Node("GameAudio", null, typeof(AudioSource), typeof(GameAudio));
		audio.tag = "audio";
		Kit.Node("ClickSounds", null, typeof(AddClickSoundToAllButton));

		canvas = Kit.Node("Canvas", null, typeof(Canvas)).transform;
		music = Kit.Add<AudioSource>("music", canvas);
		ornament = Kit.Add<CanvasGroup>("cgLeavesOrnament", canvas);

		front = Kit.Panel("pnlFront", canvas, typeof(PanelStandAloneController)).GetComponent<PanelStandAloneController>();
		hub = Nav("pnlGameSetting", front);
		players = Nav("pnlPlayers", hub);
		rewOrPun = Nav("pnlRewOrPun", hub, typeof(PnlBidirectionController));
		gameBoards = Nav("pnlGameBoards", hub);
		newGbSetting = Nav("pnlNewGbSetting", gameBoards);
		buildOrder = Nav("pnlBuildOrder", newGbSetting);
		newPlayer = Nav("pnlNewPlayer", players);
		editGameBoard = Nav("pnlEditGameBoard", gameBoards, typeof(PnlBidirectionController));
		score = Nav("pnlScore", hub);
		otherSettings = Nav("pnlOtherSettings", hub);
		credits = Nav("pnlCredits", hub);
		preview = Nav("pnlSettingsPreview", hub);
		PanelStandAloneController[] panels = { front, hub, players, rewOrPun, gameBoards, newGbSetting,
			buildOrder, newPlayer, editGameBoard, score, otherSettings, credits, preview };

		yesNo = Dialog("pnlYesNo", typeof(PnlYesOrNoDialogBox)).GetComponent<PnlYesOrNoDialogBox>();
		input = Dialog("pnlInput", typeof(PanelInputBoxController)).GetComponent<PanelInputBoxController>();

		PnlFrontController frontContr = front.gameObject.AddComponent<PnlFrontController>();
		frontContr.panNav = front;
		frontContr.pnlFront = front.GetComponent<CanvasGroup>();
		frontContr.pnlGameSetting = hub.GetComponent<CanvasGroup>();
		frontContr.gAudSrc = music;
		frontContr.cgLeavesOrnament = ornament;
		frontContr.inpYesNo = yesNo;
		Kit.Hook(Kit.Add<Button>("btnSetting", front.transform), frontContr.OnBtnSettingClicked);

		hub.gameObject.AddComponent<PnlGameSettingController>().cgLeavesOrnament = ornament;
		PanelWithMultipleOutdoor doors = hub.gameObject.AddComponent<PanelWithMultipleOutdoor>();
		PanelStandAloneController[] behind = { players, rewOrPun, gameBoards, score, otherSettings, credits, preview };
		doors.panelBehindDoors = behind;
		doors.btnDoors = Array.ConvertAll(behind, p => Kit.Add<Button>("btn" + p.name.Substring(3), hub.transform));

		PnlOtherSettings other = otherSettings.gameObject.AddComponent<PnlOtherSettings>();
		other.panNav = (PnlOneDirectionBackController)otherSettings;
		other.audSrc = music;
		other.cgLeavesOrnament = ornament;
		other.togSoundOnOff = Kit.Add<Toggle>("togSoundOnOff", otherSettings.transform);
		other.txtSoundOnOff = Kit.Add<Text>("txtSoundOnOff", other.togSoundOnOff.transform);
		other.togSoundOnOff.isOn = true; // as saved in the scene: sound on
		other.txtSoundOnOff.text = "On";

		credits.gameObject.AddComponent<PnlCredits>().panNav = (PnlOneDirectionBackController)credits;

		BuildPlayers();
		BuildRewOrPun();
		BuildGameBoards();
		BuildScore();
		BuildPreview();

		engine = Kit.Node("PanelEngine", null, typeof(PanelEngine)).GetComponent<PanelEngine>();
		engine.pnlFront = front;
		engine.pnlSettingsPreview = preview;
		engine.cgPanels = new List<CanvasGroup>(Array.ConvertAll(panels, p => p.GetComponent<CanvasGroup>()));
		Kit.Fill(canvas.gameObject);
		engine.backButtons = Array.ConvertAll(panels, p => p is PnlOneDirectionBackController nav ? nav.btnBack : frontContr.btnExit);
		foreach (Button b in engine.backButtons) b.gameObject.AddComponent<CanvasGroup>();
		engine.camEngine = editorCamera;
		// The editor's own script asks before going back, so its navigation holds neither button.
		PnlBidirectionController editNav = (PnlBidirectionController)editGameBoard;
		UnityEngine.Object.Destroy(editNav.btnNext.gameObject);
		editNav.btnNext = editNav.btnBack = null;
		engine.cgDialogs = new List<CanvasGroup> { yesNo.GetComponent<CanvasGroup>(), input.GetComponent<CanvasGroup>() };
		engine.dbackButtons = new List<Button> { yesNo.btnCancel, input.btnCancel };
		foreach (Button b in doors.btnDoors) b.tag = "btnSound01";
		foreach (Button b in engine.backButtons) b.tag = "btnSound02";
		other.togSoundOnOff.tag = "toggleSound01";
	}

	static partial void BuildPlayers();
	static partial void BuildRewOrPun();
	static partial void BuildGameBoards();
	static partial void BuildScore();
	static partial void BuildPreview();

	/// <summary>A panel with its back button to the previous panel.</summary>
	static PanelStandAloneController Nav(string name, PanelStandAloneController prev, Type nav = null)
	{
		PnlOneDirectionBackController p = (PnlOneDirectionBackController)Kit.Panel(name, canvas, nav ?? typeof(PnlOneDirectionBackController))
			.GetComponent(nav ?? typeof(PnlOneDirectionBackController));
		p.prevPanel = prev;
		p.btnBack = Kit.Add<Button>("btnBack", p.transform);
		return p;
	}

	/// <summary>A dialog, hidden until it opens.</summary>
	public static GameObject Dialog(string name, Type script)
	{
		GameObject d = Kit.Panel(name, canvas, script);
		PanelEngine.ShowPanelWithScaling(d.GetComponent<CanvasGroup>(), false);
		return d;
	}
}

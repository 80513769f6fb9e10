using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The match scene: the cameras, the dice, the HUD and its queue, the side menu, the dialogs and
/// the hints, with the Game that loads the selected board and runs the match. AdManager comes
/// from Scene01, which keeps it.
/// </summary>
public static partial class Scene02
{
	public static void Build()
	{
		Kit.Node("EventSystem", null, typeof(EventSystem));
		GameObject audio = Kit.Node("GameAudio", null, typeof(AudioSource), typeof(GameAudio));
		audio.tag = "audio";

		// the split-screen clips of the main camera's animator call nothing back
		GameObject cam1 = Kit.Node("Main Camera", null, typeof(Camera), typeof(Animator), typeof(CameraMainEngine));
		cam1.tag = "MainCamera";
		cam1.transform.position = new Vector3(0f, 0f, -10f);
		GameObject cam2 = Kit.Node("Camera2", null, typeof(Camera), typeof(CameraSecondEngine));
		cam2.transform.position = new Vector3(0f, 0f, -10f);

		// The first die carries Dice and takes the taps; the second its relay.
		GameObject die1 = Kit.Node("Dice", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource), typeof(Dice));
		GameObject die2 = Kit.Node("Dice2", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(Dice2));
		Dice dice = die1.GetComponent<Dice>();
		dice.dice1 = die1;
		dice.dice2 = die2;
		die2.GetComponent<Dice2>().dice = dice;

		Transform canvas = Kit.Node("Canvas", null, typeof(Canvas)).transform;
		AudioSource music = Kit.Add<AudioSource>("gAudSrc", canvas);

		HUDController hud = Kit.Panel("HudController", canvas, typeof(HUDController)).GetComponent<HUDController>();
		hud.GetComponent<RectTransform>().sizeDelta = new Vector2(720f, 190f);
		hud.cgScoringInfo = Kit.Add<CanvasGroup>("cgScoringInfo", hud.transform);
		hud.txtHealth = Kit.Add<Text>("txtHealth", hud.cgScoringInfo.transform);
		hud.txtSteps = Kit.Add<Text>("txtSteps", hud.cgScoringInfo.transform);
		dice.hudScore = hud;

		HUDQueueController queue = Kit.Node("hudQC", hud.transform, typeof(HUDQueueController), typeof(QueueNames)).GetComponent<HUDQueueController>();
		queue.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 80f);
		queue.btnLeft = Kit.Node("btnLeft", queue.transform, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		queue.btnRight = Kit.Node("btnRight", queue.transform, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		queue.content = Kit.Node("content", queue.transform, typeof(OnQueuePanelEndDrag)).GetComponent<RectTransform>();
		queue.content.sizeDelta = new Vector2(600f, 80f);
		queue.hudScore = hud;

		// the dice button: its clips show and hide it, and the one that shows it lets it take input at its end
		Button btnDice = Kit.Node("btnDiceActivator", canvas, typeof(Button), typeof(Animator), typeof(BtnDiceRollerController), typeof(CanvasGroup), typeof(ClipFade)).GetComponent<Button>();
		btnDice.GetComponent<CanvasGroup>().alpha = 0f;
		dice.btnDiceActivator = btnDice;
		dice.btnDiceAnim = btnDice.GetComponent<Animator>();
		ClipEvent(dice.btnDiceAnim, "display", "FadeIn", 0f);
		ClipEvent(dice.btnDiceAnim, "display", "MakeButtonDiceRollerInteractable", 0.3f);
		ClipEvent(dice.btnDiceAnim, "instant_display", "FadeIn", 0f);
		ClipEvent(dice.btnDiceAnim, "instant_display", "MakeButtonDiceRollerInteractable", 0f);
		ClipEvent(dice.btnDiceAnim, "hide", "MakeButtonDiceRollerNotInteractable", 0f);
		ClipEvent(dice.btnDiceAnim, "hide", "FadeOut", 0f);
		ClipEvent(dice.btnDiceAnim, "instant_hide", "MakeButtonDiceRollerNotInteractable", 0f);
		ClipEvent(dice.btnDiceAnim, "instant_hide", "FadeOut", 0f);
		dice.cgRollInfo = Kit.Add<CanvasGroup>("cgRollInfo", canvas);
		dice.cgRollInfo.alpha = 0f;
		dice.txtRollInfo = Kit.Add<Text>("txtRollInfo", dice.cgRollInfo.transform);
		dice.cgStepFactor = Kit.Add<CanvasGroup>("cgStepFactor", canvas);
		dice.cgStepFactor.alpha = 0f;
		Kit.Add<Text>("txtStepFactor", dice.cgStepFactor.transform).text = "x2";
		dice.goScoreText = hud.txtSteps.gameObject;
		dice.txtScore = hud.txtSteps;

		// the manual dice: buttons 1..12, each sending its number less one
		DiceManual manual = Kit.Panel("diceManual", canvas, typeof(DiceManual)).GetComponent<DiceManual>();
		PnlButtonInputList inputs = Kit.Node("pnlButtonInputs", manual.transform, typeof(PnlButtonInputList)).GetComponent<PnlButtonInputList>();
		manual.pnlButtonInputs = inputs;
		manual.cgHeaderAndButtons = inputs.gameObject.AddComponent<CanvasGroup>();
		inputs.btnList = new ButtonGameBoardObjectLink[12];
		for (int i = 0; i < 12; i++) {
			GameObject b = Kit.Node("btn" + (i + 1), inputs.transform, typeof(Button), typeof(ButtonGameBoardObjectLink));
			b.GetComponent<ButtonGameBoardObjectLink>().btnID = i;
			Kit.Add<Text>("Text", b.transform).text = (i + 1).ToString();
			inputs.btnList[i] = b.GetComponent<ButtonGameBoardObjectLink>();
		}
		manual.btnVisibilityContr = Kit.Add<Button>("btnVisibilityContr", manual.transform);
		manual.txtVisibilityContr = Kit.Add<Text>("txtVisibilityContr", manual.btnVisibilityContr.transform);

		GameObject game = Kit.Node("Game", null);

		SignBelowActivePlayer sign = Kit.Panel("signBelowActivePlayer", canvas, typeof(SignBelowActivePlayer)).GetComponent<SignBelowActivePlayer>();
		Button btnSign = Kit.Add<Button>("btnSign", canvas);

		// the options button slides in at the start; the side menu opens and closes by its animator
		PnlMovableLinear sliderOptions = Kit.Node("slider_btnOptions", canvas, typeof(PnlMovableLinear)).GetComponent<PnlMovableLinear>();
		sliderOptions.dt = 0.3f;
		Button btnOptions = Kit.Add<Button>("btnOptions", sliderOptions.transform);
		PnlMovableLinear sliderSide = Kit.Node("slider_panelSideMenu", canvas, typeof(PnlMovableLinear)).GetComponent<PnlMovableLinear>();
		sliderSide.dt = 0.3f;
		sliderSide.btnController = Kit.Node("btnController", sliderSide.transform, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		PnlMovableLinearWithAnimator side = Kit.Node("animSidePanel", sliderSide.transform, typeof(Animator), typeof(PnlMovableLinearWithAnimator), typeof(CanvasGroup), typeof(ClipFade)).GetComponent<PnlMovableLinearWithAnimator>();
		side.GetComponent<CanvasGroup>().alpha = 0f;
		side.panelAnim = side.GetComponent<Animator>();
		// the clips end by telling the panel; they run while the game is paused
		ClipEvent(side.panelAnim, "open", "FadeIn", 0f);
		ClipEvent(side.panelAnim, "open", "SetDisplayStatusToTrue", 0f);
		ClipEvent(side.panelAnim, "hide", "FadeOut", 0f);
		ClipEvent(side.panelAnim, "hide", "SetDisplayStatusToFalse", 0f);
		ClipEvent(side.panelAnim, "instant_hide", "FadeOut", 0f);
		ClipEvent(side.panelAnim, "instant_hide", "SetDisplayStatusToFalse", 0f);
		PnlGameOptions options = Kit.Node("pnlGameOptions", side.transform, typeof(PnlGameOptions)).GetComponent<PnlGameOptions>();
		options.btnEmptySpace = Kit.Add<Button>("btnEmptySpace", options.transform);
		options.cgEmptySpace = options.btnEmptySpace.gameObject.AddComponent<CanvasGroup>();
		Transform menu = side.transform;

		CanvasGroup nav = Kit.Add<CanvasGroup>("cg_verticalNav", canvas);
		CanvasGroup navRight = Kit.Add<CanvasGroup>("cg_verticalNavRight", canvas);

		GameObject anchors = Kit.Node("anchors", canvas);
		BlinkText info = Kit.Panel("infoText", canvas, typeof(BlinkText)).GetComponent<BlinkText>();
		info.GetComponent<CanvasGroup>().alpha = 0f;
		Kit.Add<Text>("Text", info.transform);
		info.parentDefault = canvas;
		BlinkTextClickable info2 = Kit.Node("infoText2", canvas, typeof(Image), typeof(Button), typeof(BlinkTextClickable)).GetComponent<BlinkTextClickable>();
		Kit.Add<CanvasGroup>("cgText", info2.transform).alpha = 0f;
		Kit.Add<Text>("Text", info2.transform.Find("cgText"));

		RewPunDialogBox task = Kit.Panel("taskPanel", canvas, typeof(RewPunDialogBox)).GetComponent<RewPunDialogBox>();
		task.btnOk = Kit.Node("btnOk", task.transform, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		task.btnTextRewPun = Kit.Node("btnTextRewPun", task.transform, typeof(Button), typeof(Text)).GetComponent<Button>();

		PnlPlayersRank ranking = Kit.Panel("pnlRanking", canvas, typeof(PnlPlayersRank)).GetComponent<PnlPlayersRank>();

		CanvasGroup gameOver = Kit.Add<CanvasGroup>("cgGameOverSign", canvas);
		Kit.Add<Text>("Text", gameOver.transform).text = "Game Over";

		CanvasGroup exit = Kit.Add<CanvasGroup>("cgExitConfirm", canvas);
		PnlYesOrNoDialogBox yesNo = Kit.Panel("pnlYesNoExit", exit.transform, typeof(PnlYesOrNoDialogBox)).GetComponent<PnlYesOrNoDialogBox>();
		PanelEngine.ShowPanelWithScaling(yesNo.GetComponent<CanvasGroup>(), false);

		// Game last, so that its Start comes after the others' (the manual dice panel's)
		Game g = game.AddComponent<Game>();
		cam1.GetComponent<CameraMainEngine>().game = g;
		dice.gm = g;
		queue.gm = g;
		task.gameObj = g;
		g.hudQC = queue;
		g.gAud = audio.GetComponent<GameAudio>();
		g.gAudSrc = music;
		g.cam1Obj = cam1;
		g.cam1 = cam1.GetComponent<Camera>();
		g.cam2Obj = cam2;
		g.cam2 = cam2.GetComponent<Camera>();
		g.dice = dice;
		g.diceManual = manual;
		g.taskPanel = task;
		g.HudController = hud;
		g.btnStartGame = Kit.Node("btnStartGame", canvas, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		g.btnOptions = btnOptions;
		g.btnContinueGame = Kit.Add<Button>("btnContinueGame", menu);
		g.btnReplay = Kit.Add<Button>("btnReplay", menu);
		g.btnBackToMenu = Kit.Add<Button>("btnBackToMenu", menu);
		g.btnranking = Kit.Add<Button>("btnranking", menu);
		g.btnGameInfo = Kit.Add<Button>("btnGameInfo", menu);
		g.slider_btnOptions = sliderOptions;
		g.slider_panelSideMenu = sliderSide;
		g.animSidePanel = side;
		g.pnlGameOptions = options;
		g.cg_verticalNav = nav;
		g.cameraSlider = Kit.Add<DragListener>("cameraSlider", nav.transform);
		g.pushButtonNavVertUp = Kit.Add<PointerListener>("pushButtonNavVertUp", nav.transform);
		g.pushButtonNavVertDown = Kit.Add<PointerListener>("pushButtonNavVertDown", nav.transform);
		g.cg_verticalNavRight = navRight;
		g.cameraSliderRight = Kit.Add<DragListener>("cameraSliderRight", navRight.transform);
		g.pushButtonNavVertUpRight = Kit.Add<PointerListener>("pushButtonNavVertUpRight", navRight.transform);
		g.pushButtonNavVertDownRight = Kit.Add<PointerListener>("pushButtonNavVertDownRight", navRight.transform);
		g.infoText = info;
		g.infoText2 = info2;
		g.pnlRanking = ranking;
		g.cgGameOverSign = gameOver;
		g.rectGameOverSign = gameOver.GetComponent<RectTransform>();
		g.pnlYesNoExit = yesNo;
		g.cgExitConfirm = exit;
		g.anchorUpper = Kit.Node("anchorUpper", anchors.transform);
		g.anchorMiddle = Kit.Node("anchorMiddle", anchors.transform);
		g.anchorBelow = Kit.Node("anchorBelow", anchors.transform);
		g.anchorSign = Kit.Node("anchorSign", anchors.transform);
		g.anchorUpper.transform.localPosition = new Vector3(0f, 400f, 0f);
		g.anchorBelow.transform.localPosition = new Vector3(0f, -400f, 0f);
		g.signBelowActivePlayer = sign;
		g.btnSign = btnSign;

		foreach (GameObject root in new[] { audio, die1, die2, canvas.gameObject, game }) Kit.Fill(root);
	}

	/// <summary>A call that the clip started by the parameter makes on the animator's object.</summary>
	static void ClipEvent(Animator anim, string parameter, string method, float delay)
	{
		anim.clipEvents.Add(new Animator.ClipEvent { parameter = parameter, method = method, delay = delay });
	}
}

/// <summary>
/// What a clip shows of its object, which the host does not draw: the clip that displays the
/// object fades its canvas group in, the one that hides it fades it out.
/// </summary>
public class ClipFade : MonoBehaviour
{
	public void FadeIn() { GetComponent<CanvasGroup>().alpha = 1f; }

	public void FadeOut() { GetComponent<CanvasGroup>().alpha = 0f; }
}

/// <summary>
/// Names the entries of the players' queue queue1, queue2, ... in turn order, so that a typed path
/// reaches one; the engine would leave every copy named after its prefab.
/// </summary>
public class QueueNames : MonoBehaviour
{
	void LateUpdate()
	{
		List<GameObject> entries = GetComponent<HUDQueueController>().playerQueueList;
		for (int i = 0; i < entries.Count; i++) entries[i].name = "queue" + (i + 1);
	}
}

/*
 * Plays matches in Scene02, with their setup built without menu clicks for the board. StartMatch
 * adds and saves the players, saves a hand-made selected board through SaveSelectedBoard, replays
 * the commands gathered in inHub and inPreview, presses Play and returns Game.instance. Those two
 * lists must be filled before StartMatch, which reads them once. Start, Roll, ClickWhenReady and
 * WaitFor pace the match by polling the printed screen and waiting, so that assertions read state
 * after the animations. Tiles prints the pieces' tile ids in turn order, e.g. "9 0" when the first
 * piece is on tile 9 and the second on tile 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using GBO = GameSettings.GameBoardObject;

/// <summary>The match: Scene02 from the start button to game over, replay and back to the menu.</summary>
public class MatchTests : HostTest
{
	/// <summary>A player of the match: its name, colour id and whether the computer plays it.</summary>
	protected struct P
	{
		public string name;
		public int color;
		public bool auto;
		public P(string name, int color, bool auto) { this.name = name; this.color = color; this.auto = auto; }
	}

	/// <summary>
	/// The menu's part: the players chosen, and a board of the given size with every tile of the
	/// given colour and the given objects (tile, kind, other end), saved; then what the test sets
	/// in the hub and on the preview, and Play.
	/// </summary>
	protected Game StartMatch(P[] players, int width, int height, int color = 0, params int[][] objects)
	{
		// Each player gets the current list length as its id and is marked selected;
		// playersSelected is then filled from the selected flags, as loading would fill it.
		foreach (P p in players)
			GameSettings.players.theList.Add(new Player(p.name, GameSettings.players.theList.Count, p.color, true, p.auto));
		GameSettings.SavePlayers();
		GameSettings.playersSelected = GameSettings.players.theList.FindAll(x => x.isSelected);

		// The size in GameSettings is set to match the board saved next.
		GameSettings.nTileX = width;
		GameSettings.nTileY = height;
		// A one-colour list gives every tile that colour; each entry of objects is then placed in
		// the order given.
		SaveSelectedBoard("Track", width, height, new List<int> { color }, GameSettings.TileColorPattern.AlternatingSuccessively, gb => {
			foreach (int[] o in objects) {
				// Each entry is {tile, kind, other}. A ladder or snake runs from tile to other,
				// kind None recolours tile to colour other, and any other kind puts that sign on
				// tile.
				GBO kind = (GBO)o[1];
				if (kind == GBO.Ladder || kind == GBO.Snake) gb.AddTransporter(kind, o[0], o[2], null, false);
				else if (kind == GBO.None) gb.SetTileColorInTileData(o[0], o[2]);
				else gb.AddBat(kind, o[0], false);
			}
		});
		Do("click btnSetting");
		foreach (string c in inHub) Do(c);
		Do("click btnSettingsPreview");
		foreach (string c in inPreview) Do(c);
		Do("click btn_Play", "wait 0.1");
		return Game.instance;
	}

	/// <summary>What the user sets in the menu before Play: from the hub, and on the preview.</summary>
	List<string> inHub = new List<string>(), inPreview = new List<string>();

	/// <summary>
	/// Dice source entry 1 replaces the dice with the number buttons in pnlButtonInputs that Roll
	/// clicks.
	/// </summary>
	void ManualDice() { inHub.AddRange(new[] { "click btnScore", "choose dropdown_DiceSource 1", "click pnlScore/btnBack" }); }

	/// <summary>
	/// Signs need no other end, so other defaults to -1.
	/// </summary>
	static int[] At(int tile, GBO kind, int other = -1) { return new[] { tile, (int)kind, other }; }

	/// <summary>A tile of another colour than the board's.</summary>
	static int[] Colour(int tile, int color) { return new[] { tile, (int)GBO.None, color }; }

	/// <summary>
	/// Cy and Dee are computer players, and each player has its own colour id from 0 to 3.
	/// </summary>
	static readonly P Ann = new P("Ann", 0, false), Bob = new P("Bob", 1, false), Cy = new P("Cy", 2, true), Dee = new P("Dee", 3, true);

	/// <summary>
	/// turn is a position in the turn order, the same kind of value that playerTurn and winners
	/// hold.
	/// </summary>
	static GamePlayer Piece(Game g, int turn) { return g.selectedGamePlayersOrderedByTurnOrder[turn]; }

	/// <summary>Waits, at most 20 s, until the button takes input; then clicks it.</summary>
	void ClickWhenReady(string path)
	{
		// 80 waits of 0.25 s make 20 s. A button takes input when its line ends right after
		// "(button)"; a disabled button prints "(button) (disabled)" and does not match.
		for (int i = 0; i < 80 && !Show().Contains("/" + path + " (button)" + Environment.NewLine); i++) Do("wait 0.25");
		// A successful click prints nothing.
		Assert.Equal("", Do("click " + path));
	}

	/// <summary>Waits, at most 10 s, until the screen shows the text.</summary>
	void WaitFor(string text)
	{
		// 40 waits of 0.25 s make 10 s.
		for (int i = 0; i < 40 && !Show().Contains(text); i++) Do("wait 0.25");
		Assert.Contains(text, Show());
	}

	/// <summary>Starts the match; the game counts as started a second later.</summary>
	void Start()
	{
		// Six seconds cover the set-up, after which the start button takes input.
		Do("wait 6");
		ClickWhenReady("btnStartGame");
		Do("wait 1.1");
	}

	/// <summary>The player in turn picks the number on the manual dice; the piece moves and the turn is handed over.</summary>
	void Roll(int n)
	{
		ClickWhenReady("pnlButtonInputs/btn" + n);
		// Four seconds cover the walk and the hand-over of the turn.
		Do("wait 4");
	}

	static string Tiles(Game g) { return string.Join(" ", g.selectedGamePlayersOrderedByTurnOrder.Select(p => p.currentTileID)); }

	/// <summary>
	/// playerTurn.Peek gives the turn position of the player whose turn it is.
	/// </summary>
	static string InTurn(Game g) { return Piece(g, g.playerTurn.Peek()).name; }

	[Fact]
	public void SetUpLoadsTheBoardPlacesThePiecesAndShowsTheStartButton()
	{
		// Tapping slot3 and dragging its item into slot1 puts the third chosen player, Bob, first;
		// the turn orders are renumbered 0, 1, 2.
		inPreview.AddRange(new[] { "tap slot3", "drag slot3/Item slot1", "wait 0.5" });
		Game g = StartMatch(new[] { Ann, Cy, Bob }, 4, 5);
		Assert.Equal(20, g.gb.tilesObject.Length);
		Assert.Equal("Track", g.gb.name);
		Assert.Equal(new[] { "Bob", "Ann", "Cy" }, g.selectedGamePlayersOrderedByTurnOrder.Select(p => p.name));
		Assert.Equal(new[] { 0, 1, 2 }, g.selectedGamePlayersOrderedByTurnOrder.Select(p => p.playerTurnOrder));
		// The start button appears only after the set-up, and by then every piece is shown on tile
		// 0.
		Assert.DoesNotContain("btnStartGame", Show());
		Do("wait 6");
		Assert.All(g.selectedGamePlayersOrderedByTurnOrder, p => {
			Assert.True(p.GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(g.gb.tilesObject[0].transform.position, p.transform.position);
			Assert.Equal(0, p.currentTileID);
		});
		Assert.Contains("btnStartGame (button)", Show());
	}

	[Fact]
	public void TheDiceButtonRollsATapOrTheTimeOutStopsItAndThePieceWalksTheSteps()
	{
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5);
		Start();
		// Activating the dice starts a 10 s countdown, with 9 s left after one second; a tap on
		// the dice stops it.
		ClickWhenReady("btnDiceActivator");
		Do("wait 1");
		Assert.Contains("Time left: 9 seconds.", Show());
		Do("tap Dice", "wait 2.1");
		// From tile 0, the target tile equals the roll.
		int roll = Piece(g, 0).targetTileID;
		Assert.InRange(roll, 1, 6);
		Assert.Contains("txtSteps \"" + roll + "\"", Show());
		Do("wait 4");
		Assert.Equal(roll, Piece(g, 0).currentTileID);
		Assert.Contains("Ann <players02_071015_0> on tile_" + roll + Environment.NewLine, Show());
		// a six gives the same player one more roll
		string next = roll == 6 ? "Ann" : "Bob";
		Assert.Contains("txtPlayerName \"" + next + "\"", Show());

		GamePlayer p = g.selectedGamePlayersOrderedByTurnOrder.Single(x => x.name == next);
		int before = p.currentTileID;
		// This time nobody taps: after 10.5 s the countdown has run out and the dice has stopped
		// by itself.
		ClickWhenReady("btnDiceActivator");
		Do("wait 10.5");
		Assert.DoesNotContain("Time left", Show());
		// a tap on the dice, still shown after the time out, stops no second roll
		Do("tap Dice", "wait 2");
		// Only one roll is added to the piece's target, and two turns have been taken in all.
		Assert.InRange(p.targetTileID - before, 1, 6);
		Assert.Equal(2, g.selectedGamePlayersOrderedByTurnOrder.Sum(x => x.numberOfTurnTaken));
	}

	[Fact]
	public void WithManualDiceThePickedNumberIsTheRoll()
	{
		ManualDice();
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5);
		Start();
		ClickWhenReady("pnlButtonInputs/btn5");
		Do("wait 1");
		Assert.Contains("txtSteps \"5\"", Show());
		// Five steps take longer than one second, so the piece is still on one of tiles 1 to 4;
		// three seconds later Ann is on 5 and Bob is in turn.
		Assert.InRange(Piece(g, 0).currentTileID, 1, 4);
		Do("wait 3");
		Assert.Equal("5 0", Tiles(g));
		Assert.Contains("txtPlayerName \"Bob\"", Show());
	}

	[Fact]
	public void AMatchOfComputerPlayersRunsToItsEndAndRanksThem()
	{
		Game g = StartMatch(new[] { Cy, Dee }, 4, 3);
		// This is a 4 × 3 board of 12 tiles; the two computer players play by themselves, with 400
		// s to finish.
		Do("wait 6", "click btnStartGame", "wait 400");
		Assert.Equal(2, g.winners.Count);
		Assert.Contains("cgGameOverSign/Text \"Game Over\"", Show());
		Assert.True(g.animSidePanel.IsDisplayed());
		GamePlayer first = Piece(g, g.winners[0]), second = Piece(g, g.winners[1]);
		// With two players, the first to finish gets rank 2 and the second gets rank 1.
		Assert.Equal(new[] { 2, 1 }, new[] { first.rank, second.rank });
		Do("click btnranking");
		string screen = Show();
		// The ranking lists the first finisher above the second, with names in upper case.
		Assert.Contains("(Active: 0, Inactive: 2)", screen);
		Assert.True(screen.IndexOf("TxtName \"" + first.name.ToUpper()) < screen.IndexOf("TxtName \"" + second.name.ToUpper()));
	}

	[Fact]
	public void TheHighestRollGivesOneMoreTurn()
	{
		ManualDice();
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5);
		Start();
		// A 6, the highest roll, gives Ann another roll; her 1 then takes her from 6 to 7, and the
		// turn goes to Bob.
		ClickWhenReady("pnlButtonInputs/btn6");
		Do("wait 0.5");
		Assert.Contains("Ann,\nyou get max dice outcome!\nOne extra turn is awarded!", Show());
		Do("wait 4");
		Assert.Equal("Ann", InTurn(g));
		Roll(1);
		Assert.Equal("7 0", Tiles(g));
		Assert.Equal("Bob", InTurn(g));
	}

	[Fact]
	public void ALadderTakesThePieceUpAndASnakeDown()
	{
		ManualDice();
		// On 4 × 3 there is a ladder from 2 to 9 and a snake from 10 to 3. Ann and Bob each roll 2
		// and climb from 2 to 9. Each then rolls 1, lands on 10 and slides to 3.
		Game g = StartMatch(new[] { Ann, Bob }, 4, 3, 0, At(2, GBO.Ladder, 9), At(10, GBO.Snake, 3));
		Start();
		Roll(2);
		Assert.Equal("9 0", Tiles(g));
		Roll(2);
		Assert.Equal("9 9", Tiles(g));
		Roll(1);
		Assert.Equal("3 9", Tiles(g));
		Roll(1);
		Assert.Equal("3 3", Tiles(g));
	}

	[Fact]
	public void ChainsConnectedAsOneCarryOnFromTheFootButNotFromTheMiddle()
	{
		ManualDice();
		// The chain 1 → 5 → 10 is treated as one, so Ann's 1 lands on the foot at 1 and she is
		// carried through 5 to 10.
		inPreview.Add("toggle togTreatInterconAsOne");
		Game g = StartMatch(new[] { Ann, Bob }, 4, 3, 0, At(1, GBO.Ladder, 5), At(5, GBO.Ladder, 10));
		Start();
		Roll(1);
		Do("wait 2");
		Assert.Equal("10 0", Tiles(g));
		// Bob's 5 lands on tile 5, the middle of the chain; he gets a notice and stays on 5
		// instead of climbing to 10.
		ClickWhenReady("pnlButtonInputs/btn5");
		Do("wait 2.5");
		Assert.Contains("Bob,\nyou've just landed on the middle part\nof a chain of snakes/ladders.", Show());
		Do("wait 2");
		Assert.Equal("10 5", Tiles(g));
	}

	[Fact]
	public void MoveBackwardTurnsAndDoubleStepDoublesTheNextRoll()
	{
		ManualDice();
		// Move backward is on 3 and extra turn, shown as "Double Step", is on 2. Ann rolls 3 to
		// tile 3 and Bob rolls 2 to tile 2. Ann's next 1 moves her back from 3 to 2. Bob's 2 is
		// doubled to 4 steps, taking him from 2 to 6.
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5, 0, At(3, GBO.MoveBackward), At(2, GBO.ExtraOneTurn));
		Start();
		Roll(3);
		Roll(2);
		Assert.Equal("3 2", Tiles(g));
		Assert.Contains("Ann,\nyou're standing on a 'Move Backward' sign.", Show());
		Roll(1);
		Assert.Contains("Bob,\nyou're standing on a 'Double Step' sign.", Show());
		Roll(2);
		Do("wait 2");
		Assert.Equal("2 6", Tiles(g));
		Assert.Contains("txtSteps \"4\"", Show());
	}

	[Fact]
	public void ASwapTileExchangesThePieces()
	{
		ManualDice();
		// Ann rolls 2 to tile 2. Bob's 4 lands him on the swap tile 4, the pieces exchange places
		// to "4 2", and it is Ann's turn again.
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5, 0, At(4, GBO.Swap));
		Start();
		Roll(2);
		ClickWhenReady("pnlButtonInputs/btn4");
		Do("wait 8");
		Assert.Equal("4 2", Tiles(g));
		Assert.Equal("Ann", InTurn(g));
	}

	[Fact]
	public void ARewardOrPunishmentTileShowsASelectedTaskUntilOk()
	{
		ManualDice();
		// Only the first task is marked selected, by the second argument, so it is the one shown.
		GameSettings.rewOrPuns.theList.Add(new RewardOrPunishment("Sing a song", true, 0, 1));
		GameSettings.rewOrPuns.theList.Add(new RewardOrPunishment("Ten push-ups", false, 1, 1));
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5, 0, At(3, GBO.RewardOrPunishment));
		Start();
		Roll(3);
		Assert.Contains("taskPanel/btnTextRewPun \" You are punished!\nTap here to see your punishment!\"", Show());
		Assert.Contains("taskPanel/txtPlayerName \"ANN\"", Show());
		// OK stays disabled until the task text is tapped, and the turn does not pass on while the
		// panel is open.
		Assert.Contains("taskPanel/btnOk (button) (disabled)", Show());
		Do("wait 5");
		Assert.Equal("Ann", Piece(g, g.curPlayerTurn).name);
		Do("click btnTextRewPun");
		Assert.Contains("btnTextRewPun \"Your punishment:\nSing a song\"", Show());
		Do("click taskPanel/btnOk", "wait 4");
		Assert.DoesNotContain("btnTextRewPun", Show());
		Assert.Contains("txtPlayerName \"Bob\"", Show());
	}

	[Fact]
	public void HealthRisesOnTheOwnColourFallsElsewhereAndAtZeroThePieceStartsOver()
	{
		ManualDice();
		// The hub settings are difficulty entry 3, a maximum health of 3 and a loss of 2 per
		// landing on another colour.
		inHub.AddRange(new[] { "click btnScore", "choose dropdown_GameDifficulty 3",
			"click btnMaxHealth", "type pnlInput/content 3", "click pnlInput/btnOk",
			"click btnHealthMinus", "type pnlInput/content 2", "click pnlInput/btnOk", "click pnlScore/btnBack" });
		// Every tile has colour 1, Bob's colour, except tile 3, which has colour 0, Ann's.
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5, 1, Colour(3, 0));
		Start();
		Roll(2); // Ann on another colour: 3 - 2
		Assert.Equal(1, Piece(g, 0).health);
		Roll(1); // Bob on his own colour stays at the maximum
		Roll(1); // Ann on her own colour: 1 + 1
		Assert.Equal(2, Piece(g, 0).health);
		Assert.Equal(3, Piece(g, 1).health);
		// Bob moves from 1 to 2, still on his own colour.
		Roll(1);
		ClickWhenReady("pnlButtonInputs/btn1"); // Ann: 2 - 2
		// Ann moves from 3 to 4, which has colour 1, so she drops from 2 to 0 and dies.
		WaitFor("Ann dies.");
		Roll(1);
		Do("wait 2");
		// After Bob's next roll, Ann is back on tile 0 at full health 3, shown again and in turn.
		Assert.Equal("0 3", Tiles(g));
		Assert.Equal(3, Piece(g, 0).health);
		Assert.True(Piece(g, 0).GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("Ann", InTurn(g));
	}

	[Fact]
	public void UnderStrictFinishAnOvershootBouncesBack()
	{
		ManualDice();
		// Strict finish applies on 4 × 3, where the last tile is 11. Ann reaches 5 and then 10
		// while Bob reaches 1 and then 2. Her 4 would pass 11 by 3, so she bounces back to 8 and
		// has not won.
		inPreview.Add("toggle togStrictFinish");
		Game g = StartMatch(new[] { Ann, Bob }, 4, 3);
		Start();
		Roll(5);
		Roll(1);
		Roll(5);
		Roll(1);
		Roll(4);
		Do("wait 2");
		Assert.Equal("8 2", Tiles(g));
		Assert.False(Piece(g, 0).win);
	}

	[Fact]
	public void AFinisherLeavesTheTurnsWithPointsAndItsPieceIsHidden()
	{
		ManualDice();
		// A 2 × 3 board ends at tile 5, so Ann's 5 finishes her at once, with rank 2 of 2.
		Game g = StartMatch(new[] { Ann, Bob }, 2, 3);
		Start();
		Roll(5);
		Assert.True(Piece(g, 0).win);
		Assert.Equal(2, Piece(g, 0).rank);
		// Bob rolls while the finish is still celebrated
		Roll(1);
		Do("wait 2");
		// Ann's piece is hidden once she finishes and her turns are skipped, so after Bob's 1 it
		// is Bob's turn again. His 4 takes him from 1 to 5 at rank 1, and the game ends.
		Assert.False(Piece(g, 0).GetComponent<SpriteRenderer>().enabled);
		Assert.True(Piece(g, 1).GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("Bob", InTurn(g));
		Roll(4);
		Assert.Equal(1, Piece(g, 1).rank);
		Assert.Contains("Game Over", Show());
	}

	[Fact]
	public void TheOptionsPanelPausesAndContinuesTheMatch()
	{
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5);
		Start();
		// Options pause the match by setting Time.timeScale to 0 and hide the dice button;
		// Continue sets it back to 1 and closes the side panel.
		Do("wait 1", "click btnOptions", "wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(g.animSidePanel.IsDisplayed());
		Assert.DoesNotContain("btnDiceActivator", Show());
		Do("click btnContinueGame", "wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(g.animSidePanel.IsDisplayed());
		Assert.False(g.animSidePanel.panelAnim.IsTriggerSet("open"));
		Assert.Contains("btnDiceActivator (button)" + Environment.NewLine, Show());
		// Escape opens it as well
		Do("key escape", "wait 0.1");
		Assert.True(g.gamePaused);
	}

	[Fact]
	public void GameInfoAndTheSignHintShowTheirTexts()
	{
		inPreview.Add("toggle togStrictFinish");
		Game g = StartMatch(new[] { Ann, Cy }, 4, 5);
		Start();
		Do("click btnOptions", "click btnGameInfo", "wait 1");
		string info = Show();
		// One of the two players, Cy, is automatic, and strict finish was switched on in the
		// preview.
		Assert.Contains("Number of players: <b>2</b>\n(Automatic: <b>1</b>)", info);
		Assert.Contains("Name: <b>\"Track\"</b>\nDimension: <b>4x5</b>\nStrict finish criteria: <b>yes</b>", info);
		// Health up and down are 1 here, since no score settings were changed.
		Assert.Contains("(Max: <b>" + GameSettings.scoreSettings.maxHealth + "</b>, Up: <b>1</b>, Down: <b>1</b>)", info);
		Do("click btnSign", "wait 1");
		Assert.Contains("\"Sign beneath active player\"", Show());
	}

	[Fact]
	public void TheCameraScrollsByDragAndByTheUpAndDownButtons()
	{
		Game g = StartMatch(new[] { Ann, Bob }, 4, 12);
		Start();
		Transform cam = g.cam1Obj.transform;
		CameraEngine02 range = g.camMain.Engine;
		// The 4 × 12 board starts with the camera at minYCamPos; dragging the left slider to
		// anchorBelow takes it to maxYCamPos.
		Assert.Equal(range.minYCamPos, cam.position.y, 3);
		Do("drag cameraSlider anchorBelow");
		Assert.Equal(range.maxYCamPos, cam.position.y, 3);
		// Each press of a nav button moves the camera 0.5 in y, down first and then back up.
		Do("tap pushButtonNavVertDown");
		Assert.Equal(range.maxYCamPos - 0.5f, cam.position.y, 3);
		Do("tap pushButtonNavVertUpRight");
		Assert.Equal(range.maxYCamPos, cam.position.y, 3);
		// Dragging the right slider to anchorUpper returns the camera to minYCamPos.
		Do("drag cameraSliderRight anchorUpper");
		Assert.Equal(range.minYCamPos, cam.position.y, 3);
		// buttons named ButtonUp and ButtonDown that carry the ButtonUpDown script
		Kit.Node("ButtonUp", null, typeof(ButtonUpDown));
		Kit.Node("ButtonDown", null, typeof(ButtonUpDown));
		Do("wait 0.1");
		// The added ButtonUp and ButtonDown also move the camera 0.5 each way.
		Do("tap ButtonUp");
		Assert.Equal(range.minYCamPos + 0.5f, cam.position.y, 3);
		Do("tap ButtonDown");
		Assert.Equal(range.minYCamPos, cam.position.y, 3);
	}

	[Fact]
	public void TappingAPlayerInTheQueueShowsThatPlayer()
	{
		ManualDice();
		// Ann's 1 climbs the ladder from 1 to 24. After the camera is slid back to minYCamPos,
		// tapping her queue image moves the camera to her piece's height.
		Game g = StartMatch(new[] { Ann, Bob }, 4, 12, 0, At(1, GBO.Ladder, 24));
		Start();
		Roll(1);
		Do("wait 2", "drag cameraSlider anchorUpper");
		Transform cam = g.cam1Obj.transform;
		Assert.Equal(g.camMain.Engine.minYCamPos, cam.position.y, 3);
		Do("click queue1/BtnImage", "wait 1.5");
		Assert.Equal(Piece(g, 0).transform.position.y, cam.position.y, 3);
	}

	[Fact]
	public void BackToMenuAsksFirstAndOpensTheMenuOnThePreview()
	{
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5);
		Start();
		Do("click btnOptions", "click btnBackToMenu");
		Assert.Contains("pnlYesNoExit/header \"Back To Menu?\"", Show());
		// The volume is read while the exit dialog is open, for comparison after Cancel.
		float volume = g.gAudSrc.volume;
		Do("click pnlYesNoExit/btnCancel", "wait 0.5");
		Assert.DoesNotContain("Back To Menu?", Show());
		// Cancel keeps the same match running.
		Assert.Same(g, Game.instance);
		// after Cancel the music goes on at its volume as the match goes on
		Do("click btnContinueGame", "wait 1.5");
		Assert.Equal(volume, g.gAudSrc.volume);
		Do("wait 2", "click btnOptions");
		Assert.True(g.gAudSrc.isPlaying);
		Assert.Equal(volume, g.gAudSrc.volume);
		Do("click btnBackToMenu", "click pnlYesNoExit/btnOk", "wait 0.5");
		// The destroyed Game compares equal to null through Unity's overloaded equality.
		Assert.True(g == null);
		// The menu opens with the preview shown and the front page hidden.
		Assert.Equal(1f, Scene01.preview.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0f, Scene01.front.GetComponent<CanvasGroup>().alpha);

		// Escape on the new player's form reaches the form of this menu, not the one of the first
		Do("click pnlSettingsPreview/btnBack", "click btnPlayers", "click btnCreateNew", "key escape");
		Assert.DoesNotContain("pnlNewPlayer", Show());
	}

	[Fact]
	public void ReplayAsksFirstAndStartsTheMatchAgain()
	{
		ManualDice();
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5);
		Start();
		Roll(3);
		Do("click btnOptions", "click btnReplay");
		Assert.Contains("pnlYesNoExit/header \"Replay Game?\"", Show());
		// Replay destroys the match and starts a new one: the played count rises to 2, and both
		// pieces start on tile 0.
		Do("click pnlYesNoExit/btnOk", "wait 0.5");
		Assert.True(g == null);
		Game again = Game.instance;
		Assert.Equal(2, GameSettings.gamePlayedCount);
		Assert.Equal("0 0", Tiles(again));
		Start();
		Roll(2);
		// The new match takes moves as usual: Ann's 2 puts her on tile 2.
		Assert.Equal("2 0", Tiles(again));
	}

	[Fact]
	public void AfterAReplayAndABackToMenuTheNewMatchStillFitsItsCameraToTheBanner()
	{
		StartMatch(new[] { Ann, Bob }, 4, 12);
		Start();
		// Each new match is checked the same way: one after Replay, and one after Back to Menu and
		// Play.
		Do("click btnOptions", "click btnReplay", "click pnlYesNoExit/btnOk", "wait 0.5");
		BannerReportReachesTheMatch();
		Start();
		Do("click btnOptions", "click btnBackToMenu", "click pnlYesNoExit/btnOk", "wait 0.5", "click btn_Play", "wait 0.1");
		BannerReportReachesTheMatch();
	}

	/// <summary>
	/// The ad service reports on the banner every 30 s; the match in play fits its camera to it
	/// again, and no match before it is told.
	/// </summary>
	void BannerReportReachesTheMatch()
	{
		CameraEngine02 range = Game.instance.camMain.Engine;
		float min = range.minYCamPos;
		range.SetOffsetLowerFrac(0.3f); // as a banner that has since gone would have left it
		TextWriter log = Console.Error;
		StringWriter seen = new StringWriter();
		// Console.Error is captured during the 30 s wait and restored in finally, so a failed wait
		// does not leave later output redirected.
		Console.SetError(seen);
		try { Do("wait 30"); }
		finally { Console.SetError(log); }
		// The report resets the lower range to its earlier value.
		Assert.Equal(min, range.minYCamPos, 3);
		// Exactly one line starts with "Adjust MaxMinYCamPos", so only the match in play reacted.
		Assert.Single(seen.ToString().Split('\n'), l => l.StartsWith("Adjust MaxMinYCamPos"));
	}

	[Fact]
	public void EscapeClosesTheExitDialogSoALaterReplayRunsOnlyTheReplay()
	{
		Game g = StartMatch(new[] { Ann, Bob }, 4, 5);
		Start();
		// Escape closes the back-to-menu question, and the match stays.
		Do("click btnOptions", "click btnBackToMenu", "key escape");
		Assert.DoesNotContain("Back To Menu?", Show());
		Assert.Same(g, Game.instance);
		Do("click btnReplay");
		TextWriter log = Console.Error;
		StringWriter seen = new StringWriter();
		Console.SetError(seen);
		try { Do("click pnlYesNoExit/btnOk"); }
		finally { Console.SetError(log); }
		// the back-to-menu handler logs the same words before it leaves for the menu
		Assert.Single(seen.ToString().Split('\n'), l => l == "Button OK Clicked!");
		Assert.NotNull(Game.instance);
		// The replay did run: a new match exists and the played count is 2.
		Assert.Equal(2, GameSettings.gamePlayedCount);
	}
}

/*
 * Exercises the score panel, the dice settings and the settings preview through Do commands,
 * checking the screen text, GameSettings fields and PlayerPrefs. Prepare writes players and, if
 * asked, a board through GameSettings and SaveSelectedBoard, then calls Restart. The menu
 * therefore starts from saved data rather than from panel input. Several tests call Restart after
 * closing a panel, to show that values were stored and not only held in memory. WatchSceneLoads
 * wraps Engine.SceneBuilder to record scene names, and SlotNames reads the turn order from the
 * live SlotsController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ScoreAndPreviewTests : HostTest
{
	/// <summary>
	/// Path prefix of the play-turn slots in the preview's screen text.
	/// </summary>
	const string slots = "playerSlotsContr/slotsContainer/";

	/// <summary>
	/// Saves selected players (Bob a computer player) and, if asked, a generated 6 wide by 8 high
	/// board, selected, through the game's data code; then starts the game again on them.
	/// </summary>
	void Prepare(bool board, params string[] names)
	{
		// Each player gets its list index for both numbers, and only Bob's last argument is true.
		for (int i = 0; i < names.Length; i++)
			GameSettings.players.theList.Add(new Player(names[i], i, i, true, names[i] == "Bob"));
		GameSettings.SavePlayers();
		// 6 by 8 makes 48 tiles, the base for the percentage presets checked below.
		if (board) SaveSelectedBoard("Hill", 6, 8, new List<int> { 0, 1, 2 }, GameSettings.TileColorPattern.Random);
		Restart();
	}

	string OpenScore() { return Do("click btnSetting", "click btnScore", "show"); }

	string OpenPreview() { return Do("click btnSetting", "click btnSettingsPreview", "show"); }

	/// <summary>Enters a number on a score button through the number dialog.</summary>
	string Enter(string button, string text)
	{
		// Returns the screen one second after OK, whether the value was taken or an error is
		// showing.
		return Do("click " + button, "type pnlInput/content " + text, "click pnlInput/btnOk", "wait 1", "show");
	}

	[Fact]
	public void DifficultyPresetsFillTheScoresFromTheSelectedBoard()
	{
		Prepare(true, "Ann");
		// Preset 0 disables the manual max-health button; 90% of 48 is 43.2, shown as 43.
		string screen = Do("click btnSetting", "click btnScore", "choose dropdown_GameDifficulty 0", "show");
		Assert.Contains("btnMaxHealth (button) (disabled)", screen);
		Assert.Contains("btnMaxHealth/Text \"43\"", screen); // 90% of the 48 tiles
		Assert.Contains("btnHealthPlus/Text \"3\"", screen);
		screen = Do("choose dropdown_GameDifficulty 2", "show");
		// Preset 2 gives 24, half of the 48 tiles, with healthPlus 1 and healthMinus 3.
		Assert.Contains("btnMaxHealth/Text \"24\"", screen);
		Assert.Contains("btnHealthMinus/Text \"3\"", screen);
		screen = Do("choose dropdown_GameDifficulty 3", "show");
		// Preset 3 enables the buttons again and keeps the last preset's numbers, which back
		// stores as UserDefined.
		Assert.DoesNotContain("btnMaxHealth (button) (disabled)", screen);
		Do("click pnlScore/btnBack");
		Assert.Equal(GameSettings.GameDifficulty.UserDefined, GameSettings.gameDifficulty);
		Assert.Equal(new[] { 24, 1, 3 }, Scores());
	}

	[Fact]
	public void CustomScoresReachTheSettingsAndAreKept()
	{
		// Picking preset 3 makes the score buttons editable; no board is prepared here.
		Do("click btnSetting", "click btnScore", "choose dropdown_GameDifficulty 3");
		Enter("btnMaxHealth", "50");
		Enter("btnHealthPlus", "2");
		Assert.Contains("btnHealthMinus/Text \"4\"", Enter("btnHealthMinus", "4"));
		Do("click pnlScore/btnBack");
		Assert.Equal(new[] { 50, 2, 4 }, Scores());

		// After a restart the panel shows the kept values, and closing it keeps them.
		Restart();
		Assert.Equal(new[] { 50, 2, 4 }, Scores());
		Assert.Contains("btnMaxHealth/Text \"50\"", OpenScore());
		Do("click pnlScore/btnBack");
		Assert.Equal(new[] { 50, 2, 4 }, Scores());
		// The value is also in PlayerPrefs under HealthMinus.
		Assert.Equal(4, PlayerPrefs.GetInt("HealthMinus"));
	}

	[Fact]
	public void DiceTypeAndSourceWithTheirInfoAreKept()
	{
		OpenScore();
		// Option 1 of each dropdown gives DoubleDice and Manual; the info button brings up the
		// dice-source help.
		string screen = Do("choose dropdown_DiceType 1", "choose dropdown_DiceSource 1", "click btnDiceSourceInfo", "wait 1", "show");
		Assert.Equal(GameSettings.DiceStyle.DoubleDice, GameSettings.diceStyle);
		// With double dice only the two-dice illustration is shown.
		Assert.Contains("cgTwoDiceIllustration/txtDiceSrcDouble \"M\"", screen);
		Assert.DoesNotContain("txtDiceSrcSingle", screen);
		Assert.Contains("Dice Source Setting", screen);
		// diceStyle was checked right away, but diceSource is checked only after back closes the
		// panel.
		Do("click pnlScore/btnBack");
		Assert.Equal(GameSettings.DiceSource.Manual, GameSettings.diceSource);

		Restart();
		Assert.Equal(GameSettings.DiceStyle.DoubleDice, GameSettings.diceStyle);
		Assert.Equal(GameSettings.DiceSource.Manual, GameSettings.diceSource);
		screen = OpenScore();
		Assert.Contains("dropdown_DiceType {Double Dice}", screen);
		Assert.Contains("dropdown_DiceSource {Manual}", screen);
	}

	[Fact]
	public void PreviewShowsPlayersBoardDiceAndScores()
	{
		Prepare(true, "Ann", "Bob", "Cid");
		string screen = OpenPreview();
		Assert.Contains("txtPlayTurn \"Play-turn Order (3)\"", screen);
		// Three selected players, in the order they were saved.
		Assert.Equal(new[] { "Ann", "Bob", "Cid" }, SlotNames());
		// Bob, the only automatic player, is in slot2, so slot numbering starts at 1.
		Assert.Contains(slots + "slot2/Item/Auto/Text \"auto\"", screen);
		Assert.DoesNotContain("slot1/Item/Auto", screen);
		Assert.Contains("panListGb/container/ItemGameBoard(Clone)/itemName \"Hill\"", screen);
		Assert.Contains("togSelect [on] (disabled)", screen);
		Assert.DoesNotContain("No player is selected", screen);
		Assert.DoesNotContain("No gameboard is selected", screen);
		Assert.Contains("pnlSettingsPreview/cgOneDiceIllustration/txtDiceSrcSingle \"C\"", screen);
		// The Normal preset applies here; 70% of 48 is 33.6, shown as 33 below.
		Assert.Contains("txtScorePresets \"Preset: Normal\"", screen);
		Assert.Contains("txtMaxHealth \"33\"", screen); // 70% of the 48 tiles
	}

	[Fact]
	public void TurnOrderFollowsDragShuffleAndReset()
	{
		Prepare(true, "Ann", "Bob", "Cid");
		OpenPreview();
		// The press on the slot, then the drag of its item onto the third slot.
		Do("tap slot1", "drag slot1/Item slot3", "wait 0.5");
		// Moving Ann from the first slot to the third shifts Bob and Cid up; the turn order holds
		// indices into playersSelected, so Bob, Cid, Ann is 1, 2, 0.
		Assert.Equal(new[] { "Bob", "Cid", "Ann" }, SlotNames());
		Assert.Equal(new[] { 1, 2, 0 }, GameSettings.selectedPlayersTurnOrder);

		// Each shuffle gives another order.
		for (int n = 0; n < 12; n++) {
			// A copy, so the comparison still holds if the shuffle changes the same list in place.
			List<int> before = new List<int>(GameSettings.selectedPlayersTurnOrder);
			Do("click btnShuffle", "wait 0.5");
			List<int> order = GameSettings.selectedPlayersTurnOrder;
			// Each shuffle must differ from the previous order, be a permutation of 0, 1, 2 and
			// match the slots.
			Assert.NotEqual(before, order);
			Assert.Equal(new[] { 0, 1, 2 }, order.OrderBy(i => i));
			Assert.Equal(order.Select(i => GameSettings.playersSelected[i].name), SlotNames());
		}

		// Reset puts the order back to 0, 1, 2.
		Do("click btnReset", "wait 0.5");
		Assert.Equal(new[] { 0, 1, 2 }, GameSettings.selectedPlayersTurnOrder);
		Assert.Equal(new[] { "Ann", "Bob", "Cid" }, SlotNames());
	}

	[Fact]
	public void RuleTogglesReachTheSettingsAndAreKept()
	{
		OpenPreview();
		Do("toggle togStrictFinish", "toggle togTreatInterconAsOne");
		// The toggles write the rule flags at once.
		Assert.True(GameSettings.strictFinishCrit);
		Assert.True(GameSettings.connectedSLAsSingle);
		// Closing and opening the panel again keeps the rules the toggles show.
		Do("click pnlSettingsPreview/btnBack", "click btnSettingsPreview", "click pnlSettingsPreview/btnBack");
		Assert.True(GameSettings.strictFinishCrit);
		Assert.True(GameSettings.connectedSLAsSingle);

		Restart();
		Assert.True(GameSettings.strictFinishCrit);
		Assert.True(GameSettings.connectedSLAsSingle);
		Assert.Contains("togStrictFinish [on]", OpenPreview());
	}

	[Fact]
	public void PlaySavesTheSetupAndLoadsTheMatch()
	{
		Prepare(true, "Ann", "Bob");
		List<string> loaded = WatchSceneLoads();
		OpenPreview();
		// Dragging Ann onto slot2 swaps the two players, giving order 1, 0.
		Do("toggle togStrictFinish", "tap slot1", "drag slot1/Item slot2", "wait 0.5", "click btn_Play");
		Assert.Equal(new[] { "Scene02" }, loaded);
		Assert.Equal(new[] { 1, 0 }, GameSettings.selectedPlayersTurnOrder);
		// Play copies the board size into nTileY 8 and nTileX 6.
		Assert.Equal(8, GameSettings.nTileY);
		Assert.Equal(6, GameSettings.nTileX);
		Assert.Equal(1, PlayerPrefs.GetInt("strictFinish"));
		// The preview panel is gone once the match scene is loaded.
		Assert.Empty(Session.Find<PnlSettingsPreviewController>("pnlSettingsPreview"));


		// Back from the match, as Game does, the menu opens on the preview with the same order.
		GameSettings.gamePlayedCount++;
		Application.LoadLevel("Scene01");
		Do("wait 0.1");
		Assert.Contains("pnlSettingsPreview/btn_Play (button)", Show());
		// The Bob, Ann order chosen before Play survives the reload.
		Assert.Equal(new[] { "Bob", "Ann" }, SlotNames());
	}

	[Fact]
	public void ScoreEntriesThatAreNotWholeNumbersAreRefused()
	{
		Do("click btnSetting", "click btnScore", "choose dropdown_GameDifficulty 3");
		// A negative, a non-number and an empty entry are each refused; the dialog stays open, so
		// Cancel closes it.
		foreach (string entry in new[] { "-5", "abc", "" }) {
			string screen = Enter("btnHealthPlus", entry);
			Assert.Contains("Input Error. Please enter a positive number.", screen);
			Assert.Contains("pnlInput/btnOk", screen);
			Do("click pnlInput/btnCancel");
		}
		// healthPlus keeps its starting value of 1 after all three refusals.
		Assert.Contains("btnHealthPlus/Text \"1\"", Show());
		Do("click pnlScore/btnBack");
		Assert.Equal(1, GameSettings.scoreSettings.healthPlus);
	}

	[Fact]
	public void PlayWithoutPlayersOrBoardWarnsAndStays()
	{
		List<string> loaded = WatchSceneLoads();
		OpenPreview();
		// With no saved players Play only warns, and no scene load is recorded.
		Assert.Contains("No player is selected.\nPlease select some players.", Do("click btn_Play", "wait 1", "show"));
		Assert.Empty(loaded);

		// One player but no board: the warning shows on opening and again on Play.
		Prepare(false, "Ann");
		loaded = WatchSceneLoads();
		string screen = OpenPreview();
		Assert.Contains("No gameboard is selected.", screen);
		Assert.Contains("No gameboard is selected.\nPlease select a gameboard.", Do("click btn_Play", "wait 1", "show"));
		Assert.Empty(loaded);
		Assert.Contains("pnlSettingsPreview/btn_Play (button)", Show());
	}

	int[] Scores()
	{
		ScoreSettings s = GameSettings.scoreSettings;
		// Scores in the order max health, health plus, health minus, as the asserts list them.
		return new[] { s.maxHealth, s.healthPlus, s.healthMinus };
	}

	/// <summary>The names shown in the play-turn slots, first slot first.</summary>
	static IEnumerable<string> SlotNames()
	{
		// Single throws if the scene holds no SlotsController by that name, or more than one.
		SlotsController c = Session.Find<SlotsController>("playerSlotsContr").Single();
		return c.slots.Select(s => s.transform.Find("Item/Text").GetComponent<UnityEngine.UI.Text>().text);
	}

	/// <summary>The scenes the game asks to load from now on.</summary>
	static List<string> WatchSceneLoads()
	{
		List<string> loaded = new List<string>();
		Action<string> build = Engine.SceneBuilder;
		// Calls the previous builder after recording, so scenes still load and any earlier watcher
		// stays in the chain.
		Engine.SceneBuilder = name => { loaded.Add(name); build(name); };
		return loaded;
	}
}

/*
 * Drives the menu scene's board panels through text commands sent to a host: click, toggle, type,
 * choose, tap, drag, key, wait and show, where show returns the printed screen. Assertions read
 * both that screen text and static state, such as GameSettings lists, PnlOrderedObjects.objOrder
 * and the editor's current board. Board returns that board, and it is null once the editor closes.
 * Helpers chain the usual steps: OpenList reaches the board list, Generate opens a fresh board in
 * the editor, NewBoard also saves it, and GenerateSmall builds a sparse board. Waits let panel
 * animations finish before state is read, and Restart starts the host again on the same folder to
 * check what persists.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using GBO = GameSettings.GameBoardObject;

/// <summary>The game-board panels of the menu scene: list, new-board settings, build order, editor.</summary>
public class BoardsTests : HostTest
{
	static GameBoard Board { get { return PnlEditGameBoard.instance.gb; } }

	/// <summary>
	/// The tests expect a saved board at gb_&lt;name&gt;.xml in the data folder, and expect that
	/// file to be removed on delete.
	/// </summary>
	string BoardFile(string name) { return Path.Combine(dataDir, "gb_" + name + ".xml"); }

	void OpenList() { Do("click btnSetting", "click btnGameBoards"); }

	/// <summary>From the list: a new board with the kept settings, generated and opened in the editor.</summary>
	void Generate() { Do("click btnCreateNew", "click btn_Generate", "wait 1.5"); }

	/// <summary>From the list: a new board generated and saved under the name, back in the list.</summary>
	void NewBoard(string name)
	{
		Generate();
		Do("click btnSave", "type pnlInput/content " + name, "click pnlInput/btnOk", "wait 0.5");
	}

	/// <summary>Sets a number of the new-board settings through its button and the number form.</summary>
	void SetNumber(string button, int value)
	{
		// Numbers go through the shared input form pnlInput and take effect on OK.
		Do("click " + button, "type pnlInput/content " + value, "click pnlInput/btnOk");
	}

	/// <summary>
	/// Reads the label child of the button; Single throws unless exactly one such label is found.
	/// </summary>
	string Number(string button) { return Session.Find<UnityEngine.UI.Text>(button + "/Text").Single().text; }

	/// <summary>The name of the board object on the tile, as the board names it.</summary>
	static string ObjectOn(int tile)
	{
		// The object's GameObject name is what tap and drag commands address.
		return Board.GetGboInTile(tile).name;
	}

	static int FirstTileWith(GBO type)
	{
		// tilePosID > 0 skips the start tile; the first match in tilesData order is returned.
		return Board.tilesData.First(t => t.gameBoardObject == type && t.tilePosID > 0).tilePosID;
	}

	[Fact]
	public void PickedBoardIsKeptAfterRestartAndRowsShowSizeAndColours()
	{
		OpenList();
		NewBoard("First");
		NewBoard("Second");
		// Toggling the row's select switch marks Second as the board to play, and the restart
		// below shows that the choice was kept.
		Do("toggle Second/togSelect", "click pnlGameBoards/btnBack");

		Restart();
		OpenList();
		string screen = Show();
		Assert.Contains("container/First/togSelect [off]", screen);
		Assert.Contains("container/Second/togSelect [on]", screen);
		// A new board with default settings is 9 high and 5 wide, shown height first.
		Assert.Contains("Second/txtDimension \"9x5\"", screen);
		Assert.Contains("Second/colorBoxes/color0 \"0\"", screen);
		// Summaries keep the order in which the boards were made, so index 1 is Second.
		Assert.True(GameSettings.gameBoardsSummary.theList[1].isSelected);
	}

	[Fact]
	public void DeleteOneBoardInDeleteModeThenAllAfterTheDialog()
	{
		OpenList();
		NewBoard("A");
		NewBoard("B");
		NewBoard("C");
		// In delete mode, a click on a row removes that board and its file instead of opening it.
		Do("toggle togDelete", "click B/button", "wait 0.1");
		Assert.Equal(new[] { "A", "C" }, GameSettings.gameBoardsSummary.theList.Select(s => s.name));
		Assert.False(File.Exists(BoardFile("B")));
		Assert.True(File.Exists(BoardFile("A")));

		// Delete All first asks through the yes/no panel; only OK empties the list and removes
		// every board file.
		Assert.Contains("pnlYesNo/header \"Delete All?\"", Do("click btnDeleteAll", "show"));
		Do("click pnlYesNo/btnOk", "wait 0.1");
		Assert.Empty(GameSettings.gameBoardsSummary.theList);
		Assert.False(File.Exists(BoardFile("A")) || File.Exists(BoardFile("C")));
		Assert.Contains("txtInfoList \"No game board yet.\"", Show());
	}

	[Fact]
	public void NewBoardSettingsFollowTheLocksAndAreKeptForNextTime()
	{
		OpenList();
		// Individual levels let each level be set on its own. With the ladder total locked,
		// raising level 1 lowers level 2 so the total stays the same: 5 + 15 = 20, the total shown
		// after the restart.
		Do("click btnCreateNew", "toggle togSetIndividualLevel", "toggle togLockLadderTotal");
		SetNumber("btnNLadderLevel1", 5);
		SetNumber("btnNSnakeTotal", 7);
		Assert.Equal("15", Number("btnNLadderLevel2"));
		// The unlocked snake total of 7 is split over the two levels so that they add up to it.
		Assert.Equal("7", (int.Parse(Number("btnNSnakeLevel1")) + int.Parse(Number("btnNSnakeLevel2"))).ToString());
		SetNumber("btnGbHeight", 12);
		SetNumber("btnNSwap", 3);
		// Width entry 2 shows 6 columns and colour entry 1 is "Selected colors"; leaving the panel
		// is enough for all these settings to come back after the restart.
		Do("choose drpdwn_GbWidth 2", "choose drpdwn_TileColors 1", "choose drpdwn_TileColorPattern 2", "click pnlNewGbSetting/btnBack");

		Restart();
		OpenList();
		string screen = Do("click btnCreateNew", "show");
		Assert.Contains("btnGbHeight/Text \"12\"", screen);
		Assert.Contains("btnNLadderLevel1/Text \"5\"", screen);
		Assert.Contains("btnNLadderTotal/Text \"20\"", screen);
		Assert.Contains("btnNSwap/Text \"3\"", screen);
		Assert.Contains("drpdwn_GbWidth {6}", screen);
		Assert.Contains("drpdwn_TileColors {Selected colors}", screen);
	}

	[Fact]
	public void ResetZeroAndSuggestSetTheCounts()
	{
		OpenList();
		// The zero buttons set the transporter and sign counts to 0, as the three sampled buttons
		// show.
		Do("click btnCreateNew", "click btn_ZeroTransp", "click btn_ZeroBat");
		Assert.True(new[] { "btnNLadderTotal", "btnNSnakeLevel2", "btnNRewPun" }.All(b => Number(b) == "0"));
		SetNumber("btnGbHeight", 7);
		// For height 7 at the current width, Suggest gives 4 level-1 ladders, 8 snakes in total
		// and 4 extra-turn signs.
		Do("click btn_SuggestTransp", "click btn_SuggestBat");
		Assert.Equal(new[] { "4", "8", "4" }, new[] { "btnNLadderLevel1", "btnNSnakeTotal", "btnNExtraOneTurn" }.Select(Number));
		// Reset restores the defaults, including width 5, even though width entry 0 was just
		// chosen.
		Do("choose drpdwn_GbWidth 0", "click btn_Reset");
		Assert.Equal(new[] { "9", "4", "4" }, new[] { "btnGbHeight", "btnNSnakeLevel2", "btnNSwap" }.Select(Number));
		Assert.Contains("drpdwn_GbWidth {5}", Show());
	}

	[Fact]
	public void NewBoardRefusalsShowTheirNotices()
	{
		OpenList();
		NewBoard("Only");
		int max = GameSettings.maxNumOfGameboards;
		// With one board saved and the limit lowered to 1, Create New is refused. The finally
		// block restores the static limit so later tests in the same process see the usual value.
		GameSettings.maxNumOfGameboards = 1;
		try {
			Assert.Contains("Maximum number of gameboards is reached.", Do("click btnCreateNew", "show"));
		}
		finally {
			GameSettings.maxNumOfGameboards = max;
		}
		// A negative height leaves the form open with its error text; the Cancel below closes it.
		Do("click btnCreateNew", "click btnGbHeight", "type pnlInput/content -3", "click pnlInput/btnOk");
		Assert.Contains("Input Error. Please enter a positive number.", Show());
		Do("click pnlInput/btnCancel", "choose drpdwn_TileColors 1");
		// Toggling all six colour switches turns every colour off, so Generate refuses and no
		// board is added.
		Do(Enumerable.Range(0, 6).Select(i => "toggle togTileColor" + i).ToArray());
		Assert.Contains("No tile color is selected.", Do("click btn_Generate", "show"));
		Assert.Single(GameSettings.gameBoardsSummary.theList);
	}

	[Fact]
	public void BuildOrderIsDraggedShuffledAndResetAndGenerationFollowsIt()
	{
		OpenList();
		Do("click btnCreateNew", "click btn_ZeroTransp", "click btn_ZeroBat");
		SetNumber("btnNLadderTotal", 2);
		SetNumber("btnNExtraOneTurn", 100);
		// Dragging ExtraOneTurn, object 2, into the first slot moves it to the front, giving the
		// order 2, 0, 1, 3, 4, 5.
		Do("click btn_ObjBuildOrder", "drag itemExtraOneTurn slot1", "wait 0.5");
		Assert.Equal(new[] { 2, 0, 1, 3, 4, 5 }, PnlOrderedObjects.objOrder);
		Assert.Contains("slot1/itemExtraOneTurn/Text \"ExtraOneTurn\"", Show());

		// The signs come first and take every free tile.
		Do("click pnlBuildOrder/btnBack", "click btn_Generate", "wait 1.5");
		Assert.Empty(Board.laddersObject);
		// Asked for 100 signs, generation fills every tile but the two ends, nTile - 2, which
		// leaves no tile for the 2 ladders.
		Assert.Equal(Board.nTile - 2, Board.extraTurnObject.Count);

		// Back from the editor asks before discarding the board; OK returns to the settings, where
		// the order is then shuffled.
		Do("click btnBackSlider/btnBack", "click pnlYesNo/btnOk", "click btn_ObjBuildOrder", "click btnShuffle", "wait 0.5");
		Assert.NotEqual(new[] { 2, 0, 1, 3, 4, 5 }, PnlOrderedObjects.objOrder);
		Do("click pnlBuildOrder/btnReset", "wait 0.5");
		// Reset gives back the order 0 to 5, so ladders, object 0, are built first again and both
		// are placed.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, PnlOrderedObjects.objOrder);
		Do("click pnlBuildOrder/btnBack", "click btn_Generate", "wait 1.5");
		Assert.Equal(2, Board.laddersObject.Count);
	}

	[Fact]
	public void GenerateOpensTheEditorOnANewBoardOfTheAskedSizeAndCounts()
	{
		OpenList();
		// Width entry 0 gives 4 columns; with height 6 that makes 24 tiles, and only the 3 snakes
		// and 2 swap signs asked for are generated.
		Do("click btnCreateNew", "click btn_ZeroTransp", "click btn_ZeroBat", "choose drpdwn_GbWidth 0");
		SetNumber("btnGbHeight", 6);
		SetNumber("btnNSnakeTotal", 3);
		SetNumber("btnNSwap", 2);
		string screen = Do("click btn_Generate", "wait 1.5", "show");

		Assert.Contains("btnSaveSlider/btnSave (button)", screen);
		Assert.Contains("infoText/Text \"Drag and drop mode.\"", screen);
		// A board not yet saved is flagged so that saving asks for a name.
		Assert.True(PnlEditGameBoard.instance.createNewGbName);
		Assert.Equal(new[] { 4, 6 }, new[] { Board.nTileX, Board.GetNTileY() });
		Assert.Equal(24, Board.tilesObject.Length);
		Assert.Equal(new[] { 0, 3, 2, 0 }, new[] { Board.laddersObject.Count, Board.snakesObject.Count, Board.swapObject.Count, Board.extraTurnObject.Count });
	}

	/// <summary>From the list: a new board holding one level-1 ladder and two double-step signs.</summary>
	void GenerateSmall()
	{
		Do("click btnCreateNew", "click btn_ZeroTransp", "click btn_ZeroBat", "toggle togSetIndividualLevel");
		SetNumber("btnNLadderLevel1", 1);
		SetNumber("btnNExtraOneTurn", 2);
		Do("click btn_Generate", "wait 1.5");
	}

	static int Row(int tile) { return Board.tilesData[tile].pRow; }

	[Fact]
	public void DragModeTapsFlipAndCycleDoubleTapsChangeLevelsAndDragsMove()
	{
		OpenList();
		GenerateSmall();
		// GenerateSmall made exactly two extra-turn signs; these are their tile ids.
		int[] signs = Board.tilesData.Where(t => t.gameBoardObject == GBO.ExtraOneTurn).Select(t => t.tilePosID).ToArray();
		// In drag mode, one tap turns an extra-turn sign into a move-backward sign. Two taps on
		// the other sign leave it move-backward too, so both signs end up of that kind.
		Do("tap " + ObjectOn(signs[0]), "wait 0.5");
		Assert.Equal(GBO.MoveBackward, Board.tilesData[signs[0]].gameBoardObject);
		Do("tap " + ObjectOn(signs[1]), "tap " + ObjectOn(signs[1]), "wait 0.5");
		Assert.Equal(GBO.MoveBackward, Board.tilesData[signs[1]].gameBoardObject);
		Assert.Equal(2, Board.mvBackwardObject.Count);

		// An empty tile among 1 to 4 takes the dragged sign, and the sign's old tile is emptied.
		int free = Board.tilesData.First(t => t.tilePosID > 0 && t.gameBoardObject == GBO.None && t.tilePosID < 5).tilePosID;
		Do("drag " + ObjectOn(signs[0]) + " tile_" + free, "wait 0.5");
		Assert.Equal(GBO.MoveBackward, Board.tilesData[free].gameBoardObject);
		Assert.Equal(GBO.None, Board.tilesData[signs[0]].gameBoardObject);

		// The ladder moves with its top to another low tile with nothing in the two rows above.
		int ladder = FirstTileWith(GBO.Ladder), top = Board.tilesData[ladder].friend_id;
		int dCol = Board.tilesData[top].pCol - Board.tilesData[ladder].pCol;
		// The target tile must meet three conditions. It must lie in a row up to 3. The top's
		// column, dCol away, must stay within 1 to 5. No object other than the ladder's own ends
		// may lie in rows t.pRow to t.pRow + 2 within one column of the target.
		int to = Board.tilesData.First(t => t.tilePosID > 0 && t.tilePosID != ladder && t.pRow <= 3 && t.pCol + dCol >= 1 && t.pCol + dCol <= 5
			&& Board.tilesData.All(u => u.gameBoardObject == GBO.None || u.tilePosID == ladder || u.tilePosID == top
				|| u.pRow < t.pRow || u.pRow > t.pRow + 2 || System.Math.Abs(u.pCol - t.pCol) > 1)).tilePosID;
		Do("drag " + ObjectOn(ladder) + " tile_" + to, "wait 0.5");
		Assert.Equal(GBO.Ladder, Board.tilesData[to].gameBoardObject);
		Assert.Equal(GBO.None, Board.tilesData[ladder].gameBoardObject);
		// The ladder keeps its level: its new top is one row above the new foot.
		top = Board.tilesData[to].friend_id;
		Assert.Equal(1, Row(top) - Row(to));

		// A tap picks another top at the same level; a double tap raises the ladder to level 2.
		Do("tap " + ObjectOn(to), "wait 0.5");
		Assert.NotEqual(top, Board.tilesData[to].friend_id);
		Assert.Equal(1, Row(Board.tilesData[to].friend_id) - Row(to));
		Do("tap " + ObjectOn(to), "tap " + ObjectOn(to), "wait 0.5");
		Assert.Equal(2, Row(Board.tilesData[to].friend_id) - Row(to));
	}

	[Fact]
	public void ColourModeRecoloursATileAllTilesOfAColourAndRegeneratesThem()
	{
		OpenList();
		// With "Selected colors" chosen and switches 1 to 5 turned off, the board is made from
		// colour 0 only, which is what regeneration gives back below.
		Do("click btnCreateNew", "choose drpdwn_TileColors 1");
		Do(Enumerable.Range(1, 5).Select(i => "toggle togTileColor" + i).ToArray());
		// In colour mode with colour 3 chosen, one tap recolours just the tapped tile.
		Do("click btn_Generate", "wait 1.5", "toggle togModeColor", "wait 0.5", "toggle togColor3", "tap tile_1", "wait 0.5");
		Assert.Equal(3, Board.tilesData[1].tileColorID);
		Assert.Equal(1, Board.tilesData.Count(t => t.tileColorID == 3));

		// A double tap recolours every tile of the tapped tile's colour, here all of colour 0, so
		// the whole board turns 3. A triple tap regenerates the colours from the board's list, all
		// 0 again.
		Do("tap tile_2", "tap tile_2", "wait 0.5");
		Assert.True(Board.tilesData.All(t => t.tileColorID == 3));
		Do("tap tile_2", "tap tile_2", "tap tile_2", "wait 0.5");
		Assert.True(Board.tilesData.All(t => t.tileColorID == 0));
	}

	[Fact]
	public void AddModePlacesObjectsAndDeleteModeRemovesThem()
	{
		OpenList();
		GenerateSmall();
		// These are the empty tiles among 1 to 9, past the start tile.
		int[] free = Board.tilesData.Where(t => t.tilePosID > 0 && t.tilePosID < 10 && t.gameBoardObject == GBO.None).Select(t => t.tilePosID).ToArray();
		Do("toggle togModeAdd", "wait 0.5", "toggle togSwap", "tap tile_" + free[0], "wait 0.5");
		Assert.Equal(GBO.Swap, Board.tilesData[free[0]].gameBoardObject);
		// The object panel is reopened through its slider button; a double tap with the ladder
		// chosen builds a level-2 ladder.
		Do("click btnGboSlider", "wait 0.5", "toggle togLadder", "tap tile_" + free[1], "tap tile_" + free[1], "wait 0.5");
		Assert.Equal(GBO.Ladder, Board.tilesData[free[1]].gameBoardObject);
		Assert.Equal(2, Row(Board.tilesData[free[1]].friend_id) - Row(free[1]));
		int colour = Board.tilesData[free[2]].tileColorID;
		// This is counted before the double tap: every empty tile of free[2]'s colour other than
		// the two ends, free[2] itself included. The double tap then puts a move-backward sign on
		// each of them.
		int sameColour = Board.tilesData.Count(t => t.tileColorID == colour && t.gameBoardObject == GBO.None && t.tilePosID > 0 && t.tilePosID < Board.nTile - 1);
		Do("click btnGboSlider", "wait 0.5", "toggle togMoveBackward", "tap tile_" + free[2], "tap tile_" + free[2], "wait 0.5");
		Assert.Equal(sameColour, Board.mvBackwardObject.Count);

		// In delete mode, one tap removes the single swap sign.
		Do("click btnFinishEdit", "wait 0.5", "toggle togModeDelete", "tap " + ObjectOn(free[0]), "wait 1.5");
		Assert.Equal(GBO.None, Board.tilesData[free[0]].gameBoardObject);
		// A double tap removes every move-backward sign but leaves both ladders, the generated one
		// and the one just added.
		Do("tap " + ObjectOn(free[2]), "tap " + ObjectOn(free[2]), "wait 1.5");
		Assert.Empty(Board.mvBackwardObject);
		Assert.Equal(2, Board.laddersObject.Count);
		// A triple tap removes every object on the board.
		Do("tap " + ObjectOn(free[1]), "tap " + ObjectOn(free[1]), "tap " + ObjectOn(free[1]), "wait 1.5");
		Assert.True(Board.tilesData.All(t => t.gameBoardObject == GBO.None));

		// A new board gets its objects again from the settings.
		Do("click btnFinishEdit", "wait 0.5", "toggle togModeAdd", "tap tile_3", "tap tile_3", "tap tile_3", "wait 0.5");
		// The counts come from the GenerateSmall settings: one ladder and two extra-turn signs.
		Assert.Equal(new[] { 1, 2 }, new[] { Board.laddersObject.Count, Board.extraTurnObject.Count });
	}

	[Fact]
	public void AddModeBuildsNoLadderOntoSnakesThatComeBackToItsTile()
	{
		OpenList();
		// This makes an empty board 4 wide and 9 high.
		Do("click btnCreateNew", "click btn_ZeroTransp", "click btn_ZeroBat", "choose drpdwn_GbWidth 0", "click btn_Generate", "wait 1.5");
		// On four columns tile 7 is the left end of row 2, and tiles 8 and 9 are above it and its neighbour.
		Do("toggle togModeAdd", "wait 0.5", "toggle togSnake", "tap tile_8", "wait 0.5", "tap tile_9", "wait 0.5");
		// After these taps, both snakes lead down to tile 7.
		Do("click btnFinishEdit", "wait 0.5", "toggle togModeAdd", "wait 0.5", "tap " + ObjectOn(9), "wait 0.5", "tap " + ObjectOn(9), "wait 0.5");
		Assert.Equal(new[] { 7, 7 }, new[] { Board.tilesData[8].friend_id, Board.tilesData[9].friend_id });

		// Tiles 8 and 9 both hold snakes back to 7, so the ladder tap on 7 places nothing.
		Do("click btnFinishEdit", "wait 0.5", "toggle togModeAdd", "wait 0.5", "toggle togLadder", "tap tile_7", "wait 0.5");
		Assert.Equal(GBO.None, Board.tilesData[7].gameBoardObject);
		Assert.Empty(Board.laddersObject);
	}

	[Fact]
	public void SaveNamesANewBoardThenOverwritesOrSavesAsNew()
	{
		OpenList();
		NewBoard("Mine");
		GameBoardSummary mine = GameSettings.gameBoardsSummary.theList.Single();
		// A default board is 9 × 5, so its colour counts add up to 45 tiles.
		Assert.Equal(new[] { 9, 5, 45 }, new[] { mine.height, mine.width, mine.nColor.Sum() });
		Assert.True(File.Exists(BoardFile("Mine")));
		Assert.Contains("container/Mine/itemName \"Mine\"", Show());

		// Opens the saved board from the list and recolours tile 1 to colour 5.
		Do("click Mine/button", "wait 1.5", "toggle togModeColor", "wait 0.5", "toggle togColor5", "tap tile_1", "wait 0.5");
		// Saving an existing board asks before overwriting it; OK writes the change into its file
		// and returns to the list.
		Assert.Contains("Overwrite this gameboard:\n\"Mine\"? ", Do("click btnFinishEdit", "wait 0.5", "click btnSave", "show"));
		Do("click pnlYesNo/btnOk", "wait 0.5");
		Assert.Equal(5, GameSettings.LoadGameBoard(BoardFile("Mine")).tilesData[1].tileColorID);
		Assert.Contains("container/Mine/button", Show());

		// Cancel on the overwrite question opens the name form with the board's name in it; a new
		// name saves a copy after the original.
		Do("click Mine/button", "wait 1.5", "click btnSave", "click pnlYesNo/btnCancel");
		Assert.Contains("pnlInput/content <Mine>", Show());
		Do("type pnlInput/content Copy", "click pnlInput/btnOk", "wait 0.5");
		Assert.Equal(new[] { "Mine", "Copy" }, GameSettings.gameBoardsSummary.theList.Select(s => s.name));
		Assert.True(File.Exists(BoardFile("Copy")));
		Assert.Contains("container/Copy/itemName \"Copy\"", Show());
	}

	[Fact]
	public void LeavingTheEditorAsksFirst()
	{
		OpenList();
		Generate();
		// Both Back and Escape ask before discarding an unsaved board.
		Assert.Contains("will not be saved.Continue?", Do("click btnBackSlider/btnBack", "show"));
		Do("click pnlYesNo/btnCancel");
		Assert.Contains("will not be saved.Continue?", Do("key escape", "show"));
		// OK returns to the new-board settings, and the editor's board is gone.
		string screen = Do("click pnlYesNo/btnOk", "show");
		Assert.Contains("pnlNewGbSetting/btn_Generate", screen);
		Assert.DoesNotContain("pnlEditGameBoard", screen);
		Assert.Null(Board);
	}

	[Fact]
	public void SavingRefusesAnEmptyOrExistingName()
	{
		OpenList();
		NewBoard("Taken");
		Generate();
		Assert.Contains("Input Error. Please type a name.", Do("click btnSave", "click pnlInput/btnOk", "show"));
		// Names are compared without case, so "taken" clashes with "Taken".
		Assert.Contains("Name already exists.", Do("type pnlInput/content taken", "click pnlInput/btnOk", "show"));
		Assert.Single(GameSettings.gameBoardsSummary.theList);
	}

	// The preview's board row opens the selected board this way (PnlSettingsPreviewController.OpenSelectedGameBoard).
	[Fact]
	public void ViewModeShowsTheSelectedBoardReadOnly()
	{
		OpenList();
		GenerateSmall();
		Do("click btnSave", "type pnlInput/content Seen", "click pnlInput/btnOk", "click pnlGameBoards/btnBack", "click btnSettingsPreview");
		// The preview's board row is the item instantiated for the selected board.
		Do("click panListGb/container/ItemGameBoard(Clone)/button");
		string screen = Do("wait 1.5", "show");
		Assert.Contains("infoText/Text \"View only mode.\"", screen);
		// View mode hides saving and the edit modes.
		Assert.DoesNotContain("btnSave", screen);
		Assert.DoesNotContain("togModeColor", screen);

		int sign = FirstTileWith(GBO.ExtraOneTurn);
		// Neither a tap nor a drag to another low tile changes the sign in view mode.
		Do("tap " + ObjectOn(sign), "wait 0.5", "drag " + ObjectOn(sign) + " tile_" + (sign == 1 ? 2 : 1), "wait 0.5");
		Assert.Equal(GBO.ExtraOneTurn, Board.tilesData[sign].gameBoardObject);
		Do("click btnBackSlider/btnBack");
		// Back returns to the preview, which is still open.
		Assert.True(Scene01.preview.isOpen);
		Assert.Null(Board);
	}

	[Fact]
	public void EditorRefusesDropsOnTheEndsAndTapsWithNothingChosen()
	{
		OpenList();
		GenerateSmall();
		int sign = FirstTileWith(GBO.ExtraOneTurn);
		// Drops on the start and last tiles are refused, and the sign goes back to its own tile's
		// position.
		Do("drag " + ObjectOn(sign) + " tile_0", "wait 1.5", "drag " + ObjectOn(sign) + " tile_" + (Board.nTile - 1), "wait 1.5");
		Assert.Equal(GBO.ExtraOneTurn, Board.tilesData[sign].gameBoardObject);
		Assert.Equal(Board.tilesObject[sign].transform.position, Board.GetGboInTile(sign).transform.position);

		// Taps in colour mode or add mode with nothing chosen only show a notice.
		Do("click btnFinishEdit", "wait 0.5", "toggle togModeColor", "wait 0.5", "tap tile_1", "wait 0.5");
		Assert.Contains("Please choose a color from\nthe left panel.", Show());
		Do("click btnFinishEdit", "wait 0.5", "toggle togModeAdd", "wait 0.5", "tap tile_" + sign, "wait 0.5");
		Assert.Contains("Please choose an object from\nthe left panel.", Show());
		// A swap tap onto a tile that holds a sign leaves the sign in place and sets the tile's
		// warning trigger.
		Do("toggle togSwap", "tap tile_" + sign, "wait 0.5");
		Assert.Equal(GBO.ExtraOneTurn, Board.tilesData[sign].gameBoardObject);
		Assert.True(Board.tilesObject[sign].GetComponent<Animator>().IsTriggerSet("emitWarning"));

		// Objects are generated again only on a board not yet saved.
		Do("click btnFinishEdit", "wait 0.5", "click btnSave", "type pnlInput/content Kept", "click pnlInput/btnOk", "click Kept/button", "wait 1.5");
		GameObject kept = Board.GetGboInTile(sign);
		Do("toggle togModeAdd", "wait 0.5", "tap tile_3", "tap tile_3", "tap tile_3", "wait 0.5");
		// The object is the same instance, so no regeneration replaced it.
		Assert.Same(kept, Board.GetGboInTile(sign));
		Assert.NotNull(kept);
	}
}

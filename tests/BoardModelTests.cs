/*
 * Checks the board model without the menu. Boards are built with the same calls as the new-board
 * panel, and their tile numbering, colours and generated objects are checked. Boards and the
 * player, reward and board lists are also saved and read back. Each test gets its own temporary
 * data folder through GAME_DATA_DIR, which is set before GameSettings.Load, and the constructor
 * empties the static sprite and tile-type caches on GameBoard. GameSettings and GameBoard hold
 * static state and the environment variable is process-wide, so parallel test runs are turned off
 * for the whole assembly. Picture reduces a board to sorted strings, so a saved board and a loaded
 * board can be compared whatever order their objects were made in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using GBO = GameSettings.GameBoardObject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardModelTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets a folder name of its own;
	/// Dispose removes it with everything saved in it.
	/// </summary>
	string dataDir = Path.Combine(Path.GetTempPath(), "board_tests_" + Guid.NewGuid().ToString("N"));

	// Objects asked for, as the new-board panel gives them.
	const int ladders2 = 2, ladders1 = 3, snakes2 = 2, snakes1 = 3, signs = 2;

	public BoardModelTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		UnityEngine.StandIn.Engine.Reset();
		Assets.Register();
		// Static caches are emptied so that they are filled again for this test and hold nothing
		// made before the engine reset.
		GameBoard.tileTypesObject = null;
		GameBoard.tileSprites = GameBoard.ladderSprites = GameBoard.snakeSprites = GameBoard.batSprites = null;
		GameSettings.Load();
	}

	public void Dispose()
	{
		Directory.Delete(dataDir, true);
	}

	// The calls of PnlEditGameBoard.GenerateNewGameBoard and GenerateNewGameBoardObjects.
	static GameBoard NewBoard(int width, int height, List<int> colors, GameSettings.TileColorPattern pattern)
	{
		GameSettings.nTileX = width;
		GameSettings.nTileY = height;
		GameBoard gb = new GameBoard(width, height, GameSettings.tileWidth, GameSettings.tileWidth, new GameObject("gbParent").transform);
		// The id is the count of saved summaries, so the first board of an empty list gets id 0.
		gb.SetGameBoardId(GameSettings.gameBoardsSummary.theList.Count);
		gb.SetColorList(colors);
		gb.SetColorPattern(pattern);
		gb.AutoGenerateTileColor(true);
		gb.InstantiateTiles();
		gb.AddMouseListenerToAllTiles();
		gb.EnableAllTilesBoxCollider(false);

		gb.ClearGameBoardObject();
		// Each object kind is generated in the build order. Ladders and snakes get their level-2
		// pairs before the level-1 ones, and every other kind gets signs places. With the
		// constants above that makes 2 + 3 ladders, 2 + 3 snakes and 2 of each sign.
		foreach (GBO so in GameSettings.gmBoardObjBuildOrder)
		{
			if (so == GBO.Ladder)
			{
				gb.GenerateTransporterPosition(so, 2, ladders2, true);
				gb.GenerateTransporterPosition(so, 1, ladders1, true);
			}
			else if (so == GBO.Snake)
			{
				gb.GenerateTransporterPosition(so, 2, snakes2, true);
				gb.GenerateTransporterPosition(so, 1, snakes1, true);
			}
			else
			{
				gb.GenerateBatLocation(so, signs);
			}
		}
		gb.InstantiteAllGameBoardObjects();
		gb.AddMouseListenerToAllGameBoardObjects();
		return gb;
	}

	// Everything a player sees of a board: tiles with place and colour, and the objects on them.
	static List<string> Picture(GameBoard gb)
	{
		List<string> p = new List<string>();
		for (int i = 0; i < gb.nTile; i++)
		{
			Vector3 pos = gb.tilesObject[i].transform.position;
			TileObjectMethod t = gb.tilesObject[i].GetComponent<TileObjectMethod>();
			// Index, position, colour, object kind and friend_id are joined, so any difference in
			// what a tile holds changes the string.
			p.Add("tile " + i + " at " + pos.x + "," + pos.y + " colour " + t.tileColorID + " " + t.gameBoardObject + " " + t.friend_id);
		}
		foreach (GBO type in GameSettings.Transporter.Concat(GameSettings.BonusAndTraps))
		{
			// Ladders and snakes live in transpObjDict, the other kinds in batObjDict.
			foreach (GameObject go in type == GBO.Ladder || type == GBO.Snake ? gb.transpObjDict[type] : gb.batObjDict[type])
			{
				GameBoardObjectMethod m = go.GetComponent<GameBoardObjectMethod>();
				// Transporters add ">" and the tile of their other end, e.g. "Ladder 3>9 at ..."
				// for a ladder from tile 3 to tile 9.
				p.Add(m.gboType + " " + m.tileID + (type == GBO.Ladder || type == GBO.Snake ? ">" + m.friend_id : "") + " at " + go.transform.position.x + "," + go.transform.position.y);
			}
		}
		// Sorting makes the comparison blind to the order of tiles and objects, though a repeated
		// line still counts twice.
		p.Sort();
		return p;
	}

	[Fact]
	public void NewBoardIsNumberedColouredAndFilledAsAsked()
	{
		List<int> colors = new List<int> { 0, 2, 4 };
		GameBoard gb = NewBoard(5, 9, colors, GameSettings.TileColorPattern.AlternatingSuccessively);

		Assert.Equal(45, gb.tilesObject.Length);
		for (int i = 0; i < 45; i++)
		{
			// Serpentine: row 0 left to right, row 1 right to left, ...
			int row = i / 5, col = row % 2 == 0 ? i % 5 : 4 - i % 5;
			Assert.Equal(new Vector3(col, row, 0f), gb.tilesObject[i].transform.position);
			// Colours follow the (shuffled) list along the path.
			Assert.Equal(colors[i % 3], gb.tilesObject[i].GetComponent<TileObjectMethod>().tileColorID);
		}
		// The list passed in may be reordered, yet it still holds exactly 0, 2 and 4.
		Assert.Equal(new[] { 0, 2, 4 }, colors.OrderBy(c => c).ToArray());

		// A pair's level is the number of rows between its start p[0] and its end p[1].
		Func<List<int[]>, int, int> levels = (pairs, level) => pairs.Count(p => Math.Abs(gb.tilesData[p[1]].pRow - gb.tilesData[p[0]].pRow) == level);
		Assert.Equal(ladders2, levels(gb.laddersNodePair, 2));
		Assert.Equal(ladders1, levels(gb.laddersNodePair, 1));
		Assert.Equal(snakes2, levels(gb.snakesNodePair, 2));
		Assert.Equal(snakes1, levels(gb.snakesNodePair, 1));
		// Ladder ends lie in a higher row than their start, snake ends in a lower one.
		Assert.All(gb.laddersNodePair, p => Assert.True(gb.tilesData[p[1]].pRow > gb.tilesData[p[0]].pRow));
		Assert.All(gb.snakesNodePair, p => Assert.True(gb.tilesData[p[1]].pRow < gb.tilesData[p[0]].pRow));
		foreach (List<int> bats in new[] { gb.extraTurnTileID, gb.mvBackwardTileID, gb.swapTileID, gb.rewOrPunTileID })
		{
			Assert.Equal(signs, bats.Count);
		}

		List<int> used = gb.laddersNodePair.Concat(gb.snakesNodePair).SelectMany(p => p)
			.Concat(gb.extraTurnTileID).Concat(gb.mvBackwardTileID).Concat(gb.swapTileID).Concat(gb.rewOrPunTileID).ToList();
		// Neither the start tile 0 nor the last tile 44 holds any object end or sign.
		Assert.DoesNotContain(0, used);
		Assert.DoesNotContain(44, used);
		// There is one object per pair: 2 + 3 ladders and 2 + 3 snakes make 10.
		Assert.Equal(10, gb.transpObjDict[GBO.Ladder].Count + gb.transpObjDict[GBO.Snake].Count);
		// Four sign kinds with 2 each make 8 objects.
		Assert.Equal(4 * signs, GameSettings.BonusAndTraps.Sum(b => gb.batObjDict[b].Count));
	}

	[Fact]
	public void SavedBoardLoadsBackTheSame()
	{
		GameBoard gb = NewBoard(6, 8, new List<int> { 1, 3, 5, 0 }, GameSettings.TileColorPattern.Random);
		List<string> before = Picture(gb);

		// PnlEditGameBoard: name the board, then SaveGameBoard for a new board.
		gb.RenameGameBoard("Hill");
		gb.SaveGameBoard();
		gb.UpdateGbSumTileColorNumber();
		GameBoardSummary gbs = gb.GetGameBoardSummary();
		gbs.id = 0;
		gbs.isSelected = true;
		GameSettings.gameBoardsSummary.theList.Add(gbs);
		GameSettings.SaveGameBoardsSummary();

		// A new session loads it as Game does.
		GameSettings.Load();
		GameBoardSummary sel = GameSettings.gameBoardsSummary.theList.Find(x => x.isSelected);
		Assert.Equal(new object[] { "Hill", 8, 6 }, new object[] { sel.name, sel.height, sel.width });
		Assert.Equal(gbs.nColor, sel.nColor);
		GameBoard loaded = GameSettings.LoadGameBoard(Path.Combine(GameSettings.persistentDataFolder, GameSettings.GetGameBoardNameForSaving(sel.name)));
		loaded.InitializeField();
		loaded.FillData();
		loaded.InstantiateTiles();
		loaded.InstantiteAllGameBoardObjects();

		Assert.Equal(48, loaded.nTile);
		// Tiles, colours, objects and ends all match what was there before saving, over 6 × 8 = 48
		// tiles.
		Assert.Equal(before, Picture(loaded));
	}

	[Fact]
	public void PlayersPunishmentsAndBoardListsComeBack()
	{
		// Ids in a session need not be list positions (items get deleted).
		GameSettings.players.theList.Add(new Player("Ann", 2, 3, true, false));
		GameSettings.players.theList.Add(new Player("Bob", 5, 1, false, true));
		GameSettings.players.theList.Add(new Player("Cy", 7, 0, true, true));
		// Reward arguments are name, selected, id and weight. After loading, "Sing a song" goes
		// from id 4 to 0 and keeps weight 2. "Ten push-ups" is given no weight and comes back with
		// id 1 and weight 1.
		GameSettings.rewOrPuns.theList.Add(new RewardOrPunishment("Sing a song", true, 4, 2));
		GameSettings.rewOrPuns.theList.Add(new RewardOrPunishment("Ten push-ups", false, 9));
		// Summary arguments are name, selected, height and width; after loading, ids 0 and 1
		// follow list position.
		GameSettings.gameBoardsSummary.theList.Add(new GameBoardSummary("Small", false, 4, 5));
		GameSettings.gameBoardsSummary.theList.Add(new GameBoardSummary("Tall", true, 12, 6));
		GameSettings.SavePlayers();
		GameSettings.SaveRewOrPuns();
		GameSettings.SaveGameBoardsSummary();

		GameSettings.Load();

		Assert.Equal(new[] { "Ann 0 3 True False", "Bob 1 1 False True", "Cy 2 0 True True" },
			GameSettings.players.theList.Select(p => p.name + " " + p.id + " " + p.playerColorID + " " + p.isSelected + " " + p.automatic));
		// playersSelected is rebuilt on load from the selected flags, so Bob, saved unselected, is
		// left out.
		Assert.Equal(new[] { "Ann", "Cy" }, GameSettings.playersSelected.Select(p => p.name));
		Assert.Equal(new[] { "Sing a song 0 True 2", "Ten push-ups 1 False 1" },
			GameSettings.rewOrPuns.theList.Select(r => r.name + " " + r.id + " " + r.isSelected + " " + r.weight));
		Assert.Equal(new[] { "Small 0 False 4x5", "Tall 1 True 12x6" },
			GameSettings.gameBoardsSummary.theList.Select(g => g.name + " " + g.id + " " + g.isSelected + " " + g.height + "x" + g.width));
	}
}

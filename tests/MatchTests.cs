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
	/// The menu's part: the players chosen (in turn order), a board of the given size with every
	/// tile of the given colour and the given objects (tile, kind, other end), and Play. The
	/// settings callers change (dice, health, rules) are set on GameSettings before.
	/// </summary>
	protected Game StartMatch(P[] players, int width, int height, int color = 0, params int[][] objects)
	{
		foreach (P p in players)
			GameSettings.players.theList.Add(new Player(p.name, GameSettings.players.theList.Count, p.color, true, p.auto));
		GameSettings.SavePlayers();
		GameSettings.playersSelected = GameSettings.players.theList.FindAll(x => x.isSelected);
		GameSettings.selectedPlayersTurnOrder = Enumerable.Range(0, players.Length).ToList();

		GameSettings.nTileX = width;
		GameSettings.nTileY = height;
		GameBoard gb = new GameBoard(width, height, GameSettings.tileWidth, GameSettings.tileWidth, new GameObject("gbParent").transform);
		gb.SetGameBoardId(GameSettings.gameBoardsSummary.theList.Count);
		gb.SetColorList(new List<int> { color });
		gb.SetColorPattern(GameSettings.TileColorPattern.AlternatingSuccessively);
		gb.AutoGenerateTileColor(true);
		gb.InstantiateTiles();
		gb.ClearGameBoardObject();
		foreach (int[] o in objects) {
			GBO kind = (GBO)o[1];
			if (kind == GBO.Ladder || kind == GBO.Snake) gb.AddTransporter(kind, o[0], o[2], null, false);
			else if (kind == GBO.None) gb.SetTileColorInTileData(o[0], o[2]);
			else gb.AddBat(kind, o[0], false);
		}
		gb.RenameGameBoard("Track");
		gb.SaveGameBoard();
		GameBoardSummary gbs = gb.GetGameBoardSummary();
		gbs.isSelected = true;
		GameSettings.gameBoardsSummary.theList.Add(gbs);
		GameSettings.SaveGameBoardsSummary();

		UnityEngine.Application.LoadLevel("Scene02");
		Do("wait 0.1");
		return Game.instance;
	}

	static int[] At(int tile, GBO kind, int other = -1) { return new[] { tile, (int)kind, other }; }

	/// <summary>A tile of another colour than the board's.</summary>
	static int[] Colour(int tile, int color) { return new[] { tile, (int)GBO.None, color }; }

	static readonly P Ann = new P("Ann", 0, false), Bob = new P("Bob", 1, false), Cy = new P("Cy", 2, true), Dee = new P("Dee", 3, true);

	static GamePlayer Piece(Game g, int turn) { return g.selectedGamePlayersOrderedByTurnOrder[turn]; }

	[Fact]
	public void SetUpLoadsTheBoardPlacesThePiecesAndShowsTheStartButton()
	{
		Game g = StartMatch(new[] { Ann, Cy, Bob }, 4, 5);
		Assert.Equal(20, g.gb.tilesObject.Length);
		Assert.Equal("Track", g.gb.name);
		Assert.Equal(new[] { "Ann", "Cy", "Bob" }, g.selectedGamePlayersOrderedByTurnOrder.Select(p => p.name));
		Assert.DoesNotContain("btnStartGame", Show());
		Do("wait 6");
		Assert.All(g.selectedGamePlayersOrderedByTurnOrder, p => {
			Assert.True(p.GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(g.gb.tilesObject[0].transform.position, p.transform.position);
			Assert.Equal(0, p.currentTileID);
		});
		Assert.Contains("btnStartGame (button)", Show());
	}
}

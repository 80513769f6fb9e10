using System;
using System.Collections.Generic;
using System.IO;

/// <summary>A test that starts the host on a data folder of its own and types commands into it.</summary>
public abstract class HostTest : IDisposable
{
	protected string dataDir = Path.Combine(Path.GetTempPath(), "host_tests_" + Guid.NewGuid().ToString("N"));
	protected Session session;

	protected HostTest() { Restart(); }

	/// <summary>Starts the host again on the same data folder, as a user restarting the game.</summary>
	protected void Restart() { session = new Session(dataDir); }

	/// <summary>Carries out the commands and returns what the last one printed.</summary>
	protected string Do(params string[] commands)
	{
		string output = null;
		foreach (string c in commands) output = session.Do(c);
		return output;
	}

	protected string Show() { return session.Do("show"); }

	/// <summary>
	/// A board made and saved with the board model, as the editor saves one, and selected: its
	/// colours in the pattern, then the objects that place puts on it.
	/// </summary>
	protected static void SaveSelectedBoard(string name, int width, int height, List<int> colors,
		GameSettings.TileColorPattern pattern, Action<GameBoard> place = null)
	{
		GameBoard gb = new GameBoard(width, height, GameSettings.tileWidth, GameSettings.tileWidth, new UnityEngine.GameObject("gbParent").transform);
		gb.SetGameBoardId(GameSettings.gameBoardsSummary.theList.Count);
		gb.SetColorList(colors);
		gb.SetColorPattern(pattern);
		gb.AutoGenerateTileColor(true);
		gb.InstantiateTiles();
		gb.ClearGameBoardObject();
		if (place != null) place(gb);
		gb.RenameGameBoard(name);
		gb.SaveGameBoard();
		gb.UpdateGbSumTileColorNumber();
		GameBoardSummary gbs = gb.GetGameBoardSummary();
		gbs.isSelected = true;
		GameSettings.gameBoardsSummary.theList.Add(gbs);
		GameSettings.SaveGameBoardsSummary();
	}

	/// <summary>No script has thrown in the frames of the test.</summary>
	public void Dispose()
	{
		if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
		Xunit.Assert.Empty(UnityEngine.StandIn.Engine.errors);
	}
}

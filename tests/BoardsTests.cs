using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using GBO = GameSettings.GameBoardObject;

/// <summary>The game-board panels of the menu scene: list, new-board settings, build order, editor.</summary>
public class BoardsTests : HostTest
{
	static GameBoard Board { get { return PnlEditGameBoard.instance.gb; } }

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
		Do("click " + button, "type pnlInput/content " + value, "click pnlInput/btnOk");
	}

	string Number(string button) { return Session.Find<UnityEngine.UI.Text>(button + "/Text").Single().text; }

	/// <summary>The name of the board object on the tile, as the board names it.</summary>
	static string ObjectOn(int tile)
	{
		return Board.GetGboInTile(tile).name;
	}

	static int FirstTileWith(GBO type)
	{
		return Board.tilesData.First(t => t.gameBoardObject == type && t.tilePosID > 0).tilePosID;
	}

	[Fact]
	public void PickedBoardIsKeptAfterRestartAndRowsShowSizeAndColours()
	{
		OpenList();
		NewBoard("First");
		NewBoard("Second");
		Do("toggle Second/togSelect", "click pnlGameBoards/btnBack");

		Restart();
		OpenList();
		string screen = Show();
		Assert.Contains("container/First/togSelect [off]", screen);
		Assert.Contains("container/Second/togSelect [on]", screen);
		Assert.Contains("Second/txtDimension \"9x5\"", screen);
		Assert.Contains("Second/colorBoxes/color0 \"0\"", screen);
		Assert.True(GameSettings.gameBoardsSummary.theList[1].isSelected);
	}
}

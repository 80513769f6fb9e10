/*
 * Drives the players and punishments panels through text commands passed to Do, then checks two
 * things: the screen text returned by Show or by a trailing "show", and the lists held in
 * GameSettings. OpenPlayers and OpenPunishments go from the settings button into a panel and can
 * add entries through its form. Each test then carries on from that open panel. Row paths name
 * list rows by position, so after a deletion the remaining items move up a row. Restart checks
 * that what the panels stored on closing is read back.
 */
using System.Linq;
using Xunit;

/// <summary>The players panel with its new-player form, and the punishments panel.</summary>
public class PlayersTests : HostTest
{
	/// <summary>
	/// Paths of the first three list rows; both panels use the same container path, so these serve
	/// for players and punishments alike.
	/// </summary>
	const string Row0 = "container/row0/ItemBody", Row1 = "container/row1/ItemBody", Row2 = "container/row2/ItemBody";

	/// <summary>
	/// Leaves the players panel open; each name goes through its own create, type and OK cycle, so
	/// names are added in order and land in rows 0, 1, 2 and so on.
	/// </summary>
	void OpenPlayers(params string[] names)
	{
		Do("click btnSetting", "click btnPlayers");
		foreach (string name in names) Do("click btnCreateNew", "type pnlNewPlayer/content " + name, "click pnlNewPlayer/btnOk");
	}

	/// <summary>
	/// Same as OpenPlayers for the punishments panel, whose form is pnlInput instead of
	/// pnlNewPlayer.
	/// </summary>
	void OpenPunishments(params string[] texts)
	{
		Do("click btnSetting", "click btnRewOrPun");
		foreach (string text in texts) Do("click btnCreateNew", "type pnlInput/content " + text, "click pnlInput/btnOk");
	}

	/// <summary>
	/// Builds the screen-text fragment for a player row's name label, quoted as the screen shows
	/// it; Name(Row0, "Ann") gives container/row0/ItemBody/PlayerImage/BackgroundName/TxtBody
	/// "Ann".
	/// </summary>
	static string Name(string row, string name) { return row + "/PlayerImage/BackgroundName/TxtBody \"" + name + "\""; }

	/// <summary>
	/// Reads names from GameSettings rather than the screen, so asserts see what the panel stored.
	/// </summary>
	static string[] PlayerNames() { return GameSettings.players.theList.Select(p => p.name).ToArray(); }

	static string[] Tasks() { return GameSettings.rewOrPuns.theList.Select(t => t.name).ToArray(); }

	[Fact]
	public void AddAPlayerWithNameColourAndComputerControl()
	{
		// No names, so the player added below is the only entry.
		OpenPlayers();
		// btnColor3 is expected to give playerColorID 3, and togAuto to mark the player as
		// computer controlled.
		Do("click btnCreateNew", "click btnPlayerColorInput", "wait 0.4", "click btnColor3",
			"toggle pnlNewPlayer/togAuto", "type pnlNewPlayer/content Ann", "click pnlNewPlayer/btnOk");
		string screen = Show();
		Assert.Contains(Name(Row0, "Ann"), screen);
		Assert.Contains(Row0 + "/TogAuto [on]", screen);
		Player ann = GameSettings.players.theList.Single();
		// A new player also starts selected.
		Assert.Equal(("Ann", 3, true, true), (ann.name, ann.playerColorID, ann.automatic, ann.isSelected));
	}

	[Fact]
	public void EditAPlayerByTappingItsRow()
	{
		OpenPlayers("Ann", "Bob");
		// Tapping a row opens the form filled in with that player's name, shown as content <Bob>.
		Assert.Contains("content <Bob>", Do("click " + Row1, "show"));
		Do("click btnPlayerColorInput", "wait 0.4", "click btnColor5", "toggle pnlNewPlayer/togAuto",
			"type pnlNewPlayer/content Robert", "click pnlNewPlayer/btnOk");
		string screen = Show();
		Assert.Contains(Name(Row1, "Robert"), screen);
		Assert.Contains(Row1 + "/TogAuto [on]", screen);
		Player robert = GameSettings.players.theList[1];
		// The edit changes the player in place at index 1 rather than adding one.
		Assert.Equal(("Robert", 5, true), (robert.name, robert.playerColorID, robert.automatic));
		// keeping one's own name is allowed
		Do("click " + Row0, "type pnlNewPlayer/content ANN", "click pnlNewPlayer/btnOk");
		// Renaming Ann to ANN passes even though the name check ignores case (see the aNN test),
		// so the player being edited is left out of the check.
		Assert.Equal(new[] { "ANN", "Robert" }, PlayerNames());
	}

	[Fact]
	public void SelectedPlayersFollowWhenThePanelCloses()
	{
		OpenPlayers("Ann", "Bob", "Cid");
		// Unticking rows 1 and 2 leaves only Ann; the check on playersSelected comes after btnBack
		// closes the panel.
		Do("toggle " + Row1 + "/TogSelection", "toggle " + Row2 + "/TogSelection", "click pnlPlayers/btnBack");
		Assert.Equal(new[] { "Ann" }, GameSettings.playersSelected.Select(p => p.name));
		// From this mixed state togSelectAll selects all three, and the next toggle clears them
		// all.
		Do("click btnPlayers", "toggle togSelectAll", "click pnlPlayers/btnBack");
		Assert.Equal(3, GameSettings.playersSelected.Count);
		Do("click btnPlayers", "toggle togSelectAll", "click pnlPlayers/btnBack");
		Assert.Empty(GameSettings.playersSelected);
		// Reopening shows the cleared selection on the rows too.
		Assert.Contains(Row0 + "/TogSelection [off]", Do("click btnPlayers", "show"));
	}

	[Fact]
	public void ComputerControlPerPlayerAndForAll()
	{
		OpenPlayers("Ann", "Bob");
		// A row's TogAuto writes automatic at once, without closing the panel.
		Do("toggle " + Row1 + "/TogAuto");
		Assert.Equal(new[] { false, true }, GameSettings.players.theList.Select(p => p.automatic));
		// togAutomateAll on sets every player automatic, and turning it off clears every one,
		// including Bob's own earlier switch.
		Do("toggle togAutomateAll");
		Assert.All(GameSettings.players.theList, p => Assert.True(p.automatic));
		Do("toggle togAutomateAll");
		Assert.All(GameSettings.players.theList, p => Assert.False(p.automatic));
		Assert.Contains(Row1 + "/TogAuto [off]", Show());
	}

	[Fact]
	public void DeleteOnePlayerInDeleteMode()
	{
		OpenPlayers("Ann", "Bob", "Cid");
		// Delete mode shows the hint and hides btnBack.
		string screen = Do("toggle togDelete", "show");
		Assert.Contains("\"Tap item to delete\"", screen);
		Assert.DoesNotContain("pnlPlayers/btnBack", screen);
		// One tap on Bob's row deletes him with no confirmation.
		Do("click " + Row1);
		Assert.Equal(new[] { "Ann", "Cid" }, PlayerNames());
		// After leaving delete mode Cid has moved up into row 1 and no row 2 remains.
		screen = Do("toggle togDelete", "show");
		Assert.Contains(Name(Row1, "Cid"), screen);
		Assert.DoesNotContain("row2", screen);
		// out of delete mode a tap edits again
		Assert.Contains("header \"Edit Player\"", Do("click " + Row1, "show"));
	}

	[Fact]
	public void DeleteAllPlayersAfterTheYesNoDialog()
	{
		OpenPlayers("Ann", "Bob");
		// Delete All goes through the pnlYesNo dialog; Cancel keeps both players.
		Do("toggle togDelete", "click btnDeleteAll");
		Assert.Contains("pnlYesNo/header \"Delete All?\"", Show());
		Do("click pnlYesNo/btnCancel");
		Assert.Equal(2, GameSettings.players.theList.Count);
		// togDelete is still on, so btnDeleteAll is clicked again without toggling.
		Do("click btnDeleteAll", "click pnlYesNo/btnOk");
		Assert.Empty(GameSettings.players.theList);
		Assert.Contains("txtInfoList \"The list is empty.\"", Show());
	}

	[Fact]
	public void TappingTheHeaderShowsTheCountOfPlayers()
	{
		OpenPlayers("Ann", "Bob", "Cid");
		Do("toggle " + Row0 + "/TogSelection");
		// Row 0 was unticked, giving 3 players with 2 selected; this panel's header target is
		// headerTitleBackg, the punishments panel's is headerTitleBackgr.
		Assert.Contains("\"Number of players: 3\n(selected: 2)\"", Do("tap headerTitleBackg", "show"));
	}

	[Fact]
	public void ThePlayerFormRefusesEmptyAndTakenNamesAndCutsLongOnes()
	{
		OpenPlayers("Ann");
		// An empty name shows an error and the form stays open for the next entries.
		Do("click btnCreateNew", "type pnlNewPlayer/content ", "click pnlNewPlayer/btnOk");
		Assert.Contains("\"Input Error. Please type a name.\"", Show());
		// aNN clashes with Ann, so taken names are compared without regard to case.
		Do("type pnlNewPlayer/content aNN", "click pnlNewPlayer/btnOk");
		Assert.Contains("\"Input Error. Name already exists.\n Please try another name.\"", Show());
		// The 14-letter Bartholomewski is cut to Bartholomews, 12 letters, which the next assert
		// ties to charLimPlayerName.
		Do("type pnlNewPlayer/content Bartholomewski", "click pnlNewPlayer/btnOk");
		Assert.Equal(new[] { "Ann", "Bartholomews" }, PlayerNames());
		Assert.Equal(GameSettings.charLimPlayerName, PlayerNames()[1].Length);
		// the form's back button cancels, and the next form adds one player only
		Do("click btnCreateNew", "click pnlNewPlayer/btnBack", "click btnCreateNew", "type pnlNewPlayer/content Cid", "click pnlNewPlayer/btnOk");
		// Three players, so the cancelled form added nothing.
		Assert.Equal(3, GameSettings.players.theList.Count);
	}

	[Fact]
	public void NoNewPlayerOnceTheListIsFull()
	{
		// Fills the list to exactly maxNumOfPlayers with names P1, P2 and so on.
		OpenPlayers(Enumerable.Range(1, GameSettings.maxNumOfPlayers).Select(i => "P" + i).ToArray());
		// A further create shows the limit message instead of opening pnlNewPlayer.
		string screen = Do("click btnCreateNew", "show");
		Assert.Contains("\"Maximum number of players is reached.\"", screen);
		Assert.DoesNotContain("pnlNewPlayer", screen);
		Assert.Equal(GameSettings.maxNumOfPlayers, GameSettings.players.theList.Count);
	}

	[Fact]
	public void AddAndEditAPunishment()
	{
		OpenPunishments("Sing a song", "Dance");
		// Punishment rows keep TxtBody directly under ItemBody, not under PlayerImage as player
		// rows do.
		Assert.Contains(Row1 + "/TxtBody \"Dance\"", Show());
		Assert.Contains("pnlInput/content <Dance>", Do("click " + Row1, "show"));
		Do("type pnlInput/content Dance a jig", "click pnlInput/btnOk");
		Assert.Contains(Row1 + "/TxtBody \"Dance a jig\"", Show());
		Assert.Equal(new[] { "Sing a song", "Dance a jig" }, Tasks());
		// New punishments start selected, so 2 of 2.
		Assert.Contains("\"Number of punishments: 2\n(selected: 2)\"", Do("tap headerTitleBackgr", "show"));
	}

	[Fact]
	public void APunishmentIsRefusedWhenEmptyOrOverTheCap()
	{
		OpenPunishments();
		// OK on an empty form gives the error and leaves the form open until Cancel.
		Do("click btnCreateNew", "click pnlInput/btnOk");
		Assert.Contains("\"Please enter a text\"", Show());
		Do("click pnlInput/btnCancel");
		// Tops the list up to maxNumOfGameboards entries, the cap checked next.
		OpenPunishmentsUpTo(GameSettings.maxNumOfGameboards);
		string screen = Do("click btnCreateNew", "show");
		Assert.Contains("You've reached the maximum allowable", screen);
		Assert.DoesNotContain("pnlInput", screen);
	}

	void OpenPunishmentsUpTo(int n)
	{
		// Starts from the current count, so only the missing entries are added, named Task0
		// upward; if the list already holds n or more, nothing is added.
		for (int i = GameSettings.rewOrPuns.theList.Count; i < n; i++)
			Do("click btnCreateNew", "type pnlInput/content Task" + i, "click pnlInput/btnOk");
	}

	[Fact]
	public void SelectingPunishmentsReachesTheSettings()
	{
		OpenPunishments("Sing", "Dance", "Hop");
		// Punishment toggles write isSelected at once, with no back click needed.
		Do("toggle " + Row1 + "/TogSelection");
		Assert.Equal(new[] { true, false, true }, GameSettings.rewOrPuns.theList.Select(t => t.isSelected));
		Do("toggle togSelectAll");
		Assert.All(GameSettings.rewOrPuns.theList, t => Assert.True(t.isSelected));
		Do("toggle togSelectAll");
		Assert.All(GameSettings.rewOrPuns.theList, t => Assert.False(t.isSelected));
	}

	[Fact]
	public void DeleteOnePunishmentThenAll()
	{
		OpenPunishments("Sing", "Dance", "Hop");
		// Delete mode stays on after a row is deleted, so btnDeleteAll can be clicked next.
		Do("toggle togDelete", "click " + Row0);
		Assert.Equal(new[] { "Dance", "Hop" }, Tasks());
		Do("click btnDeleteAll", "click pnlYesNo/btnCancel");
		Assert.Equal(2, Tasks().Length);
		Do("click btnDeleteAll", "click pnlYesNo/btnOk");
		Assert.Empty(Tasks());
	}

	[Fact]
	public void DeletingAllPunishmentsLeavesThePlayersAlone()
	{
		// the yes/no dialog is shared: an earlier "Delete All" of players must not run again
		OpenPlayers("Ann");
		Do("toggle togDelete", "click btnDeleteAll", "click pnlYesNo/btnOk");
		// Bob is added after the players were cleared, so he should be the only player.
		Do("click btnCreateNew", "type pnlNewPlayer/content Bob", "click pnlNewPlayer/btnOk", "click pnlPlayers/btnBack");
		// Opens punishments straight from the settings menu, which btnBack returned to.
		Do("click btnRewOrPun", "click btnCreateNew", "type pnlInput/content Hop", "click pnlInput/btnOk");
		Do("toggle togDelete", "click btnDeleteAll", "click pnlYesNo/btnOk");
		Assert.Empty(Tasks());
		// Bob still being there shows only the punishments list was cleared.
		Assert.Equal(new[] { "Bob" }, PlayerNames());
	}

	[Fact]
	public void ClosedListsComeBackAfterARestart()
	{
		OpenPlayers("Ann", "Bob");
		// Ann is unticked and Bob made automatic, and btnBack closes the panel before the restart.
		Do("toggle " + Row0 + "/TogSelection", "toggle " + Row1 + "/TogAuto", "click pnlPlayers/btnBack");
		// Adds Sing and Hop and unticks Sing before closing the panel.
		Do("click btnRewOrPun", "click btnCreateNew", "type pnlInput/content Sing", "click pnlInput/btnOk",
			"click btnCreateNew", "type pnlInput/content Hop", "click pnlInput/btnOk",
			"toggle " + Row0 + "/TogSelection", "click pnlRewOrPun/btnBack");
		Restart();
		// After reloading only Bob is selected, as set before the restart.
		Assert.Equal(new[] { "Bob" }, GameSettings.playersSelected.Select(p => p.name));
		string screen = Do("click btnSetting", "click btnPlayers", "show");
		Assert.Contains(Name(Row0, "Ann"), screen);
		Assert.Contains(Row0 + "/TogSelection [off]", screen);
		Assert.Contains(Row0 + "/TogAuto [off]", screen);
		Assert.Contains(Row1 + "/TogSelection [on]", screen);
		Assert.Contains(Row1 + "/TogAuto [on]", screen);
		screen = Do("click pnlPlayers/btnBack", "click btnRewOrPun", "show");
		Assert.Contains(Row0 + "/TxtBody \"Sing\"", screen);
		Assert.Contains(Row0 + "/TogSelection [off]", screen);
		Assert.Contains(Row1 + "/TogSelection [on]", screen);
		Assert.Equal(new[] { false, true }, GameSettings.rewOrPuns.theList.Select(t => t.isSelected));
	}
}

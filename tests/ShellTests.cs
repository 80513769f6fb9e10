/*
 * Exercises the menu shell end to end through text commands. Do runs steps such as click, key,
 * toggle and wait, and returns what any show step prints. Show prints the screen as object paths
 * tagged with (button), (disabled), [off] or quoted text. Tests assert on that printout, on
 * session.Quit and on GameSettings.playSound.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start, the navigation between the panels, Escape, exit, credits and sound.</summary>
public class ShellTests : HostTest
{
	[Fact]
	public void StartOpensTheFrontPanelAlone()
	{
		string screen = Show();
		Assert.Contains("Canvas/pnlFront/btnSetting (button)", screen);
		Assert.Contains("Canvas/pnlFront/btnExit (button)", screen);
		// The front panel opens without the settings hub and without the confirmation dialog.
		Assert.DoesNotContain("pnlGameSetting", screen);
		Assert.DoesNotContain("pnlYesNo", screen);
	}

	[Fact]
	public void EachDoorOpensItsPanelAndItsBackButtonReturnsToTheHub()
	{
		Do("click btnSetting");
		Assert.Contains("pnlGameSetting/btnCredits (button)", Show());
		// Each name maps to a door button btn+name and to a panel pnl+name, and the hub is hidden
		// while that panel is open.
		foreach (string panel in new[] { "Players", "RewOrPun", "GameBoards", "Score", "OtherSettings", "Credits", "SettingsPreview" }) {
			string screen = Do("click btn" + panel, "show");
			Assert.Contains("Canvas/pnl" + panel + "/btnBack (button)", screen);
			Assert.DoesNotContain("pnlGameSetting", screen);
			screen = Do("click pnl" + panel + "/btnBack", "show");
			Assert.Contains("pnlGameSetting/btn" + panel + " (button)", screen);
		}
		Assert.Contains("pnlFront/btnSetting", Do("click pnlGameSetting/btnBack", "show"));
	}

	[Fact]
	public void EscapeClosesTheDialogBeforeThePanelBehindIt()
	{
		// The first Escape only leaves Credits for the hub; the next two close the hub and then
		// open the exit dialog.
		Do("click btnSetting", "click btnCredits", "key escape");
		Assert.Contains("pnlGameSetting/btnCredits", Show());
		Do("key escape", "key escape");
		string screen = Show();
		Assert.Contains("pnlYesNo/header \"Exit Game?\"", screen);
		Assert.Contains("pnlFront/btnExit (button) (disabled)", screen);
		screen = Do("key escape", "show");
		Assert.DoesNotContain("pnlYesNo", screen);
		// Removing carriage returns lets the trailing newline prove that no (disabled) tag follows
		// the button.
		Assert.Contains("pnlFront/btnExit (button)\n", screen.Replace("\r", ""));
		Assert.False(session.Quit);
	}

	[Fact]
	public void ExitAsksThenQuitsOnYes()
	{
		Do("click btnExit", "click pnlYesNo/btnCancel");
		Assert.DoesNotContain("pnlYesNo", Show());
		Assert.False(session.Quit);
		Do("click btnExit", "click pnlYesNo/btnOk");
		Assert.True(session.Quit);
	}

	[Fact]
	public void CreditsOpenAtTheirTop()
	{
		Do("click btnSetting", "click btnCredits");
		ScrollRect credits = Object.FindObjectOfType<PnlCredits>().srect;
		// In a ScrollRect, a vertical position of 1 is the top, so 0.2 leaves it scrolled and
		// reopening must reset it.
		credits.verticalNormalizedPosition = 0.2f;
		Do("click pnlCredits/btnBack", "click btnCredits");
		Assert.Equal(1f, credits.verticalNormalizedPosition);
	}

	[Fact]
	public void InAutoModeASlidingPanelsButtonShowsWhileThePanelIsClosed()
	{
		Transform canvas = GameObject.Find("Canvas").transform;
		PnlMovableLinear slider = Kit.Add<PnlMovableLinear>("pnlSliding", canvas);
		slider.objPos1 = Kit.Node("pos1", canvas);
		slider.objPos2 = Kit.Node("pos2", canvas);
		slider.btnController = Kit.Node("btnOpen", canvas, typeof(Button), typeof(CanvasGroup)).GetComponent<Button>();
		slider.bcAutoMode = true;
		Kit.Hook(Kit.Add<Button>("btnClose", slider.transform), slider.HidePanel);
		// The wait gives the new panel time to settle before the button is checked.
		Assert.Contains("Canvas/btnOpen (button)", Do("wait 0.1", "show"));
		Assert.DoesNotContain("btnOpen", Do("click btnOpen", "show"));
		Assert.Contains("Canvas/btnOpen (button)", Do("click btnClose", "show"));
	}

	[Fact]
	public void SoundSwitchIsKeptAfterARestart()
	{
		Do("click btnSetting", "click btnOtherSettings", "toggle togSoundOnOff");
		Assert.Contains("togSoundOnOff/txtSoundOnOff \"Off\"", Show());
		Assert.False(GameSettings.playSound);
		Do("click pnlOtherSettings/btnBack");
		// After the restart, both the static flag and the toggle must still read off.
		Restart();
		Assert.False(GameSettings.playSound);
		Assert.Contains("togSoundOnOff [off]", Do("click btnSetting", "click btnOtherSettings", "show"));
	}
}

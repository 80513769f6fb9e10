/*
 * Drives a panel's show and hide through an Animator. DisplayPanel and HidePanel clear the
 * opposing triggers, fire open or hide, mark the panel as in transition and raise the begin
 * events. The finished state comes only when SetDisplayStatusToTrue or SetDisplayStatusToFalse is
 * called; that updates displayed, clears the transition flag and raises PanelDisplayed or
 * PanelClosed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PnlMovableLinearWithAnimator : MonoBehaviour 
{
	bool displayed = false;
	bool isInTheMiddleOfOpeningOrClosing = false;

	public Animator panelAnim;
	public Action PanelDisplayed;
	public Action PanelClosed;
	public Action PanelBeginDisplayed;
	public Action PanelBeginClosed;

	// Use this for initialization
	void Start () 
	{
		displayed = false;
	}

	public void DisplayPanel(bool val)
	{
		if(val) 
		{
			DisplayPanel();
		}
		else
		{
			HidePanel();
		}
	}

	public void DisplayPanel()
	{
		// Clearing pending hide triggers keeps an earlier hide request from firing after this
		// open.
		panelAnim.ResetTrigger("hide");
		panelAnim.ResetTrigger("instant_hide");
		panelAnim.SetTrigger("open");
		isInTheMiddleOfOpeningOrClosing = true;
		OnPanelBeginDisplayed();
	}

	public void HidePanel()
	{
		// Pending opposite triggers are cleared first so a queued open cannot undo this hide.
		panelAnim.ResetTrigger("open");
		panelAnim.ResetTrigger("instant_display");
		panelAnim.SetTrigger("hide");
		isInTheMiddleOfOpeningOrClosing = true;
		OnPanelBeginClosed();
	}

	public void HidePanelInstantly()
	{
		// Does nothing unless the panel was already reported displayed; it raises PanelBeginClosed
		// but leaves displayed true until SetDisplayStatusToFalse is called.
		if(displayed)
		{
			panelAnim.ResetTrigger("open");
			panelAnim.ResetTrigger("hide");
			panelAnim.SetTrigger("instant_hide");
			isInTheMiddleOfOpeningOrClosing = false;
			OnPanelBeginClosed();
		}
	}

	void OnPanelBeginDisplayed()
	{
		if(PanelBeginDisplayed != null)
		{
			PanelBeginDisplayed();
		}
	}

	void OnPanelBeginClosed()
	{
		if(PanelBeginClosed != null)
		{
			PanelBeginClosed();
		}
	}

	public bool IsDisplayed()
	{
		return displayed;
	}

	public bool IsInTheMiddleOfOpeningOrClosing()
	{
		return isInTheMiddleOfOpeningOrClosing;
	}

	void SetDisplayStatus(bool val)
	{
		displayed = val;
		if(val)
		{
			OnPanelDisplayed();
		}
		else
		{
			OnPanelClosed();
		}
	}

	/// <summary>
	/// Parameterless entry points for reporting the finished state; displayed is changed nowhere
	/// else.
	/// </summary>
	public void SetDisplayStatusToTrue()
	{
		SetDisplayStatus(true);
	}

	public void SetDisplayStatusToFalse()
	{
		SetDisplayStatus(false);
	}

	void OnPanelDisplayed()
	{	
		isInTheMiddleOfOpeningOrClosing = false;
		if(PanelDisplayed != null) 
		{
			PanelDisplayed();
		}
	}

	void OnPanelClosed()
	{
		isInTheMiddleOfOpeningOrClosing = false;
		if(PanelClosed != null) 
		{
			PanelClosed();
		}
	}
}

/*
 * Controls a panel of manual dice-value buttons. Start hides buttons 6 to 11 in single-dice style,
 * and the other methods open, close, show or enable the whole panel through PanelEngine. A
 * separate toggle button shows or hides just the header and buttons group, switching its own label
 * to match.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Xml.Serialization;

public class DiceManual : MonoBehaviour {

	public PnlButtonInputList pnlButtonInputs;
    private CanvasGroup cgAll;
    private RectTransform rect;//can be added in awake too for bit more peformance.
    public CanvasGroup cgHeaderAndButtons;
    public Button btnVisibilityContr;
    public Text txtVisibilityContr;
    public System.Action PanelOpened;
    public System.Action PanelClosed;

	// Use this for initialization
	void Start () {
	    cgAll=GetComponent<CanvasGroup>();
        rect=GetComponent<RectTransform>();

		bool showSixButtons=true;
		if(GameSettings.diceStyle == GameSettings.DiceStyle.SingleDice){
			showSixButtons=false;
		}
		// Indices 6 to 11 are the second half of twelve buttons, so buttons must hold at least 12
		// entries.
		for(int i=6;i<12;i++){
			pnlButtonInputs.buttons[i].gameObject.SetActive(showSixButtons);
		}

        btnVisibilityContr.onClick.AddListener(()=>ShowButtonsPanel());
	}

    public void OpenInputPanel(float delay){
        LeanTween.delayedCall(delay, ()=>{
            PanelEngine.ShowPanelWithScaleAnim(0f, rect, cgAll);
        });
    }

    public void CloseInputPanelWithAnim(){
        PanelEngine.ClosePanelWithScaleAnim(rect, cgAll);
    }

    public void ShowInputPanelInstantly(bool val){
        PanelEngine.SetAllCanvGroupParameters(cgAll,val);
    }

    public void ActivateInputPanel(bool val){
        cgAll.interactable=val;
    }

    private void ShowButtonsPanel(){
        // The group's interactable flag serves as the toggle state: interactable means shown.
        if(cgHeaderAndButtons.interactable){
            ShowHeaderAndButtons(false);
            txtVisibilityContr.text="Show Panel";
        }
        else{
            ShowHeaderAndButtons(true);
            txtVisibilityContr.text="Hide Panel";
        }
    }

    private void ShowHeaderAndButtons(bool val){
        PanelEngine.SetAllCanvGroupParameters(cgHeaderAndButtons, val);
    }

    /// <summary>
    /// Leaves the panel hidden with its inner group shown, so the next open starts with the buttons
    /// visible.
    /// </summary>
    public void Reset(){
        ShowHeaderAndButtons(true);
        ShowInputPanelInstantly(false);
        txtVisibilityContr.text="Hide Panel";
    }
}

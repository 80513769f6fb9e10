/*
 * Wraps an inspector-assigned array of linked buttons: on wake-up it caches each button's Button
 * and child Text, and it re-raises their clicks as one indexed event. Callers address a button by
 * its index into btnList, and txtList and buttons are kept parallel to that array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PnlButtonInputList : MonoBehaviour
{

    // contains ButtonGameBoardObjectLink components that link GameBoardObject assets to UI buttons
    public ButtonGameBoardObjectLink[] btnList; 
    public CanvasGroup cgParent;

    public Button[] buttons;
    Text[] txtList;
    public int btnClickedID;
    public string[] btnInfo;
    public int btnListlength;

    public event Action<int> ButtonClickHandler;

    #region methods ----------------------------------------

    void Awake()
    {
        // The length is read once, so entries added to btnList later get no cached Text or Button
        // and no click subscription.
        btnListlength = btnList.Length;
        txtList = new Text[btnListlength];
        buttons = new Button[btnList.Length];

        for (int i = 0; i < btnListlength; i++)
        {
            // After this subscription, a click on any link runs OnButtonClicked with the int that
            // link raises.
            btnList[i].ButtonClickHandler += OnButtonClicked;
            txtList[i] = btnList[i].gameObject.GetComponentInChildren<Text>();
            buttons[i] = btnList[i].gameObject.GetComponent<Button>();
        }

    }

    void OnButtonClicked(int i)
    {
        // The ID is stored before the event is raised, so listeners that read btnClickedID see the
        // current click.
        btnClickedID = i;
        if (ButtonClickHandler != null)
        {
            ButtonClickHandler(btnClickedID);
        }
    }

    public void SetButtonText(int i, string s)
    {
        txtList[i].text = s;
    }

    public string GetButtonText(int i)
    {
        return txtList[i].text;
    }

    public void SetButtonInteractivity(int i, bool val)
    {
        buttons[i].interactable = val;
    }

    public void SetButtonParentBlockRaycast(bool val)
    {
        // Without a parent CanvasGroup this call does nothing.
        if (cgParent != null)
        {
            cgParent.blocksRaycasts = val;
        }
    }

    public bool GetButtonInteractivity(int i)
    {
        return buttons[i].interactable;
    }

    /// <summary>
    /// This hides the whole button object, whereas SetButtonInteractivity leaves it visible but
    /// disabled.
    /// </summary>
    public void ActivateButton(int i, bool val)
    {
        buttons[i].gameObject.SetActive(val);
    }

    #endregion
}

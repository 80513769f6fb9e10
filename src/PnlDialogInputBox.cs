/*
 * Exposes one dialog through static fields filled in Start, so any code can set its header and
 * text, attach Ok and Cancel actions, and read the entered text. Start must run before any static
 * method is used, or the fields are still null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PnlDialogInputBox : MonoBehaviour {

    public static GameObject panelObj;
    public static Button btnOk;
    public static Button btnCancel;
    public static Text txtInfo;
    public static InputField inpf;

    // Use this for initialization
    void Start () {
        // If several instances exist, the last one to start owns the statics.
        panelObj = gameObject;
        btnOk = transform.Find("BtnOk").GetComponent<Button>();
        btnCancel = transform.Find("BtnCancel").GetComponent<Button>();
        txtInfo = transform.Find("Header").GetComponent<Text>();
        inpf = transform.Find("InputField").GetComponent<InputField>();
    }
	
	// Update is called once per frame
	void Update () {

	}


    public static void AddListenerToButtonOk(Action action)
    {
        // Listeners accumulate across calls until RemoveButtonListener is called.
        btnOk.onClick.AddListener(() =>
        {
            action();
        });
    }

    public static void AddListenerToButtonCancel(Action action)
    {
        btnCancel.onClick.AddListener(() =>
        {
            action();
        });
    }

    public static void RemoveButtonListener()
    {
        // Clears the runtime listeners on both buttons so actions from an earlier use don't fire
        // again.
        btnOk.onClick.RemoveAllListeners();
        btnCancel.onClick.RemoveAllListeners();
    }


    public static void SetHeaderText(string info)
    {
        txtInfo.text = info;
    }

    public static void SetInputFieldText(string txt)
    {
        inpf.text = txt;
    }

    public static string GetInputFieldText()
    {
        // Reads the entered text, not the displayed text component.
        return inpf.text;
    }

}

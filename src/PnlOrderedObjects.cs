/*
 * Hooks up the object build-order panel. It points objOrder at the SlotsController's order both at
 * start and each time the panel closes. It plays a bounce sound when any item drag ends and a
 * double bounce on reset, and it shows a blinking hint when the panel opens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PnlOrderedObjects : MonoBehaviour {
	[HideInInspector]public static List<int> objOrder;
	private PnlOneDirectionBackController panNav;
	public SlotsController slc;
	public GameAudio gAud;
	public Button btnReset;

	public BlinkText infoText;
	public GameObject anchorText;

	void Awake () {
		objOrder = new List<int> ();
		panNav = GetComponent<PnlOneDirectionBackController> ();
		panNav.PanelClosed += OnPanelClosed;
		panNav.PanelOpened += OnPanelOpened;


	}

	void Start () {
		objOrder = GetComponent<SlotsController>().order;
		for(int i = 0; i < slc.itemsInFixedDefaultOrder.Count; i++){
			ObjectItemDragHandler draggableObject = slc.itemsInFixedDefaultOrder [i].GetComponent<ObjectItemDragHandler> ();
			draggableObject.EndDragHandler += PlaySwingSoundOnce;

		}


		btnReset.onClick.AddListener (PlaySwingSoundTwice);

	}

	void OnPanelClosed(){
		objOrder = GetComponent<SlotsController>().order;
		infoText.StopBlinkAnimation ();
	}

	void OnPanelOpened(PanelStandAloneController p, int i){
		infoText.SetTargetObject (anchorText);
		string s = "Drag and drop items in the list\nto change the build priority";
		infoText.DisplayText (s, 0f, 4f, BlinkText.TextAnchoredPos.center);
	}

	void PlaySwingSoundOnce(){
		gAud.PlaySpringBouncedSound (0f, 1f);
	}

	void PlaySwingSoundTwice(){
		// The two bounces, 0.2 s apart, play only when the current order differs from 0, 1, 2, 3,
		// 4, 5, so resetting a list that is already in default order stays silent.
		bool isDefault = slc.order.SequenceEqual(new int[]{ 0, 1, 2, 3, 4, 5 });
		if (!isDefault) {
			gAud.PlaySpringBouncedSound (0f, 1f);
			gAud.PlaySpringBouncedSound (0.2f, 1f);
		}
	}
}

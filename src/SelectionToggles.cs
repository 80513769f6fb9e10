/*
 * Wraps an array of toggles, optionally tied into one ToggleGroup, and keeps selection as the list
 * of indices that are on. Any toggle change rebuilds selection before raising
 * SelectionToggleValueChanged, so listeners read an up-to-date list. selection stays null until
 * Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionToggles : MonoBehaviour {

	public ToggleGroup togGroup;
	public Toggle[] togSelections;
	private bool grouped;
	private int ntog;

	public List<int> selection {get; private set;}

	public event System.Action SelectionToggleValueChanged;

	void Start(){
		if (togGroup != null) {
			grouped = true;
		}
		ntog = togSelections.Length;
		selection = new List<int> ();


		for (int i = 0; i < ntog; i++) {
			togSelections[i].onValueChanged.AddListener(OnSelectionToggleValueChanged);
			if (grouped) {
				togSelections [i].group = togGroup;
			}
		}
	}
		
	/// <summary>
	/// In grouped mode only the first toggle found on is kept, so selection has at most one entry.
	/// </summary>
	void GetSelection(){
		selection = new List<int> ();
		int id = 0;
		for (int i = 0; i < ntog; i++) {
			if (togSelections [i].isOn) {
				selection.Add (i);
				if (grouped) {
					break;
				}
			}
			id++;
		}

	}



	/// <summary>
	/// Out-of-range indices are ignored. A real change fires onValueChanged and so also the event.
	/// </summary>
	public void SetSelection(int sid, bool val){
		if (sid >= 0 && sid < ntog) {
			togSelections [sid].isOn = val;
		}
	}

	public void OnSelectionToggleValueChanged(bool val){
		GetSelection ();
		if (SelectionToggleValueChanged != null) {
			SelectionToggleValueChanged ();
		}
	}

	public void UnselectAll(){
		if (grouped) {
			// A group that forbids switching off is left unchanged.
			if (togGroup.allowSwitchOff) {
				togGroup.SetAllTogglesOff ();
			}
		} else {
			for (int i = 0; i < ntog; i++) {
				togSelections [i].isOn = false;
			}
		}
	}

	public void SelectAll(){
		// Grouped toggles allow only one on, so this does nothing for them.
		if (!grouped) {
			foreach (Toggle tog in togSelections) {
				tog.isOn = true;
			}
		}
	}
}

/*
 * Shows its panels only in one orientation: portrait when portraitAsDefault is set, landscape
 * otherwise. The check runs at start and again whenever the RectTransform's size changes.
 */
using UnityEngine;

public class ScreenOrientationDependentPanel : MonoBehaviour {


	public bool portraitAsDefault;
	public GameObject[] panels;

	void Start () {
		UpdateNavContrBackgVisibility ();
	}
		
	void OnRectTransformDimensionsChange(){
		UpdateNavContrBackgVisibility ();
	}

	void UpdateNavContrBackgVisibility(){
		if (portraitAsDefault) {

			// A square screen counts as portrait, since only width > height means landscape.
			if (Screen.width > Screen.height) {
				//landscape
				foreach(GameObject panel in panels) {
					panel.SetActive(false);
				}
			} else {
				//portrait
				foreach(GameObject panel in panels) {
					panel.SetActive(true);
				}
			}

		} else {

			if (Screen.width > Screen.height) {
				//landscape

				foreach(GameObject panel in panels) {
					panel.SetActive(true);
				}
			} else {
				//portrait
				foreach(GameObject panel in panels) {
					panel.SetActive(false);
				}
			}
		}
	}

}

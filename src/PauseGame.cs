using UnityEngine;
using UnityEngine.UI;

public class PauseGame : MonoBehaviour {

	public Toggle togPause;

	// Use this for initialization
	void Start () {
		togPause.onValueChanged.AddListener( Pause );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Pause( bool val ) {
		
		int timeScale = 0;
		if( ! val ) {
			timeScale = 1;
		}

		// val true pauses (timeScale 0); false restores normal speed 1, not any earlier custom
		// scale.
		Time.timeScale = timeScale;

	}
}

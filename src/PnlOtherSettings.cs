/*
 * Manages the sound on/off setting. It restores the choice from PlayerPrefs at start and updates
 * the label and GameSettings.playSound whenever the toggle changes. It writes the choice back when
 * the panel closes, and each frame it pauses or resumes the music source to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlOtherSettings : MonoBehaviour {
	public PnlOneDirectionBackController panNav;
	public Toggle togSoundOnOff;
	public Text txtSoundOnOff;

	private int playSoundInt;

	public AudioSource audSrc;
	public CanvasGroup cgLeavesOrnament;

	void Awake () {
		togSoundOnOff.onValueChanged.AddListener (OnToggleSoundOnOffValueChanged);
		panNav.PanelClosed += OnPanelClosed;
		panNav.PanelOpened += OnPanelOpened;
	}

	void Start () {

		// The stored value is forced to 0 or 1, with 1 as the default: -3 becomes 3 and then 1,
		// while 0 stays off.
		playSoundInt = Mathf.Abs (PlayerPrefs.GetInt ("PlaySoundInt", 1)); 
		playSoundInt = playSoundInt < 2 ? playSoundInt : 1;

		togSoundOnOff.isOn = playSoundInt > 0 ? true : false;
	}

	void OnToggleSoundOnOffValueChanged(bool val){
		txtSoundOnOff.text = val ? "On" : "Off";
		playSoundInt = val? 1 : 0;
		Debug.Log ("PlaySoundInt = " + playSoundInt.ToString());
		GameSettings.playSound = val;



	}

	void OnPanelClosed(){
		Debug.Log ("PlaySoundInt = " + playSoundInt.ToString());
		PlayerPrefs.SetInt ("PlaySoundInt", playSoundInt);
	}

	void OnPanelOpened(PanelStandAloneController p, int i){
		cgLeavesOrnament.alpha = 1f;
	}

	void Update(){
		if (GameSettings.playSound && !audSrc.isPlaying) {
			audSrc.UnPause ();
		} else if (!GameSettings.playSound && audSrc.isPlaying) {
			audSrc.Pause ();
		}
	}
}

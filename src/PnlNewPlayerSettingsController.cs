/*
 * Drives the player settings form used both to create a new player and to edit an existing one. It
 * wraps a PanelInputBoxController for the name, keeps the chosen colour in colorID and the
 * automatic flag in a toggle, and shows a pop-up of colour buttons. Tapping the player image
 * animates the pop-up in, and picking a colour sets colorID and the image sprite, pulses the
 * image, plays a sound and animates the pop-up out. OpenPanel must be called on each opening to
 * load either defaults or an existing player's values. Escape closes the pop-up first if it is
 * open, and otherwise cancels the form.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PanelInputBoxController))]
public class PnlNewPlayerSettingsController : MonoBehaviour {
	public Button btnPlayerColorInput;
	public Image imgPlayer;
	public PanelInputBoxController pnlInput;

	public BlinkText infoText;

	public Toggle togAuto;
	public SelectionButtons selBtns;

	public PnlOneDirectionBackController pnlAutoInfo;
	public ScrollRect scrAutoInfo;

	private CanvasGroup cgSelBtns;
	private RectTransform rectrSelBtns;
	private Image imgSelBtns;
	private Button btnSelBtns;
	/// <summary>
	/// True from the moment the colour pop-up starts opening until CloseColorSelection runs; the
	/// Escape handler uses it to decide what to close.
	/// </summary>
	private bool selectingColor;

	public int colorID;
	public float scaleVal;
	public float scaleTime;

	/// <summary>
	/// Six colour ids listed twice, so a button index from 0 to 11 maps to a colour through
	/// colorList[i], and the entry after the first match of any id is still in range: colorID 5 is
	/// found at index 5, and colorList[6] gives 0.
	/// </summary>
	private int[] colorList = new int[]{ 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 5 };

	public Button btnAutoInfo;

	void Awake () {
		cgSelBtns = selBtns.gameObject.GetComponent<CanvasGroup> ();
		rectrSelBtns = selBtns.gameObject.GetComponent<RectTransform> ();
		imgSelBtns = selBtns.gameObject.GetComponent<Image> ();
		btnSelBtns = selBtns.gameObject.GetComponent<Button> ();

		btnPlayerColorInput.onClick.AddListener(ShowColorSelection);
		btnPlayerColorInput.onClick.AddListener (()=>{GameAudio.instance.PlayBlobSound(0f, 1f);});

		// The four handlers run in this order on each colour pick: pulse the image, store the
		// colour, play the sound, then animate the pop-up closed.
		selBtns.ButtonClicked += (x)=>{HighlightColorChange();};
		selBtns.ButtonClicked += SetPlayerColor;
		selBtns.ButtonClicked += (x)=>{GameAudio.instance.PlayBlobSound(0f, 1f);};
		selBtns.ButtonClicked += (x) => {CloseColorSelection();};

		// Clicking the pop-up's own background closes it without changing the colour.
		btnSelBtns.onClick.AddListener (CloseColorSelection);

		btnAutoInfo.onClick.AddListener (()=>{PanelEngine.ShowPanelWithScaleAnimWithAction(0.0f, pnlAutoInfo.GetComponent<RectTransform>(), pnlAutoInfo.GetComponent<CanvasGroup>(),()=>{
				scrAutoInfo.verticalNormalizedPosition = 1f;});
		});

		pnlAutoInfo.ButtonBackClicked += ()=>{ PanelEngine.ClosePanelWithScaleAnim(pnlAutoInfo.GetComponent<RectTransform>(), pnlAutoInfo.GetComponent<CanvasGroup>());
			Debug.Log ("Btn Back Clicked");
		};




		pnlInput.SetCharacterLimit (GameSettings.charLimPlayerName);
		// These assignments replace any Inspector values for the pulse that HighlightColorChange
		// plays.
		scaleVal = 1.1f;
		scaleTime = 0.2f;

	}

	void Start(){
		PanelEngine.EscapeKeyPressedOnPanelNewPlayerSettings += OnEscapeKeyPressedOnPanelNewPlayerSettings;


	}

	void OnDestroy(){
		PanelEngine.EscapeKeyPressedOnPanelNewPlayerSettings -= OnEscapeKeyPressedOnPanelNewPlayerSettings;
	}

	public int GetColorID(){
		return colorID;
	}

	public bool GetAuto(){
		return togAuto.isOn;
	}

	void SwitchPlayerColor(){
		int i = System.Array.FindIndex (colorList, x => x == colorID);
		btnPlayerColorInput.image.sprite = GameSettings.playersSprite [colorList [i + 1]];
		colorID = colorList [i + 1];

	}

	void SetPlayerColor(int i){
		btnPlayerColorInput.image.sprite = GameSettings.playersSprite [colorList [i]];
		colorID = colorList [i];
	}

	public void OpenPanel(int i, PanelStandAloneController ps, string header, string content, InputFilter f){
		pnlInput.SetCharacterLimit (GameSettings.charLimPlayerName);
		pnlInput.OpenPanel(ps, header, content, PanelInputBoxController.MasterPanelMode.Closed, f);

		infoText.SetTargetObject (btnPlayerColorInput.gameObject);
		infoText.DisplayText ("Tap the player's image\nto change the player's color", 0.3f, BlinkText.TextAnchoredPos.above);


		// An index of -1 means a new player, with colour 0 and automatic off; any other index
		// copies the values of the saved player at that index.
		if (i == -1) {
			btnPlayerColorInput.image.sprite = GameSettings.playersSprite [0];
			togAuto.isOn = false;
			colorID = 0;
		}
		else {
			colorID = GameSettings.players.theList [i].playerColorID;
			btnPlayerColorInput.image.sprite = GameSettings.playersSprite [colorID];
			togAuto.isOn = GameSettings.players.theList [i].automatic;
		}

		// The pop-up starts hidden and ignores clicks until ShowColorSelection runs.
		cgSelBtns.alpha = 0f;
		imgSelBtns.raycastTarget = false;
		pnlInput.EmptyInputHandler += ThrowEmptyInputWarning;
		pnlInput.InvalidInputHandler += ThrowInvalidInputWarning;

	}

	void ThrowEmptyInputWarning(){
		infoText.SetTargetObject (pnlInput.content.gameObject);
		infoText.DisplayText ("Input Error. Please type a name.", BlinkText.TextAnchoredPos.below);
	}

	void ThrowInvalidInputWarning(){
		infoText.SetTargetObject (pnlInput.content.gameObject);
		infoText.DisplayText ("Input Error. Name already exists.\n Please try another name.", BlinkText.TextAnchoredPos.below);
	}



	public void ShowColorSelection(){

		selectingColor = true;

		// The pop-up jumps to 70% scale, then fades in while growing to 110% over 0.3 s. It
		// settles to 100% over 0.2 s, and it becomes interactive only after the first 0.3 s.
		LeanTween.scale (rectrSelBtns,new Vector2(0.7f, 0.7f), 0f);
		float animDuration = 0.3f;

		LeanTween.value (rectrSelBtns.gameObject, 0f, 1f, animDuration).setOnUpdate ((float x) => {
			cgSelBtns.alpha = x;
		});
		LeanTween.scale (rectrSelBtns, new Vector2(1.1f, 1.1f), animDuration);
		LeanTween.delayedCall (animDuration, () => {
			LeanTween.scale (rectrSelBtns, new Vector2(1f, 1f), 0.2f);});
		LeanTween.delayedCall (animDuration, () => {
			PanelEngine.SetAllCanvGroupParameters (cgSelBtns, true);
		});
		LeanTween.delayedCall (animDuration, () => {
			imgSelBtns.raycastTarget = true;
		});






	}

	public void CloseColorSelection(){
		selectingColor = false;
		// Clicks are turned off at once, so a second pick cannot land during the 0.5 s exit: 0.2 s
		// growing to 110%, then 0.3 s shrinking to 70% while fading out.
		imgSelBtns.raycastTarget = false;
		float animDuration1 = 0.2f;
		LeanTween.scale (rectrSelBtns, new Vector2(1.1f, 1.1f), animDuration1);
		float animDuration2 = 0.3f;
		LeanTween.delayedCall (animDuration1, () => {
			LeanTween.scale (rectrSelBtns, new Vector2 (0.7f, 0.7f), animDuration2);});
		LeanTween.delayedCall (animDuration1, () => {
			LeanTween.value (rectrSelBtns.gameObject, 1f, 0f, animDuration2).setOnUpdate ((float x) => {
				cgSelBtns.alpha = x;
			});
		});
		LeanTween.delayedCall (animDuration1 + animDuration2, () => {
			PanelEngine.SetCGRaycastBlockability (cgSelBtns, false);
		});


	}

	void OnEscapeKeyPressedOnPanelNewPlayerSettings(){
		if (selectingColor) {
			CloseColorSelection ();
		}
		else {
			pnlInput.btnCancel.onClick.Invoke ();
		}
	}

	void HighlightColorChange(){
		// Scales up to scaleVal over scaleTime, and the second tween waits scaleTime before
		// scaling back down, so with 1.1 and 0.2 the pulse lasts 0.4 s.
		LeanTween.scale (imgPlayer.gameObject, new Vector3 (scaleVal, scaleVal, 1f), scaleTime);
		LeanTween.scale (imgPlayer.gameObject, new Vector3 (1f, 1f, 1f), scaleTime).setDelay(scaleTime);
	}


}

/*
 * Drives a pop-up panel that shows a player's name, colour sprite and a hidden task text.
 * ShowPanelAnimScale resets the text to a tap prompt and fades and pops the panel in. Tapping the
 * text reveals the task stored by SetTaskToDo, and only then enables the OK button, whose click
 * runs ClosePanelAnimScale. PanelShown and PanelClosed fire as soon as the opening or closing call
 * is made, not when its animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewPunDialogBox : MonoBehaviour {
	private RectTransform rect;
	private CanvasGroup canvGroup;

	public event System.Action PanelShown;		
	public event System.Action PanelClosed;

	public Button btnOk;
	public Game gameObj;
	public Image imgPlayer;
	public Button btnTextRewPun;

	private CanvasGroup cg_btnOk;
	private Text textRewPun;
		
	public Text txtPlayerName;

	public ScrollRect srect_TaskText;

	private Game gm;

	private string taskToDo;

	private string defaultText = " You are punished!\nTap here to see your punishment!";
	
	void Awake() {
		canvGroup = GetComponent<CanvasGroup> ();
		rect = gameObject.GetComponent<RectTransform> ();
		textRewPun = btnTextRewPun.GetComponent<Text> ();
		//button ok
		btnOk.onClick.AddListener (() => ClosePanelAnimScale());

		// The three listeners run in order on each tap: show the stored task, unlock OK, then play
		// the click sound.
		btnTextRewPun.onClick.AddListener (() => DisplayTask(taskToDo));
		btnTextRewPun.onClick.AddListener (() => ShowButtonOK(true));
		btnTextRewPun.onClick.AddListener (() => GameAudio.instance.PlayClick02Sound(0f,1f));

		cg_btnOk = btnOk.GetComponent<CanvasGroup>();
		

	}	

	// Use this for initialization
	void Start () {
		// OK stays disabled until the task text has been tapped.
		ShowButtonOK (false);
	}
		
	IEnumerator Cor_ShowPanelAnimScale(float delay){

		// The part before the first yield runs inside StartCoroutine, so the panel snaps to 70%
		// size and shows the prompt at once. Only after delay seconds does it fade in over 0.3 s
		// while growing to 110%, then settle to 100% over 0.2 s.
		LeanTween.scale (rect, new Vector2 (0.7f, 0.7f), 0f);
		DisplayTask(defaultText);
		yield return new WaitForSeconds (delay);

		float animDuration = 0.3f;
		LeanTween.value (gameObject, 0f, 1f, animDuration).setOnUpdate ((float x) => {
			canvGroup.alpha = x;
		});			
		LeanTween.scale (rect, new Vector2 (1.1f, 1.1f), animDuration);
		LeanTween.delayedCall (animDuration, () => LeanTween.scale (rect, new Vector2 (1f, 1f), 0.2f));
		LeanTween.delayedCall (animDuration, () => PanelEngine.SetAllCanvGroupParameters (canvGroup, true));
			
	}


	public void ShowPanelAnimScale(float delay){
		
		StartCoroutine(Cor_ShowPanelAnimScale(delay));

		// Runs right after the coroutine starts, so listeners are told before the delay and the
		// fade have elapsed.
		OnPanelShown ();

	}

	/// <summary>
	/// Closing takes 0.5 s: a 0.2 s bounce to 110%, then a 0.3 s shrink to 70% with a fade out.
	/// Only at 0.5 s are raycasts released and the prompt text restored.
	/// </summary>
	public void ClosePanelAnimScale(){
		//close
		float animDuration1 = 0.2f;
		LeanTween.scale (rect, new Vector2 (1.1f, 1.1f), animDuration1);
		float animDuration2 = 0.3f;
		LeanTween.delayedCall (animDuration1, () => LeanTween.scale (rect, new Vector2 (0.7f, 0.7f), animDuration2));

		LeanTween.delayedCall (animDuration1, () => LeanTween.value (gameObject, 1f, 0f, animDuration2).setOnUpdate ((float x) => {
			canvGroup.alpha = x;
		}));
		LeanTween.delayedCall (animDuration1 + animDuration2, () => PanelEngine.SetCGRaycastBlockability(canvGroup, false));
		LeanTween.delayedCall (animDuration1 + animDuration2, () => ResetTaskText());

		OnPanelClosed ();

	}

	public void DisplayPanel(bool val){
		PanelEngine.SetCGAlphaAndRaycastBlockability (canvGroup, val);
	}


	public void SetPlayerInfo(GamePlayer player){
		SetPlayerImage(player.playerColorID);
		SetPlayerName(player.name);
	}

	private void SetPlayerImage(int colorIndex){
		// colorIndex must be a valid index into GameSettings.playersSprite.
		imgPlayer.sprite = GameSettings.playersSprite [colorIndex];
	}

	private void SetPlayerName(string strname){
		// The name must not be null; it is shown upper-cased.
		txtPlayerName.text = strname.ToUpper();
	}

	private void OnPanelShown(){
		ShowButtonOK (false);
		// Scrolls the task text back to its top each time the panel is shown.
		srect_TaskText.verticalNormalizedPosition = 1f;
		
		if (PanelShown != null) {
			PanelShown ();
		}
	}

	private void OnPanelClosed(){
		if (PanelClosed != null) {
			PanelClosed ();
		}
	}

	public void SetTaskToDo(string task){
		// The prefix is added here, so the stored string is exactly what a tap displays.
		taskToDo = "Your punishment:\n" + task;
	}
		
	private void DisplayTask(string str){
		textRewPun.text = str;
	}

	private void ResetTaskText(){
		textRewPun.text = defaultText;
	}
		
	private void ShowButtonOK(bool val){
		btnOk.interactable = val;
	}
}

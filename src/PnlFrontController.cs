/*
 * Runs the front panel: it fades in the audio on wake and replays three decorative animations on
 * staggered timers. The exit button opens a yes/no prompt whose OK handler destroys the ad objects
 * and quits. Whenever panNav reports a panel opened, it hides the leaves ornament and both banner
 * ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlFrontController : MonoBehaviour 
{
	public PanelStandAloneController panNav;
	public CanvasGroup pnlFront;
	public CanvasGroup pnlGameSetting;

	public Button btnExit;
	public AudioSource gAudSrc;

	public CanvasGroup cgLeavesOrnament;
	public Animation snakeSwingingAnim;
	public Animation ladderSwingingAnim;
	public Animation diceRotateAnim;

	public PnlYesOrNoDialogBox inpYesNo;

	void Awake()
	{
		btnExit.onClick.AddListener(OnBtnExitClicked);
		StartCoroutine(AudioFading.FadeIn(this.gAudSrc, 3f));
		panNav.PanelOpened += OnPanelOpened;
	}

	void Start ()
	{
		// Each animation restarts on its own period after its own delay, e.g. the snake plays at
		// 0.5 s, 8.5 s, 16.5 s and so on.
		InvokeRepeating("PlaySnakeSwingingAnim", 0.5f, 8f );
		InvokeRepeating("PlayLadderSwingingAnim", 1.4f, 5f );
		InvokeRepeating("PlayDiceRotateAnim", 0.7f, 7f );
	}

	public void OnBtnExitClicked()
	{
		DisplayExitConfirmation();
	}

	public void DisplayExitConfirmation()
	{
		inpYesNo.OpenPanel(panNav,
			"Exit Game?",
			PanelInputBoxController.MasterPanelMode.Freezed);
		// ExitGame runs only if OK is chosen in the dialog opened just above.
		inpYesNo.ButtonOkClicked += ExitGame;
	}

	public void ExitGame()
	{
		AdManager.instance.bannerAdBottom.Destroy();
		AdManager.instance.bannerAdTop.Destroy();
		AdManager.instance.interstitialAd.Destroy();
		Application.Quit();
	}

	public void OnBtnSettingClicked()
	{
		PanelEngine.ShowPanelWithScaling(pnlFront, false);
		PanelEngine.ShowPanelWithScaling(pnlGameSetting, true);
	}

	void OnPanelOpened(PanelStandAloneController p, int i)
	{
		cgLeavesOrnament.alpha = 0;
		AdManager.instance.HideBannerAdBottom();
		AdManager.instance.HideBannerAdTop();
	}

	void PlaySnakeSwingingAnim()
	{
		snakeSwingingAnim.Play();
	}

	void PlayLadderSwingingAnim()
	{
		ladderSwingingAnim.Play();
	}

	void PlayDiceRotateAnim()
	{
		diceRotateAnim.Play();
	}
}

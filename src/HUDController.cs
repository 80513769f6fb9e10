using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The bar at the top of the screen: the player in turn, and from the first roll on its health
/// and the steps of the last roll. It slides up out of view and back down.
/// </summary>
public class HUDController : MonoBehaviour {

	public Text txtPlayerName;
	public Image imgPlayer;
	public Text txtHealth;
	public Text txtSteps;
	public CanvasGroup cgScoringInfo; // health and steps

	public bool scoreMode = false;
	public float hudScrollSpeedInTime = 0.3f; // one slide, up or down
	public float rectVisibleRelHeight = 0.15f; // share of the screen height the bar covers
	public float tc; // time since the scorecard was drawn; setting it to 0 redraws it

	private RectTransform rect;
	private CanvasGroup cg;
	private Vector2 posShown;
	private Vector2 posHidden;
	private GamePlayer player;

	void Awake () {
		rect = GetComponent<RectTransform>();
		cg = GetComponent<CanvasGroup>();
		posShown = rect.anchoredPosition;
		posHidden = posShown + new Vector2(0f, rect.rect.height);
		PanelEngine.SetCGAlpha(cgScoringInfo, false);
	}

	void Update () {
		if (tc == 0f) {
			UpdateCurrentPlayerScore();
		}
		tc += Time.deltaTime;
	}

	public void MoveHUDDown(float delay) {
		StartCoroutine(Slide(delay, 1f));
	}

	public void MoveHUDUp(float delay) {
		StartCoroutine(Slide(delay, 0f));
	}

	public void MoveHUDUpInstantly() {
		SetSlide(0f);
	}

	public void SetHUDBlockRaycast(bool val) {
		cg.blocksRaycasts = val;
	}

	public void SetHUDPlayerInstantly(GamePlayer p) {
		player = p;
		txtPlayerName.text = p.name;
		imgPlayer.sprite = GameSettings.playersSprite[p.playerColorID];
		UpdateCurrentPlayerScore();
	}

	public void SetHUDPlayerWithDelay(float delay, GamePlayer p) {
		LeanTween.delayedCall(delay, () => {
			SetHUDPlayerInstantly(p);
		});
	}

	// The bar slides up, changes to the next player and slides back down.
	public void UpdateHUD(float delay, GamePlayer next) {
		StartCoroutine(Cor_UpdateHUD(delay, next));
	}

	public void UpdateCurrentPlayerScore() {
		txtHealth.text = player.health.ToString();
	}

	public void SwitchHUDModeToPlayerScoringInfo() {
		scoreMode = true;
		PanelEngine.SetCGAlpha(cgScoringInfo, true);
	}

	public void SetSteps(int steps) {
		txtSteps.text = steps.ToString();
	}

	public void HighlightTextScoreByScaling(float delay) {
		LeanTween.scale(txtSteps.gameObject, new Vector3(1.5f, 1.5f, 1f), 0.2f).setDelay(delay);
		LeanTween.scale(txtSteps.gameObject, new Vector3(1f, 1f, 1f), 0.2f).setDelay(delay + 0.2f);
	}

	private IEnumerator Cor_UpdateHUD(float delay, GamePlayer next) {
		yield return Slide(delay, 0f);
		SetHUDPlayerInstantly(next);
		yield return Slide(0f, 1f);
	}

	// shown: 1 down in view, 0 up out of view. The slide starts from where the bar is after the delay.
	private IEnumerator Slide(float delay, float shown) {
		yield return new WaitForSeconds(delay);
		float from = cg.alpha;
		for (float t = 0f; t < hudScrollSpeedInTime; t += Time.deltaTime) {
			SetSlide(Mathf.Lerp(from, shown, t / hudScrollSpeedInTime));
			yield return null;
		}
		SetSlide(shown);
	}

	// The bar fades as it slides, so its alpha also tells how far down it is.
	private void SetSlide(float shown) {
		cg.alpha = shown;
		rect.anchoredPosition = posHidden + (posShown - posHidden) * shown;
	}
}

/*
 * Shows a text panel beside a target UI object for a limited time, fading it in and out through
 * the CanvasGroup on the same object. DisplayText stops any running cycle, sets the text, re-reads
 * panel and target sizes, positions the panel, then schedules a fade-in, a fade-out and a final
 * stop as LeanTween calls on unscaled time. The ids of those calls are kept so that
 * StopBlinkAnimation can cancel them. The blinking flag is shared with the Animator path:
 * DisplayTextWithAnimator does nothing while it is set, and SetBlinkingToFalse clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkText : MonoBehaviour {

	public enum TextAnchoredPos { center = 0, above = 1, below = 2, right = 3, left = 4 };

	public Transform parentDefault;

	public GameObject targetObject;
	public float blinkStartDelay;
	public float blinkTransDur;
	public float textVisibleDur;
	/// <summary>
	/// These fallbacks are applied in Start when textVisibleDur is zero, and again after every
	/// stop. Inspector values for the three public timings therefore last only until the first
	/// stop.
	/// </summary>
	private float blinkStartDelay_default		= 0f;
	private float blinkTransDur_default			= 0.5f;
	private float textVisibleDur_default		= 2f;
	private TextAnchoredPos tap_default			= TextAnchoredPos.center;

	public Animator animator;
	public string textToBeDisplayed;
	private Text theText;					// Text component
	private CanvasGroup cgText;			// fade in/out text
	private Vector3 targetPos;				// which position does the object has where the textbox will be placed?
	public Transform targetParent;

	private float targetHeight;
	private float targetWidth;
	private float textHeight;
	private float textWidth;
	public float space;
	private bool blinking;

	/// <summary>
	/// These are the LeanTween ids of the pending fade-in, fade-out and final stop, kept so that a
	/// stop or a new DisplayText can cancel them before they fire.
	/// </summary>
	private int blinkStartLTDescrID;
	private int blinkEndLTDescrID;
	private int blinkOffLTDescrID;

	private float scale;

	// Use this for initialization
	void Start () {
		theText = gameObject.GetComponentInChildren<Text>();
		cgText = gameObject.GetComponent<CanvasGroup>();

		// A visible time of zero counts as unset and replaces all three timings, including a
		// nonzero start delay or fade time.
		if (textVisibleDur == 0)
			SetDefaultBlinkingParameters();

		if (targetObject != null) {
			UpdateTargetObjectProperties();
		}
		UpdateTextPanelProperties();

		// Start sets scale to 1, so a SetScale call made before Start is overwritten.
		scale = 1;
	}

	private void SetDefaultBlinkingParameters() {
		blinkStartDelay			= blinkStartDelay_default;
		blinkTransDur				= blinkTransDur_default;
		textVisibleDur				= textVisibleDur_default;
	}

	public void SetTargetObject(GameObject go) {
		targetObject = go;
		UpdateTargetObjectProperties();
	}

	public void SetTargetObjectAndTextParent(GameObject go, Transform parentTransform) {
		targetObject = go;
		UpdateTargetObjectProperties();
	}

	private void UpdateTargetObjectProperties() {
		// The target must have a RectTransform. The cached values go stale once the target moves
		// or resizes, which is why DisplayText calls this again.
		targetHeight = targetObject.GetComponent<RectTransform>().rect.height;
		targetWidth = targetObject.GetComponent<RectTransform>().rect.width;
		targetParent = targetObject.GetComponent<Transform>().parent;
		targetPos = targetObject.GetComponent<Transform>().localPosition;
	}

	private void SetTextUI() {
		theText.text = textToBeDisplayed;
	}

	private void UpdateTextPanelProperties() {
		// Forcing a layout pass makes the rect reflect the text just assigned, rather than the
		// size of the previous text.
		Canvas.ForceUpdateCanvases();
		textHeight = gameObject.GetComponent<RectTransform>().rect.height;
		textWidth = gameObject.GetComponent<RectTransform>().rect.width;
	}

	public void StopBlinkAnimation() {
		LeanTween.cancel(blinkStartLTDescrID);
		LeanTween.cancel(blinkEndLTDescrID);
		LeanTween.cancel(blinkOffLTDescrID);
		// Alpha drops to zero at once instead of fading, and the panel returns under parentDefault
		// at the last cached targetPos.
		cgText.alpha = 0;
		blinking = false;
		PlaceTextPanel(parentDefault, TextAnchoredPos.center);
		SetDefaultBlinkingParameters();
	}

	public void SetScale(float s) {
		scale = s;
	}

	/* Display Text with affiliation to target objects (e.g. display texts with player, field, button, dice roller etc.)
	 * str = to be displayed text
	 * delay = blinking starts with delay (default = 0)
	 * visDur = length of displaying the text (default = 2 sec)
	 * tap = text is placed left, right, above, below or center of the target object. Center only for background block as target object (default = center)
	 */

	public void DisplayText(string str, float delay, float visDur, TextAnchoredPos tap) {
		// Cancelling first makes a second call restart the cycle, so the old fade-out cannot cut
		// the new text short. The stop also resets the timings, so blinkTransDur is always 0.5
		// from here on.
		StopBlinkAnimation();

		// laeuft momentan nur, weil TextPanel immer neues Child Panel und nicht ein existierendes verwendet (Object.Instantiate)
		GetComponent<Transform>().localScale = new Vector3(scale, scale, 1f);

		blinking = true;
		textToBeDisplayed = str;
		SetTextUI();

		blinkStartDelay = delay;
		textVisibleDur = visDur;

		UpdateTextPanelProperties();
		UpdateTargetObjectProperties();

		PlaceTextPanel(tap);
			
		// Example with delay 1, blinkTransDur 0.5 and visDur 2: the fade-in runs from 1 to 1.5 s,
		// the fade-out from 3 to 3.5 s, and the stop fires at 4 s. All three keep running while
		// Time.timeScale is zero.
		blinkStartLTDescrID = LeanTween.value(this.gameObject, 0f, 1f, blinkTransDur).setDelay(delay).setOnUpdate((float val) => {
			cgText.alpha = val;
		}).setIgnoreTimeScale(true).id;

		blinkEndLTDescrID = LeanTween.value(this.gameObject, 1f, 0f, blinkTransDur).setDelay(delay + textVisibleDur).setOnUpdate((float val) => {
			cgText.alpha = val;
		}).setIgnoreTimeScale(true).id;

		blinkOffLTDescrID = LeanTween.delayedCall(delay + textVisibleDur + 2 * blinkTransDur, () => {
			StopBlinkAnimation();
		}).setIgnoreTimeScale(true).id;
	}

	public void DisplayText(string str, float delay, TextAnchoredPos tap) {
		DisplayText(str, delay, textVisibleDur_default, tap);
	}

	public void DisplayText(string str, float delay) {
		DisplayText(str, delay, textVisibleDur_default, tap_default);
	}

	public void DisplayText(string str, float delay, float visDur) {
		DisplayText(str, delay, visDur, tap_default);
	}

	public void DisplayText(string str, TextAnchoredPos tap) {
		DisplayText(str, 0, textVisibleDur_default, tap);
	}

	public void DisplayText(string str) {
		DisplayText(str, 0, textVisibleDur_default, tap_default);
	}

	public void DisplayTextWithAnimator(TextAnchoredPos tap) {
		// No tweens are scheduled here, so blinking stays set and repeated calls do nothing until
		// SetBlinkingToFalse runs.
		if (!blinking && animator != null) {

			UpdateTextPanelProperties();
			UpdateTargetObjectProperties();
			PlaceTextPanel(tap);

			blinking = true;
			animator.SetTrigger("showtext");
		}
	}

	public void HideTextWithAnimator() {
		// This call runs on scaled time and its id is not stored, so StopBlinkAnimation does not
		// cancel it.
		LeanTween.delayedCall(textVisibleDur, () => {
			animator.SetTrigger("hidetext");
		});
	}

	public void SetBlinkingToFalse() {
		blinking = false;
	}

	private void PlaceTextPanel(TextAnchoredPos relpos) {
		PlaceTextPanel(targetParent, relpos);
	}

	private void PlaceTextPanel(Transform parentTransform, TextAnchoredPos relpos) {

		// Offsets put the panel's center just past the target's edge. For example, above with
		// textHeight 40, targetHeight 100 and space 10 gives y = 20 + 50 + 10 = 80. Halves are
		// used because both rects are taken as measured from centered pivots.
		Vector3 relative_position_text = Vector3.zero;

		if (relpos == TextAnchoredPos.center)
			relative_position_text = new Vector3(0f, 0f, 0f);

		else if (relpos == TextAnchoredPos.above) {
			float y = 0.5f * textHeight + 0.5f * targetHeight + space;
			relative_position_text = new Vector3(0f, y, 0f);
		}
		else if (relpos == TextAnchoredPos.below) {
			float y = 0.5f * textHeight + 0.5f * targetHeight + space;
			relative_position_text = new Vector3(0f, -y, 0f);
		}
		else if (relpos == TextAnchoredPos.left) {
			float x = 0.5f * textWidth + 0.5f * targetWidth + space;
			relative_position_text = new Vector3(-x, 0f, 0f);
		}
		else if (relpos == TextAnchoredPos.right) {
			float x = 0.5f * textWidth + 0.5f * targetWidth + space;
			relative_position_text = new Vector3(x, 0, 0f);
		}

		// parent must change for getting this characteristic
		gameObject.GetComponent<Transform>().SetParent(parentTransform);
		// targetPos is the target's local position in its own parent. It therefore lines up only
		// when parentTransform is that same parent, as in the one-argument overload.
		gameObject.GetComponent<Transform>().localPosition = targetPos + relative_position_text;
	}

	public bool IsBlinking() {
		return blinking;
	}

}

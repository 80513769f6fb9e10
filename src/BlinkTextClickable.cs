/*
 * Shows text near a target object for a limited time and also acts as a click-to-dismiss overlay.
 * The Image on this object blocks raycasts only while the text is fully shown, and the Button on
 * this object ends the cycle when clicked. DisplayText stops any running cycle, sets and measures
 * the text, and moves the CanvasGroup object next to the target. It then schedules a fade-in,
 * raycast blocking on, blocking off, a fade-out and a final stop; StopBlinkAnimation cancels all
 * five by their stored ids. The panel is never reparented, and the blinking flag is shared with
 * the Animator path.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkTextClickable : MonoBehaviour {

	public enum TextAnchoredPos { center = 0, above = 1, below = 2, right = 3, left = 4 };

	public GameObject targetObject;
	public float blinkStartDelay;
	public float blinkTransDur;
	public float textVisibleDur;
	private float blinkStartDelay_default		= 0f;
	private float blinkTransDur_default			= 0.5f;
	private float textVisibleDur_default		= 2f;
	private TextAnchoredPos tap_default			= TextAnchoredPos.center;

	public Animator animator;
	public string textToBeDisplayed;
	private Text theText;					// Text component
	private CanvasGroup cgText;			// fade in/out text
	private Vector3 targetPos;				// which position does the object has where the textbox will be placed?
	public Transform targetTransform;

	private float targetHeight;
	private float targetWidth;
	private float textHeight;
	private float textWidth;
	public float space;
	private bool blinking;

	private int blinkStartLTDescrID;
	private int blinkEndLTDescrID;
	private int blinkOffLTDescrID;
	/// <summary>
	/// These ids are for the delayed calls that switch blocking on and off. They are cancelled
	/// together with the fades, so a stop leaves no pending call that could re-enable blocking.
	/// </summary>
	private int blockRaycOnLTDescrID;
	private int blockRaycOffLTDescrID;

	private float scale;

	private Image imgBlockRaycast;
	private Button btnTextSurrounding;
	/// <summary>
	/// PlaceTextPanel moves this transform instead of the root, so the root's Image and Button stay
	/// in place.
	/// </summary>
	private Transform textParentTransform;

	// Use this for initialization
	void Start () {
		theText = gameObject.GetComponentInChildren<Text>();
		// GetComponentInChildren also searches this object, so the CanvasGroup may be on the root
		// or on a child. The root needs an Image and a Button, or the lines below throw.
		cgText = gameObject.GetComponentInChildren<CanvasGroup>();
		imgBlockRaycast = gameObject.GetComponent<Image>();
		// The overlay starts non-blocking, so while it is hidden, clicks pass through to whatever
		// lies beneath.
		imgBlockRaycast.raycastTarget = false;

		btnTextSurrounding = gameObject.GetComponent<Button>();
		btnTextSurrounding.onClick.AddListener(OnSurroundingClicked);

		textParentTransform = cgText.gameObject.GetComponent<Transform>();

		// A visible time of zero counts as unset and replaces all three timings.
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
		targetHeight = targetObject.GetComponent<RectTransform>().rect.height;
		targetWidth = targetObject.GetComponent<RectTransform>().rect.width;
		// The target Transform itself is kept here, not its parent, but the text is positioned
		// from targetPos alone.
		targetTransform = targetObject.GetComponent<Transform>();
		targetPos = targetTransform.localPosition;
	}

	private void SetTextUI() {
		theText.text = textToBeDisplayed;
	}

	private void UpdateTextPanelProperties() {
		Canvas.ForceUpdateCanvases();
		textHeight = gameObject.GetComponent<RectTransform>().rect.height;
		textWidth = gameObject.GetComponent<RectTransform>().rect.width;
	}

	public void StopBlinkAnimation() {
		LeanTween.cancel(blinkStartLTDescrID);
		LeanTween.cancel(blinkEndLTDescrID);
		LeanTween.cancel(blinkOffLTDescrID);
		LeanTween.cancel(blockRaycOnLTDescrID);
		LeanTween.cancel(blockRaycOffLTDescrID);
		cgText.alpha = 0;
		blinking = false;
		// Blocking switches off at once, so a dismissing click immediately lets later clicks
		// through.
		imgBlockRaycast.raycastTarget = false;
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
		// Cancelling first makes a repeated call restart the cycle. The reset also forces
		// blinkTransDur back to 0.5 before the schedule below uses it.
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
		// blocking turns on at 1.5 s and off at 3.5 s, the fade-out runs from 3.5 to 4 s, and the
		// stop fires at 4 s. The visible span begins after the fade-in, and the stop lands exactly
		// at the end of the fade-out.
		blinkStartLTDescrID = LeanTween.value(this.gameObject, 0f, 1f, blinkTransDur).setIgnoreTimeScale(true).setDelay(delay).setOnUpdate((float val) => {
			cgText.alpha = val;
		}).id;

		// Blocking begins only once the text is fully opaque, so a click during the fade-in passes
		// through instead of dismissing the text.
		blockRaycOnLTDescrID = LeanTween.delayedCall(delay + blinkTransDur, () => {
			imgBlockRaycast.raycastTarget = true;
		}).setIgnoreTimeScale(true).id;

		blockRaycOffLTDescrID = LeanTween.delayedCall(delay + blinkTransDur + textVisibleDur, () => {
			imgBlockRaycast.raycastTarget = false;
		}).setIgnoreTimeScale(true).id;

		blinkEndLTDescrID = LeanTween.value(this.gameObject, 1f, 0f, blinkTransDur).setDelay(delay + blinkTransDur + textVisibleDur).setOnUpdate((float val) => {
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
		// No tweens or blocking are scheduled here, so blinking stays set until SetBlinkingToFalse
		// runs.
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
		PlaceTextPanel(targetTransform, relpos);
	}

	private void PlaceTextPanel(Transform parentTransform, TextAnchoredPos relpos) {

		// For example, left with textWidth 120, targetWidth 80 and space 5 gives x = -(60 + 40 +
		// 5) = -105.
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
		// The position comes from targetPos plus the offset and is applied as the CanvasGroup
		// object's local position, with no reparenting. It lines up with the target only when the
		// two share a coordinate frame.
		textParentTransform.localPosition = targetPos + relative_position_text;
	}

	public bool IsBlinking() {
		return blinking;
	}

	/// <summary>
	/// A click on the root Button ends the cycle early: the remaining calls are cancelled and the
	/// text hides at once.
	/// </summary>
	private void OnSurroundingClicked() {
		StopBlinkAnimation();
	}
}

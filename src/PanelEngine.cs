using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Controls panel and dialog visibility, the Escape key, and shared fade and scale animations.
/// </summary>
public class PanelEngine : MonoBehaviour
{
	// GameObject containers of panels and dialogs
	public GameObject container;

	// A list of CanvasGroup elements representing Panels
	public List<CanvasGroup> cgPanels;

	// A list of CanvasGroup elements representing Dialogs
	public List<CanvasGroup> cgDialogs;

	// Back Buttons of Panels
	public Button[] backButtons;
	// Back Buttons of Dialogs
	public List<Button> dbackButtons;

	public CameraSecondEngine camEngine;

	public static System.Action EscapeKeyPressedOnPanelNewPlayerSettings;

	int nPanel;

	public PanelStandAloneController pnlFront;
	public PanelStandAloneController pnlSettingsPreview;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Press back button on dialogs from top to bottom
			int dialogIndex = cgDialogs.FindIndex(x => x.alpha == 1); // We only have one panel available on querying on cgDialogs
			// Dialogs take priority, so Escape closes the top dialog before any panel.
			if (dialogIndex != -1) { // dialogIndex != -1 means that there is one visible dialog which means panels are not visible
				dbackButtons[dialogIndex].onClick.Invoke();
			} else {
				// Press back buttons on panels from bottom to top
				int i = cgPanels.FindIndex(x => x.alpha == 1);
				// backButtons must line up with cgPanels by index; a null entry means the panel
				// has no back action.
				if (i != -1 && backButtons[i] != null) {
					// A hidden back button leaves Escape doing nothing on that panel.
					if (backButtons[i].GetComponent<CanvasGroup>().alpha == 1) {
						// Panel index 7 raises a static event instead of its back button, so
						// reordering cgPanels breaks this.
						if (i != 7) { // 7 for Add New Player Panel
							backButtons[i].onClick.Invoke();
						} else {
							if (PanelEngine.EscapeKeyPressedOnPanelNewPlayerSettings != null) {
								PanelEngine.EscapeKeyPressedOnPanelNewPlayerSettings();
							}
						}
					}
				}
			}
		}
	}

	void Start()
	{
		nPanel = cgPanels.Count;
		// Index 0 is left as it is in both lists; every other panel and dialog starts hidden at
		// zero scale.
		for (int i = 1; i < nPanel; i++) { // Start with 1 because the first panel is the splash panel
			ShowPanelWithScaling(cgPanels[i], false);
		}
		// show Dialog
		nPanel = cgDialogs.Count;
		for (int i = 1; i < nPanel; i++) {
			ShowPanelWithScaling(cgDialogs[i], false);
		}

		// The first session opens pnlFront; later sessions open the settings preview over it.
		if (GameSettings.gamePlayedCount == 0) {
			pnlFront.OpenPanel();
		} else {
			pnlSettingsPreview.OpenPanel(pnlFront, 0);
		}
	}

	public static void ShowPanelWithScaling(CanvasGroup cg, bool show)
	{
		SetAllCanvGroupParameters(cg, show);

		// Zero scale hides the panel even where alpha is restored elsewhere.
		cg.GetComponent<RectTransform>().localScale = show ? new Vector3(1f, 1f, 1f) : new Vector3(0f, 0f, 0f);
	}

	public static void SetCGInteractibility(CanvasGroup cg, bool val)
	{
		cg.interactable = val;
	}

	public static void SetCGRaycastBlockability(CanvasGroup cg, bool val)
	{
		cg.blocksRaycasts = val;
	}

	public static void SetCGAlpha(CanvasGroup cg, bool val)
	{
		// Alpha is only ever 0 or 1, which the Escape handler's equality checks depend on.
		cg.alpha = val ? 1 : 0;
	}

	public static void SetCGAlphaAndInteractibility(CanvasGroup cg, bool val)
	{
		SetCGAlpha(cg, val);
		SetCGInteractibility(cg, val);
	}

	public static void SetCGInteractibilityAndRaycastBlockability(CanvasGroup cg, bool val)
	{
		SetCGRaycastBlockability(cg, val);
		SetCGInteractibility(cg, val);
	}

	public static void SetCGAlphaAndRaycastBlockability(CanvasGroup cg, bool val)
	{
		SetCGRaycastBlockability(cg, val);
		SetCGAlpha(cg, val);
	}

	public static void SetAllCanvGroupParameters(CanvasGroup cg, bool val)
	{
		SetCGAlpha(cg, val);
		SetCGInteractibility(cg, val);
		SetCGRaycastBlockability(cg, val);
	}



	public static void SwitchPanelVisibility(CanvasGroup pnlVisible, CanvasGroup pnlInvisible)
	{
		ShowPanelWithScaling(pnlVisible, true);
		ShowPanelWithScaling(pnlInvisible, false);
	}

	/// <summary>
	/// The back panel stays visible but cannot take clicks until BringFrontPanelToBack frees it.
	/// </summary>
	public static void OverlayPanelOnTopAnother(CanvasGroup pnlFront, CanvasGroup pnlBack)
	{
		// Show the new panel
		ShowPanelWithScaling(pnlFront, true);

		// Freeze the Score Panel
		SetCGInteractibilityAndRaycastBlockability(pnlBack, false);
	}


	public static void BringFrontPanelToBack(CanvasGroup pnlFront, CanvasGroup pnlBack)
	{
		ShowPanelWithScaling(pnlFront, false);

		// Free the Score Panel
		SetCGInteractibilityAndRaycastBlockability(pnlBack, true);
	}

	void OnRectTransformDimensionsChange()
	{
		// Guard for the first game version, where camEngine and its variables not yet defined 
		if (camEngine.Engine != null) {
			camEngine.Engine.UpdateOrthoSizeData();
			camEngine.Engine.UpdateCamOrthoSize();
			camEngine.Engine.UpdateMaxMinYCamPos();
			Debug.Log("OnRectTransformDimensionsChange");
		}
	}

	/// <summary>
	/// Timeline: jumps to 70% at once, fades in and grows to 110% over delay..delay+0.3s, then
	/// settles to 100% in 0.2s. Input is enabled at delay+0.3s, before the settle ends.
	/// </summary>
	public static void ShowPanelWithScaleAnim(float delay, RectTransform rect, CanvasGroup canvGroup)
	{
		// Scale to 70%
		LeanTween.scale(rect, new Vector2(0.7f, 0.7f), 0);

		var duration = 0.3f;

		LeanTween.delayedCall(delay, () => {
			// Set up canvGroup to 1
			LeanTween.value(rect.gameObject, 0f, 1f, duration).setOnUpdate((float x) => {
				canvGroup.alpha = x;
			});
		});

		// Scale slightly over 100%
		LeanTween.delayedCall(delay, () => {
			LeanTween.scale(rect, new Vector2(1.1f, 1.1f), duration);
		});

		// Scale to 100%
		LeanTween.delayedCall(duration + delay, () => {
			LeanTween.scale(rect, new Vector2(1f, 1f), 0.2f);
		});

		// Allow raycast & interactable, so the buttons are responsive to clicks
		LeanTween.delayedCall(duration + delay, ()=> {
			PanelEngine.SetAllCanvGroupParameters(canvGroup, true);
		});
	}


	// Show action after showing panel animation has completed
	public static void ShowPanelWithScaleAnimWithAction(float delay, RectTransform rect, CanvasGroup canvGroup, System.Action act)
	{
		// Scale to 70%
		LeanTween.scale(rect, new Vector2(0.7f, 0.7f), 0);

		var duration = 0.3f;

		LeanTween.delayedCall(delay, () => {
			// Set up canvGroup to 1
			LeanTween.value(rect.gameObject, 0f, 1f, duration).setOnUpdate((float x) => {
				canvGroup.alpha = x;
			});
		});

		// Scale slightly over 100%
		LeanTween.delayedCall(delay, () => {
			LeanTween.scale(rect, new Vector2(1.1f, 1.1f), duration);
		});

		// Scale to 100%, then the action
		LeanTween.delayedCall(duration + delay, () => {
			LeanTween.scale(rect, new Vector2(1f, 1f), 0.2f).setOnComplete(act);
		});

		// Allow raycast & interactable, so the buttons are responsive to clicks
		LeanTween.delayedCall(duration + delay, ()=> {
			PanelEngine.SetAllCanvGroupParameters(canvGroup, true);
		});
	}
		// Show panels with ScaleAnimFadeIn 
		//  and Scaling on Panels
		// No Extra Bounce After reaching 1
		//  with Sustain time + FadeOut
	public static void ShowPanelWithScaleAnimNoBounceFadeIn(float delay, RectTransform rect, CanvasGroup canvGroup)
	{
		// Set Alpha to 0
		canvGroup.alpha = 0;

		// Set position to zero - in case we move the panel
		rect.anchoredPosition = new Vector2(0f, 0f);

		// Scale to 70%
		LeanTween.scale(rect, new Vector2(0.7f, 0.7f), 0);

		var duration = 0.3f;

		LeanTween.delayedCall(delay, () => {
			// Set up canvGroup to 1
			LeanTween.value(rect.gameObject, 0f, 1f, duration).setOnUpdate((float x) => {
				canvGroup.alpha = x;
			});
		});

		// Sustain and then fade out
		LeanTween.delayedCall(delay + 2 * duration, () => {
			// Set up canvGroup to 0
			LeanTween.value(rect.gameObject, 1f, 0f, 1f).setOnUpdate((float x) => {
				canvGroup.alpha = x;
			});
		});

		float scaleVal = 1.0f;

		LeanTween.delayedCall(delay, () => {
			LeanTween.scale(rect, new Vector2(scaleVal, scaleVal), 0.5f); // Scale back to 100%
		});
	}
	public static void ClosePanelWithScaleAnim(RectTransform rect, CanvasGroup canvGroup)
	{
		// Block raycasts to make interactable components not clickable while we animate
		PanelEngine.SetCGRaycastBlockability(canvGroup, false);

		// Small preparation action before closing panel [scaling to 1.1]
		var smallBeforeScalDur = 0.2f;
		LeanTween.scale(rect, new Vector2(1.1f, 1.1f), smallBeforeScalDur);

		// Closing panel with transition of scale+transparancy
		var duration = 0.3f;

		// Shrink and fade both start at 0.2s, after the 110% pulse, and end at 0.5s.
		LeanTween.delayedCall(smallBeforeScalDur, () => {
			LeanTween.scale(rect, new Vector2(0.7f, 0.7f), duration); // Scale back to 70%
		});

		LeanTween.delayedCall(smallBeforeScalDur, () => {
			// Set up canvGroup to 0
			LeanTween.value(rect.gameObject, 1f, 0f, duration).setOnUpdate((float x) => {
				canvGroup.alpha = x;
            });
        });
	}
}

/*
 * Each time its navigation controller reports the panel opened, it scrolls the settings view back
 * to the top and hides the leaves ornament and both banner ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlGameSettingController : MonoBehaviour 
{
	public ScrollRect scr;
	PnlOneDirectionBackController panNav; 

	public CanvasGroup cgLeavesOrnament;

	void Awake()
	{
		panNav = GetComponent<PnlOneDirectionBackController>();
	}

	// Use this for initialization
	void Start () 
	{
		panNav.PanelOpened += OnPanelOpened;		
	}

	void OnPanelOpened(PanelStandAloneController ps, int i)
	{
		scr.verticalNormalizedPosition = 1f;
		cgLeavesOrnament.alpha = 0;

		AdManager.instance.HideBannerAdBottom();
		AdManager.instance.HideBannerAdTop();
	}
}

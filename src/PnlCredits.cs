/*
 * Each time the navigation panel opens, scrolls the credits back to the top and hides both banner
 * ads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PnlCredits : MonoBehaviour {

    public PnlOneDirectionBackController panNav;
    public ScrollRect srect;

    // Use this for initialization
    void Start () {
        panNav.PanelOpened += OnPanelOpened;
	}

    void OnPanelOpened(PanelStandAloneController pan, int i)
    {
        // A value of 1 is the top in normalized scroll coordinates.
        srect.verticalNormalizedPosition = 1.0f;

        AdManager.instance.HideBannerAdBottom();
        AdManager.instance.HideBannerAdTop();
    }

}

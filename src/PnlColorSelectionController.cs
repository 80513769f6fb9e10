/*
 * Holds inspector references to a sliding panel, some toggles and a regenerate button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlColorSelectionController : MonoBehaviour {

    public SlidingPanelController slidingPanel;
    public SelectionToggles toggles;
    public Button btnRegenTileColors;

}

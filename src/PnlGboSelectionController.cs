/*
 * Only holds references to a sliding panel and its selection toggles; no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlGboSelectionController : MonoBehaviour 
{
	public SlidingPanelController slidingPanel;
	public SelectionToggles toggles;
}

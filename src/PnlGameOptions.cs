/*
 * Only exposes an empty-space button and its canvas group; no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlGameOptions : MonoBehaviour 
{
	public Button btnEmptySpace;
	public CanvasGroup cgEmptySpace;
}

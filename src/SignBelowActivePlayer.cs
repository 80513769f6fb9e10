/*
 * Shows a faded icon for the board object under the active player. Sprites load from the
 * "bonus&traps3" resource in Start, so SetImage must not be called before then. The first four
 * sprites map to extra turn, move backward, swap and reward or punishment, and None hides the
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignBelowActivePlayer : MonoBehaviour {

	public Image img;
	private Sprite[] batSprites;
	private CanvasGroup cg;
	private float alpha;

	void Start () {
		batSprites = Resources.LoadAll<Sprite> ("bonus&traps3");

		cg = GetComponent<CanvasGroup> ();
		cg.alpha = 0f;
		alpha = 0.6f;

	}

	public void SetImage(GameSettings.GameBoardObject gbo){

		switch (gbo) {
		case GameSettings.GameBoardObject.ExtraOneTurn:
			cg.alpha = alpha;
			img.sprite = batSprites [0];
			break;
		case GameSettings.GameBoardObject.MoveBackward:
			cg.alpha = alpha;
			img.sprite = batSprites [1];
			break;
		case GameSettings.GameBoardObject.Swap:
			cg.alpha = alpha;
			img.sprite = batSprites [2];
			break;
		case GameSettings.GameBoardObject.RewardOrPunishment:
			cg.alpha = alpha;
			img.sprite = batSprites [3];
			break;
		case GameSettings.GameBoardObject.None:
			cg.alpha = 0f;
			break;
		// Any other value leaves the icon and its visibility as they were.
		default:
			break;
		}
	}

}

using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A player's piece in the match: where it stands and where it is going, how its next roll moves
/// it, its health, and its finishing points. Game drives the turn; the piece moves itself.
/// </summary>
public class GamePlayer : MonoBehaviour {

	public int playerTurnOrder;
	public int playerColorID;
	public bool automatic;

	public int currentTileID;
	public int targetTileID;
	public int prevTargetTileID;
	public int lastCurrentTileID;
	public int movdir = 1; // 1 forward, -1 backward
	public int stepMultiplier = 1;
	public int swapCount;
	public int numberOfTurnTaken;

	public int health;
	public int rank;
	public int score;

	public bool hasRolledTheDice;
	public bool playerMoving;
	public bool moveStraight; // the next move goes straight to the target: a ladder, a snake or a swap
	public bool prevMoveStraightSL; // the piece came by a ladder or snake and has not rolled since
	public bool myTurn;
	public bool win;

	// The health change shown above the piece.
	public CanvasGroup cgScore;
	public Text txtScore;

	private float stepTime = 0.2f; // one tile
	private float straightTime = 1f; // a whole ladder, snake or swap
	private Vector3 baseScale;

	void Awake () {
		baseScale = transform.localScale;
	}

	/// <summary>
	/// Walks tile by tile to targetTileID, or goes straight there when moveStraight is set. Under
	/// strict finish a target past the last tile makes the piece bounce back from the last tile by
	/// the excess; targetTileID is rewritten to the tile it comes back to.
	/// </summary>
	public IEnumerator MovePlayer(float delay) {
		// Set before the first yield: Game starts a move only while no move is running.
		playerMoving = true;
		bool straight = moveStraight;
		if (!straight) {
			prevMoveStraightSL = false;
		}
		yield return new WaitForSeconds(delay);

		if (straight) {
			Vector3 end = TilePosition(targetTileID);
			if (end.y >= transform.position.y) {
				GameAudio.instance.PlayMoveStraightUpwardSound(0f, 1f);
			} else {
				GameAudio.instance.PlayMoveStraightDownwardSound(0f, 1f);
			}
			yield return Glide(end, straightTime);
			// Cleared together with the arrival, so that the tile reached can start the next jump of a
			// chain.
			moveStraight = false;
			Game.instance.laddersnakeAnim = false;
			currentTileID = targetTileID;
		} else {
			int lastTile = Game.instance.numberOfTiles - 1;
			// A backward roll larger than the distance to the start stops on the start tile.
			if (targetTileID < 0) {
				targetTileID = 0;
			}
			while (currentTileID != targetTileID) {
				if (currentTileID == lastTile && targetTileID > lastTile) {
					targetTileID = 2 * lastTile - targetTileID;
					if (targetTileID < 0) {
						targetTileID = 0;
					}
				}
				int next = targetTileID > currentTileID ? currentTileID + 1 : currentTileID - 1;
				GameAudio.instance.PlayJumpSound(0f, 1f);
				yield return Glide(TilePosition(next), stepTime);
				currentTileID = next;
			}
		}
		playerMoving = false;
	}

	/// <summary>
	/// The piece shows up dropOffset above its tile, hovers there for hoverTime and drops onto it.
	/// </summary>
	public IEnumerator PlayerAppearing(float delay, Vector3 dropOffset, float hoverTime) {
		yield return new WaitForSeconds(delay);
		Vector3 pos = TilePosition(currentTileID);
		transform.position = pos + dropOffset;
		GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(hoverTime);
		yield return Glide(pos, stepTime);
		GameAudio.instance.PlayPoppingSound(0f, 1f);
	}

	/// <summary>
	/// Death: the piece shrinks away and goes back to the start tile with full health, where
	/// PlayerAppearing brings it back.
	/// </summary>
	public IEnumerator PlayerDisappearingAnim(float delay) {
		yield return new WaitForSeconds(delay);
		GameAudio.instance.PlayPopping02Sound(0f, 1f);
		LeanTween.scale(gameObject, Vector3.zero, 0.3f);
		yield return new WaitForSeconds(0.3f);
		HidePlayer();
		transform.localScale = baseScale;
		BackToStart();
	}

	/// <summary>
	/// Keeps health within 0 and the maximum; returns true when it has fallen to 0.
	/// </summary>
	public bool AddHealth(int delta) {
		health = health + delta;
		if (health > GameSettings.scoreSettings.maxHealth) {
			health = GameSettings.scoreSettings.maxHealth;
		}
		if (health < 0) {
			health = 0;
		}
		return health == 0;
	}

	public IEnumerator AddScoreAnim(int delta, float delay) {
		yield return new WaitForSeconds(delay);
		if (delta > 0) {
			txtScore.text = "+" + delta.ToString();
			GameAudio.instance.PlayPlusScoreSound(0f, 1f);
		} else {
			txtScore.text = delta.ToString();
			GameAudio.instance.PlayMinsScoreSound(0f, 1f);
		}
		cgScore.alpha = 1f;
		yield return new WaitForSeconds(1f);
		cgScore.alpha = 0f;
	}

	public IEnumerator HighlightPlayerByScaling(float delay) {
		yield return new WaitForSeconds(delay);
		LeanTween.scale(gameObject, baseScale * 1.3f, 0.2f);
		LeanTween.scale(gameObject, baseScale, 0.2f).setDelay(0.2f);
	}

	public IEnumerator SetPlayerTurnToTrue(float delay) {
		yield return new WaitForSeconds(delay);
		myTurn = true;
	}

	// The state of a new match.
	public void ResetPlayer() {
		BackToStart();
		prevTargetTileID = 0;
		lastCurrentTileID = 0;
		swapCount = 0;
		numberOfTurnTaken = 0;
		rank = 0;
		score = 0;
		hasRolledTheDice = false;
		playerMoving = false;
		moveStraight = false;
		prevMoveStraightSL = false;
		myTurn = false;
		win = false;
	}

	public void HidePlayer() {
		GetComponent<SpriteRenderer>().enabled = false;
	}

	private void BackToStart() {
		currentTileID = 0;
		targetTileID = 0;
		movdir = 1;
		stepMultiplier = 1;
		health = GameSettings.scoreSettings.maxHealth;
	}

	private Vector3 TilePosition(int tileID) {
		return Game.instance.gb.tilesObject[tileID].transform.position;
	}

	private IEnumerator Glide(Vector3 end, float time) {
		Vector3 start = transform.position;
		for (float t = 0f; t < time; t += Time.deltaTime) {
			transform.position = Vector3.Lerp(start, end, t / time);
			yield return null;
		}
		transform.position = end;
	}
}

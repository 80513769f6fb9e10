using UnityEngine;
using System.Collections;

/// <summary>
/// Behaviour of a ladder, snake or sign on the board: which tiles it links, what was last pressed
/// in the editor, and its highlights. The counterpart of TileObjectMethod for tiles.
/// </summary>
public class GameBoardObjectMethod : MonoBehaviour {

	public int tileID; // head tile (the sign's tile)
	public int friend_id; // tail tile of a ladder or snake
	public GameSettings.GameBoardObject gboType;

	// The object last pressed, kept until the next press so that the drop can still read its origin.
	public static int tileClicked;
	public static GameSettings.GameBoardObject gboIDClicked;
	public static GameObject gboObjClicked;
	public static Vector3 gboClickedOrigin;

	private Color highlightColor = new Color(1f, 0.85f, 0.3f, 1f);
	private float highlightColorTime = 3f;
	private float scaleUpFactor = 1.3f;
	private float scaleTime = 0.5f;
	private Vector3 baseScale;
	private bool scaling;

	public void SetGboClicked () {
		tileClicked = tileID;
		gboIDClicked = gboType;
		gboObjClicked = gameObject;
		gboClickedOrigin = transform.position;
	}

	public void OnMouseListenerAdded()
	{
		TileMouseListener tml = GetComponent<TileMouseListener>();
		tml.mouseFirstDownActionHandler += SetGboClicked;
		tml.mouseDownActionHandler += SetGboClicked;
	}

	public void PutObjectSpriteOnTop()
	{
		gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "dragged_object";
	}

	// Marks a ladder or snake of a chain for a while.
	public void HighlightByColor()
	{
		StartCoroutine(Tint());
	}

	// A short swell and back.
	public void HighlightByScalingUp()
	{
		StartScaling(new float[] { 1f, scaleUpFactor, 1f });
	}

	// Shrinks away; the object is deleted right after.
	public void HighlightByScalingDown()
	{
		StartScaling(new float[] { 1f, scaleUpFactor, 0f });
	}

	private void StartScaling(float[] factors)
	{
		StopAllCoroutines();
		if (scaling) {
			transform.localScale = baseScale;
		}
		baseScale = transform.localScale;
		StartCoroutine(Scale(factors));
	}

	private IEnumerator Scale(float[] factors)
	{
		scaling = true;
		float stepTime = scaleTime / (factors.Length - 1);
		for (int i = 0; i < factors.Length - 1; i++) {
			float t = 0f;
			while (t < stepTime) {
				t += Time.deltaTime;
				float f = Mathf.Lerp(factors[i], factors[i + 1], t / stepTime);
				transform.localScale = baseScale * f;
				yield return null;
			}
		}
		scaling = false;
	}

	private IEnumerator Tint()
	{
		SpriteRenderer sRend = GetComponent<SpriteRenderer>();
		sRend.color = highlightColor;
		yield return new WaitForSeconds(highlightColorTime);
		sRend.color = Color.white;
	}
}

/*
 * Fills one player row in a ranking list: Awake finds child UI components by their names in the
 * hierarchy, then SetPlayer writes a player's sprite, name, rank, tile position and sign
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinnerItem : MonoBehaviour 
{
	public Image pImg;
	public Text pName;
	public Text pNumber;
	public Image pNumberBackg;
	public Text pPos;

	public CanvasGroup cgAuto;
	public CanvasGroup cgFinish;

	// Use this for initialization
	void Awake () 
	{
		GetObjectReference ();
		Debug.Log ("WINNER ITEM INSTANTIATED");
	}

	public void SetPlayer(GamePlayer gp, int rank)
	{
		pImg.sprite = GameSettings.playersSprite [gp.playerColorID];
		pName.text = gp.name.ToUpper ();
		// Shows one-based rank over one-based turn order, so rank 0 with turn order 2 gives "1/3".
		pNumber.text = (rank+1).ToString () + "/" + (gp.playerTurnOrder + 1).ToString ();
		pPos.text = "(Tile Pos: " + (gp.currentTileID + 1).ToString () + ")";
		// Alpha 1 or 0 shows or hides each sign without changing the layout.
		cgAuto.alpha = gp.automatic ? 1 : 0;
		cgFinish.alpha = gp.win ? 1 : 0;

		// The player whose turn it is gets a different number background colour.
		if (gp.myTurn) 
		{
			string hex = "#5DDD53FF";
			Color newCol = new Color ();
			ColorUtility.TryParseHtmlString (hex, out newCol);
			pNumberBackg.color = newCol;
		}
		else 
		{
			string hex = "#0A6083FF";
			Color newCol = new Color ();
			ColorUtility.TryParseHtmlString (hex, out newCol);
			pNumberBackg.color = newCol;
		}
	}

	/// <summary>
	/// Replaces any references set in the Inspector; a missing child name makes these lookups fail.
	/// </summary>
	void GetObjectReference()
	{
		Transform itemBody = this.transform.Find ("ItemBody");
		Transform pImage = itemBody.Find ("PlayerImage");

		pNumberBackg = transform.Find ("Number").GetComponent<Image> ();
		pImg = pImage.GetComponent<Image> ();
		pName = itemBody.Find ("NameBackg").Find ("TxtName").GetComponent<Text> ();
		pNumber = transform.Find ("Number").Find("TxtNumber").GetComponent<Text> ();
		pPos = itemBody.Find ("NameBackg").Find ("TxtTileNo").GetComponent<Text> ();

		cgAuto = pImage.Find("AutoSign").GetComponent<CanvasGroup>();
		cgFinish = pImage.Find("FinishSign").GetComponent<CanvasGroup>();
	}
}

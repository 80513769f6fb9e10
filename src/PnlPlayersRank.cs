/*
 * Shows the end-of-game ranking. InitializeList creates one item per player from a Resources
 * prefab. Each Open shows the panel, fills in the totals text and refills every item from the
 * players sorted by rank, then scrolls to the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PnlPlayersRank : MonoBehaviour {
	private CanvasGroup cgPanel;
	public Transform container;
	private GameObject itemPrototype;
	private string itemPrefab = "ItemPlayerWinner";
	public ScrollRect scr;
	public Button btnBack;
	private int nTot;
	public Text txtNumPlayer;
	public Text txtActivePlayers;
	private int openCount;
	private List<WinnerItem> items;

	void Start () {
		cgPanel = GetComponent<CanvasGroup> ();
		btnBack.onClick.AddListener(Close);

		PanelEngine.SetAllCanvGroupParameters (cgPanel, false);
	}

	void SetIndividualItemData(int iNum, GamePlayer p, int rank){
		items [iNum].SetPlayer (p, rank);
	}

	void SetDataForAllItem(){
		// Players are sorted by descending rank value, and the position i is passed as the
		// displayed rank, so the player with the highest rank value gets 0; the loop reads nTot
		// entries from this list.
		List<GamePlayer> playersByRank = Game.instance.selectedGamePlayersOrderedByTurnOrder.OrderByDescending (x => x.rank).ToList();
		for (int i = 0; i < nTot; i++) {
			SetIndividualItemData (i, playersByRank [i], i);
		}
	}

	//This is only called once to instantiate all items needed (one for each Player)
	public void InitializeList(int nPlayer){
		itemPrototype = (GameObject)Resources.Load (itemPrefab);
		items = new List<WinnerItem> ();
		nTot = nPlayer;

		for (int i = 0; i < nPlayer; i++) {
			GameObject item = Instantiate (itemPrototype);
			item.transform.SetParent (container);
			item.transform.localScale = new Vector3 (1f, 1f, 1f);
			items.Add (item.GetComponent<WinnerItem>());
		}

	}
	public void Open(){
		PanelEngine.ShowPanelWithScaling (cgPanel, true);
		// Players flagged as won are counted as inactive and the rest as active: 5 players with 2
		// winners give "Active: 3, Inactive: 2".
		int pWon = Game.instance.selectedGamePlayersOrderedByTurnOrder.Count (x => x.win);
		int pLeft = nTot - pWon;

		txtNumPlayer.text = "Total Number of Players: " + (nTot).ToString ();
		txtActivePlayers.text = String.Format ("(Active: {0}, Inactive: {1})", pLeft, pWon);

		SetDataForAllItem ();

		scr.verticalNormalizedPosition = 1f;
		openCount++;
	}
	public void Close(){
		PanelEngine.ShowPanelWithScaling (cgPanel, false);
	}

}

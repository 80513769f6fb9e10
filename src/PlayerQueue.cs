/*
 * One entry of the on-screen player queue. Awake finds its parts by child name (Highlight, Active,
 * Name/Text, BtnImage) and the queue HUD and Game in the scene; a button click focuses this player
 * and moves it to the front of the render order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using UnityEngine.EventSystems;

public class PlayerQueue : MonoBehaviour {

	HUDQueueController hudQueue;

	public int orderID;

	public CanvasGroup cgAll;

	public Text txtName;
	public Image imgPlayer;

	public Button btn;

	public CanvasGroup cgHighlight;
	public CanvasGroup cgActive;

	public Toggle togActive;
	public Toggle togHighlight;

	public Game gm;

	void Awake () {
		cgAll = GetComponent<CanvasGroup>();

		Transform tHighlight = transform.Find("Highlight");
		Transform tActive = transform.Find("Active");

		cgActive = tActive.GetComponent<CanvasGroup>();
		togActive = tActive.GetComponent<Toggle>();

		cgHighlight = tHighlight.GetComponent<CanvasGroup>();
		togHighlight = tHighlight.GetComponent<Toggle>();

		txtName = transform.Find("Name").Find("Text").GetComponent<Text>();
		imgPlayer = transform.Find("BtnImage").GetComponent<Image>();

		btn = GetComponentInChildren<Button>();
		btn.onClick.AddListener( OnBtnClicked );

		hudQueue = FindObjectOfType<HUDQueueController>();

		gm = FindObjectOfType(typeof( Game )) as Game;
	}

	void OnBtnClicked() {
		HUDQueueController.clickedPlayerOrderID = orderID;
		togHighlight.isOn = true;
		hudQueue.FocusContentToClickedPlayer( 0f );

		// Clicking the player queue will send the clicked player toward
		// the front of the queue.
			gm.playerRenderOrder.SetOrder( orderID, 0 );
			// The coroutine gets a copy, so it keeps the order from this click even if theList
			// changes later.
			List<int> newOrders = new List<int>( gm.playerRenderOrder.theList );
			StartCoroutine( gm.Cor_UpdateRenderOrderOnScreen( 0f, newOrders ) );

			gm.HighlightSelectedPlayer();

			hudQueue.hudScore.tc = 0f; // Updates scorecard.
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Horizontally scrolling queue of player entries; with more than three players it tweens the
/// content so the focused entry sits at the center reference.
/// </summary>
public class HUDQueueController : MonoBehaviour {

	// a pivot point for set the coordinate reference of content
	public RectTransform centerRef; 
	public RectTransform content;   // the content panel
	public Button btnLeft;
	public Button btnRight;

	private GameObject playerQueuePrefab = null;

	/// <summary>
	/// Set only when the panel is dragged or a focus coroutine runs; GetDistance2CenterRef reads
	/// it, so it must be refreshed before that call.
	/// </summary>
	private float xcRef; // x coord of the center in reference coordinate system 

	public List<GameObject> playerQueueList ;  // Working list of playerqueue objects

	// distance to center will be computed only and everytime the the panel is pulled with layout changes
	private List<float> distance2Center; // distance to the center panel 
	private List<float> distance2CenterAbs;   // absolute distance to the center panel

	public Game gm;
	public HUDController hudScore;

	// vars for JumpTo effect
	private float c2cdist; // ditance to Ref
	private float halfContentRectLength; // half width of content
	private float maxHorDisplacement; //display range of the content rect
	public static int clickedPlayerOrderID;
	public static int playerNum;

	// toggle groups for
	public ToggleGroup tgActive;
	public ToggleGroup tgHighLight;

	public static int playerInFocus;

    void Awake()
    {
        playerQueuePrefab = Resources.Load<GameObject>("PlayerQueue");
        playerQueueList = new List<GameObject>();

        //compute the infomration required for jumping to center effect
        halfContentRectLength = 0.5f * content.rect.width;
        maxHorDisplacement = halfContentRectLength - Mathf.Abs(centerRef.anchoredPosition.x);

        // Read once here; entries are built in Reset from the same list, so it must not change
        // between the two.
        playerNum = GameSettings.playersSelected.Count;

        // Forces layout so rect widths are current before anything reads them.
        Canvas.ForceUpdateCanvases();

        btnLeft.onClick.AddListener(OnButtonLeftClicked);
        btnRight.onClick.AddListener(OnButtonRightClicked);
    }

    public void Reset()
    {
        
        // populate the queue panel with the intended instances.
        // and link each other;
        for (int i = 0; i < GameSettings.playersSelected.Count; i++)
        {
            Player p = GameSettings.playersSelected[GameSettings.selectedPlayersTurnOrder[i]];

            GameObject qp = Instantiate(playerQueuePrefab);
            qp.transform.SetParent(content); // content of  the panel 
            qp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            PlayerQueue playerQueue = qp.GetComponent<PlayerQueue>();

            playerQueue.orderID = i;
            playerQueue.txtName.text = p.name;
            playerQueue.imgPlayer.sprite = GameSettings.playersSprite[p.playerColorID];
            playerQueue.togActive.group = tgActive;
            playerQueue.togHighlight.group = tgHighLight;

            playerQueueList.Add(qp); // store it in the list

        }

        // Three or fewer entries fit on screen, so the arrows are hidden and the content never
        // moves.
        if (playerNum > 3)
        {
            btnLeft.interactable = false;
            btnRight.interactable = true;
        }else
        {
            // no need to move the content
            btnLeft.GetComponent<CanvasGroup>().alpha = 0.0f;
            btnLeft.interactable = false;

            btnRight.GetComponent<CanvasGroup>().alpha = 0.0f;
            btnRight.interactable = false;
        }
        // Layout must be rebuilt after adding entries so their anchored positions are valid for
        // the distance calculation.
        Canvas.ForceUpdateCanvases();

        // compute the distance to the center
        GetDistance2CenterRef();

        FocusContentToPlayer(0.0f, 0); // focus the player (and move it to the center)
        SetActivePlayer(0.0f, 0); // set the player as active
        HighlightPlayer(0.0f, 0);
        playerInFocus = 0; // default vaule
    }

    void Update()
    {

    }

    public void OnQueuePanelEndDrag()
    {

        if (playerNum > 3)
        {
            // update the references to compute the difference 
            c2cdist = content.anchoredPosition.x - centerRef.anchoredPosition.x; // distance between center and pivot point
            // Center position measured from the content's left edge, for example width 600 and
            // c2cdist 100 gives 200.
            xcRef = 0.5f * content.rect.width - c2cdist;

            GetDistance2CenterRef();

            // Snaps to the entry closest to the center; with equal distances IndexOf takes the
            // lowest index.
            int minID =  distance2CenterAbs.IndexOf(distance2CenterAbs.Min(z => z)); // return the index of min element

            FocusContentToPlayer(0.0f, minID);
        }
    }

    // create a list of all the distance to center
    private void GetDistance2CenterRef()
    {
        distance2Center = new List<float>();
        distance2CenterAbs = new List<float>();

        for (int i = 0; i < playerQueueList.Count; i++)
        {
            float d = xcRef - playerQueueList[i].GetComponent<RectTransform>().anchoredPosition.x;
            distance2Center.Add(d);
            distance2CenterAbs.Add(Mathf.Abs(d));
        }
    }

    public void FocusContentToClickedPlayer(float delay)
    {
        FocusContentToPlayer(delay, clickedPlayerOrderID);
    }

    public void FocusContentToNextActivePlayer(float delay)
    {
        FocusContentToPlayer(delay, Game.instance.nextPlayerTurn);
    }

	/// <summary>
	/// playerInFocus is set here to pid; the coroutine overwrites it with the clamped index after
	/// the delay when there are more than three players.
	/// </summary>
	public void FocusContentToPlayer(float delay, int pid)
	{
		StartCoroutine(Cor_FocusContentToPlayer(delay, pid));
		playerInFocus = pid;
	}
	
	public IEnumerator Cor_FocusContentToPlayer(float delay, int pid)
	{

		// wait for delay sec
		yield return new WaitForSeconds(delay);

		if (playerNum > 3)
		{
            // update the center reference
            c2cdist = content.anchoredPosition.x - centerRef.anchoredPosition.x; // distance between center and pivot point
            xcRef = 0.5f * content.rect.width - c2cdist;

            // compute distance to center
            GetDistance2CenterRef();

            // The first and last entries cannot sit at the center, so focus is clamped to the
            // second or second-to-last; for example with 5 players, 0 becomes 1 and 4 becomes 3.
            if (pid == 0)
            {
                pid = 1;
            }else if (pid == playerNum-1)
            {
                pid = playerNum - 2;
            }

			playerInFocus = pid;
			
			
			// Shifting the content by the signed distance brings entry pid to the center
			// reference.
			Vector2 endvalue = new Vector2(content.anchoredPosition.x + distance2Center[pid], content.anchoredPosition.y);
            LeanTween.move(content, endvalue, 0.3f).setEase(LeanTweenType.linear);
            
            // update the interacitvility of the two buttons
            SetButtonInteractivity();
		}
	}

	private float GetMaxHorDisplacement()
	{
		return halfContentRectLength - Mathf.Abs(centerRef.anchoredPosition.x);
	}

	public IEnumerator Cor_HighlightPlayer(float delay, int pid)
	{
		yield return new WaitForSeconds(delay);
		// The toggle group turns off the previously highlighted entry.
		playerQueueList[pid].GetComponent<PlayerQueue>().togHighlight.isOn = true;
	}

	public void HighlightPlayer(float delay, int pid)
	{
		StartCoroutine(Cor_HighlightPlayer(delay, pid));
	}

	public IEnumerator Cor_SetActivePlayer(float delay, int pid)
	{
		yield return new WaitForSeconds(delay);

		playerQueueList[pid].GetComponent<PlayerQueue>().togActive.isOn = true;
		
	}

	public void SetActivePlayer(float delay, int pid)
	{
		StartCoroutine(Cor_SetActivePlayer(delay, pid));
	}

	public void ActivatePlayerButton(int pid, bool val)
	{
		playerQueueList[pid].GetComponent<PlayerQueue>().btn.interactable = val;
	}

	public void OnButtonLeftClicked()
	{
		// The new index is not bounds-checked here; the button states set in
		// SetButtonInteractivity keep it in range.
		FocusContentToPlayer(0.0f, playerInFocus - 1);
	}

	public void OnButtonRightClicked()
	{
		FocusContentToPlayer(0.0f, playerInFocus + 1);
	}

	public void SetButtonInteractivity ()
	{
		if (playerNum > 3)
		{
			// Matches the clamp in the focus coroutine: focus at index 1 is the leftmost reachable
			// position and playerNum - 2 is the rightmost.
			if (playerInFocus <= 1)
			{
				btnLeft.interactable = false;
				btnRight.interactable = true;
			}
			else if (playerInFocus >= playerNum - 2)
			{
				btnLeft.interactable = true;
				btnRight.interactable = false;
			}
			else
			{
				btnLeft.interactable = true;
				btnRight.interactable = true;
			}
		}
	}
}

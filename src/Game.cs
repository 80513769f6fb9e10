/*
 * Runs one board-game match: Awake loads the selected board, its ladders and snakes and the player
 * pieces, and Start resets the game and plays the intro. The Start Game button then gives the dice
 * to the first player. Each frame, Update starts the active player's move when its target tile
 * differs from its current tile, and calls OnPlayerStop when the player lands. After the player
 * has rested, ScoreProcessing, PlayersReappearance, CameraExpandIfSplitted and FinalAction each
 * take and return a start time, so each step is scheduled after the one before it. The playerTurn
 * stack, playersInGame, tilesOccupied, winners, playerDies and rewPunDone carry turn state between
 * these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Awake stores the running object in the static instance, so other components can reach this match
/// through Game.instance.
/// </summary>
public class Game : MonoBehaviour {

	#region member fields
	/// <summary>
	/// Instance of the singleton-class "Game". There must be only one global instance of this object.
	/// </summary>
	public static Game instance;

	//the following variables do not depend on screen size
	private int numberOfTilesX;
	/// <summary>
	/// Set from gb.GetNTileY() once the board is loaded. Multiplied by numberOfTilesX it gives
	/// numberOfTiles, whose last index (numberOfTiles - 1) is the finishing tile that Update tests
	/// for.
	/// </summary>
	private int numberOfTilesY;

	[HideInInspector]
	/// <summary> Hold the total number of tiles of the current game. </summary>
	public int numberOfTiles;
	[HideInInspector]
	/// <summary>
	/// Hold the width of tile(s).
	/// </summary>
	public float tileWidth;
	/// <summary>
	/// The number of players in the current game.
	/// </summary>
	public int numberOfPlayer;


	/// <summary>
	/// Indexed by turn order: element a is the piece for the player whose turn is a-th, and its
	/// GamePlayer.playerTurnOrder is also a. Every player ID used in this class (curPlayerTurn,
	/// nextPlayerTurn, stack entries, swappedPlayerID) indexes this array and
	/// selectedGamePlayersOrderedByTurnOrder.
	/// </summary>
	[HideInInspector]
	/// <summary>An array of game-object of type "player", each element corresponds to an active player in the "game".</summary>
	public GameObject[] selectedPlayersObjectOrderedByTurnOrder;

	[HideInInspector]
	/// <summary>
	/// Each element of this list is the instance of active GamePlayer in the current game, ordered by their turn.
	/// </summary>
	public List<GamePlayer> selectedGamePlayersOrderedByTurnOrder;

	/// <summary>
	/// Set from the board's laddersNodePair count. The four tile-ID arrays below are sized to
	/// match.
	/// </summary>
	private int numberOfLadders;
   private int numberOfSnakes;
   private GameObject[] ladders;
   private GameObject[] snakes;
   /// <summary>
   /// Parallel arrays: index a holds the start and end tile of ladder a, copied from
   /// gb.laddersNodePair[a]. OnPlayerStop runs Array.IndexOf on the start array to find the ladder
   /// under the player, and gets -1 when there is none. The snake arrays work the same way.
   /// </summary>
   private int[] laddersStartTileID;
   private int[] laddersEndTileID;
   private int[] snakesStartTileID;
   private int[] snakesEndTileID;
   	/// <summary>
   	/// Rebuilt in InitializeGame with one entry per player. OnDiceRolled, FinalAction and
   	/// ScoreProcessing adjust it with SetOrder and then push its list to the sprites through
   	/// UpdateRenderOrderOnScreen.
   	/// </summary>
   	[HideInInspector]
   /// <summary>
   /// Hold the order in which the players are displayed. The player with higher tile
   /// ID will have a higher render priority (in front of lower ID player if the player
   /// in question are overlapping).
   /// </summary>
   public OrderList playerRenderOrder;


	/// <summary>
	/// Written by CameraExpandIfSplitted from cam1's y just before the split view is undone.
	/// </summary>
	[HideInInspector]
	/// <summary>
	/// Holds the value of: float type variable representing the Y-position of a camera
	/// before being expanded if the camera view is splitted.
	/// </summary>
	public float lastCamYPosBeforeExpanding;
   
	/// <summary>
	/// Reassigned every frame in Update from curPlayerTurn while any player remains. OnPlayerStop,
	/// ScoreProcessing, SwapPlayer, CameraFollowsPlayer and FinalAction all read pl and go as the
	/// active player, not a parameter.
	/// </summary>
	public GamePlayer pl;
	public GameObject go;

	/// <summary>
	/// Set from playerTurn.Peek() when the dice result arrives, before the turn stack is popped. It
	/// stays fixed while that player moves and resolves its tile.
	/// </summary>
	[HideInInspector]
	/// <summary>Hold index ID (which is also the tern order in the game) of the player whose turn is the current turn.</summary>
	public int curPlayerTurn;
	/// <summary>
	/// Filled by FindNextPlayerTurn after the active player has rested. FinalAction uses it to move
	/// the camera, update the HUD and hand over the turn.
	/// </summary>
	[HideInInspector]
	/// <summary>Hold index ID (which is also the tern order in the game) of the player whose turn is the next turn.</summary>
	public int nextPlayerTurn;

	/// <summary>
	/// Set to true by OnPlayerStop when a ladder or snake move starts, and by SwapPlayer. While
	/// true, OnPlayerStop will not start another ladder or snake move, and CameraFollowsPlayer
	/// tracks the player on every tile.
	/// </summary>
	[HideInInspector]
	/// <summary>
	/// A boolean value describing whether the player just encounters a snake or ladder. 
	/// </summary>
	/// <remarks>
	/// This bool value is used to check double parentheses condition wherein in one frame this variable has started its process
	/// (i.e., being "true") and process again since is has not been reset to "false."
	/// </remarks>
	public bool laddersnakeAnim; 

	/// <summary>
	/// The five hit flags are recomputed by OnPlayerStop from the board's tile ID lists each time
	/// the player lands. swaplyHit and actionHit are cleared again at the end of FinalAction.
	/// </summary>
	private bool mvbckwHit; 
	private bool exturnHit;
	private bool swaplyHit;
	private bool questHit;
	private bool actionHit;

	/// <summary>
	/// Counts the frames in which Update sees the active player at rest on its target. End-of-turn
	/// processing runs when it equals 2. It is reset to 0 whenever a move, ladder or snake move, or
	/// swap starts, so a later stop is processed again.
	/// </summary>
	private int stayCount;
	/// <summary>
	/// True while the screen shows two camera views. SwapPlayer or PlayersReappearance set it, and
	/// it is cleared by FinalAction, by the SetCamSplitBool coroutine, or when all remaining
	/// players have died.
	/// </summary>
	public bool cameraSplitted;
	public bool cameraDisplaced = false;
	/// <summary>
	/// Either "up" or "down"; it selects the split and expand states passed to
	/// camMain.Engine.SplitScreen.
	/// </summary>
	private string camSplitDir;
	/// <summary>
	/// Set when a player finishes. MoveCamToTheNextActivePlayer then waits 3 extra seconds before
	/// moving the camera, and clears it.
	/// </summary>
	private bool playerJustFinish;

	/// <summary>
	/// Set once every player is in winners.
	/// </summary>
	public bool gameover;
	
	/// <summary>
	/// 0 = use button, 1 = use input panel.
	/// </summary>
	public int inputMode  = 0;

	/// <summary>
	/// The four counts are taken in Awake from the loaded board's tile ID lists.
	/// </summary>
	private int nExtraTurn;
	private int nMoveBackward;
	private int nSwap;
	private int nRewOrPun;
	
	/// <summary>
	/// Health change for landing on a tile whose colour matches the player's colour. healthMinus,
	/// used on mismatch, is stored as a negative number.
	/// </summary>
	private int healthPlus;
	private int healthMinus;
	
	[HideInInspector]
	/// <summary> //Array of players sprite. </summary>
	public Sprite[] playersSprite;

	/// <summary>
	/// The two resource path strings keep the value they declare with.
	/// </summary>
	private string resourceLadder; //the resource firepath of the ladders sprite
	private string resourceSnake;

	private Sprite[] BonusAndTrap; //array of bonus and trap object

	public HUDQueueController hudQC;
	public GameBoard gb;
	public GameAudio gAud;
	public AudioSource gAudSrc;
	private Coroutine musicFadeOut; //the music's fade-out while "Back To Menu?" is asked
	private float musicVolume; //the music's volume before that fade-out
	
	public GameObject cam1Obj;
	public Camera cam1;
	private Animator cam1Anim;
	public Camera cam2;
	public GameObject cam2Obj;
	public CameraMainEngine camMain;
	public CameraSecondEngine cam2nd;
	public Dice dice;

	public DiceManual diceManual;
	
	public RewPunDialogBox taskPanel;
	public HUDController HudController;
  
	/// <summary>
	/// Filled in DoThisOnceWhenSceneIsLoaded from resources "tile_0" to "tile_5"; six entries are
	/// expected.
	/// </summary>
	private GameObject[] tileTypes = new GameObject[6]; //Hold the array of tile type in the scene
	/// <summary>
	/// Names of the rewards and punishments marked selected in GameSettings. Update picks one at
	/// random for the task panel, and when the list is empty the player only gets a message.
	/// </summary>
	private List<string> actionToDo; //Hold the list of actions taht the player should do
	private int healthGain;

	/// <summary>
	/// Prefabs "player_0" to "player_5", indexed by a player's playerColorID when its piece is
	/// spawned.
	/// </summary>
	private GameObject[] playerCharacters = new GameObject[6]; //array of character the player choose

	/// <summary>
	/// Prefab spawned by LaunchFireWorks when a player finishes.
	/// </summary>
	private GameObject firework;
	private GameObject blop;

	public Button btnReplay;
	public Button btnBackToMenu;
	public Button btnContinueGame;
	public Button btnStartGame;
	public Button btnranking;
	public Button btnGameInfo;

	public CanvasGroup cgParentBtnOptions;
	public Button btnOptions;
	public Image img_btnOptions;
	private CanvasGroup cgBtnStartGame;
	private RectTransform rectBtnStartGame;

	public bool gamePaused = false;
	public PnlMovableLinear slider_panelSideMenu;
	public PnlMovableLinear slider_btnOptions;
	public PnlMovableLinearWithAnimator animSidePanel;
	public CanvasGroup cg_verticalNav;
	public DragListener cameraSlider;
	public PointerListener pushButtonNavVertUp;
	public PointerListener pushButtonNavVertDown;
	
	public CanvasGroup cg_verticalNavRight;
	public DragListener cameraSliderRight;
	public PointerListener pushButtonNavVertUpRight;
	public PointerListener pushButtonNavVertDownRight;

	public BlinkText infoText;
	public BlinkTextClickable infoText2;
	private System.Random rndNum;

	//A GameObject that is set to be the parent of info text and info text 2 text for camera splitting checking purpose
	public GameObject infoTextParentObject;
	
	/// <summary>
	/// Delays before a move starts when the camera is split or displaced (2 s), or when a swap
	/// partner is already in view (1.5 s). Update and SwapPlayer use the same values, so both
	/// swapped pieces start together.
	/// </summary>
	private float waitTimeWhenCamSplitted = 2f;
	private float waitTimeWhenSwappedPlayerInView = 1.5f;
	
	/// <summary>
	/// Duration of the camera tween in CameraIntro.
	/// </summary>
	private float cameraMovingDownIntroDuration = 1.0f;
	private bool isGameStarting;

	public PnlPlayersRank pnlRanking;

	/// <summary>
	/// Index 0 is this frame's value and index 1 the previous frame's; Update shifts them every
	/// frame. When curIDHistory[0] differs from curIDHistory[1], the active player's tile changed
	/// since the last frame, so landing and finishing are handled once per arrival. For example,
	/// tiles 7 then 7 do not fire, but 6 then 7 do.
	/// </summary>
	private int[] curIDHistory = new int[2]; //Store the last 2 "currentTileID" values
	private bool[] lsAnimHistory = new bool[2];//Store the last 2 "laddersnakeAnim" values
	private bool[] diceAnimHistory = new bool[2]; //Store the last 2 boolean values of "dice.Rolltheday" value
	
	/// <summary>
	/// Each of these four holds an index into the ladder or snake arrays, or -1 when the current
	/// tile is not that kind of endpoint. OnPlayerStop recomputes all four on each landing.
	/// </summary>
	private int ladderEndHitID = -1; //store the index ID of the ladder if the player stops at the end of a ladder
	private int snakeEndHitID = -1;
	private int ladderHitID = -1; //Store the index ID of the ladder if the player stops at the bottom of a ladder
	private int snakeHitID = -1;
	
	/// <summary>
	/// Parallel to playersInGame: tilesOccupied[i] is the tile of player playersInGame[i]. Entries
	/// are set when a player lands or is swapped, set to 0 when a player dies, and removed at the
	/// same index as playersInGame when a player finishes. SwapPlayer builds its candidates from
	/// this pairing.
	/// </summary>
	private List<int> tilesOccupied = new List<int>(); //store the id of TILE where players currently standing
	/// <summary>
	/// -1 means no swap this turn. OnDiceManualButtonClicked and OnPlayerStop reset it, and
	/// ScoreProcessing scores the swapped player when it is not -1.
	/// </summary>
	public int    swappedPlayerID = -1; //store the ID of a player that swaps places with a player that fires the swap task
	
	/// <summary>
	/// Vertical world span of the board objects, taken in InitCamera. CameraIntro compares it with
	/// the camera's view height.
	/// </summary>
	private float gbVertDist;
	/// <summary>
	/// Built in Awake from the border tiles. CameraFollowsPlayer uses climbTiles for forward motion
	/// and downTiles for backward motion to tell when the camera should follow the player
	/// vertically.
	/// </summary>
	private List<int> climbTiles = new List<int> ();
	private List<int> downTiles = new List<int> ();
	
	public CanvasGroup cgGameOverSign;
	public RectTransform rectGameOverSign;
	public PnlYesOrNoDialogBox pnlYesNoExit;
	public CanvasGroup cgExitConfirm;
	
	public GameObject anchorUpper;
	public GameObject anchorMiddle;
	public GameObject anchorBelow;
	public GameObject anchorSign;
	
	/// <summary>
	/// True for the 6 s of a finish celebration; EscapeKeyHandler ignores Escape while it is set.
	/// </summary>
	private bool celebratingFinish = false;
	/// <summary>
	/// The player on top has the turn. InitializeGame pushes n-1 down to 0, so player 0 is on top.
	/// The top is popped after a dice roll in UpdatePlayerDataAfterDiceRolled, when a player
	/// finishes, or when the top player dies, and FindNextPlayerTurn refills the stack when it is
	/// empty.
	/// </summary>
	[HideInInspector]
	public Stack<int> playerTurn = new Stack<int>(); //stores the player and continuously pop when a player finishes its turn
	[HideInInspector]
	public List<int> playersInGame = new List<int>(); //stores the active players in the game
	/// <summary>
	/// Turn IDs in finishing order; its Count also sets the rank bonus in Update.
	/// </summary>
	[HideInInspector]
	public List<int> winners = new List<int>(); //stores the players who has finished
	/// <summary>
	/// Filled by ScoreProcessing when health reaches 0. PlayersReappearance drops these players
	/// back onto the board, and ClearsPlayersDieList empties the list after FinalAction.
	/// </summary>
	[HideInInspector]
	public List<int> playerDies = new List<int>(); // stores players who dies
	/// <summary>
	/// Becomes true when Start Game is pressed, after a 1 s delay on a short board. Camera
	/// dragging, the camera buttons and the options toggle do nothing until then.
	/// </summary>
	public bool gameStarted = false;
	/// <summary>
	/// Set by CameraIntro when the whole board nearly fits on screen. OnBtnStartGameClicked then
	/// moves the camera to its lowest position first.
	/// </summary>
	public bool shortGb = false;

	private int nAutoPlayer;
	
	public PnlGameOptions pnlGameOptions;

	/// <summary>
	/// True when the last manual dice result was the maximum (6, or 12 with two dice) and more than
	/// one player remains.
	/// </summary>
	public bool maxDiceOutcome;

	private bool playerShown = true;

	public SignBelowActivePlayer signBelowActivePlayer;
	public Button btnSign;

    #endregion /* member fields */

    #region Unity event functions
    /// <summary>
    /// Besides setting the singleton, Awake must run DoThisOnceWhenSceneIsLoaded before reading the
    /// tile counts below, because that call replaces gb with the board loaded from disk.
    /// </summary>
    private void Awake() {
       instance = this;  //the instance of this singleton class is the current object.
       rndNum = new System.Random ();
       
       gameStarted = false;
       
       cgBtnStartGame = btnStartGame.gameObject.GetComponent<CanvasGroup> ();
       rectBtnStartGame = btnStartGame.gameObject.GetComponent<RectTransform> ();

       StartCoroutine (AudioFading.FadeIn (gAud.gameObject.GetComponent<AudioSource> (), 3));
       DoThisOnceWhenSceneIsLoaded ();
       nMoveBackward = gb.mvBackwardTileID.Count;
       nExtraTurn = gb.extraTurnTileID.Count;
       nSwap = gb.swapTileID.Count;
       nRewOrPun = gb.rewOrPunTileID.Count;

       // Each row a has one left and one right border tile, and the side assigned to each list
       // alternates by row. For a = 0 the right tile goes to climbTiles and the left tile to
       // downTiles; for a = 1 it is the other way round.
       for (int a=0; a<gb.leftBorderTiles.Length; a++) {
       		if (a%2==1) {
       			climbTiles.Add (gb.leftBorderTiles [a]);
       			downTiles.Add (gb.rightBorderTiles [a]);
   			} else {
   				climbTiles.Add (gb.rightBorderTiles [a]);
       			downTiles.Add (gb.leftBorderTiles [a]);
   			}
       }
       // All of these handlers outlive a single turn; they are added once when the scene wakes.
       diceManual.pnlButtonInputs.ButtonClickHandler += OnDiceManualButtonClicked;
       btnStartGame.onClick.AddListener(OnBtnStartGameClicked);
       btnSign.onClick.AddListener(() => {
       	infoText.SetTargetObject (anchorSign);
       	infoText.DisplayText("Sign beneath active player", 0,3f, BlinkText.TextAnchoredPos.center);
       });
    }

	/// <summary>
	/// Derives the board's world size from GameSettings. For example, tileWidth 1, nTileX 10 and
	/// nTileY 10 give a width of 10, a height of 9.5 and a base at y -0.5. Both camera engines get
	/// the same bounds and screen offsets, and gbVertDist is read afterwards from the board
	/// object's extent.
	/// </summary>
	public void InitCamera() {
	   	float horWorldLengthGameBoard = GameSettings.tileWidth * GameSettings.nTileX;
	   	float vertWorldLengthGameBoard = GameSettings.tileWidth * GameSettings.nTileY - 0.5f*GameSettings.tileWidth;
	   	float gbBaseYPosition = -0.5f*GameSettings.tileWidth;
	   	float screenVertLengthAlloc = 1.3f;
	   	float offsetLowerFrac = 0.02f;
	   	float offsetUpperFrac = 0.30f;
	   	camMain.InitCamera (horWorldLengthGameBoard, vertWorldLengthGameBoard, gbBaseYPosition, 
	   		offsetLowerFrac, offsetUpperFrac, screenVertLengthAlloc);
	   	cam2nd.InitCamera (horWorldLengthGameBoard, vertWorldLengthGameBoard, gbBaseYPosition, 
	   		offsetLowerFrac, offsetUpperFrac, screenVertLengthAlloc);
	   	gbVertDist = Mathf.Abs(gb.maxYPosObj - gb.minYPosObj);
	}

    /// <summary>
    /// Shows the Yes/No dialog and adds the OK and Cancel handlers each time it opens. OK removes
    /// this game's ad callbacks before loading the menu. Cancel hides the dialog and undoes the
    /// music fade-out that the first Back To Menu listener started.
    /// </summary>
    private void OpenBackToMenuConfirmation() {    
       PanelEngine.SetAllCanvGroupParameters (cgExitConfirm, true);
       pnlYesNoExit.OpenPanel("Back To Menu?");
	   pnlYesNoExit.gameObject.GetComponent<Transform>().localScale = new Vector3(1.4f, 1.4f, 1f);
       pnlYesNoExit.ButtonOkClicked += () => {
          Debug.Log("Button OK Clicked!");
          AdManager.instance.bannerAdBottom.OnAdLoaded -= HandleOnAdLoaded;
          AdManager.instance.bannerAdBottom.OnAdFailedToLoad -= HandleOnAdLoaded;
          AdManager.instance.BannerAdBottomFailedToLoadDueToInternetConnectionProblem -= AdjustMaxMinYCamPosForAdPlacement;
          BackToMenu();
       };
       pnlYesNoExit.ButtonCancelClicked += () => {
          PanelEngine.SetAllCanvGroupParameters (cgExitConfirm, false);
          // The music faded out while asking plays on at its volume.
          StopCoroutine(musicFadeOut);
          gAudSrc.volume = musicVolume;
          // PlaySound checks the sound setting, so when sound is off this pauses the music rather
          // than starting it.
          if (!gAudSrc.isPlaying) PlaySound();
          Debug.Log("Button Cancel Clicked!");
       };
    }

    /// <summary> This function is called when the scene is loaded and run only one time. </summary>
    private void DoThisOnceWhenSceneIsLoaded() {
       // Runs from Awake before any Start. It wires the UI listeners, then loads the selected
       // board and builds the player pieces; InitCamera at the end needs both the board and the
       // camera engines set.
       PlaySound ();

       //increment game played count
       GameSettings.gamePlayedCount++;

       //Action listener for Camera Slider
       cameraSlider.DragHandler += DragCameraVertically;
       pushButtonNavVertUp.PointerDownHandler += MoveCameraUpWithConstantVelocity;
       pushButtonNavVertDown.PointerDownHandler += MoveCameraDownWithConstantVelocity;

       cameraSliderRight.DragHandler += DragCameraVertically;
       pushButtonNavVertUpRight.PointerDownHandler += MoveCameraUpWithConstantVelocity;
       pushButtonNavVertDownRight.PointerDownHandler += MoveCameraDownWithConstantVelocity;

       // Two listeners on one button. The first saves the volume and starts the fade-out
       // coroutine, and the second opens the dialog, whose Cancel handler stops that coroutine and
       // restores the saved volume.
       btnBackToMenu.onClick.AddListener(() => {
            musicVolume = gAudSrc.volume;
            musicFadeOut = StartCoroutine(AudioFading.FadeOut(gAudSrc, 3));
       });
       btnBackToMenu.onClick.AddListener(OpenBackToMenuConfirmation);
       btnGameInfo.onClick.AddListener(DisplayGameInfo);
       PanelEngine.SetAllCanvGroupParameters (cgExitConfirm, false);
       btnReplay.onClick.AddListener(OnBtnReplayClicked);
       btnOptions.onClick.AddListener(OnBtnOptionsClicked);
       // Continue reuses the options button handler, which resumes a paused game.
       btnContinueGame.onClick.AddListener(() => {
       		btnOptions.onClick.Invoke();
       });
       btnranking.onClick.AddListener(ShowPanelRanking);
       
       taskPanel.PanelClosed += OnRewPunPanelClosed;
       taskPanel.PanelShown += OnRewPunPanelOpened;

       PanelEngine.SetAllCanvGroupParameters (cgGameOverSign, false);
       
       tileWidth = GameSettings.tileWidth;
       healthPlus = GameSettings.scoreSettings.healthPlus;
       // With a setting of either 3 or -3, the stored value is -3, so a mismatched tile always
       // lowers health.
       healthMinus = -Mathf.Abs(GameSettings.scoreSettings.healthMinus);
       // Keeps only the names of the entries marked isSelected.
       actionToDo = GameSettings.rewOrPuns.theList.Where(rewp => rewp.isSelected == true).Select(rewp => rewp.name).ToList();

       firework = Resources.Load<GameObject>("Explosion");
       blop = Resources.Load<GameObject>("Blop");
       //load tile object resource
       for (int a = 0; a < 6; a++) {
          tileTypes[a] = Resources.Load("tile_" + a) as GameObject;
          playerCharacters[a] = Resources.Load ("player_" + a) as GameObject;
       }
       
       string selectedGameboardName = GameSettings.gameBoardsSummary.theList.Find(x => x.isSelected == true).name;
       // The board file name comes from GameSettings.GetGameBoardNameForSaving for the first board
       // marked selected. The next four calls build the board in that order: fields, data, tiles,
       // then snakes, ladders and signs.
       gb = GameSettings.LoadGameBoard (Path.Combine (GameSettings.persistentDataFolder, 
          GameSettings.GetGameBoardNameForSaving (selectedGameboardName)));
       gb.InitializeField();
       gb.FillData();
       gb.InstantiateTiles();
       gb.InstantiteAllGameBoardObjects ();
       
       numberOfTilesX = GameSettings.nTileX;
       numberOfTilesY = gb.GetNTileY ();
       numberOfTiles = numberOfTilesX * numberOfTilesY;
       
       numberOfLadders = gb.laddersNodePair.Count;
       laddersStartTileID = new int[numberOfLadders];
       laddersEndTileID = new int[numberOfLadders];
       // Each node pair is [start tile, end tile].
       for (int a=0; a< numberOfLadders; a++) {
          laddersStartTileID[a] = gb.laddersNodePair[a][0];
          laddersEndTileID[a] = gb.laddersNodePair[a][1];
       }

       numberOfSnakes = gb.snakesNodePair.Count;
       snakesStartTileID = new int[numberOfSnakes];
       snakesEndTileID = new int[numberOfSnakes];
       for (int a=0; a< numberOfSnakes; a++) {
          snakesStartTileID[a] = gb.snakesNodePair[a][0];
          snakesEndTileID[a] = gb.snakesNodePair[a][1];
       }

       GameSettings.playersSelected = GameSettings.players.theList.FindAll(x => x.isSelected == true);
       numberOfPlayer = GameSettings.playersSelected.Count;
       
       
       selectedPlayersObjectOrderedByTurnOrder = new GameObject[numberOfPlayer];
       
       playersSprite = Resources.LoadAll<Sprite>("players02_071015");
       
       int[] renderID = new int[numberOfPlayer];
       
       // selectedPlayersTurnOrder[a] is the index in playersSelected of the player who moves a-th,
       // so each piece gets playerTurnOrder a. All pieces are created at tile 0's position;
       // InitializeGame then hides them until the spawn animation.
       for (int a = 0; a < numberOfPlayer; a++) {
          renderID[a] = a;  //1st element is animated first
          
          Player selectedPlayerInfo = GameSettings.playersSelected[GameSettings.selectedPlayersTurnOrder[a]];
          GameObject plgo = Instantiate(playerCharacters[selectedPlayerInfo.playerColorID], gb.tilesObject[0].transform.position, Quaternion.identity);
          GamePlayer gp = plgo.GetComponent<GamePlayer>();
          gp.name = selectedPlayerInfo.name;
          gp.playerTurnOrder = a;
          gp.playerColorID = selectedPlayerInfo.playerColorID;
          gp.automatic = selectedPlayerInfo.automatic;
          selectedPlayersObjectOrderedByTurnOrder[a] = plgo;

          playersInGame.Add (a);
       }
       
       //Place a list of game player with location based on turn order
       selectedGamePlayersOrderedByTurnOrder = selectedPlayersObjectOrderedByTurnOrder.Select(o => o.GetComponent<GamePlayer>()).ToList();
       
       cam1Anim = cam1Obj.GetComponent<Animator>();
       cam1Anim.SetInteger("splitState", 0);

       // These replace the inspector values with the components on the camera objects, so
       // InitCamera configures those engines.
       camMain = cam1Obj.GetComponent<CameraMainEngine> ();
       cam2nd = cam2Obj.GetComponent<CameraSecondEngine> ();
       InitCamera ();
       
    }

    /// <summary>
    /// Follows the global sound setting: plays the music source when sound is on, pauses it
    /// otherwise.
    /// </summary>
    private void PlaySound() {
       if (GameSettings.playSound) {
          gAudSrc.Play();
       } else {
          gAudSrc.Pause();
       }
    }

    /// <summary>
    /// Pieces appear in reverse turn order: the last player lands at time 0 and player 0 lands
    /// last, after dt_spawn * (n - 1). With more than six players the spacing shrinks to 2.5 / n;
    /// for example, 10 players are spaced 0.25 s apart.
    /// </summary>
    private IEnumerator Cor_SpawnAllPlayers(float delay, float dt_spawn, float dt_hover) {
       yield return new WaitForSeconds(delay);
       if (selectedPlayersObjectOrderedByTurnOrder.Length > 6) {
          dt_spawn = 2.5f / selectedPlayersObjectOrderedByTurnOrder.Length;
       }

       for (int a = 0; a < selectedPlayersObjectOrderedByTurnOrder.Length; a++) {
          GamePlayer gp = selectedGamePlayersOrderedByTurnOrder[numberOfPlayer - 1 - a];
          StartCoroutine(gp.PlayerAppearing(dt_spawn * a, new Vector3(0f, 3f), dt_hover));
       }
    }

    /// <summary>
    /// Appear all players: each player appears "dt" seconds after the next.
    /// </summary>
    /// <remarks>
    /// Should be called once.
    /// </remarks>
    /// <param name="delay">Time delay before the first player lands onto the board (float).</param>
    /// <param name="dt">Time delay between a consecutive appearance of players (float).</param>
    /// <param name="delayToFall">Delay to fall (float).</param>
    private void SpawnAllPlayers(float delay, float dt, float delayToFall) {
		// Only starts the coroutine, so the caller gets no timing back; InitializeGame repeats the
		// spacing rule to compute when the Start button appears.
		StartCoroutine(Cor_SpawnAllPlayers(delay, dt, delayToFall));
	}
  
    
    // Use this for initialization
    void Start () {
       // The ad offset is applied before InitializeGame, because CameraIntro there moves the
       // camera to minYCamPos, which depends on the banner height.
       isGameStarting = true;
       dice.DiceRollBegin += OnDiceRolled;
       dice.DiceRollEnd += OnDiceRollEnd;
       AdjustMaxMinYCamPosForAdPlacement();
       ShowBannerAd();
       InitializeGame();
       pnlRanking.InitializeList (GameSettings.playersSelected.Count);
       
       ShowBannerAd();
       Debug.Log("Banner ad is shown.");

       // The ad callbacks are subscribed in every game. They are unsubscribed before returning to
       // the menu or replaying, so the ad manager, which outlives the scene, reaches only this game.
       AdManager.instance.bannerAdBottom.OnAdLoaded += HandleOnAdLoaded;
       AdManager.instance.bannerAdBottom.OnAdFailedToLoad += HandleOnAdLoaded;
       AdManager.instance.BannerAdBottomFailedToLoadDueToInternetConnectionProblem += AdjustMaxMinYCamPosForAdPlacement;

       // While the side panel closes, its empty-space button is disabled; it is enabled only once
       // the panel is fully displayed, so a click cannot land during the animation.
       animSidePanel.PanelBeginClosed += () => {
       		gAud.PlayBoardSlidingDownSound(0);
       		pnlGameOptions.btnEmptySpace.interactable = false;
       		PanelEngine.SetAllCanvGroupParameters(pnlGameOptions.cgEmptySpace, false);
	   };

	   animSidePanel.PanelBeginDisplayed += () => {
       		gAud.PlayBoardSlidingDownSound(0);
	   };

       animSidePanel.PanelDisplayed += () => {
       		PanelEngine.SetAllCanvGroupParameters(pnlGameOptions.cgEmptySpace, true);
       		pnlGameOptions.btnEmptySpace.interactable = true;
       };

       pnlGameOptions.btnEmptySpace.onClick.AddListener(() => {
       		OnBtnOptionsClicked();
       });
       
    }

    /// <summary>
    /// Subscribed to both the banner's loaded and failed-to-load events; either way the camera
    /// bounds are recomputed from the current banner height.
    /// </summary>
    public void HandleOnAdLoaded(object sender, EventArgs args) {
    	Debug.Log("Handle On Banner Ad Loaded.");
    	AdjustMaxMinYCamPosForAdPlacement();
	}

    /// <summary>
    /// The lower screen offset is the banner's share of the screen height plus 0.02; for example, a
    /// banner of 0.08 gives 0.10. A height of 0 is taken as a failed load, and the banner is hidden
    /// rather than shown.
    /// </summary>
    private void AdjustMaxMinYCamPosForAdPlacement() {
       Debug.Log("Adjust MaxMinYCamPos For Ad Placement. Banner Ad Loaded.");
       float bannerAdHeightRelToScreen = AdManager.instance.GetSmartBannerAdHeightRelToScreenHeight ();
       float offsetLowerFrac = 0.02f;
       float offsetLowerTotalFrac = bannerAdHeightRelToScreen + offsetLowerFrac;
       
       camMain.Engine.SetOffsetLowerFrac(offsetLowerTotalFrac);
       cam2nd.Engine.SetOffsetLowerFrac(offsetLowerTotalFrac);
       if (bannerAdHeightRelToScreen == 0f) { //Ad does not load because of network (internet) error
       	  AdManager.instance.HideBannerAdBottom();
       } else {
       	  AdManager.instance.ShowBannerAdBottom();
       }
    }

   /// <summary>
   /// Show the "Start Game" button.
   /// </summary>
   /// <param name="delay">Delay time before button shown.</param>
   private void ShowStartButton(float delay) {
      // The sliding sound and the scale-in animation use the same delay.
      LeanTween.delayedCall(delay, () => {
      		gAud.PlayBoardSlidingUpSound(0);
      });
      PanelEngine.ShowPanelWithScaleAnim(delay, rectBtnStartGame, cgBtnStartGame);
   }

	/// <summary>
	/// Schedules the scale-out after the given delay.
	/// </summary>
	private void HideStartButton(float delay) {
		LeanTween.delayedCall (delay, () => {
			PanelEngine.ClosePanelWithScaleAnim(rectBtnStartGame, cgBtnStartGame);
		});
	}

   /// <summary>
   /// On a short board the camera first moves to its lowest position over 1 s, and gameStarted is
   /// set only after that delay. An automatic first player rolls 1.3 s after the delay. A human
   /// player gets the dice button at once with computer dice, or the manual panel 0.8 s after the
   /// delay.
   /// </summary>
   private void OnBtnStartGameClicked() {
       gAud.PlayBlobSound(0);
       HudController.MoveHUDDown(0f);
       ShowBannerAd();
       PanelEngine.SetCGInteractibility(cg_verticalNav, true);
   	   PanelEngine.SetCGInteractibility(cg_verticalNavRight, true);
       HideStartButton(0);
       float delay = 0f;
       if (shortGb) {
           delay = 1f;
           camMain.Engine.GoToLowerMostPosition(0f, delay);
       }
       LeanTween.delayedCall(delay, () => {
       		gameStarted = true;
       });

       float delayToActivateDiceActivator = delay + 1.3f;
	   float delayToActivateDicePanelInput = delay + 0.8f;
       // selectedPlayersTurnOrder[0] picks the settings entry of the player who moves first,
       // matching turn ID 0.
       if (GameSettings.playersSelected[GameSettings.selectedPlayersTurnOrder[0]].automatic) {
          LeanTween.delayedCall(delayToActivateDiceActivator, () => {
            dice.RollDice();
          });
       } else {
          if (GameSettings.diceSource == GameSettings.DiceSource.Computer) {
             dice.ShowButtonDiceActivator(0f);
          } else {
             diceManual.OpenInputPanel(delayToActivateDicePanelInput);
          }
       }
       LeanTween.delayedCall(0f, () => {
         slider_panelSideMenu.DisplayButtonController(true);
         slider_btnOptions.DisplayPanel();
       });
       cg_verticalNav.interactable = true;
       cg_verticalNavRight.interactable = true;
   }

   private void ShowBannerAd() {
      AdManager.instance.ShowBannerAdBottom();
   }
   
   /// <summary>
   /// Resets every per-game structure and then schedules the intro. The video ad is shown when the
   /// play count, already increased in Awake, is a multiple of 5 (for example the 5th and 10th
   /// game).
   /// </summary>
   private void InitializeGame() {
       //Display video ads every 5 game played
       Debug.Log("Show Video Ad");
       if (GameSettings.gamePlayedCount % 5 == 0) {
           AdManager.instance.ShowVideoAd();
       }
       
       Time.timeScale = 1f;
       
       gamePaused = false;
       
       PanelEngine.SetCGInteractibility(cg_verticalNav, false);
   	   PanelEngine.SetCGInteractibility(cg_verticalNavRight, false);

       dice.Reset();
       diceManual.Reset();
       taskPanel.DisplayPanel(false);
       
       slider_btnOptions.HidePanelInstantly();
       animSidePanel.HidePanelInstantly();
       
       // Each piece's own state is reset, and the piece is hidden until the spawn coroutine shows
       // it.
       for (int a = 0; a < numberOfPlayer; a++) {
           GamePlayer gp = selectedGamePlayersOrderedByTurnOrder[a];
           gp.ResetPlayer();
           gp.HidePlayer();
       }
       
       Canvas.ForceUpdateCanvases();
       HudController.MoveHUDUpInstantly();
       HudController.SetHUDPlayerInstantly(selectedGamePlayersOrderedByTurnOrder[0]);
       hudQC.Reset();
       
       // Zeroed histories mean the first tile change is detected as a landing.
       curIDHistory[0] = 0; curIDHistory[1] = 0;
       lsAnimHistory[0] = false; lsAnimHistory[1] = false;
       
       laddersnakeAnim = false; //initialize this variable to false always
       
       playerDies = new List<int>();
       winners = new List<int>();
       playerTurn = new Stack<int>();
       // Pushing n-1 down to 0 leaves 0 on top. ToList reads the stack from the top, giving [0, 1,
       // 2] for three players, and Reverse makes playersInGame [2, 1, 0]. tilesOccupied below is
       // built with the same length and every entry 0 (the start tile).
       for (int a = numberOfPlayer - 1; a > -1; a--) {
           playerTurn.Push(a);
       }
       playersInGame = playerTurn.ToList();
       playersInGame.Reverse();

       playerRenderOrder = new OrderList(numberOfPlayer);
       UpdateRenderOrderOnScreen(0f, playerRenderOrder.theList);
       hudQC.FocusContentToPlayer(0, playerTurn.Peek());
       CameraIntro();
       
       float delay = 1.5f; 
       float dt = 0.5f; 
       float delayToFall = 0.2f;
       float delayFallToDice = 0.6f;
       SpawnAllPlayers(delay, dt, delayToFall); //delay=1.5f, dt=0.5f, delayToFall=0.2f
       // Repeats the shortening rule of Cor_SpawnAllPlayers so that totalDelay matches the spawn
       // timing. For example, four players give 1.5 + 0.5 * 4 + 0.2 + 0.6 = 4.3 s, and the Start
       // button appears at 4.7 s.
       if (selectedPlayersObjectOrderedByTurnOrder.Length > 6) {
          dt = 2.5f / selectedPlayersObjectOrderedByTurnOrder.Length;
       }
       float totalDelay = delay + dt * selectedPlayersObjectOrderedByTurnOrder.Length + delayToFall + delayFallToDice;
       PanelEngine.SetAllCanvGroupParameters (cgBtnStartGame, false);
	   float btnYUpDelay = 0.4f; //time to containue next to spawning players action
       ShowStartButton (totalDelay + btnYUpDelay);
       
       tilesOccupied = new List<int>();
       for (int a = 0; a < numberOfPlayer; a++) {
           tilesOccupied.Add(0);
       }
       
       selectedPlayersObjectOrderedByTurnOrder[curPlayerTurn].GetComponent<SpriteRenderer>().sortingOrder = 1; //set the selected player move in front.
       
       Camera.main.rect.Set(0f, 0f, 1f, 0.5f);

       nAutoPlayer = selectedGamePlayersOrderedByTurnOrder.Where(x => x.automatic).Count();

       cg_verticalNav.interactable = false;
       cg_verticalNavRight.interactable = false;
       
       // rewPunDone is static, so it keeps its value across scene loads; setting it here starts
       // each game with no pending reward or punishment.
       rewPunDone = true;
   }
   
   /// <summary>
   /// A per-frame state machine for the active player, driven by pl.hasRolledTheDice, which is set
   /// when the dice result is applied and cleared at the end of FinalAction. Nothing here runs
   /// between turns.
   /// </summary>
   private void Update() {
       EscapeKeyHandler();
       if (playersInGame.Count > 0) {
           go = selectedPlayersObjectOrderedByTurnOrder[curPlayerTurn];
           pl = selectedGamePlayersOrderedByTurnOrder[curPlayerTurn];
           if (pl.hasRolledTheDice) {
               int start = pl.currentTileID;
               int end = pl.targetTileID;
               
               curIDHistory[1] = curIDHistory[0];
               curIDHistory[0] = start;

               lsAnimHistory[1] = lsAnimHistory[0];
               lsAnimHistory[0] = laddersnakeAnim;
               
               float delay = 0f;

               // A move starts only while the target differs, the piece is idle and the dice
               // animation is over. The delay is 2 s with a split camera and 1.5 s after a swap;
               // otherwise it is the camera's move time returned by MoveCamToTheSelectedPlayer
               // (0.2, 0.5 or 1).
               if (start != end && !pl.playerMoving && !dice.diceRolling) {
                   stayCount = 0;
                   
                   if (cameraSplitted) {
                       delay = waitTimeWhenCamSplitted;
                   } else if (swaplyHit) {
                       delay = waitTimeWhenSwappedPlayerInView;
                   } else {
                       delay = MoveCamToTheSelectedPlayer(0f, curPlayerTurn);
                   }
                   StartCoroutine(pl.MovePlayer(delay));
               }
               
               CameraFollowsPlayer();
               // OnPlayerStop runs only on the frame in which the current tile changed and the
               // piece is at its target, so resting on a tile does not retrigger it.
               if (start == end && playersInGame.Contains(pl.playerTurnOrder) && curIDHistory[0] != curIDHistory[1] && pl.hasRolledTheDice) {
                   OnPlayerStop();
               }
               
               //finish evaluation: a player is considered finished if it has reached the last tile and stays there.
               if (pl.currentTileID == numberOfTiles - 1 && pl.targetTileID == numberOfTiles - 1 && curIDHistory[0] != curIDHistory[1]) {
                   pl.win = true;
                   
                   //remove the player from turn queue since it has finished
                   if (playerTurn.Count > 0) {
                       // Removes every top entry that is the finishing player. The break keeps
                       // Peek from being called on an empty stack, which would throw
                       // InvalidOperationException.
                       while (playerTurn.Peek() == curPlayerTurn) {
                           playerTurn.Pop();
                           if (playerTurn.Count == 0) { break; } //if count==0 (while has no pending value), throw exception, so break.
                       }
                   }
                   
                   // The bonus falls with finishing order: with 4 players, the first finisher gets
                   // +4, the second +3, the third +2 and the last +1.
                   pl.rank = pl.rank + (numberOfPlayer - winners.Count); //score 
                   winners.Add(curPlayerTurn);
                   // Both lists are removed at the same index to keep them parallel.
                   int index = playersInGame.IndexOf(curPlayerTurn);
                   playersInGame.RemoveAt(index);
                   tilesOccupied.RemoveAt(index);
                   celebratingFinish = true;

                   StartCoroutine(PlayerFinishCelebration(12, .3f, 6f));
                   playerJustFinish = true;

                   hudQC.ActivatePlayerButton(curPlayerTurn, false);

                   // For the 6 s celebration the options button, the HUD and the camera navigation
                   // stop taking input, and a delayed call restores them.
                   btnOptions.interactable = false;
                   HudController.SetHUDBlockRaycast(false);
                   cg_verticalNav.interactable = false;
                   cg_verticalNavRight.interactable = false;
                   LeanTween.delayedCall(6f, () => {
                   		btnOptions.interactable = true;
                   		HudController.SetHUDBlockRaycast(true);
                   		cg_verticalNav.interactable = true;
                       	cg_verticalNavRight.interactable = true;
                   });
                   
                   GamePlayer finishedPl = pl; // pl holds the next player by the time the call runs
                   LeanTween.delayedCall(6f, () => {
                   		finishedPl.HidePlayer();
                   		celebratingFinish = false;
                   });

                   //check is game over
                   if (winners.Count == numberOfPlayer) {
                       pl.myTurn = false;
                       ShowGameOverInfo();

                       LeanTween.delayedCall(6f, () => {
                          HudController.MoveHUDUp(0f);
                          animSidePanel.DisplayPanel();
                       });

                       gameover = true;
                       btnContinueGame.interactable = false;
                   }
               }
               
               //EVALUATES STOPPING ON A SPOT
               if (start == end && !pl.playerMoving && winners.Count <= numberOfPlayer && pl.hasRolledTheDice) {
                   stayCount++;
                   if (stayCount == 2) {
                       
                       float time = 0f;

                       // time is a running schedule. ScoreProcessing, PlayersReappearance and
                       // CameraExpandIfSplitted each return the moment their last action ends, and
                       // the next step is queued from there.
                       time = ScoreProcessing(0);

                       if (playerDies.Exists(x => x == pl.playerTurnOrder)) {
                           signBelowActivePlayer.SetImage(GameSettings.GameBoardObject.None);
                       }
                     
                       // Read before the delayed actions below, which all act on this next player.
                       nextPlayerTurn = FindNextPlayerTurn();
                       Debug.Log("NEXT TURN =" + nextPlayerTurn);
                       
                       float deltaT = 0.8f;
                       time = PlayersReappearance(time, deltaT);
                       
                       HudController.UpdateCurrentPlayerScore();
                       
                       time = CameraExpandIfSplitted(time, deltaT);
                       
                       StartCoroutine(SetCamSplitBool(time, false));
                       
                       // rewPunDone is false only if OnPlayerStop found a reward/punishment tile
                       // and the player did not die. In that case the camera goes to the player's
                       // tile and the task panel opens, and OnRewPunPanelClosed later calls
                       // FinalAction.
                       if (rewPunDone) {
                           time = FinalAction(time);
                       } else {
                           float ty = gb.tilesData[pl.currentTileID].yCoord;
                           camMain.Engine.MoveCameraToTarget(time, ty, 1.0f, 1);

                           //there are still punishments left
                           if (actionToDo.Count > 0) {
                               taskPanel.SetTaskToDo(actionToDo[UnityEngine.Random.Range(0, actionToDo.Count)]);
                               taskPanel.SetPlayerInfo (pl);
                               // A split view gets 1.4 s more before the panel, giving the
                               // expansion time to finish.
                               if (cameraSplitted) {
                                   taskPanel.ShowPanelAnimScale(time + 1.4f);
                                   GameAudio.instance.PlayBoardSlidingDownSound(time + 1.4f);
                               } else {
                                   taskPanel.ShowPanelAnimScale(time);
                                   GameAudio.instance.PlayBoardSlidingDownSound(time);
                               }
                           } else {
                               if (actionHit) {
                                   string msg = pl.name + ",\nthere is no punishment selected.\nYou are free to stay!";
                                   infoText.SetTargetObject(anchorUpper);
                                   infoText.DisplayText(msg, 0f, 3f, BlinkText.TextAnchoredPos.center);
                               }
                               time = FinalAction(time);
                           }
                       }
                   }
               }
           }
       }
   }

   /// <summary>
   /// After the given duration, every object tagged "fireworks" is destroyed; that tag is how the
   /// spawned fireworks are found.
   /// </summary>
   private IEnumerator PlayerFinishCelebration(int nFire, float timeSpacing, float duration) {
       StartCoroutine(LaunchFireWorks(nFire, timeSpacing));
       yield return new WaitForSeconds(duration);
       GameObject[] fireworks = GameObject.FindGameObjectsWithTag("fireworks");
       for (int a = 0; a < fireworks.Length; a++)
       {
          Destroy(fireworks[a]);
       }
   }

   /// <summary>
   /// Each firework spawns at a random point in the main camera's view: x anywhere across it, y in
   /// its upper 60% (0.4 to 1), at the near clip plane. The loop waits the given interval between
   /// launches.
   /// </summary>
   private IEnumerator LaunchFireWorks(int nFire, float timeIntervalToLaunchAnotherFirework) {
       gAud.PlayFireworksSound(0);
       gAud.PlayClappingSound(0f, 0.5f);
       GameObject[] fireworks = new GameObject[nFire];
       for (int fi = 0; fi < nFire; fi++)
       {
           float xr = UnityEngine.Random.Range(0f, 1f);
           float yr = UnityEngine.Random.Range(0.4f, 1f);
           Vector3 firePos = Camera.main.ViewportToWorldPoint(new Vector3(xr, yr, Camera.main.nearClipPlane)); 
           fireworks[fi] = Instantiate(firework, firePos, Quaternion.identity);
           yield return new WaitForSeconds(timeIntervalToLaunchAnotherFirework);
       }
   }

   /// <summary>
   /// Update the rendering order of a players on the screen in reference to "GameSettings.playerRenderOrder" variable.
   /// </summary>
   /// The higher the order value, the sooner the rendering is done for a player. It will appear in more front. Renders in descending order.
   /// Value 0 means first rendering. Player with the highest order is in front and player with the lowest order is at the back.
   public IEnumerator Cor_UpdateRenderOrderOnScreen(float delay, List<int> orderList) {
      // Entry a of orderList gets sorting order n - 1 - a on both the sprite and its child canvas,
      // so the first player in the list is drawn in front. For example, with three players and the
      // list [2, 0, 1], player 2 gets 2, player 0 gets 1 and player 1 gets 0.
      yield return new WaitForSeconds(delay);
      for (int a = 0; a < numberOfPlayer; a++)
      {
          int order = numberOfPlayer - a - 1;
          SpriteRenderer spr = selectedPlayersObjectOrderedByTurnOrder[orderList[a]].GetComponent<SpriteRenderer>();
          Canvas cnv = selectedPlayersObjectOrderedByTurnOrder[orderList[a]].GetComponentInChildren<Canvas>();
          spr.sortingOrder = order;
          cnv.sortingOrder = order;
      }
      
   }

   public void UpdateRenderOrderOnScreen(float delay) {
      // A copy is taken so that SetOrder calls made during the delay do not change the order this
      // coroutine applies.
      List<int> orderListRev = new List<int>(playerRenderOrder.theList); // (from this list, access list in reverse order.)
      StartCoroutine(Cor_UpdateRenderOrderOnScreen(delay, orderListRev));
   }

   public void UpdateRenderOrderOnScreen(float delay, List<int> order) {
      StartCoroutine(Cor_UpdateRenderOrderOnScreen(delay, order));
   }

   /// <summary>
   /// Clear out the "playerDies" which stores players who have "died" (and removed from the game).
   /// </summary>
   /// Do this to reinitialize the list (i.e, remove all accumulating values)
   /// <param name="delay">Delay time before the list is cleared out.</param>
   private IEnumerator ClearsPlayersDieList(float delay) {
      // Waits for the delay, then empties the list; FinalAction starts it 0.2 s after the
      // handover, once the reappearance has been scheduled.
      yield return new WaitForSeconds(delay);
      playerDies.Clear();
   }
   
   /// <summary>
   /// Reappear all players this has died off, sequentially, given a starting time to appear.
   /// </summary>
   /// <param name="tc">time delay before the next player is positioned at the tile the first player has fallen from.</param>
   /// <param name="deltaT">Delay time between player a and player b which has landed at the tile is appearing.</param>
   private float PlayersReappearance(float tc, float deltaT) {
       // Brings dead players back at the bottom of the board. If the board's lower edge (y = -0.5
       // tile) is below the view, the camera drops to its lowest position, or the view is split.
       // The split is made only when the screen is not split, not all remaining players died and
       // the next player would leave the lowest view. Each dead player appears deltaT after the
       // one before, and the returned time includes all of them plus 1 s.
       if (playerDies.Count > 0) {
           float moveDuration = 1f;
           Vector3 pos = Vector3.zero;
           if ((cameraSplitted && camSplitDir == "down") || (!cameraSplitted)) {
               pos = cam1.WorldToViewportPoint (new Vector3 (0f, - 0.5f * tileWidth, 0f)); //shift the depiction of a player 0.5 tile to the bottom-most
           } else if (cameraSplitted && camSplitDir == "up") {
               pos = cam2.WorldToViewportPoint (new Vector3 (0f, - 0.5f * tileWidth, 0f));
           }
           if (pos.y < 0f) {
           		if (!cameraSplitted) {
           			GameObject plgo = selectedPlayersObjectOrderedByTurnOrder[playerTurn.Peek ()];
           			// The next player stays in view at the lowest camera position when its y is
           			// below minYCamPos plus half a screen, so no split is needed.
           			if (playerDies.Count == playersInGame.Count || plgo.transform.position.y < camMain.Engine.minYCamPos + camMain.Engine.GetHalfScreenHeightInWorldSpace()) {
           				camMain.Engine.MoveCameraToTarget(tc, camMain.Engine.minYCamPos, moveDuration, 0);
           			} else {
           				cameraSplitted = true;
           				camSplitDir = "up"; // why? because the top part is always followed; hence the camera for appearing players is displayed in the lower part
           				camMain.Engine.SplitScreen(tc, 1);
           				cam2.rect = new Rect (0f, 0f, 1f, 0.5f);
           				cam2Obj.transform.position = new Vector3(cam2Obj.transform.position.x, cam2nd.Engine.minYCamPos_Splitted, cam2Obj.transform.position.z);
           			}
           			tc++;
           			for (int rp = 0; rp < playerDies.Count; rp++) {
           			   StartCoroutine(selectedGamePlayersOrderedByTurnOrder[playerDies[rp]].PlayerAppearing(tc + deltaT * (rp + 1), new Vector3(0f, 3f), 0.5f));
           			}
           		} else if (cameraSplitted && camSplitDir == "down") { //this part is triggered for the case of playerTurn.Peek() == last player in the list hence its respawn triggers one level of camera splitting.
           			camMain.Engine.MoveCameraToTarget(tc, camMain.Engine.minYCamPos_Splitted, moveDuration, 0);
           			tc++;
           			for (int rp = 0; rp < playerDies.Count; rp++) {
           			   StartCoroutine(selectedGamePlayersOrderedByTurnOrder[playerDies[rp]].PlayerAppearing(tc + deltaT * (rp + 1), new Vector3(0f, 3f), 0.5f));
           			}
           		} else if (cameraSplitted && camSplitDir == "up") {
           			// When every remaining player died the split is undone: the camera expands
           			// over 0.8 s, the main camera goes to its lowest position and the split flag
           			// is cleared.
           			if (playerDies.Count == playersInGame.Count) { //All player die off; recover the camera state to the once before splitting.
						CameraExpandIfSplitted(tc, .8f);
						tc += .8f;
						camMain.Engine.MoveCameraToTarget(tc, camMain.Engine.minYCamPos, 1f, 0);
						cameraSplitted = false;
					} else {
           				cam2nd.Engine.MoveCameraToTarget(tc, cam2nd.Engine.minYCamPos_Splitted, moveDuration, 0);
					}
           			tc++;
					for (int rp = 0; rp < playerDies.Count; rp++) {
						StartCoroutine(selectedGamePlayersOrderedByTurnOrder[playerDies[rp]].PlayerAppearing(tc + deltaT * (rp + 1), new Vector3(0f, 3f), 0.5f));
					}
           		}              
           } else {
               for (int rp = 0; rp < playerDies.Count; rp++) {
                   StartCoroutine(selectedGamePlayersOrderedByTurnOrder[playerDies[rp]].PlayerAppearing(tc + deltaT * (rp + 1), new Vector3(0f, 3f), 0.5f));
               }
           }
           
           // If the active player is among the dead, the HUD shows it right after its own
           // reappearance. Index 1 with deltaT 0.8 gives tc + 1.6 + 0.1.
           int dieddex = playerDies.IndexOf(curPlayerTurn);
           if (dieddex != -1) {
             int n = 1;
             if (dieddex != 0) n = dieddex + 1;
             HudController.SetHUDPlayerWithDelay(tc + n * deltaT + 0.1f, selectedGamePlayersOrderedByTurnOrder[curPlayerTurn]);
           }
           tc += deltaT * playerDies.Count;
           tc += 1;
       }
       return tc;
   }
   
   /// <summary>
   /// Health changes by healthPlus when the player's colour matches the tile's colour, and by
   /// healthMinus otherwise. The same rule is applied to the swap partner on its new tile. A player
   /// whose health is exactly 0 and who is not on the last tile dies: it is queued in playerDies,
   /// its tile entry is set to 0, and it is sent to the back of the render order. The returned time
   /// is the input plus any 1 s death delays plus 0.6 s.
   /// </summary>
   private float ScoreProcessing(float tc) {
        
        float deltaT = .6f;
        if (pl.playerColorID == gb.tilesObject[pl.currentTileID].GetComponent<TileObjectMethod>().tileColorID) {
           healthGain = healthPlus;
        } else {
           healthGain = healthMinus;
        }
        
        pl.AddHealth(healthGain);
        StartCoroutine(pl.AddScoreAnim(healthGain, tc));
        
        float deltaTtoHideHUD = 0.4f;
        float tctoHideHUD = tc + deltaTtoHideHUD;
        // In a split view the HUD is moved away 0.4 s after the score starts animating.
        if (cameraSplitted) {
            HudController.MoveHUDDown (tctoHideHUD);
        }
        HudController.UpdateCurrentPlayerScore ();
        	
			
        if (pl.health == 0 && pl.currentTileID != numberOfTiles - 1) {
            //remove from the queue
            if (playerTurn.Count > 0) if (playerTurn.Peek() == pl.playerTurnOrder) playerTurn.Pop();

            tc += 1;
            
            StartCoroutine(pl.PlayerDisappearingAnim(tc)); //player disappearing time 
            LeanTween.delayedCall (tc, () => {
            	string msg = pl.name + " dies.";
            	infoText.SetTargetObject(anchorBelow);
            	infoText.DisplayText(msg, 0f, 1f, BlinkText.TextAnchoredPos.center);
            });
            
            tilesOccupied[playersInGame.IndexOf(pl.playerTurnOrder)] = 0;
            playerDies.Add(pl.playerTurnOrder);
            
            // A dead player skips any pending reward or punishment.
            rewPunDone = true;
        }
        
        //process the score of the swapped player
        if (swappedPlayerID != -1) {
           GamePlayer swappedPlayer = selectedGamePlayersOrderedByTurnOrder[swappedPlayerID];
           if (swappedPlayer.playerColorID == gb.tilesObject[swappedPlayer.currentTileID].GetComponent<TileObjectMethod>().tileColorID) {
               healthGain = healthPlus;
           } else {
               healthGain = healthMinus;
           }
           swappedPlayer.AddHealth (healthGain);
           StartCoroutine (swappedPlayer.AddScoreAnim (healthGain, .3f));
           
           tilesOccupied [playersInGame.IndexOf (swappedPlayer.playerTurnOrder)] = swappedPlayer.currentTileID;

           //Re-set game object properties and variables to related when it stands on the tile
           bool IsMoveBackward = gb.mvBackwardTileID.Contains(swappedPlayer.currentTileID);
           // Backward motion and the double step end for the swap partner unless its new tile
           // carries that sign again.
           if (!IsMoveBackward) {
               swappedPlayer.movdir = 1;
           }
           bool IsDouble = gb.extraTurnTileID.Contains (swappedPlayer.currentTileID);
           if (!IsDouble) { 
               swappedPlayer.stepMultiplier = 1;
           }
           if (swappedPlayer.health == 0) {
              // The 1 s death delay is added only once when both swapped players die.
              if (pl.health != 0) tc += 1;
              StartCoroutine (swappedPlayer.PlayerDisappearingAnim (tc + 0.2f));
              LeanTween.delayedCall (tc + 0.2f, () => {
              	  string msg = swappedPlayer.name + " dies.";
            	  infoText.SetTargetObject(anchorBelow);
            	  infoText.DisplayText(msg, 0f, 1f, BlinkText.TextAnchoredPos.center);
           	  });
              tilesOccupied[playersInGame.IndexOf(swappedPlayerID)] = 0;
              playerDies.Add (swappedPlayerID);
           }
        }
        
        for (int p = 0; p < playerDies.Count(); p++) { //depiction order of the player who dies
           playerRenderOrder.SetOrder(playerDies[p], 0);
        }
        
        UpdateRenderOrderOnScreen(tc);
        tc += deltaT;
        
        Debug.Log("END OF SCORE PROCESSING");
        return tc;
   }
   
   /// <summary>
   /// Finding the next player turn: the player who has the next turn.
   /// </summary>
   /// A player in the current list of players, and has not won and still in the game.
   private int FindNextPlayerTurn() {
       // When the stack is empty it is refilled with every non-winner, pushed in descending ID, so
       // the lowest ID is on top. For example, with 4 players and winners {1}, pushing 3, 2, 0
       // gives 0. Dead players are not winners and stay in the rotation. With everyone finished
       // the stack stays empty, Peek throws, and 0 is returned.
       if (playerTurn.Count == 0) {
           for (int a = numberOfPlayer - 1; a > -1; a--)
           {
               if (!winners.Contains(a)) {
                   playerTurn.Push(a);
               }
           }
       }

       try{
        nextPlayerTurn = playerTurn.Peek();
       }
       catch (InvalidOperationException) {
       	   nextPlayerTurn = 0;
       }
       
       return nextPlayerTurn;
   }
   
   #endregion /* Unity event functions */
   
   
   /// <summary>
   /// When the camera is split (i.e. a moving player is followed in a splitted-camera view), they should be recovered to its 
   /// unsplitted state (main) camera position, before continuing to the next part of the game (such as receiving punishment/rewards, 
   /// raising up the HUD, etc.).
   /// </summary>
   /// This function does not depend on number of player.
   /// <param name="tc">The time delay (in seconds) before the camera is being expanded. </param>
   /// <param name="deltaT">The time length (in seconds) that the camera should take to expand.</param>
   private float CameraExpandIfSplitted(float tc, float deltaT) { //called from > Update()
       // Records the camera height, plays the expand state for the split direction (2 for "up", 5
       // for "down") and returns to state 0 1.2 s later. The returned time is 1 s later when a
       // split existed, unchanged otherwise.
       if (cameraSplitted) {
           lastCamYPosBeforeExpanding = cam1Obj.transform.position.y;
           if (camSplitDir == "up") {
               camMain.Engine.SplitScreen(tc, 2);
               camMain.Engine.SplitScreen(tc + 1.2f, 0);
           } else {
               camMain.Engine.SplitScreen(tc, 5);
               camMain.Engine.SplitScreen(tc + 1.2f, 0);
           }
           tc++;
       }
       return tc;
   }
   
   /// <summary>
   /// After a finish the camera waits 3 s more for the celebration before moving to the next
   /// player. The returned time adds the camera's move time (0.2, 0.5 or 1).
   /// </summary>
   private float MoveCamToTheNextActivePlayer (float tc) { //called from > Update()
       float delay = 1f;
       if (!playerJustFinish) {
           delay = MoveCamToTheSelectedPlayer(tc, nextPlayerTurn);
       } else {
           tc += 3f;
           delay = MoveCamToTheSelectedPlayer(tc, nextPlayerTurn);
           playerJustFinish = false;
       }
       tc += delay;
       
       return tc;
   }

   /// <summary>
   /// A dead player is targeted at y 0. The move time depends on how far the camera must travel to
   /// the target, clamped into [minYCamPos, maxYCamPos]: under 0.5 gives 0.2, 0.5 to 8 gives 0.5,
   /// and 8 or more keeps 1. For example, camera y 3, target 10 and max 6 give a distance of 3, so
   /// 0.5. The same value is returned so callers can wait for the camera.
   /// </summary>
   public float MoveCamToTheSelectedPlayer(float delay, int pid) {
       float tyPos = selectedPlayersObjectOrderedByTurnOrder[pid].transform.position.y;
       if (playerDies.Contains(pid)) {
          tyPos = 0f;
       }
       float factor = 1f; //factor for time displacement; 
       float distSpan = 0f;
   	   if (tyPos < camMain.Engine.minYCamPos) {
   	   		distSpan = Mathf.Abs (cam1Obj.transform.position.y - camMain.Engine.minYCamPos);
   	   		if (distSpan < .5f) {
   	   			factor = 0.2f;
   	   		} else if (distSpan >= .5f && distSpan < 8f) {
   	   			factor = 0.5f;
   	   		}
   	   } else if (tyPos > camMain.Engine.maxYCamPos) {
   	   		distSpan = Mathf.Abs (cam1Obj.transform.position.y - camMain.Engine.maxYCamPos);
   	   		if (distSpan < .5f) {
   	   			factor = 0.2f;
   	   		} else if (distSpan >= .5f && distSpan < 8f) {
   	   			factor = 0.5f;
   	   		}
   	  } else {
        distSpan = Mathf.Abs (cam1Obj.transform.position.y - tyPos);
   	  	if (distSpan < .5f) {
   	   		factor = 0.2f;
   	   	} else if (distSpan >= .5f && distSpan < 8f) {
   	   		factor = 0.5f;
   	   	}
   	  }
      camMain.Engine.MoveCameraToTarget(delay, tyPos, factor, 1);
      return factor;
   }
   
   public float FinalAction(float tc) { //called from > Update() and > OnRewPunPanelClosed()
       tc = MoveCamToTheNextActivePlayer(tc);
       hudQC.FocusContentToNextActivePlayer(tc);
       hudQC.SetActivePlayer(tc, nextPlayerTurn);

       float tcxplor = tc;
       float timeDeltaXplor = .7f;
       // tcxplor equals tc here, so the difference is 0 and tc always advances by 0.7.
       if (Mathf.Abs(tcxplor - tc) < timeDeltaXplor) {
       		tc += timeDeltaXplor;
       } else {
       		tc = tcxplor;
       }
       
       float expHUDdelay = 0f;
       // The HUD switches to the next player when the turn passes to someone else while several
       // remain, or when the current player has finished and one player is left. The extra delay
       // covers the HUD scroll out and back.
       if ((nextPlayerTurn != pl.playerTurnOrder && playersInGame.Count > 1) || (winners.Contains(pl.playerTurnOrder) && playersInGame.Count == 1)) {
           HudController.UpdateHUD(tc, selectedGamePlayersOrderedByTurnOrder[nextPlayerTurn]);
           expHUDdelay = HudController.hudScrollSpeedInTime * 2f + 0.5f;
       }
       
       if (playersInGame.Count > 0) {
           // An automatic next player gets its turn 0.7 s later than a human; its turn flag, the
           // end of the previous player's turn and its render order all use that same time.
           if (selectedGamePlayersOrderedByTurnOrder[playerTurn.Peek()].automatic) {
               UnityEngine.Debug.Log("FINAL ACTION. NEXT ACTIVE PLAYER IS AUTO");
               StartCoroutine(selectedGamePlayersOrderedByTurnOrder[nextPlayerTurn].SetPlayerTurnToTrue(tc + 0.7f));
               LeanTween.delayedCall(tc + 0.7f, () => {
                 pl.myTurn = false;
               });
               playerRenderOrder.SetOrder (selectedGamePlayersOrderedByTurnOrder[nextPlayerTurn].playerTurnOrder, 0);
               UpdateRenderOrderOnScreen(tc + 0.7f);
           } else {
               UnityEngine.Debug.Log("FINAL ACTION. NEXT ACTIVE PLAYER IS NON-AUTO");
               StartCoroutine(selectedGamePlayersOrderedByTurnOrder[nextPlayerTurn].SetPlayerTurnToTrue(tc));
               LeanTween.delayedCall(tc, () => {
                 pl.myTurn = false;
               });
               playerRenderOrder.SetOrder (selectedGamePlayersOrderedByTurnOrder[nextPlayerTurn].playerTurnOrder, 0);
               UpdateRenderOrderOnScreen(tc);
           }

           LeanTween.delayedCall(tc, () => {
           	signBelowActivePlayer.SetImage(gb.tilesData[selectedGamePlayersOrderedByTurnOrder[nextPlayerTurn].currentTileID].gameBoardObject);
           });
           
           
           // The dice become ready at the handover time.
           dice.SetDiceReadynessWithDelay(tc, true);

           // These warnings name the player whose turn is next, whose tile they check.
           if (gb.tilesData[selectedGamePlayersOrderedByTurnOrder[playerTurn.Peek()].currentTileID].gameBoardObject == GameSettings.GameBoardObject.MoveBackward) {
           		string msg = selectedGamePlayersOrderedByTurnOrder[playerTurn.Peek()].name + ",\nyou're standing on a 'Move Backward' sign.\nYour subsequent motion will be\nin backward direction!";
           		infoText.SetTargetObject(anchorUpper);
           		infoText.DisplayText(msg, tc, 3f, BlinkText.TextAnchoredPos.center);
        	}

        	if (gb.tilesData[selectedGamePlayersOrderedByTurnOrder[playerTurn.Peek()].currentTileID].gameBoardObject == GameSettings.GameBoardObject.ExtraOneTurn) {
           		string msg = selectedGamePlayersOrderedByTurnOrder[playerTurn.Peek()].name + ",\nyou're standing on a 'Double Step' sign.\nYour subsequent dice-roll outcome\nwill be doubled!";
           		infoText.SetTargetObject(anchorUpper);
           		infoText.DisplayText(msg, tc, 3f, BlinkText.TextAnchoredPos.center);
        	}
       }
       
       // Clearing this flag stops Update from processing the finished turn.
       pl.hasRolledTheDice = false;
       if (playerDies.Count > 0) {
          StartCoroutine(ClearsPlayersDieList(tc + 0.2f));
       }

       // Automatic players roll 1.5 s after the handover. Human players get the dice button with
       // computer dice, or the manual panel 0.5 s later.
       if (selectedGamePlayersOrderedByTurnOrder[playerTurn.Peek()].automatic) {
           UnityEngine.Debug.Log("FINAL ACTION. ROLL DICE");
           LeanTween.delayedCall(tc + 1.5f, () => {
             dice.RollDice();
           });

           
       } else {
           if (GameSettings.diceSource == GameSettings.DiceSource.Computer) {
               dice.ShowButtonDiceActivator(tc);
           } else {
               diceManual.OpenInputPanel(tc + .5f);
           }
       }
       // Turn-local flags are cleared for the next turn.
       cameraSplitted = false;
       swaplyHit = false;
       actionHit = false;

       LeanTween.delayedCall (tc, () => {
         HudController.SetHUDBlockRaycast(true);
       });
	   
       return tc;
   }

   /// <summary>
   /// Handles one landing. It finds which ladder or snake starts or ends here and which signs the
   /// tile carries, records the tile in tilesOccupied, and applies the effects. A ladder or snake
   /// move sets a new target and restarts movement, so Update calls this again when the piece
   /// arrives at the end.
   /// </summary>
   private void OnPlayerStop() { //called from > Update()
       ladderHitID = Array.IndexOf(laddersStartTileID, pl.currentTileID);
       snakeHitID = Array.IndexOf(snakesStartTileID, pl.currentTileID);
       ladderEndHitID = Array.IndexOf(laddersEndTileID, pl.currentTileID);
       snakeEndHitID = Array.IndexOf(snakesEndTileID, pl.currentTileID);
       
       mvbckwHit = gb.mvBackwardTileID.Contains(pl.currentTileID);
       exturnHit = gb.extraTurnTileID.Contains(pl.currentTileID);
       swaplyHit = gb.swapTileID.Contains(pl.currentTileID);
       questHit = gb.ansQuestionTileID.Contains(pl.currentTileID);
       actionHit = gb.rewOrPunTileID.Contains(pl.currentTileID);
       
       tilesOccupied[playersInGame.IndexOf(pl.playerTurnOrder)] = pl.currentTileID;
       
       // Backward motion lasts one move; it is set again below only if this tile has the Move
       // Backward sign.
       if (pl.movdir == -1) pl.movdir = 1;
       
       signBelowActivePlayer.SetImage(GameSettings.GameBoardObject.None);
       if (ladderHitID != -1 || snakeHitID != -1) {
           
           // No ladder or snake move starts while one is already running or after a swap in this
           // turn.
           if (!laddersnakeAnim && pl.swapCount == 0) {
               
               bool hitLadOrSnake = false;
               int goTo = 0;

               // In chain mode, a start tile that is also the end of another ladder or snake is
               // the middle of a chain. The player follows it only if it arrived by a straight
               // ladder or snake move; otherwise it stays, and every ladder and snake in the chain
               // is highlighted.
               if (GameSettings.connectedSLAsSingle) {
	               bool inMiddleOfChain = false;
	               if (ladderHitID != -1) {
	               	   if (ladderEndHitID != -1) { inMiddleOfChain = true; }
	                   if (snakeEndHitID != -1) { inMiddleOfChain = true; }
	               	   if (!inMiddleOfChain || pl.prevMoveStraightSL) { //1st condition: no chain (ladder-only hit), 2nd condition: prev move sl.
		                   goTo = laddersEndTileID[ladderHitID];
		                   pl.prevTargetTileID = pl.targetTileID;
		                   pl.targetTileID = goTo;
		                   hitLadOrSnake = true;
		               } else {
		               	  	string msg = pl.name + ",\nyou've just landed on the middle part\nof a chain of snakes/ladders. No follow-\nup motion ensued.";
		               	  	infoText.SetTargetObject(anchorUpper);
               				infoText.DisplayText(msg, 0f, 3f, BlinkText.TextAnchoredPos.center);

               				Debug.Log("================================");
               				List<int> startTiles = new List<int>();
               				startTiles.Add(pl.currentTileID);
               				List<int> chain = gb.FindChainOfSnakesAndLadders(startTiles, new List<int>());
               				Debug.Log("Chain count: " + chain.Count);
               				Debug.Log("================================");
               				
               				if (chain.Count > 0) {
               					foreach(int a in chain) {
               						Debug.Log("Chain: " + a);
               						GameObject gbo = gb.GetSnakeOrLadderInTile(a);
               						GameBoardObjectMethod gbm = gbo.GetComponent<GameBoardObjectMethod>();
               						gbm.HighlightByColor();
               						Debug.Log(gbm.gboType);
               					}
               				}
				        }
	               } else if (snakeHitID != -1) {
	               		if (ladderEndHitID != -1) { inMiddleOfChain = true; }
	                    if (snakeEndHitID != -1) { inMiddleOfChain = true; }
	                if (!inMiddleOfChain || pl.prevMoveStraightSL) {
	                   goTo = snakesEndTileID[snakeHitID];
	                   pl.prevTargetTileID = pl.targetTileID;
	                   pl.targetTileID = goTo;
	                   hitLadOrSnake = true;
	                } else {
	                	string msg = pl.name + ",\nyou've just landed on the middle part\nof a chain of snakes/ladders. No follow-\nup motion ensued.";
	               	  	infoText.SetTargetObject(anchorUpper);
               				infoText.DisplayText(msg, 0f, 3f, BlinkText.TextAnchoredPos.center);
               				Debug.Log("================================");
               				List<int> startTiles = new List<int>();
               				startTiles.Add(pl.currentTileID);
               				List<int> chain = gb.FindChainOfSnakesAndLadders(startTiles, new List<int>());
               				Debug.Log("Chain count: " + chain.Count);
               				Debug.Log("================================");
               				
               				if (chain.Count > 0) {
               					foreach(int a in chain) {
               						Debug.Log("Chain: " + a);
               						GameObject gbo = gb.GetSnakeOrLadderInTile(a);
               						GameBoardObjectMethod gbm = gbo.GetComponent<GameBoardObjectMethod>();
               						gbm.HighlightByColor();
               						Debug.Log(gbm.gboType);
               					}
               				}
	                }
	               }
           		} else {
           			// Without chain mode the ladder or snake is always followed.
           			if (ladderHitID != -1) {
                   		goTo = laddersEndTileID[ladderHitID];
                   		pl.prevTargetTileID = pl.targetTileID;
                   		pl.targetTileID = goTo;
                	} else if (snakeHitID != -1) {
                   		goTo = snakesEndTileID[snakeHitID];
                   		pl.prevTargetTileID = pl.targetTileID;
                   		pl.targetTileID = goTo;
                	}
                	hitLadOrSnake = true;
           		}
               // stayCount is reset so end-of-turn processing waits for the new landing.
               if (hitLadOrSnake) {
                   laddersnakeAnim = true;
	               pl.moveStraight = true;
	               pl.prevMoveStraightSL = true;
                   StartCoroutine(pl.MovePlayer(0f));
                   stayCount = 0;
               }
           }
       }
       
       if (mvbckwHit) {
           pl.movdir = -1;
           signBelowActivePlayer.SetImage(GameSettings.GameBoardObject.MoveBackward);
       }
       
       // The double step applies only while the player stands on that sign; any other tile resets
       // the multiplier to 1.
       if (exturnHit) {
           pl.stepMultiplier = 2;
           signBelowActivePlayer.SetImage(GameSettings.GameBoardObject.ExtraOneTurn);
       } else {
           pl.stepMultiplier = 1;
       }
       
       // Marks the reward/punishment as pending; Update opens the task panel instead of calling
       // FinalAction directly.
       if (actionHit) {
           signBelowActivePlayer.SetImage(GameSettings.GameBoardObject.RewardOrPunishment);
           rewPunDone = false;
       }
       
       if (questHit) {
           questHit = false;
       }
       
       if (swaplyHit) {
           signBelowActivePlayer.SetImage(GameSettings.GameBoardObject.Swap);
           pl.swapCount = pl.swapCount + 1;
           // swapCount is reset to 0 when the dice result is applied, so only the first swap tile
           // in a turn swaps. Landing back on a swap tile after being moved does not swap again.
           if (pl.swapCount == 1) {
              swappedPlayerID = -1; //a player that fires the swapping event
              if (playersInGame.Count > 1) {
                stayCount = 0;
                List<int> swapCandidate = new List<int>();
                // Candidates are players on a different tile from the active player, which
                // excludes the active player itself and anyone sharing its tile.
                for (int a = 0; a < tilesOccupied.Count; a++) {
                    if (tilesOccupied[a] != pl.currentTileID) {
                        swapCandidate.Add(playersInGame[a]);
                    }
                }
                
                if (swapCandidate.Count > 0) {
                    SwapPlayer(swapCandidate);
                }
              }
           }
       }
   }
   
   /// <summary>
   /// Chooses the partner (at random when there are several) and arranges the camera so both pieces
   /// can be seen. The two pieces then trade target tiles. The partner's move starts here after the
   /// wait; the active player's move is started by Update once its target differs, with the same
   /// wait.
   /// </summary>
   private void SwapPlayer(List<int> swapCandidate) {
       Debug.Log ("Swap Candidate = " + ListToString<int> (swapCandidate));
       if (swapCandidate.Count == 1) {
           swappedPlayerID = swapCandidate[0];
       } else {
           swappedPlayerID = swapCandidate[rndNum.Next(swapCandidate.Count)];
       }
       
       GamePlayer pl2 = selectedGamePlayersOrderedByTurnOrder[swappedPlayerID];
       bool isSwappedPlayerOnScreen = true;
       Vector3 pos = cam1.WorldToViewportPoint(selectedPlayersObjectOrderedByTurnOrder[swappedPlayerID].transform.position);
       // The partner counts as visible only between the viewport's sides, above the banner plus
       // 0.05 and below the HUD plus 0.05.
       if (pos.x < 0 || pos.x > 1 || pos.y <= AdManager.instance.GetSmartBannerAdHeightRelToScreenHeight() + 0.05f || pos.y > 1f - (HudController.rectVisibleRelHeight + 0.05f)) {
           isSwappedPlayerOnScreen = false;
       }
       Vector3 pos_pl2 = pl2.transform.position;
       float diffy = pos_pl2.y - go.transform.position.y;
       float absdiffy = Mathf.Abs(diffy);
       Debug.Log("Distance between swapped players = " + absdiffy);
       if (!isSwappedPlayerOnScreen) {
          Debug.Log("Swapped player is not visible on screen.");
           // The usable height is what is left after the banner, the HUD and a 0.05 margin. For
           // example, a banner of 0.1 and a HUD of 0.2 leave 0.65; on a screen 10 world units
           // high, players up to 6.5 apart fit in one view.
           float screenVerticalRelHeightVisibleRegion = 1f - (AdManager.instance.GetSmartBannerAdHeightRelToScreenHeight() + HudController.rectVisibleRelHeight + 0.05f);
           Debug.Log(" Screen Visible Relative Height = " + screenVerticalRelHeightVisibleRegion);
           
           //Check distance between swapped player and on-turn player
           float halfVertScreenWorldHeight = camMain.Engine.GetHalfScreenHeightInWorldSpace ();
           float screenHeightInWorldSpace = 2f * halfVertScreenWorldHeight;
           float maxDesiredDistBetweenSwappedPlayer = screenVerticalRelHeightVisibleRegion * screenHeightInWorldSpace;
           Debug.Log("Screen height in world space: " + screenHeightInWorldSpace);
           Debug.Log("Max player dist to trig cam movement: " + maxDesiredDistBetweenSwappedPlayer);
           
           //Cam Movement is triggered
           if (absdiffy < maxDesiredDistBetweenSwappedPlayer) {
                Debug.Log("Swapped players dist < max dist. Cam movement is triggered.");
                float dt = 0.7f;               
                float shortCamMoveDistThreshold = 0.8f;
                if (absdiffy <= shortCamMoveDistThreshold) {
                   dt = 0.4f;
                }
                // Either branch gives the midpoint between the two players. The move takes 0.4 s
                // when they are at most 0.8 apart and 0.7 s otherwise.
                float targetYCamPos = diffy > 0f ? go.transform.position.y + 0.5f * absdiffy : 
                   go.transform.position.y - 0.5f * absdiffy;
                camMain.Engine.MoveCameraToTarget(0f, targetYCamPos, dt, 1);
                cameraDisplaced = true;
	        } else { //Cam Splitting is triggered
                   Debug.Log("Swapped players dist > max dist. Cam splitting is triggered.");
	               cameraSplitted = true;
	               
	               //Determine split direction
	               float newy = 0.5f;
	               // When the active player is higher, the second camera takes the lower half
	               // (rect y 0); otherwise it takes the upper half (rect y 0.5). Its height is
	               // then clamped to the split camera range.
	               if (go.transform.position.y > selectedPlayersObjectOrderedByTurnOrder[swappedPlayerID].transform.position.y) { //move hud up
					   newy = 0f;
					   camSplitDir = "up";
					   camMain.Engine.SplitScreen(0f, 1);
					   HudController.MoveHUDUp(0f);
					} else { //move hud down
					   camSplitDir = "down"; 
					   camMain.Engine.SplitScreen(0f, 4);
					   HudController.MoveHUDUp(0f);
					}
					cam2.rect = new Rect (0f, newy, 1f, 0.5f);
					
                    if (pl2.transform.position.y < camMain.Engine.minYCamPos_Splitted) {
                        pos_pl2.y = camMain.Engine.minYCamPos_Splitted;
                    } else if (pl2.transform.position.y > camMain.Engine.maxYCamPos_Splitted) {
                        pos_pl2.y = camMain.Engine.maxYCamPos_Splitted;
                    }
                    cam2Obj.transform.position = new Vector3 (cam2Obj.transform.position.x, pos_pl2.y, cam2Obj.transform.position.z);
            }
       }
       
       pl.moveStraight = true;
	   pl2.moveStraight = true;
       pl.prevTargetTileID = pl.targetTileID;
       pl.targetTileID = pl2.currentTileID;
       pl2.lastCurrentTileID = pl2.currentTileID;
       pl2.prevTargetTileID = pl2.targetTileID;
       pl2.targetTileID = pl.currentTileID;
       
       // The partner gets order 1 and is redrawn at once, so it shows correctly while the pieces
       // pass each other.
       playerRenderOrder.SetOrder (swappedPlayerID, 1);
       UpdateRenderOrderOnScreen(0f);
       
       laddersnakeAnim = true;
       
       float delay = 0f;
       // A moved or split camera gets the longer 2 s wait. cameraDisplaced is consumed here.
       if (cameraSplitted || cameraDisplaced) {
           delay = waitTimeWhenCamSplitted; cameraDisplaced = false;
       } else {
           delay = waitTimeWhenSwappedPlayerInView;
       }
       StartCoroutine (pl.HighlightPlayerByScaling (.5f * delay));
       StartCoroutine (pl2.HighlightPlayerByScaling (.5f * delay));
       StartCoroutine(pl2.MovePlayer(delay));
   }
   
   /// <summary>
   /// The main camera tracks the moving player only when the view is not split, no swap is in
   /// progress, the board is taller than the view and the player is between the camera limits. The
   /// camera's y is snapped to the player's y while it climbs from a climb tile toward the next
   /// tile, while it drops from a down tile, or at any time during a ladder, snake or swap move.
   /// Horizontal steps along a row leave the camera still.
   /// </summary>
   private void CameraFollowsPlayer() { //called from > Update()
       if (pl.playerMoving || laddersnakeAnim) {
           if (!cameraSplitted && !swaplyHit) {
               float activePlayerYCoord = go.transform.position.y;
               if (camMain.Engine.maxYCamPos != camMain.Engine.minYCamPos) { //if game board heigher than camera view
                   if (activePlayerYCoord > camMain.Engine.minYCamPos && activePlayerYCoord < camMain.Engine.maxYCamPos) {
                       //up=1, down=-1
                       int dir = 0;
                       if (pl.movdir == 1) {
                           if (climbTiles.Contains (pl.currentTileID)) {
                               dir = 1;
                           }
                       } else if (pl.movdir == -1) {
                           if (downTiles.Contains (pl.currentTileID)) {
                               dir = -1;
                           }
                       }
                       float yPosNextTile = 0f, yPosCurTile = 0f;
                       float yPosLastTile = gb.tilesObject[numberOfTiles - 1].transform.position.y;
                       if (dir != 0) {
                           yPosCurTile = gb.tilesObject[pl.currentTileID].transform.position.y;
                           if (dir == 1) {
                               // At the last tile there is no next tile, so the last tile's height
                               // is used.
                               if (pl.currentTileID + 1 > (numberOfTiles - 1)) {
                                   yPosNextTile = yPosLastTile;
                               } else {
                                   yPosNextTile = gb.tilesObject[pl.currentTileID + 1].transform.position.y;
                               }
                           } else if (dir == -1) {
                               yPosNextTile = gb.tilesObject[pl.currentTileID - 1].transform.position.y;
                           }
                       }
                       if ((dir == 1 && activePlayerYCoord < yPosNextTile) || (dir == -1 && activePlayerYCoord > yPosNextTile && activePlayerYCoord < yPosCurTile) || laddersnakeAnim) {
                           cam1Obj.transform.position = new Vector3 (cam1Obj.transform.position.x, activePlayerYCoord, cam1Obj.transform.position.z);   
                       }
                   }
               }
           }
       }
   }
   
   /// <summary>
   /// Applies the split flag once the scheduled end-of-turn actions have reached that time.
   /// </summary>
   private IEnumerator SetCamSplitBool(float delay, bool isSplitted) {
       yield return new WaitForSeconds(delay);
       cameraSplitted = isSplitted;
   }

   /// <summary>
   /// The time scale is restored because pausing sets it to 0, and the banner is hidden before the
   /// menu scene loads.
   /// </summary>
   public void BackToMenu() {
   	   Time.timeScale = 1f;
       AdManager.instance.HideBannerAdBottom();
       Application.LoadLevel("Scene01");
   }
   
   /// <summary>
   /// Highlights the selected player (if game is over)
   /// </summary>
   public void HighlightSelectedPlayer() {
       // The piece is highlighted 0.2 s after the camera's move time, so it grows while in view.
       float timeJeda = MoveCamToTheSelectedPlayer(0f, HUDQueueController.clickedPlayerOrderID);
       StartCoroutine(selectedGamePlayersOrderedByTurnOrder[HUDQueueController.clickedPlayerOrderID].HighlightPlayerByScaling(timeJeda + 0.2f));
   }


   public void ReplayGame() {
       Application.LoadLevel("Scene02");
   }

   /// <summary>
   /// Called when the task panel closes: the reward/punishment is marked done and the turn is
   /// handed over after 0.5 s.
   /// </summary>
   private void OnRewPunPanelClosed() {
       rewPunDone = true;
       gAud.PlayBlobSound(0f);
       FinalAction(0.5f);
   }

   private void OnRewPunPanelOpened() {
       gAud.PlayBlobSound(0f);
   }

   /// <summary>
   /// Toggles pause, and only does so when the dice are not on screen, the game has started and the
   /// side panel is not mid-animation. Pausing hides the dice input unless the player is moving,
   /// sets the time scale to 0 and opens the panel. Resuming shows the dice button again for a
   /// human player with computer dice, otherwise it reactivates the manual panel. It then restores
   /// the time scale and hides the panel.
   /// </summary>
   private void OnBtnOptionsClicked() {
       if (!dice.isDiceShown() && gameStarted) {
           Debug.Log("Dice Not Shown & Game has started.");
       		if (!gamePaused && !animSidePanel.IsInTheMiddleOfOpeningOrClosing()) {
   		       if (!pl.playerMoving) {
   		           if (GameSettings.diceSource == GameSettings.DiceSource.Computer) { 
   		               dice.btnDiceActivator.interactable = false;
   		               dice.HideButtonDiceActivator();
   		           } else {
   		               diceManual.ActivateInputPanel(false);
   		           }
   		       }
   		       HudController.SetHUDBlockRaycast(false);
               Time.timeScale = 0f;
               gamePaused = true;
               animSidePanel.DisplayPanel(true);
               
       			Debug.Log("BtnOptionsClicked A");
       		} else if (gamePaused && !animSidePanel.IsInTheMiddleOfOpeningOrClosing()) {
		        //Show dice status for manual panel after switching from "options buttion" to "show player's button"
		        if (!pl.playerMoving) {
		        	if (playerTurn.Count > 0) {
	                   if (GameSettings.diceSource == GameSettings.DiceSource.Computer && !selectedGamePlayersOrderedByTurnOrder[playerTurn.Peek()].automatic) {
	                       dice.ShowButtonDiceActivator();
	                   } else {
	                       diceManual.ActivateInputPanel(true);
	                   }
	                }
		        }
               HudController.SetHUDBlockRaycast(true);
               Time.timeScale = 1f;
               gamePaused = false;
               
               animSidePanel.HidePanel();
               
               Debug.Log("BtnOptionsClicked B");
       		}
        
       }
   }
   
   /// <summary>
   /// If the board is taller than 80% of the view, the camera starts at its highest position and
   /// eases down to the lowest. Otherwise it springs from 30% to 50% of the board's height and
   /// marks the board short. For example, a view of 10 and a board of 7 give a start at min + 2.1
   /// and an end at min + 3.5.
   /// </summary>
   private void CameraIntro() {
      float camVertLen = 2f * camMain.Engine.GetHalfScreenHeightInWorldSpace ();
      if (gbVertDist > 0.8f * camVertLen) {
          cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, camMain.Engine.maxYCamPos, cam1Obj.transform.position.z);
          LeanTween.move(cam1Obj, new Vector3(cam1Obj.transform.position.x, camMain.Engine.minYCamPos, cam1Obj.transform.position.z), 
             cameraMovingDownIntroDuration).setEase(LeanTweenType.easeOutQuad);
          shortGb = false;
      } else {
          float gbStratPos = gb.minYPosObj + 0.3f * gbVertDist;
          float gbEndPos = gb.minYPosObj + 0.5f * gbVertDist;
          cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, gbStratPos, cam1Obj.transform.position.z);
          LeanTween.move(cam1Obj, new Vector3(cam1Obj.transform.position.x, gbEndPos, cam1Obj.transform.position.z), cameraMovingDownIntroDuration).setEase(LeanTweenType.easeSpring);
          shortGb = true;
      }
      
   }
   
   /// <summary>
   /// A drag moves the camera opposite to the finger at 0.05 units per pixel; 20 pixels upward
   /// lowers it 1 unit. The result is clamped to the camera engine's limits.
   /// </summary>
   private void DragCameraVertically(PointerEventData eventData) {
      if (cg_verticalNav.interactable && gameStarted) {
         float factor = -.05f;
         float yCorTarget = cam1Obj.transform.position.y + factor * eventData.delta.y;
         cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, yCorTarget, cam1Obj.transform.position.z);
         
         //make camera ranged
         float maxRange = cam1Obj.GetComponent<CameraMainEngine>().Engine.maxYCamPos;
         float minRange = cam1Obj.GetComponent<CameraMainEngine>().Engine.minYCamPos;
         if (cam1Obj.transform.position.y > maxRange) {
             cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, maxRange, cam1Obj.transform.position.z);
         } else if (cam1Obj.transform.position.y < minRange) {
             cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, minRange, cam1Obj.transform.position.z);
         }
      }
   }
   
   /// <summary>
   /// While the dice roll, the side panel is closed, input is locked and the rolling player is
   /// brought to the front. OnDiceRollEnd reverses the locks.
   /// </summary>
   private void OnDiceRolled() {
      animSidePanel.HidePanelInstantly();
      if (!HudController.scoreMode) {
          HudController.SwitchHUDModeToPlayerScoringInfo();
      }
      HudController.SetHUDBlockRaycast(false);
      
      playerRenderOrder.SetOrder(playerTurn.Peek(), 0);
      UpdateRenderOrderOnScreen(0f, playerRenderOrder.theList);
       
      btnOptions.interactable = false;
      cg_verticalNav.interactable = false;
      cg_verticalNavRight.interactable = false;
   }
   
   /// <summary>
   /// Button IDs start at 0, so button 5 means a roll of 6. With a double step the move waits 2 s
   /// instead of 0.5 s: the multiplier badge appears at 0.6 s, shrinks and flies to the score at
   /// 0.84 s, and the doubled step count with a sound shows at 1.16 s.
   /// </summary>
   private void OnDiceManualButtonClicked(int buttonID) {
       swappedPlayerID = -1;
       diceManual.CloseInputPanelWithAnim();
       int rollOutcome = buttonID + 1;
       HudController.SetSteps (rollOutcome);
       HudController.HighlightTextScoreByScaling(0f);
       curPlayerTurn = playerTurn.Peek();
       pl = selectedGamePlayersOrderedByTurnOrder[curPlayerTurn];
       float delay = .5f;
       if (pl.stepMultiplier != 1) {
           delay += 1.5f;
           if (GameSettings.diceStyle == GameSettings.DiceStyle.DoubleDice) { //we process the value between 2 and 12
               LeanTween.delayedCall (.58f * delay, () => {
                   	HudController.SetSteps (pl.stepMultiplier * rollOutcome);
               });
           } else { //we process the value between 1 and 6
               LeanTween.delayedCall (.58f * delay, () => {
                   	HudController.SetSteps (pl.stepMultiplier * rollOutcome);
               });
           }
               LeanTween.delayedCall (.58f * delay, () => {
				  HudController.HighlightTextScoreByScaling(0f);
               });
               PanelEngine.ShowPanelWithScaleAnimNoBounceFadeIn(.3f * delay, dice.cgStepFactor.gameObject.GetComponent<RectTransform>(), dice.cgStepFactor);
		       LeanTween.delayedCall(.42f * delay, () => {
                   LeanTween.scale(dice.cgStepFactor.gameObject.GetComponent<RectTransform>(), new Vector2(0f, 0f), 0.5f);
               });
               LeanTween.delayedCall(.42f * delay, () => {
                   LeanTween.move(dice.cgStepFactor.gameObject, dice.goScoreText.transform.position, .35f);
               });
               LeanTween.delayedCall (.58f * delay, () => {
               		gAud.PlayBlobSound(0f);
               });
       }
       
          // && binds tighter than ||: the maximum is 6 with one die or 12 with two. The extra turn
          // is announced only when another player is still in the game.
          if (GameSettings.diceStyle == GameSettings.DiceStyle.SingleDice && rollOutcome == 6 || GameSettings.diceStyle == GameSettings.DiceStyle.DoubleDice && rollOutcome == 12) {
              if (playersInGame.Count > 1) {
                  
                  maxDiceOutcome = true;
                  string msg = pl.name + ",\nyou get max dice outcome!\nOne extra turn is awarded!";
                  infoText.SetTargetObject(anchorUpper);
                  LeanTween.delayedCall(.3f, () => {
                      infoText.DisplayText(msg, 0, 3.5f, BlinkText.TextAnchoredPos.center);
                  });
              } else {
                  maxDiceOutcome = false;
              }
          } else {
              maxDiceOutcome = false;
          }
       
       // The dice component applies the result after the delay, once any double-step animation is
       // done.
       StartCoroutine(dice.UpdatePlayerData(delay, rollOutcome));
       Debug.Log("Delay time before move: " + delay);
       
       if (!HudController.scoreMode) {
           HudController.SwitchHUDModeToPlayerScoringInfo();
       }
       HudController.SetHUDBlockRaycast(false);
       
       playerRenderOrder.SetOrder(playerTurn.Peek(), 0);
       UpdateRenderOrderOnScreen(0f);
   }
   
   /// <summary>
   /// The target is the current tile plus the roll times movdir; for example, tile 10 with movdir
   /// -1 and a roll of 4 gives 6. Setting hasRolledTheDice and a new target starts Update's move
   /// logic, and the turn entry is popped.
   /// </summary>
   private void UpdatePlayerDataAfterDiceRolled(int rollOutcome) {
       curPlayerTurn = playerTurn.Peek();
       GamePlayer pl0 = selectedGamePlayersOrderedByTurnOrder[curPlayerTurn];
       int moveAmount = pl0.movdir * rollOutcome;
       pl0.lastCurrentTileID = pl0.currentTileID;
       pl0.prevTargetTileID = pl0.targetTileID;

       pl0.targetTileID = pl0.currentTileID + moveAmount; //targetTileID is accessed in Update() condition: when currentTileID != targetTileID
       pl0.numberOfTurnTaken++;
       pl0.swapCount = 0;
       pl0.hasRolledTheDice = true;
       playerTurn.Pop();
   }
   
   /// <summary>
   /// Escape closes the ranking panel if it is open, otherwise cancels the open exit or replay
   /// dialog, otherwise toggles pause unless a finish is being celebrated. In every case it stops
   /// the clickable info text from blinking.
   /// </summary>
   private void EscapeKeyHandler() {
      if (Input.GetKeyDown(KeyCode.Escape)) {
      	if (pnlRanking.GetComponent<CanvasGroup>().alpha == 0f) {
	         if (cgExitConfirm.alpha == 0f) {
	             if (!celebratingFinish) {
	             	OnBtnOptionsClicked();
	             }
	         } else {
	             pnlYesNoExit.OnButtonCancelClicked(); // as Cancel does: its handlers hide cgExitConfirm and are cleared
	         }
      	} else {
      		pnlRanking.btnBack.onClick.Invoke();
      	}
       infoText2.StopBlinkAnimation();
      }
   }
   
   /// <summary>
   /// Joins the items with a space after each one (so the result ends with a space), for the swap
   /// log.
   /// </summary>
   private string ListToString<T>(IEnumerable<T> items) {
      string result = string.Empty;
      foreach (T a in items) {
         result += a.ToString() + " ";
      }
      return result;
   }
   
   #region Button Pointer Listener Handler
   
   private void MoveCameraUpWithConstantVelocity(PointerEventData eventData) {
      MoveCameraVerticallyWithConstantVelocity(eventData, 1, 15f);
   }

   private void MoveCameraDownWithConstantVelocity(PointerEventData eventData) {
      MoveCameraVerticallyWithConstantVelocity(eventData, -1, 15f);
   }

   /// <summary>
   /// The camera moves camSpeed units per second times this frame's deltaTime in the given
   /// direction, then is clamped to the main camera's limits.
   /// </summary>
   private void MoveCameraVerticallyWithConstantVelocity(PointerEventData eventData, int dir, float camSpeed) {
      if (cg_verticalNav.interactable && gameStarted) {
         cam1Obj.transform.Translate(new Vector3(0f, (Time.deltaTime * dir) * camSpeed, 0f));
         
         float maxRange = camMain.Engine.maxYCamPos;
         float minRange = camMain.Engine.minYCamPos;
         if (cam1Obj.transform.position.y > maxRange) {
             cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, maxRange, cam1Obj.transform.position.z);
         }
         if (cam1Obj.transform.position.y < minRange) {
             cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, minRange, cam1Obj.transform.position.z);
         }
      }
   }
   
   #endregion /* Button Pointer Listener Handler */

   /// <summary>
   /// Gives back the input that OnDiceRolled locked.
   /// </summary>
   private void OnDiceRollEnd() {
       btnOptions.interactable = true;
       cg_verticalNav.interactable = true;
       cg_verticalNavRight.interactable = true;
       
       HudController.SetHUDBlockRaycast(true);
   }

   private void ShowPanelRanking() {
       pnlRanking.Open();
   }

   /// <summary>
   /// The sign snaps to 0.7 scale, fades in while growing to 1.1 over 0.3 s, then settles to 1 over
   /// 0.2 s, and its canvas group turns interactive at 0.3 s.
   /// </summary>
   private void ShowGameOverInfo() {
      LeanTween.scale(rectGameOverSign, new Vector2(.7f, .7f), 0f);
      float delay = 0.3f;
      LeanTween.value(gameObject, 0f, 1f, delay).setOnUpdate((float x) => {
         cgGameOverSign.alpha = x;
      });
      LeanTween.scale(rectGameOverSign, new Vector2(1.1f, 1.1f), delay);
      LeanTween.delayedCall(delay, () => {
         LeanTween.scale(rectGameOverSign, new Vector2(1f, 1f), .2f);
      });
      LeanTween.delayedCall(delay, () => {
         PanelEngine.SetAllCanvGroupParameters (cgGameOverSign, true);
      });
   }
   
   private void OnBtnReplayClicked() {
      OpenReplayConfirmation();
   }
   
   /// <summary>
   /// Like the back-to-menu dialog, but no music fade is started, so Cancel only hides the dialog.
   /// </summary>
   private void OpenReplayConfirmation() {      
       PanelEngine.SetAllCanvGroupParameters (cgExitConfirm, true);
       pnlYesNoExit.OpenPanel("Replay Game?");
	   pnlYesNoExit.gameObject.GetComponent<Transform>().localScale = new Vector3(1.4f, 1.4f, 1f);
       pnlYesNoExit.ButtonOkClicked += () => {
          Debug.Log("Button OK Clicked!");
          AdManager.instance.bannerAdBottom.OnAdLoaded -= HandleOnAdLoaded;
          AdManager.instance.bannerAdBottom.OnAdFailedToLoad -= HandleOnAdLoaded;
          AdManager.instance.BannerAdBottomFailedToLoadDueToInternetConnectionProblem -= AdjustMaxMinYCamPosForAdPlacement;
          ReplayGame();
       };
       pnlYesNoExit.ButtonCancelClicked += () => {
          PanelEngine.SetAllCanvGroupParameters (cgExitConfirm, false);
          Debug.Log("Button Cancel Clicked!");
       };

   }
   
   /// <summary>
   /// Placeholders {0} to {12} are filled in argument order, and the doubled quotes in the verbatim
   /// string print quote marks around the board name.
   /// </summary>
   private string GenerateGameInfoText() {
      string strict = GameSettings.strictFinishCrit ? "yes" : "no";
      string conn = GameSettings.connectedSLAsSingle ? "yes" : "no";
      string diceSrc = GameSettings.diceSource == GameSettings.DiceSource.Computer ? "computer" : "manual";
      string diceStyle = GameSettings.diceStyle == GameSettings.DiceStyle.SingleDice ? "single" : "double";
      string healthPreset = string.Empty;
      switch (GameSettings.gameDifficulty) {
          case GameSettings.GameDifficulty.Easy:
          healthPreset = "easy";
          break;
          case GameSettings.GameDifficulty.Normal:
          healthPreset = "normal";
          break;
          case GameSettings.GameDifficulty.Hard:
          healthPreset = "hard";
          break;
          case GameSettings.GameDifficulty.UserDefined:
          healthPreset = "user defined";
          break;
      }
      
      string gameInfo = string.Format(@"
<b>Game Info</b>

<b>Players</b>
Number of players: <b>{0}</b>
(Automatic: <b>{1}</b>)

<b>Gameboard</b>
Name: <b>""{2}""</b>
Dimension: <b>{3}x{4}</b>
Strict finish criteria: <b>{5}</b>
Treat every chain of snakes/
ladders as a single object: <b>{6}</b>

<b>Dice</b>
Dice source: <b>{7}</b>
Dice style: <b>{8}</b>

<b>Health Scoring</b>
Preset: <b>{9}</b>
(Max: <b>{10}</b>, Up: <b>{11}</b>, Down: <b>{12}</b>)

<b>Hints:</b>
<i>Double tap the screen to high-
light player currently in-turn.
Triple tap the screen to hide all
players momentarily.</i>
", numberOfPlayer, nAutoPlayer, gb.name, gb.nTileX, gb.nTileY, 
      strict, conn, diceSrc, diceStyle, healthPreset,
      GameSettings.scoreSettings.maxHealth, GameSettings.scoreSettings.healthPlus, GameSettings.scoreSettings.healthMinus);

      return gameInfo;
   }
   
   /// <summary>
   /// The info text stays for 16 s at 1.5 times its scale, anchored to the middle.
   /// </summary>
   private void DisplayGameInfo() {   
       infoText2.SetTargetObject(anchorMiddle);
       infoText2.SetScale(1.5f);
       infoText2.DisplayText(GenerateGameInfoText(), 0f, 16f, BlinkTextClickable.TextAnchoredPos.center);
   }
   
   /// <summary>
   /// Sets whether the options button group takes pointer input.
   /// </summary>
   private void SetButtonOptionsListBlockRaycast(bool val) {
      cgParentBtnOptions.blocksRaycasts = val;
   }
   
   
   #region Constants
   /// <summary>
   /// Whether the reward or punishment of the current turn is done (either done or skipped).
   /// </summary>
   public static bool rewPunDone = true;
   #endregion /* Constants */
}

/*
 * Holds one snakes-and-ladders board: the serialized grid size, spacing and per-tile data, plus
 * the runtime lists and Unity objects built from them. Tile ids follow a back-and-forth path, left
 * to right on the first row and right to left on the next, and tilesData, tilesObject and every
 * position list are indexed by that id. The sized constructor fills tile data, border tables,
 * empty lists, dictionaries and free-tile pools; the parameterless constructor used by XML leaves
 * those unset, and InitAfterXMLDeserialization restores only nTile and gbSum. Random generation of
 * ladders, snakes and bonus/trap tiles writes data only and draws from shared free-tile pools. The
 * Instantiate methods then build sprites from that data, while the Move, Delete, Switch and Change
 * methods keep tilesData, the position dictionaries and the scene objects in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Only name (as an attribute), IsSelected, nTileX, nTileY, dX, dY and the tilesData list reach the
/// XML, since every other instance field is private or marked XmlIgnore. Placed ladders, snakes and
/// bonus/trap tiles therefore survive a save only as what each TileData stores, and FillData
/// rebuilds the position lists from tilesData.
/// </summary>
[XmlRoot("GameBoard")]
public class GameBoard
{
	/// <summary>
	/// Not serialized. SetGameBoardId keeps it equal to gbSum.id.
	/// </summary>
	[XmlIgnore]
	public int id = 0; // unique game board id
	[XmlAttribute("Name")]
	public string name; 
	[XmlElement(ElementName="IsSelected")]
	public bool isSelected = false;
	public int nTileX = 0; // number of tiles in x-axis (horizontal)
	public int nTileY = 0; // number of tiles in y-axis (vertical)
	/// <summary>
	/// dX and dY only place tiles (InitializeTilesData, InstantiateTiles). SnapToTileID and
	/// maxYPosObj/minYPosObj use GameSettings.tileWidth instead, so those results match the tile
	/// layout only when the spacing equals the tile width.
	/// </summary>
	public float dX = 0.0f; // horizontal distance between each tile
	public float dY = 0.0f; // vertical distance between each tile
    /// <summary>
    /// Rebuilt by InitializeField and InitAfterXMLDeserialization. RenameGameBoard, SetGameBoardId
    /// and GetGameBoardSummary write the name, the id and the per-color tile counts into it.
    /// </summary>
    [XmlIgnore]
    public GameBoardSummary gbSum = null;
    /// <summary>
    /// Also set by the sized constructor and by FillData. InitializeTilesData, InitializeFreeTiles
    /// and most loops read it, so it must be current before they run.
    /// </summary>
    [XmlIgnore]
    public int nTile = 0; // nTile = nTileX * nTileY (automatically generated after XML deserialization)
    /// <summary>
    /// InitializeField creates tilesParent, transpParent and batsParent as new root scene objects.
    /// Tiles go under tilesParent, AddTransporterObject parents under transpParent, and
    /// AddBatObject parents under batsParent.
    /// </summary>
    [XmlIgnore] // We'll generate some game board object's positions randomly so we won't serialize these.
    public Transform allGboParent, tilesParent, transpParent, batsParent; //placeholder object for all the tiles(ordered from left-top to right-bottom). The World Space object whose x-axis and y-axis correspond to the tiles NJOP (not the tiles' index positions in tilesObject array)
	/// <summary>
	/// Indexed by 0-based row, this holds the id of the tile at x = 0. With nTileX = 5, row 0 gives
	/// 0 and row 1 gives 9, because odd rows are numbered right to left.
	/// </summary>
	[XmlIgnore]
	public int[] leftBorderTiles; //left most tile Id along the same line of the tiles
	/// <summary>
	/// Mirror of leftBorderTiles: with nTileX = 5, row 0 gives 4 and row 1 gives 5.
	/// </summary>
	[XmlIgnore]
	public int[] rightBorderTiles; //right-most tile Id along the same line of the tiles
    /// <summary>
    /// Segments run from the head-tile centre to the tail-tile centre. AddTransporter appends one
    /// when it is given a line, and GenerateTransporterPosition tests new candidates against
    /// snakesLine and laddersLine when it avoids crossings.
    /// </summary>
    [XmlIgnore]
    public List<Line> snakesLine;
    [XmlIgnore]
    public List<Line> laddersLine;
    /// <summary>
    /// This list instance is also the Ladder value in transpTilePosDict, and snakesNodePair is the
    /// Snake value. Pairs are added and edited through the dictionary, so reassigning either field
    /// would leave the dictionary holding the old list.
    /// </summary>
    [XmlIgnore]
	public List<int[]> laddersNodePair; // the bottom of the ladders is laddersNodePair[][0] and the top of the ladder is laddersNodePair[][1]
    [XmlIgnore]
	public List<int[]> snakesNodePair; // the top of the snake is snakesNodePair[][0] and the bottom of the snake is snakesNodePair[][1]
    /// <summary>
    /// This list and the next four are the values of batTilePosDict, one list of tile ids per
    /// bonus/trap type. AddBat, MoveBat, DeleteBat and SetBatObjectType edit them through the
    /// dictionary, so they must not be reassigned either.
    /// </summary>
    [XmlIgnore]
	public List<int> extraTurnTileID; // List all the tile's positions which have extra one turn power
    [XmlIgnore]
    public List<int> mvBackwardTileID;
    [XmlIgnore]
    public List<int> swapTileID;
    [XmlIgnore]
    public List<int> ansQuestionTileID;
    [XmlIgnore]
    public List<int> rewOrPunTileID;
    /// <summary>
    /// Color ids used by AutoGenerateTileColor(bool); SetColorList replaces the list object itself.
    /// The ids index tileTypesObject and the counts of GetNumberOfTilesPerColor, both six slots
    /// long, so they must lie in 0 to 5.
    /// </summary>
    [XmlIgnore]
    public List<int> colorList;
	/// <summary>
	/// Pools of tile ids where a new object may start. They begin as 1..nTile-2, which keeps the
	/// first tile 0 and the last tile nTile-1 out. A placed transporter head or bonus/trap tile
	/// leaves every pool. A tile that cannot start a transporter of one height leaves only that
	/// height's pool.
	/// </summary>
	private List<int> freeTilesBat,
                        freeTilesSnakeLevel1, freeTilesSnakeLevel2,
                        freeTilesLadderLevel1, freeTilesLadderLevel2;
    /// <summary>
    /// World x and y of each tile centre, indexed by tile id. They are filled only by
    /// InitializeTilesData and are read when building the segments for crossing tests.
    /// </summary>
    private float[] tileXCoord, tileYCoord;
    [XmlIgnore]
	public GameObject[] tilesObject; // placeholder object for all the tiles (starting from right-bottom to top-left)
    [XmlIgnore]
    public List<GameObject> laddersObject;
    [XmlIgnore]
    public List<GameObject> snakesObject;
    /// <summary>
    /// extraTurnObject through rewOrPunObject are the values of batObjDict, and laddersObject and
    /// snakesObject are those of transpObjDict, so the same rule against reassigning applies to
    /// them.
    /// </summary>
    [XmlIgnore]
    public List<GameObject> batsObject, extraTurnObject, mvBackwardObject,
                            swapObject, ansQuestionObject, rewOrPunObject;
    [XmlIgnore]
    public List<GameObject> dirArrowsObject;
    [XmlIgnore]
    public List<GameObject> startFinishObject;
    /// <summary>
    /// Static caches shared by all boards. The first InitializeField that finds one null loads it,
    /// and later boards reuse it. tileTypesObject holds six prefabs indexed by color id.
    /// </summary>
    [XmlIgnore]
	public static GameObject[] tileTypesObject;
    [XmlIgnore]
    public static Sprite[] tileSprites;
    [XmlIgnore]
    public static Sprite[] ladderSprites;
    [XmlIgnore]
    public static Sprite[] snakeSprites;
    [XmlIgnore]
    public static Sprite[] batSprites;
    /// <summary>
    /// Unlike the cached arrays above, these three are reloaded on every InitializeField call.
    /// </summary>
    [XmlIgnore]
    public static Sprite finishSprite, arrowSprite, startSprite;
    /// <summary>
    /// Set by InitializeField from GameSettings.tileWidth. With tileWidth = 1 and nTileY = 5 the
    /// range is -0.5 to 4.5, which runs from half a tile below the first row's centre to half a
    /// tile above the top row's centre when rows are one tile apart.
    /// </summary>
    [XmlIgnore]
    public float maxYPosObj, minYPosObj; // safe y-position for any instantiated movable objects in GameBoard parent transform 
    /// <summary>
    /// Pattern used by AutoGenerateTileColor(bool) and set through SetColorPattern.
    /// </summary>
    [XmlIgnore]
    public GameSettings.TileColorPattern colorPattern;
	/// <summary>
	/// The only serialized collection. Element i describes tile id i: InitializeTilesData adds
	/// tiles in id order, and every tilesData[tid] lookup relies on that.
	/// </summary>
	[XmlArray("GameBoard"), XmlArrayItem("Tile")]
	public List<TileData> tilesData = new List<TileData>();
    /// <summary>
    /// Maps each bonus/trap type to its id list (extraTurnTileID and the rest) and is built by
    /// InitializeField. A type without an entry, such as Ladder, throws KeyNotFoundException on
    /// lookup.
    /// </summary>
    [XmlIgnore]
    private Dictionary<GameSettings.GameBoardObject,List<int>> batTilePosDict;
    /// <summary>
    /// Maps Ladder and Snake to laddersNodePair and snakesNodePair. Each entry is {head id, tail
    /// id}, and the head is the tile whose tilesData carries the type and friend_id.
    /// </summary>
    [XmlIgnore]
    private Dictionary<GameSettings.GameBoardObject, List<int[]>> transpTilePosDict;
    /// <summary>
    /// Ladder and Snake sprite sheets. SetTransporterSpriteAndXLocalScale uses indexes 0 and 1 for
    /// one-row transporters and 2 and 3 for two-row ones.
    /// </summary>
    [XmlIgnore]
    private Dictionary<GameSettings.GameBoardObject, Sprite[]> transpSpriteDict;
    /// <summary>
    /// Maps Ladder and Snake to laddersObject and snakesObject. Objects are found in these lists by
    /// GameBoardObjectMethod.tileID, which must equal the head id.
    /// </summary>
    [XmlIgnore]
    public Dictionary<GameSettings.GameBoardObject, List<GameObject>> transpObjDict;
    /// <summary>
    /// Maps each bonus/trap type to its scene objects (extraTurnObject and the rest). Objects are
    /// searched by GameBoardObjectMethod.tileID in the same way.
    /// </summary>
    [XmlIgnore]
    public Dictionary<GameSettings.GameBoardObject, List<GameObject>> batObjDict;

    /// <summary>
    /// Signatures of the board's two events. TileColorChanged passes the tile id and then the color
    /// id; TileGameBoardObjectTypeChanged passes the tile id, the object type and then the friend
    /// tile id.
    /// </summary>
    public delegate void TileColorChangedEventListener(int tid, int cid);
    public delegate void TileGameBoardObjectTypeChangedEventListener(int tid, GameSettings.GameBoardObject gbo, int fid);

    /// <summary>
    /// Parameterless constructor required by XmlSerializer. Only the field initializers run, so
    /// tilesData is an empty list and the coordinates, pools, dictionaries and parents stay unset.
    /// </summary>
    public GameBoard(){ }
    /// <summary>
    /// Builds a board in three ordered steps. Tile data needs nTile, which is set just before.
    /// InitializeField then creates the lists and dictionaries, and InitializeFreeTiles fills the
    /// pools that generation draws from. Example: new GameBoard(10, 5, 1f, 1f) gives 50 tiles
    /// numbered 0 to 49.
    /// </summary>
    public GameBoard(int ntx, int nty, float spaceX, float spaceY) 
	{ 
		name = string.Empty;
		nTileX = ntx;
		nTileY = nty;
		nTile = nTileX * nTileY;
		dX = spaceX;
		dY = spaceY;
		InitializeTilesData ();
		InitializeField ();
        InitializeFreeTiles();
	}
	/// <summary>
	/// The chained constructor runs first, so the three parent transforms already exist when they
	/// are attached to allParent.
	/// </summary>
	public GameBoard(int ntx, int nty, float spaceX, float spaceY, Transform allParent)
		: this(ntx, nty, spaceX, spaceY)
	{
		SetObjectParents (allParent);
	}

	/// <summary>
	/// Computes each tile's position and row/column and appends one TileData per id. It appends
	/// without clearing, so a second call doubles tilesData.
	/// </summary>
	public void InitializeTilesData() 
	{
        tileXCoord = new float[nTile];
        tileYCoord = new float[nTile];
        int count = 0;
        int tid = 0;
        // Row i, column j sits at (j*dX, i*dY). Even rows take ids left to right (i*nTileX + j),
        // and odd rows run right to left. With nTileX = 5 in row 1, j = 0 gives 2*5 - 0 - 1 = 9
        // and j = 4 gives 5, so tile 5 lies directly above tile 4.
        for (int i = 0; i < nTileY; i++)
        {
            for (int j = 0; j < nTileX; j++)
            {
                float xPos = j * dX;
                float yPos = i * dY;
                if (i % 2 == 0) //even row
                {
                    tid = count;
                }
                else //odd row
                {
                    tid = (i + 1) * nTileX - j - 1;
                }
                tileXCoord[tid] = xPos;
                tileYCoord[tid] = yPos;
                count++;
            }
        }
        // This second pass runs in id order so that tilesData[i] describes tile id i. Rows and
        // columns are 1-based across this class: InstantiateTiles places row r, column c at
        // ((c-1)*dX, (r-1)*dY).
        for (int i = 0; i < nTile; i++)
        {
            TileData td = new TileData();
            td.xCoord = tileXCoord[i];
            td.yCoord = tileYCoord[i];
            td.tilePosID = i;
            int[] rc = TileObjectMethod.GetRCFromTileID(nTileX, i);
            td.pRow = rc[0];
            td.pCol = rc[1];
            tilesData.Add(td);
        }
	}

    /// <summary>
    /// Fills each of the five pools with ids 1 to nTile-2, leaving out the first and last tiles;
    /// with nTile = 50 each pool holds 1..48. ClearGameBoardObject later refills the same instances
    /// in the same way.
    /// </summary>
    public void InitializeFreeTiles() 
	{
        freeTilesBat = new List<int>();
        freeTilesLadderLevel1 = new List<int>();
        freeTilesLadderLevel2 = new List<int>();
        freeTilesSnakeLevel1 = new List<int>();
        freeTilesSnakeLevel2 = new List<int>();
        for (int i = 1; i < nTile - 1; i++)
        {
            freeTilesBat.Add(i);
            freeTilesLadderLevel1.Add(i);
            freeTilesLadderLevel2.Add(i);
            freeTilesSnakeLevel1.Add(i);
            freeTilesSnakeLevel2.Add(i);
        }
	}

	/// <summary>
	/// Attaches the three parents created by InitializeField to allParent. A null allParent leaves
	/// them at the scene root. The transforms must already exist, so InitializeField has to run
	/// first.
	/// </summary>
	public void SetObjectParents(Transform allParent)
	{
		if (allParent != null) 
		{
			tilesParent.SetParent(allParent);
			batsParent.SetParent (allParent);
            transpParent.SetParent(allParent);
		}
	}

    /// <summary>
    /// Restores the two values XML does not carry. Border tables, lists, dictionaries, pools and
    /// parents stay unset, so methods that use them need InitializeField first, and generation also
    /// needs InitializeFreeTiles.
    /// </summary>
    public void InitAfterXMLDeserialization()
    {
        nTile = nTileX * nTileY;
        gbSum = new GameBoardSummary(name, false, nTileY, nTileX);
    }

	/// <summary>
	/// Sets up what generation and editing depend on: border tables, empty position and object
	/// lists, parent transforms, the summary, the shared sprite caches and the lookup dictionaries.
	/// The dictionaries come last because they capture the list instances just created.
	/// transpSpriteDict likewise captures whatever ladderSprites and snakeSprites hold at that
	/// moment.
	/// </summary>
	public void InitializeField() // assume order is: left-top to right-bottom
	{
		/*
        
        NJOP (Weird name, I know. But it's to avoid the confusion of naming 
             X = tileCol and Y = tileRow. X, Y are used for game object positions)

        NOP (tile number)

        41   42   43   44   45   46   47   48   49   50
        40   39   38   37   36   35   34   33   32   31
        21   22   23   24   25   26   27   28   29   30
        20   19   18   17   16   15   14   13   12   11
        1    2    3    4    5    6    7    8    9    10

        tile row                tile col
        5                       5
        4                       4
        3                       3
        2                       2
        1                       1

        tile X and Y position
        0                     dX = 1.0f
        .                       .
        .                       .
        .                       .
        (nTileX-1)*dX...  (nTileX-1)*dX = tileWidth

        	[2]  [3]  [4]
            [1]  [8]  [7]
            [0]  [5]  [6]
        y0  [0]  [1]  [2]
        y1  [5]  [4]  [3]
        y2  [6]  [7]  [8]
        */

        // X stands for tiles column and Y stands for tiles row
        leftBorderTiles = new int[nTileY];
        rightBorderTiles = new int[nTileY];
        // Even 0-based rows run left to right and odd rows right to left, so the ids at the two
        // ends swap on odd rows. With nTileX = 5, row 2 gives left 10 and right 14.
        for (int i = 0; i < nTileY; i++)
        {
            if (i % 2 == 0)
            {
                leftBorderTiles[i] = i * nTileX;
                rightBorderTiles[i] = (i + 1) * nTileX - 1;
            }
            else
            {
                leftBorderTiles[i] = (i + 1) * nTileX - 1;
                rightBorderTiles[i] = i * nTileX;
            }
		}

        snakesLine = new List<Line>();
        laddersLine = new List<Line>();
        laddersNodePair = new List<int[]>();
        snakesNodePair = new List<int[]>();
        extraTurnTileID = new List<int>();
        mvBackwardTileID = new List<int>();
        swapTileID = new List<int>();
        ansQuestionTileID = new List<int>();
        rewOrPunTileID = new List<int>();

        colorList = new List<int>();
        
        // new GameObject() creates a root scene object. Only its Transform is kept here, and
        // SetObjectParents can move all three under a common parent.
        tilesParent = new GameObject().GetComponent<Transform>();
        tilesParent.name = "Tiles";
        transpParent = new GameObject().GetComponent<Transform>();
        transpParent.name = "Transporters";
        batsParent = new GameObject().GetComponent<Transform>();
        batsParent.name = "Bonuses And Traps";

        snakesObject = new List<GameObject>();
        laddersObject = new List<GameObject>();
        batsObject = new List<GameObject>();
        extraTurnObject = new List<GameObject>();
        mvBackwardObject = new List<GameObject>();
        swapObject = new List<GameObject>();
        ansQuestionObject = new List<GameObject>();
        rewOrPunObject = new List<GameObject>();
        dirArrowsObject = new List<GameObject>();
        startFinishObject = new List<GameObject>();

        // Captures the name as it stands at this point. RenameGameBoard keeps the board and
        // summary names in step afterwards.
        gbSum = new GameBoardSummary(name, false, nTileY, nTileX);

		// Loaded only once per run because the fields are static. Prefab i matches color id i, and
		// InstantiateTiles picks each tile's prefab by its tileColorID.
		if (tileTypesObject == null) 
		{
            tileTypesObject = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                tileTypesObject[i] = Resources.Load("tile_" + i) as GameObject;
            }
        }
        if (ladderSprites == null)
        {
            ladderSprites = Resources.LoadAll<Sprite>("ladders");
        }
        if (snakeSprites == null)
        {
            snakeSprites = Resources.LoadAll<Sprite>("snakes_new");
        }
        if (tileSprites == null)
        {
            tileSprites = Resources.LoadAll<Sprite>("tiles_161015");
        }
        if (batSprites == null)
        {
            batSprites = Resources.LoadAll<Sprite>("bonus&traps3");
        }
        arrowSprite = Resources.Load<Sprite>("forward_dir");
        startSprite = Resources.Load<Sprite>("startIcon2");
        finishSprite = Resources.Load<Sprite>("finishIcon2");
        // These maps wrap the lists created above, not copies, so Add and RemoveAt through a
        // dictionary also change the public fields.
        batTilePosDict = new Dictionary<GameSettings.GameBoardObject, List<int>> {
            { GameSettings.GameBoardObject.ExtraOneTurn, extraTurnTileID },
            { GameSettings.GameBoardObject.MoveBackward, mvBackwardTileID },
            { GameSettings.GameBoardObject.Swap, swapTileID },
            { GameSettings.GameBoardObject.AnswerQuestion, ansQuestionTileID },
            { GameSettings.GameBoardObject.RewardOrPunishment, rewOrPunTileID },
        };
        transpTilePosDict = new Dictionary<GameSettings.GameBoardObject, List<int[]>> {
            { GameSettings.GameBoardObject.Ladder, laddersNodePair },
            { GameSettings.GameBoardObject.Snake, snakesNodePair },
        };
        transpObjDict = new Dictionary<GameSettings.GameBoardObject, List<GameObject>>
        {
            {  GameSettings.GameBoardObject.Ladder, laddersObject },
            { GameSettings.GameBoardObject.Snake, snakesObject },
        };
        batObjDict = new Dictionary<GameSettings.GameBoardObject, List<GameObject>> {
            { GameSettings.GameBoardObject.ExtraOneTurn, extraTurnObject },
            { GameSettings.GameBoardObject.MoveBackward, mvBackwardObject },
            { GameSettings.GameBoardObject.Swap, swapObject },
            { GameSettings.GameBoardObject.AnswerQuestion, ansQuestionObject },
            { GameSettings.GameBoardObject.RewardOrPunishment, rewOrPunObject },
        };
        transpSpriteDict = new Dictionary<GameSettings.GameBoardObject, Sprite[]>
        {
            { GameSettings.GameBoardObject.Ladder, ladderSprites },
            { GameSettings.GameBoardObject.Snake, snakeSprites },
        };
        maxYPosObj = GameSettings.tileWidth * nTileY - 0.5f * GameSettings.tileWidth;
        minYPosObj = -0.5f * GameSettings.tileWidth;
	}

	/// <summary>
	/// Keeps the board id and the summary id equal. gbSum must already exist, which InitializeField
	/// or InitAfterXMLDeserialization ensures.
	/// </summary>
	public void SetGameBoardId(int gbId)
	{
		id = gbId;
        gbSum.id = gbId;
	}

    // Move transporters (ladders/snakes) to the desired altitude. 
    // We can choose to avoid possible crisscrossing of transporters
    // We can set the altitude based on height. But this implementation necessitates level 1 transporters (adjacent tile) 
    // must be generated first, then level 2 transporters (next to adjacent tile). Else, it will run indefinitely
    // if the tile positions are saturated with other transporters (snakes&ladders) and are always randomly chosen.
    // Returns the total number of specified transporter type in GameBoard
    public int GenerateTransporterPosition(GameSettings.GameBoardObject transp, int height/*1|2 for normal board*/, int num, bool avoidCrissCrossing)
	{
		// Places up to num transporters of one height at random heads. Each pass takes one random
		// tile from the pool for this type and height, and either places a transporter there or
		// drops the tile from that pool. The return value is the total in transpTilePosDict, not
		// just the new ones: with 2 ladders present and num = 3 it returns 5, or less if the pool
		// runs out.
		int prevTransLength = transpTilePosDict [transp].Count;
		int count = 0;
        int signedHeight = height;
		System.Random rng = new System.Random();

        if (num > 0)
        {
            Debug.Log("Generating " + num.ToString() + " " + transp.ToString() + ".");
            // A height other than 1 or 2, or a type other than Ladder or Snake, leaves this as an
            // empty new list, so nothing is placed. In the four valid cases the variable refers to
            // the pool field itself, so RemoveAt on it already shrinks that field, and the later
            // assignments back to the field keep the same instance.
            List<int> freeTilesTransHeight = new List<int>();
            if (transp == GameSettings.GameBoardObject.Ladder && height == 1)
            {
                freeTilesTransHeight = freeTilesLadderLevel1;
            }
            else if (transp == GameSettings.GameBoardObject.Ladder && height == 2)
            {
                freeTilesTransHeight = freeTilesLadderLevel2;
            }
            else if (transp == GameSettings.GameBoardObject.Snake && height == 1)
            {
                freeTilesTransHeight = freeTilesSnakeLevel1;
            }
            else if (transp == GameSettings.GameBoardObject.Snake && height == 2)
            {
                freeTilesTransHeight = freeTilesSnakeLevel2;
            }
            while(count < num && freeTilesTransHeight.Count > 0)
            {
                int tid = -1;
                int index = rng.Next(0, freeTilesTransHeight.Count);
                tid = freeTilesTransHeight[index];

                // Snakes go down, so signedHeight becomes -height: a height-2 snake from row 4
                // targets row 2.
                if (transp == GameSettings.GameBoardObject.Snake && height > 0)
                {
                    signedHeight = -height;
                }

                int[] rcTile = TileObjectMethod.GetRCFromTileID(nTileX, tid);
                int rowTile = rcTile[0];
			    int colTile = rcTile[1];
			    // The destination row must stay on the board. Ladders need row + height <= nTileY,
			    // and snakes need row - height >= 1. With nTileY = 5, a height-2 ladder cannot
			    // start in row 4 or 5, and such tiles leave this pool.
			    if ((transp == GameSettings.GameBoardObject.Ladder && rowTile + signedHeight <= nTileY) ||
                    (transp == GameSettings.GameBoardObject.Snake && rowTile + signedHeight > 0))
			    {
				    // Each tile has its 'friend' tile which will be connected by each transporter
				    int friend = TileObjectMethod.GetTileIDFromRC(nTileX, rowTile + signedHeight, colTile);
					// friend is the tile straight above or below the head in the same column. The
					// tail is friend plus -1, 0 or +1 as an id, not as a column.
					int destRow = rowTile + signedHeight;
				    List<int> possibleTails = new List<int>();
					bool noPossibleTails = false;
				    
					// A tail may be neither tile 0 nor the last tile nTile-1. Because ids follow
					// the back-and-forth path, friend-1 and friend+1 are neighbouring columns only
					// inside a row, which is why the edge-column cases below choose offsets by row
					// parity.
					bool validLeftTail = friend - 1 != 0 && friend - 1 != (nTile - 1);
					bool validUpTail = friend != 0 && friend != (nTile - 1);
					bool validRightTail = friend + 1 != 0 && friend + 1 != (nTile - 1);
					// Column 1 (x = 0) has a neighbour only to its right. In odd 1-based rows ids
					// grow left to right, so that neighbour is friend+1; in even rows it is
					// friend-1. Example 5x5: a ladder from tile 9 (row 2, column 1) reaches friend
					// 10 in odd row 3, so its tails are 10 and 11.
					if (colTile == 1)
					{
						if(destRow % 2 == 1) // odd row
						{
							if (validUpTail && validRightTail && 
								friend != 0 && friend != (nTile - 1) && 
								friend + 1 != 0 && friend + 1 != (nTile - 1))
							{
								possibleTails.Add(0);
								possibleTails.Add(1);
							}
							else if(validUpTail && friend != 0 && friend != (nTile - 1))
							{
								possibleTails.Add(0);
							}
							else if(validRightTail && friend + 1 != 0 && friend + 1 != (nTile - 1))
							{
								possibleTails.Add(1);
							}
							else
							{
								noPossibleTails = true;
							}
						}
						else
						{
							if(validUpTail && validLeftTail && 
								friend != 0 && friend != (nTile - 1) && 
								friend - 1 != 0 && friend - 1 != (nTile - 1))
							{
								possibleTails.Add(-1);
								possibleTails.Add(0);
							}
							else if(validUpTail && friend != 0 && friend != (nTile - 1))
							{
								possibleTails.Add(0);
							}
							else if(validLeftTail && friend - 1 != 0 && friend - 1 != (nTile - 1))
							{
								possibleTails.Add(-1);
							}
							else
							{
								noPossibleTails = true;
							}
						}
					}
					else if(colTile == nTileX)
					{
						if(destRow % 2 == 1) // odd row
						{
							if (validUpTail && validLeftTail && 
								friend != 0 && friend != (nTile - 1) && 
								friend - 1 != 0 && friend - 1 != (nTile - 1))
							{
								possibleTails.Add(0);
								possibleTails.Add(-1);
							}
							else if(validUpTail && friend != 0 && friend != (nTile - 1))
							{
								possibleTails.Add(0);
							}
							else if(validLeftTail && friend - 1 != 0 && friend - 1 != (nTile - 1))
							{
								possibleTails.Add(-1);
							}
							else
							{
								noPossibleTails = true;
							}
						}
						else
						{
							if(validUpTail && validRightTail && 
								friend != 0 && friend != (nTile - 1) && 
								friend + 1 != 0 && friend + 1 != (nTile - 1))
							{
								possibleTails.Add(1);
								possibleTails.Add(0);
							}
							else if(validUpTail && friend != 0 && friend != (nTile - 1))
							{
								possibleTails.Add(0);
							}
							else if(validRightTail && friend + 1 != 0 && friend + 1 != (nTile - 1))
							{
								possibleTails.Add(1);
							}
							else
							{
								noPossibleTails = true;
							}
						}
					}
					else // normal columns 2-4
					{
						// Inside a row both neighbours share the friend's row, so every offset
						// whose tile is neither 0 nor nTile-1 is kept. The branches list each mix
						// of valid offsets, and when none is valid the head has no tail.
						if (validUpTail && validLeftTail && validRightTail && 
							friend != 0 && friend != (nTile - 1) && 
							friend - 1 != 0 && friend - 1 != (nTile - 1) && 
							friend + 1 != 0 && friend + 1 != (nTile - 1))
						{
							possibleTails.Add(-1);
							possibleTails.Add(0);
							possibleTails.Add(1);
						}
						else if (!validUpTail && validLeftTail && validRightTail && 
							friend - 1 != 0 && friend - 1 != (nTile - 1) && 
							friend + 1 != 0 && friend + 1 != (nTile - 1))
						{
							possibleTails.Add(-1);
							possibleTails.Add(1);
						}
						else if (validUpTail && !validLeftTail && validRightTail && 
							friend != 0 && friend != (nTile - 1) && 
							friend + 1 != 0 && friend + 1 != (nTile - 1))
						{
							possibleTails.Add(0);
							possibleTails.Add(1);
						}
						else if (validUpTail && validLeftTail && !validRightTail && 
							friend - 1 != 0 && friend - 1 != (nTile - 1) && 
							friend != 0 && friend != (nTile - 1))
						{
							possibleTails.Add(-1);
							possibleTails.Add(0);
						}
						else if (validUpTail && !validLeftTail && !validRightTail && 
							friend != 0 && friend != (nTile - 1))
						{
							possibleTails.Add(0);
						}
						else if (!validUpTail && validLeftTail && !validRightTail && 
							friend - 1 != 0 && friend - 1 != (nTile - 1))
						{
							possibleTails.Add(-1);
						}
						else if (!validUpTail && !validLeftTail && validRightTail && 
							friend + 1 != 0 && friend + 1 != (nTile - 1))
						{
							possibleTails.Add(1);
						}
						else
						{
							noPossibleTails = true;
						}
					}
				
				    // No legal tail for this head at this height. The tile leaves only this pool,
				    // so it may still start a transporter of another height or type.
				    if ( noPossibleTails )
				    {
						freeTilesTransHeight.RemoveAt(index);
                        if (transp == GameSettings.GameBoardObject.Ladder && height == 1)
                        {
                            freeTilesLadderLevel1 = freeTilesTransHeight;
                        }
                        else if (transp == GameSettings.GameBoardObject.Ladder && height == 2)
                        {
                            freeTilesLadderLevel2 = freeTilesTransHeight;
                        }
                        else if (transp == GameSettings.GameBoardObject.Snake && height == 1)
                        {
                            freeTilesSnakeLevel1 = freeTilesTransHeight;
                        }
                        else if (transp == GameSettings.GameBoardObject.Snake && height == 2)
                        {
                            freeTilesSnakeLevel2 = freeTilesTransHeight;
                        }
				    }
				    else
				    {
						// Both branches pick random offsets from a copy of possibleTails. A
						// candidate is accepted only when linking the head to it would not close a
						// friend_id loop, which IsTransportersCircular checks. With
						// avoidCrissCrossing, the candidate must also not intersect any stored
						// snake or ladder segment.
						bool foundPotenTails = false;
						int[] possiblePair = new int[2];
						Line transpLine = new Line(new Point(0.0f, 0.0f), new Point(1.0f, 0.0f));
						if(avoidCrissCrossing)
						{
							// Tries to choose random friend to create a non-crisscrossing transporter
							bool keepTrying = true;
							int finalPossibleTail = -1;
							List<int> possibleTailsCopy = new List<int>(possibleTails);
							int randTry = 0;
							while(keepTrying && possibleTailsCopy.Count > 0)
							{
								randTry = rng.Next(0, possibleTailsCopy.Count);
								finalPossibleTail = friend + possibleTailsCopy[randTry];
								Point src = new Point(tileXCoord[tid], tileYCoord[tid]);
								Point dst = new Point(tileXCoord[finalPossibleTail], tileYCoord[finalPossibleTail]);
								transpLine = new Line(src, dst);
								// While both line lists are empty there is nothing to cross, so
								// the first candidate is taken at once.
								if(snakesLine.Count > 0 || laddersLine.Count > 0) // when this is not the first transporter
								{
									bool isSnakesLineIntersecting = snakesLine.Exists(x => x.isSegmentIntersecting(transpLine));
									bool isLaddersLineIntersecting = laddersLine.Exists(x => x.isSegmentIntersecting(transpLine));
									if(isSnakesLineIntersecting || isLaddersLineIntersecting)
									{
										possibleTailsCopy.RemoveAt(randTry);
									}
									else
									{
										// Check if transporter is circular (transporter list sequence finds self as the head)
										if(!IsTransportersCircular(finalPossibleTail, tid, -1))
										{
											keepTrying = false;
											foundPotenTails = true;
											possiblePair[0] = tid;
											possiblePair[1] = finalPossibleTail;
										}
									}
								}
								else // first transporter
								{
									keepTrying = false;
									foundPotenTails = true;
									possiblePair[0] = tid;
									possiblePair[1] = finalPossibleTail;
								}
							}
						}
						else
						{
							foundPotenTails = false;
							bool keepTrying = true;
							List<int> possibleTailsCopy = new List<int>(possibleTails);
							while(keepTrying && possibleTailsCopy.Count > 0)
							{
								int finalPossibleTail;
								int randTry = rng.Next(0, possibleTailsCopy.Count);
								finalPossibleTail = friend + possibleTailsCopy[randTry];
								possiblePair[0] = tid;
								possiblePair[1] = finalPossibleTail;
								// Without crossing checks only loops matter. The segment is still
								// built for the accepted tail so that AddTransporter stores it for
								// later crossing tests.
								if(!IsTransportersCircular(finalPossibleTail, tid, -1))
								{
									keepTrying = false;
									Point src = new Point(tileXCoord[tid], tileYCoord[tid]);
									Point dst = new Point(tileXCoord[finalPossibleTail], tileYCoord[finalPossibleTail]);
									transpLine = new Line(src, dst);
									foundPotenTails = true;
								}
								else
								{
									possibleTailsCopy.RemoveAt(randTry);
								}
							}
						}
						
						// On success the head leaves this pool, the bonus/trap pool and the other
						// three transporter pools, so no other generated object starts on it. The
						// tail tile stays in every pool.
						if ( foundPotenTails )
						{
							freeTilesTransHeight.RemoveAt(index);
                            int batIndex = freeTilesBat.IndexOf(tid);
                            if (batIndex != -1)
                            {
                                freeTilesBat.RemoveAt(batIndex);
                            }
                            if (transp == GameSettings.GameBoardObject.Ladder && height == 1)
                            {
                                freeTilesLadderLevel1 = freeTilesTransHeight;
                                // Remove the free tile on the other conflicting ladder/snake height so 
                                // no two close/adjacent ladders/snakes are generated
                                int freeIndex = freeTilesLadderLevel2.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesLadderLevel2.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesSnakeLevel1.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesSnakeLevel1.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesSnakeLevel2.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesSnakeLevel2.RemoveAt(freeIndex);
                                }
                            }
                            else if (transp == GameSettings.GameBoardObject.Ladder && height == 2)
                            {
                                freeTilesLadderLevel2 = freeTilesTransHeight;
                                int freeIndex = freeTilesLadderLevel1.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesLadderLevel1.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesSnakeLevel1.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesSnakeLevel1.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesSnakeLevel2.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesSnakeLevel2.RemoveAt(freeIndex);
                                }
                            }
                            else if (transp == GameSettings.GameBoardObject.Snake && height == 1)
                            {
                                freeTilesSnakeLevel1 = freeTilesTransHeight;
                                int freeIndex = freeTilesLadderLevel1.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesLadderLevel1.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesLadderLevel2.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesLadderLevel2.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesSnakeLevel2.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesSnakeLevel2.RemoveAt(freeIndex);
                                }
                            }
                            else if (transp == GameSettings.GameBoardObject.Snake && height == 2)
                            {
                                freeTilesSnakeLevel2 = freeTilesTransHeight;
                                int freeIndex = freeTilesLadderLevel1.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesLadderLevel1.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesLadderLevel2.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesLadderLevel2.RemoveAt(freeIndex);
                                }
                                freeIndex = freeTilesSnakeLevel1.IndexOf(tid);
                                if (freeIndex != -1)
                                {
                                    freeTilesSnakeLevel1.RemoveAt(freeIndex);
                                }
                            }
                            // Records data only (instantiate is false). The scene object is
                            // created later by InstantiateAllTransporterAtOnce or
                            // AddTransporterObject.
                            AddTransporter(transp, possiblePair[0], possiblePair[1], transpLine, false);
							count += 1;
						}
				        else
				        {
							// Every candidate was rejected, so this tile leaves only this pool.
							freeTilesTransHeight.RemoveAt(index);
                            if (transp == GameSettings.GameBoardObject.Ladder && height == 1)
                            {
                                freeTilesLadderLevel1 = freeTilesTransHeight;
                            }
                            else if (transp == GameSettings.GameBoardObject.Ladder && height == 2)
                            {
                                freeTilesLadderLevel2 = freeTilesTransHeight;
                            }
                            else if (transp == GameSettings.GameBoardObject.Snake && height == 1)
                            {
                                freeTilesSnakeLevel1 = freeTilesTransHeight;
                            }
                            else if (transp == GameSettings.GameBoardObject.Snake && height == 2)
                            {
                                freeTilesSnakeLevel2 = freeTilesTransHeight;
                            }
				        }
				    }
			    }
			    else
			    {
                    // The destination row is off the board for this height, so the tile leaves
                    // only this pool.
                    freeTilesTransHeight.RemoveAt(index);
                    if (transp == GameSettings.GameBoardObject.Ladder && height == 1)
                    {
                        freeTilesLadderLevel1 = freeTilesTransHeight;
                    }
                    else if (transp == GameSettings.GameBoardObject.Ladder && height == 2)
                    {
                        freeTilesLadderLevel2 = freeTilesTransHeight;
                    }
                    else if (transp == GameSettings.GameBoardObject.Snake && height == 1)
                    {
                        freeTilesSnakeLevel1 = freeTilesTransHeight;
                    }
                    else if (transp == GameSettings.GameBoardObject.Snake && height == 2)
                    {
                        freeTilesSnakeLevel2 = freeTilesTransHeight;
                    }
			    }
            }
		}
		
		// Counts all pairs of this type, including ones placed before this call.
		return transpTilePosDict[transp].Count;
		
	}

    /// <summary>
    /// Draws a random row and column until it hits a tile in freeTiles, then returns {tile id,
    /// index in freeTiles} without removing the tile. 0 doubles as the not-found value, which works
    /// because the pools built here never hold tile 0. An empty list returns {0, -1} at once. Each
    /// draw ranges over all nTile tiles, so a short list can take many draws.
    /// </summary>
    public int[] GetFreeTileID(List<int> freeTiles)
    {
        int resulTileID = 0; int xListIndex = -1;
        System.Random rng = new System.Random();
        while (resulTileID == 0 && freeTiles.Count > 0)
        {
            int rowTile = rng.Next(1, nTileY + 1);
            int colTile = rng.Next(1, nTileX + 1);
            int tid = TileObjectMethod.GetTileIDFromRC(nTileX, rowTile, colTile);
            xListIndex = freeTiles.IndexOf(tid);
            if (xListIndex != -1)
            {
                resulTileID = freeTiles[xListIndex];
            }
        }
        return new int[] { resulTileID, xListIndex };
    }

    // Generate the bat (bonus&traps: ExtraOneTurn, MoveBackward, Swap, AnswerQuestion, RewardOrPunishment)
    // location and returns the total number of that bat type in GameBoard
    public int GenerateBatLocation(GameSettings.GameBoardObject bat, int num)
	{
		// Places up to num bonus/trap tiles of the given type from the one pool shared by all five
		// types, so no two generated ones share a tile. Each chosen tile leaves that pool and the
		// four transporter pools, and AddBat records it without creating a scene object. Returns
		// the type's total: 3 existing plus 2 new gives 5, or fewer if the pool empties.
		int prevBat = batTilePosDict [bat].Count;
		int count = 0;
		System.Random rng = new System.Random();
        if (num > 0)
        {
            while (count < num && freeTilesBat.Count > 0)
            {
                int index = rng.Next(0, freeTilesBat.Count);
                int tid = freeTilesBat[index];
                freeTilesBat.RemoveAt(index);
                AddBat(bat, tid, false);

                // Remove available spot for ladder and snake
                int freeIndex = freeTilesLadderLevel1.IndexOf(tid);
                if (freeIndex != -1)
                {
                    freeTilesLadderLevel1.RemoveAt(freeIndex);
                }
                freeIndex = freeTilesLadderLevel2.IndexOf(tid);
                if (freeIndex != -1)
                {
                    freeTilesLadderLevel2.RemoveAt(freeIndex);
                }
                freeIndex = freeTilesSnakeLevel1.IndexOf(tid);
                if (freeIndex != -1)
                {
                    freeTilesSnakeLevel1.RemoveAt(freeIndex);
                }
                freeIndex = freeTilesSnakeLevel2.IndexOf(tid);
                if (freeIndex != -1)
                {
                    freeTilesSnakeLevel2.RemoveAt(freeIndex);
                }
                count += 1;
            }
        }
		
		return batTilePosDict[bat].Count;
	}

	#region Properties

    /// <summary>
    /// Records a bonus/trap on a tile: the id joins the type's list, and tilesData marks the tile
    /// with the type and friend_id -1. With instantiate true it also creates the sprite, which
    /// needs tilesObject. The type must be a key of batTilePosDict.
    /// </summary>
    public void AddBat(GameSettings.GameBoardObject bat, int tid, bool instantiate)
	{
        batTilePosDict[bat].Add(tid);
        tilesData[tid].gameBoardObject = bat;
        tilesData[tid].friend_id = -1;
        if (instantiate)
        {
            AddBatObject(bat, tid);
        }
	}

	/// <summary>
	/// Assigns a color id to every tile through SetTileColorInTileData, so TileColorChanged fires
	/// once per tile. Tile objects are not touched; UpdateTileObjectColor does that. tileColor must
	/// hold at least one id.
	/// </summary>
	public void AutoGenerateTileColor(List<int> tileColor, GameSettings.TileColorPattern pattern, bool shuffle) 
	{
        int clCount = tileColor.Count;
        if (pattern == GameSettings.TileColorPattern.Random)
        {
            System.Random rng = new System.Random();
            if (shuffle)
            {
                TileObjectMethod.Shuffle(tileColor);
            }
            // In the Random pattern every color gets quota tiles and the first remainder colors
            // get one more. Example: nTile = 50 with 4 colors gives remainder 2 and quota 12, so
            // the counts are 13, 13, 12 and 12.
            int remainder = nTile % clCount;
            int quota = (int)(((float)(nTile - remainder)) / clCount);
            List<List<int>> colorToTile = new List<List<int>>(); // lists of tiles grouped by color(color sequence should be shuffled for randomization)
            for (int i = 0; i < clCount; i++)
            {
                colorToTile.Add(new List<int>());
            }

            // temp list of tile IDs
            List<int> tempTileIDs = Enumerable.ToList(Enumerable.Range(0, nTile));

            // Picks a random color and, while it is under quota, gives it a random unassigned
            // tile; a full color is simply drawn again. The loop stops when only remainder tiles
            // are left, which is after each color has reached its quota.
            while (tempTileIDs.Count > remainder)
            {
                int cid = rng.Next(0, clCount);
                if (colorToTile[cid].Count < quota)
                {
                    int index = rng.Next(0, tempTileIDs.Count);
                    SetTileColorInTileData(tempTileIDs[index], tileColor[cid]);
                    colorToTile[cid].Add(tempTileIDs[index]);
                    tempTileIDs.RemoveAt(index);
                }
            }

            // Each leftover tile goes to one of the colors 0 to remainder-1 of the list, which may
            // have been shuffled.
            for (int i = 0; i < remainder; i++)
            {
                int index = rng.Next(0, tempTileIDs.Count);
                SetTileColorInTileData(tempTileIDs[index], tileColor[i]);
                colorToTile[i].Add(tempTileIDs[index]);
                tempTileIDs.RemoveAt(index);
            }
        }
        else if (pattern == GameSettings.TileColorPattern.AlternatingSuccessively)
        {
            if (shuffle)
            {
                TileObjectMethod.Shuffle(tileColor);
            }
            // Colors cycle along the id path, so id k gets tileColor[k % count]. With 3 colors,
            // ids 0, 1 and 2 get colors 0, 1 and 2, and id 3 starts again at color 0. Odd rows run
            // right to left, so the pattern follows the path rather than the columns.
            int cnt = 0;
            while(cnt < nTile)
            {
                for (int i = 0; i < tileColor.Count; i++)
                {
                    if (cnt < nTile)
                    {
                        SetTileColorInTileData(cnt, tileColor[i]);
                        cnt++;
                    }
                }
            }
        }
        else if (pattern == GameSettings.TileColorPattern.AlternatingByColumn)
        {
            if (shuffle)
            {
                TileObjectMethod.Shuffle(tileColor);
            }
            // Colors cycle by physical column and restart on each row, so column c gets
            // tileColor[(c-1) % count] on every row and each color forms vertical stripes. With 5
            // columns and 2 colors, columns 1, 3 and 5 share the first color.
            if (tileColor.Count <= nTileX) // ideal condition: tile color# alternating within a row
            {
                int tid = 0;
                for (int row = 0; row < nTileY; row++)
                {
                    int cnt = 0;
                    while(cnt < nTileX)
                    {
                        for (int i = 0; i < tileColor.Count; i++)
                        {
                            if (cnt < nTileX)
                            {
                                tid = TileObjectMethod.GetTileIDFromRC(nTileX, row + 1, cnt + 1);
                                SetTileColorInTileData(tid, tileColor[i]);
                                cnt++;
                            }
                        }
                    }
                }
            }
            else // tile color# alternating per tile
            {
                // When there are more colors than columns, column c takes tileColor[c-1], and
                // colors past index nTileX-1 go unused.
                int tid = 0;
                for (int row = 0; row < nTileY; row++)
                {
                    for (int col = 0; col < nTileX; col++)
                    {
                        tid = TileObjectMethod.GetTileIDFromRC(nTileX, row + 1, col + 1);
                        SetTileColorInTileData(tid, tileColor[col]);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Uses the stored list and pattern, so SetColorList and SetColorPattern must be called first.
	/// </summary>
	public void AutoGenerateTileColor(bool shuffle)
	{
		AutoGenerateTileColor(colorList, colorPattern, shuffle);
	}

	/// <summary>
	/// Rebuilds all tile objects from tilesData. The loops run over physical rows and columns and
	/// convert each to an id, so tile k lands at tilesObject[k] and at the position
	/// InitializeTilesData computed. Each tile comes from its color's prefab, gets a
	/// TileObjectMethod that copies the tile's data, and goes under tilesParent. The tiles must
	/// exist before the arrow, start and finish markers, which are placed relative to them.
	/// </summary>
	public void InstantiateTiles()
	{
        GameSettings.DestroyGameObjects(tilesObject);
        tilesObject = new GameObject[nTile];
        float xPos, yPos;
        int tileVal;
        for (int i = 0; i < nTileY; i++)
        {
            for (int j = 0; j < nTileX; j++)
            {
                xPos = j * dX;
                yPos = i * dY;
                tileVal = TileObjectMethod.GetTileIDFromRC(nTileX, i + 1, j + 1);
                GameObject newTile = UnityEngine.Object.Instantiate(
                    tileTypesObject[tilesData[tileVal].tileColorID],
                    new Vector3(xPos, yPos, 0.0f), // position of instantiated gameobject
                    Quaternion.identity); // quaternion angle in 3D
                // Colliders start disabled, and AddMouseListenerToAllTiles and
                // EnableAllTilesBoxCollider control them later. The call does nothing if the
                // prefab has no BoxCollider2D.
                EnableBoxCollider(newTile, false);
                newTile.name = "tile_" + tileVal;
                TileObjectMethod tobj = newTile.AddComponent<TileObjectMethod>();
                tobj.tilePosID = tileVal;
                tobj.xCoord = xPos;
                tobj.yCoord = yPos;
                tobj.tileColorID = tilesData[tileVal].tileColorID;
                tobj.friend_id = tilesData[tileVal].friend_id;
                // Tile objects start with no object type even when tilesData has one. AddBatObject
                // and AddTransporterObject set the type when they create their object.
                tobj.gameBoardObject = GameSettings.GameBoardObject.None;
                tobj.pRow = tilesData[tileVal].pRow;
                tobj.pCol = tilesData[tileVal].pCol;
				newTile.transform.SetParent (tilesParent);
				tilesObject [tileVal] = newTile;
            }
		}
        InstantiateDirectionArrows();
        InstantiateStartSymbol();
        InstantiateFinishSymbol();
	}

    /// <summary>
    /// Puts one arrow above each tile where the path turns up into the next row: the last column on
    /// odd rows and the first column on even rows. On a 5x5 board the arrows sit over tiles 4, 9,
    /// 14 and 19, and the top row gets none. Odd-row arrows are flipped by a negative x scale, and
    /// the arrows are not parented to any board transform.
    /// </summary>
    public void InstantiateDirectionArrows()
    { 
        // Instantiate direction arrow objects 
        // Direction arrows are not clickable and will be placed
        // in between the transition rows.
        for (int i = 0; i < nTileY - 1; i++)
        {
            int row = i + 1;
            int col = 1;
            if (row % 2 == 1)
            {
                col = nTileX;
            }
            else
            {
                col = 1;
            }
            int tid = TileObjectMethod.GetTileIDFromRC(nTileX, row, col);
            GameObject newArrowObj = new GameObject();
            newArrowObj.AddComponent<SpriteRenderer>().sprite = arrowSprite;
            newArrowObj.GetComponent<SpriteRenderer>().sortingLayerName = "directions";
            newArrowObj.transform.position = tilesObject[tid].transform.position;
            // Translate moves along the object's own up axis, which is world up here because the
            // new object has no rotation.
            newArrowObj.transform.Translate(new Vector3(0.0f,2.5f,0.0f));
            if(row % 2 == 1)
            {
                newArrowObj.transform.localScale = new Vector3(-1.0f,1.0f,1.0f);
            }
            dirArrowsObject.Add(newArrowObj);
        }
    }
    /// <summary>
    /// Marks tile 0 with the start icon as a child of that tile, one unit above its centre at 60%
    /// size, drawn at order 1 on the tiles layer.
    /// </summary>
    public void InstantiateStartSymbol()
    {
        GameObject startObj = new GameObject();
        SpriteRenderer sRend = startObj.AddComponent<SpriteRenderer>();
        sRend.sprite = startSprite;
        sRend.sortingLayerName = "tiles";
        sRend.sortingOrder = 1;
        startObj.transform.SetParent(tilesObject[0].transform);
        startObj.transform.localPosition = new Vector2(0.0f, 1.0f);
        startObj.transform.localScale = new Vector2(0.6f, 0.6f);
        startFinishObject.Add(startObj);
    }
    /// <summary>
    /// Same as the start marker, but on the last tile, nTile-1.
    /// </summary>
    public void InstantiateFinishSymbol()
    {
        GameObject finishObj = new GameObject();
        SpriteRenderer sRend = finishObj.AddComponent<SpriteRenderer>();
        sRend.sprite = finishSprite;
        sRend.sortingLayerName = "tiles";
        sRend.sortingOrder = 1;
        finishObj.transform.SetParent(tilesObject[nTile - 1].transform);
        finishObj.transform.localPosition = new Vector2(0.0f, 1.0f);
        finishObj.transform.localScale = new Vector2(0.6f, 0.6f);
        startFinishObject.Add(finishObj);
    }

    /// <summary>
    /// Copies colors from tilesData to the tile objects and their sprites. Run it after
    /// AutoGenerateTileColor, which changes only the data.
    /// </summary>
    public void UpdateTileObjectColor()
    {
        for (int i = 0; i < nTile; i++ )
        {
            int cid = tilesData[i].tileColorID;
            SetTileColorInTileObject(i, cid);
        }
    }

    /// <summary>
    /// Rebuilds ladder sprites directly from laddersNodePair, choosing each sprite by how many rows
    /// the top lies above the bottom and in which direction. Unlike AddTransporterObject, these
    /// objects are not parented under transpParent.
    /// </summary>
    public void InstantiateAllLadders()
	{
        int ln = laddersNodePair.Count;
        // Old objects are destroyed and the same list is cleared, so transpObjDict[Ladder] and the
        // field keep sharing one list instance.
        GameSettings.DestroyGameObjects(laddersObject);
        laddersObject.Clear();
        for (int i = 0; i < ln; i++)
        {
            GameObject newLadder = new GameObject();
            Sprite newSprite = ladderSprites[0];

            int[] rorcTile = TileObjectMethod.GetRCFromTileID(nTileX, laddersNodePair[i][0]);
            int[] rorcFriend = TileObjectMethod.GetRCFromTileID(nTileX, laddersNodePair[i][1]);
            // A rise of 1 row uses sprite 0 (same column) or 1 (slanted); a rise of 2 uses 2 or 3.
            // Any other rise keeps sprite 0.
            if (rorcFriend[0] - rorcTile[0] == 1) // normal ladder
            {
                if (rorcFriend[1] - rorcTile[1] == 0)
                {
                    newSprite = ladderSprites[0];
                }
                else
                {
                    newSprite = ladderSprites[1];
                }
            }
            else if (rorcFriend[0] - rorcTile[0] == 2) // jump ladder
            {
                if (rorcFriend[1] - rorcTile[1] == 0)
                {
                    newSprite = ladderSprites[2];
                }
                else
                {
                    newSprite = ladderSprites[3];
                }
            }
            newLadder.AddComponent<SpriteRenderer>().sprite = newSprite;
            newLadder.GetComponent<SpriteRenderer>().sortingLayerName = "ladders";
            // Lower bottoms get higher sorting orders: with nTileY = 5, a ladder starting in row 1
            // gets 4 and one starting in row 4 gets 1.
            newLadder.GetComponent<SpriteRenderer>().sortingOrder = nTileY - rorcTile[0];

            // A top one column to the left of the bottom flips the slanted sprite horizontally.
            if (rorcFriend[1] - rorcTile[1] == -1) // adhoc mirroring
            {
                newLadder.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            }
            newLadder.transform.position = tilesObject[laddersNodePair[i][0]].transform.position;
            GameBoardObjectMethod gbom = newLadder.AddComponent<GameBoardObjectMethod>();
            gbom.tileID = laddersNodePair[i][0];
            gbom.friend_id = laddersNodePair[i][1];
            gbom.gboType = GameSettings.GameBoardObject.Ladder;
            newLadder.name = "ladder_" + i;
            laddersObject.Add(newLadder);
        }
	}

	/// <summary>
	/// Works like InstantiateAllLadders for snakes, where pair[0] is the upper head and pair[1] the
	/// lower tail. Rows are compared as head minus tail, the sorting order follows the head row,
	/// and the sprite is flipped when the tail lies one column to the right of the head.
	/// </summary>
	public void InstantiateAllSnakes()
	{
        int ns = snakesNodePair.Count;
        GameSettings.DestroyGameObjects(snakesObject);
        snakesObject.Clear();
        for (int i = 0; i < ns; i++)
        {
            GameObject newSnake = new GameObject();
            Sprite newSprite = snakeSprites[0];

            int[] rorcTile = TileObjectMethod.GetRCFromTileID(nTileX, snakesNodePair[i][0]);
            int[] rorcFriend = TileObjectMethod.GetRCFromTileID(nTileX, snakesNodePair[i][1]);
            if (rorcTile[0] - rorcFriend[0] == 1) // normal snake
            {
                if (rorcFriend[1] - rorcTile[1] == 0)
                {
                    newSprite = snakeSprites[0];
                }
                else
                {
                    newSprite = snakeSprites[1];
                }
            }
            else if (rorcTile[0] - rorcFriend[0] == 2) // jump snake
            {
                if (rorcFriend[1] - rorcTile[1] == 0)
                {
                    newSprite = snakeSprites[2];
                }
                else
                {
                    newSprite = snakeSprites[3];
                }
            }
            newSnake.AddComponent<SpriteRenderer>().sprite = newSprite;
            newSnake.GetComponent<SpriteRenderer>().sortingLayerName = "snakes";
            newSnake.GetComponent<SpriteRenderer>().sortingOrder = nTileY - rorcTile[0];

            if (rorcTile[1] - rorcFriend[1] == -1) // adhoc mirroring
            {
                newSnake.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            }
            newSnake.transform.position = tilesObject[snakesNodePair[i][0]].transform.position;
            GameBoardObjectMethod gbom = newSnake.AddComponent<GameBoardObjectMethod>();
            gbom.tileID = snakesNodePair[i][0];
            gbom.friend_id = snakesNodePair[i][1];
            gbom.gboType = GameSettings.GameBoardObject.Snake;
            newSnake.name = "snake_" + i;
            snakesObject.Add(newSnake);
        }
	}

    /// <summary>
    /// Rebuilds one transporter type through AddTransporterObject, so the objects get transpParent,
    /// the shared sprite and scale rules, and updated tile objects. Other types are ignored.
    /// AddTransporterObject reads each head's friend_id from tilesData, so tilesData must agree
    /// with the pair list.
    /// </summary>
    public void InstantiateAllTransporterAtOnce(GameSettings.GameBoardObject transp)
    {
        if (transp == GameSettings.GameBoardObject.Ladder || transp == GameSettings.GameBoardObject.Snake)
        {
            int transpLength = transpTilePosDict[transp].Count;
            GameSettings.DestroyGameObjects(transpObjDict[transp]);
            transpObjDict[transp].Clear();
            for (int iTransp = 0; iTransp < transpLength; iTransp++)
            {
                int tid = transpTilePosDict[transp][iTransp][0];
                int fid = transpTilePosDict[transp][iTransp][1];
                AddTransporterObject(transp, tid, fid);
            }
        }
    }

    // Instantiation of lists of bonus and Traps
	public void InstantiateAllBonusAndTrapsInList(GameSettings.GameBoardObject batType)
	{
		// total list of bat present in GameBoard 
		int batTotal = 0;
        for (int iBat = 0; iBat < batTilePosDict.Count; iBat++)
        {
            batTotal += batTilePosDict[batType].Count;
        }

        // Destroy old instantiated objects
        GameSettings.DestroyGameObjects(batObjDict[batType]);
        batObjDict[batType].Clear();
        // Rebuilds one bonus/trap type from batTilePosDict through AddBatObject. The type must be
        // a key of both batTilePosDict and batObjDict, and Ladder and Snake are not.
        if (batType != GameSettings.GameBoardObject.Ladder && batType != GameSettings.GameBoardObject.Snake)
        {
		    for(int iBat = 0; iBat < batTilePosDict[batType].Count; iBat++)
		    {
                int tid = batTilePosDict[batType][iBat];
                AddBatObject(batType, tid);
		    }
        }
	}

    /// <summary>
    /// Creates the sprite object for one bonus/trap tile. The sprite index comes from
    /// GameSettings.batSpriteDict, and the object is placed on the tile, parented under batsParent
    /// and named type_tileId. MoveBackward sprites are mirrored on odd pRow. The tile object is
    /// marked with the type and friend -1, matching what AddBat writes into tilesData.
    /// </summary>
    public void AddBatObject(GameSettings.GameBoardObject batType, int tid)
    {
        GameObject batObj = new GameObject();
        batObj.AddComponent<SpriteRenderer>().sprite = batSprites[GameSettings.batSpriteDict[batType]];
        if (batType == GameSettings.GameBoardObject.MoveBackward && tilesData[tid].pRow % 2 == 1)
        {
            batObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
        }
        batObj.GetComponent<SpriteRenderer>().sortingLayerName = "bonus_traps";
        batObj.transform.position = tilesObject[tid].transform.position;
        batObj.transform.SetParent(batsParent);
        batObj.AddComponent<GameBoardObjectMethod>().tileID = tid;
        batObj.GetComponent<GameBoardObjectMethod>().gboType = batType;
        batObj.name = batType.ToString() + "_" + tid;
        batObjDict[batType].Add(batObj);
        tilesObject[tid].GetComponent<TileObjectMethod>().gameBoardObject = batType;
        tilesObject[tid].GetComponent<TileObjectMethod>().friend_id = -1;
    }

	/// <summary>
	/// Rebuilds ladders, snakes and four bonus/trap types from the data lists. AnswerQuestion tiles
	/// get no objects here.
	/// </summary>
	public void InstantiteAllGameBoardObjects()
	{
		InstantiateAllTransporterAtOnce(GameSettings.GameBoardObject.Ladder);
		InstantiateAllTransporterAtOnce(GameSettings.GameBoardObject.Snake);
		InstantiateAllBonusAndTrapsInList (GameSettings.GameBoardObject.ExtraOneTurn);
		InstantiateAllBonusAndTrapsInList (GameSettings.GameBoardObject.MoveBackward);
		InstantiateAllBonusAndTrapsInList (GameSettings.GameBoardObject.Swap);
        InstantiateAllBonusAndTrapsInList(GameSettings.GameBoardObject.RewardOrPunishment);

	}

	#endregion

	#region Save & Load operations

	/// <summary>
	/// Writes the board's serialized members through XmlWriterAndLoader under the name
	/// gb_&lt;name&gt;.xml. Unlike SaveGameBoard, no folder is combined into the path here.
	/// </summary>
	public static void SaveGameBoardToXML(GameBoard gb)
	{
		// serialized GameBoard file (to be edited in editor window)
		XmlWriterAndLoader.WriteToXml<GameBoard> (("gb_"+ gb.name + ".xml"), gb);
	}

	#endregion

	public int GetNTileY()
	{
		return nTileY;
	}

    // Snaps the current mouse cursor position into a tile ID
    // Returns -1 if mouse position is outside of grid zone
	public int SnapToTileID(float x, float y)
	{
		// Cells are tileWidth wide and centred on multiples of tileWidth, so shifting by half a
		// width before flooring puts every cell edge on an integer. With tileWidth = 1, x = 2.3
		// gives floor(2.8) + 1 = column 3, while x = -0.6 gives floor(-0.1) + 1 = 0, which is off
		// the board and returns -1.
		float xDel = (x + 0.5f * GameSettings.tileWidth) / (GameSettings.tileWidth);
		int xTile = (int)Mathf.Floor(xDel) + 1;
		float yDel = (y + 0.5f * GameSettings.tileWidth) / (GameSettings.tileWidth);
		int yTile = (int)Mathf.Floor(yDel) + 1; 
		// Rows and columns are 1-based here, matching how TileObjectMethod.GetTileIDFromRC is
		// called throughout this class.
		if ( xTile >= 1 && xTile <= nTileX &&
			 yTile >= 1 && yTile <= nTileY )
		{
            return TileObjectMethod.GetTileIDFromRC(nTileX, yTile, xTile);
		}
		else
		{
			return -1;
		}
	}

    /// <summary>
    /// Keeps the caller's list object, not a copy, so later changes to that list affect
    /// AutoGenerateTileColor(bool).
    /// </summary>
    public void SetColorList(List<int> colorL)
    {
        colorList = colorL;
    }

    public void SetColorPattern(GameSettings.TileColorPattern colorP)
    {
        colorPattern = colorP;
    }

    /// <summary>
    /// Raised by SetTileColorInTileData with (tile id, color id). ChangeTileColor does not raise
    /// it.
    /// </summary>
    public event TileColorChangedEventListener TileColorChanged;

    protected virtual void OnTileColorChanged(int tid, int cid)
    {
        if (TileColorChanged != null)
        {
            TileColorChanged(tid, cid);
        }
    }

    /// <summary>
    /// Changes only tilesData and notifies listeners. The tile sprite is left to
    /// SetTileColorInTileObject or UpdateTileObjectColor.
    /// </summary>
    public void SetTileColorInTileData(int tileId, int colorId)
    {
        tilesData[tileId].tileColorID = colorId;
        OnTileColorChanged(tileId, colorId);
    }

    /// <summary>
    /// The delegate takes (tile id, object type, friend id), while OnTransporterAdded takes the
    /// type first and reorders the arguments when it raises the event.
    /// </summary>
    public event TileGameBoardObjectTypeChangedEventListener TileGameBoardObjectTypeChanged;

    protected virtual void OnTransporterAdded(GameSettings.GameBoardObject gbo, int tid, int fid)
    {
        if (TileGameBoardObjectTypeChanged != null)
        {
            TileGameBoardObjectTypeChanged(tid, gbo, fid);
        }
    }

    // Name hides itself as a transporter(ladders or snakes), not a bat(ExtraTurn,... etc.)
    public void AddTransporter(GameSettings.GameBoardObject gbo, int tileId, int friendTileId, Line transpLine, bool instantiate)
    {
        // Records a ladder or snake by its head. Only tilesData[tileId] gets the type and
        // friend_id; the tail tile stays as it was. The {head, tail} pair joins the type's list,
        // and a non-null line is kept for later crossing tests. Other types are ignored. With
        // instantiate true the object is made after the data, as AddTransporterObject reads the
        // head's friend_id.
        if (gbo == GameSettings.GameBoardObject.Ladder || gbo == GameSettings.GameBoardObject.Snake)
        {
            tilesData[tileId].gameBoardObject = gbo;
            tilesData[tileId].friend_id = friendTileId;
            int[] transpPair = new int[] { tileId, friendTileId };
            transpTilePosDict[gbo].Add(transpPair);
            if (transpLine != null)
            {
                if (gbo == GameSettings.GameBoardObject.Ladder)
                {
                    laddersLine.Add(transpLine);
                }
                else if (gbo == GameSettings.GameBoardObject.Snake)
                {
                    snakesLine.Add(transpLine);
                }
            }
            if (instantiate)
            {
                AddTransporterObject(gbo, tileId, friendTileId);
            }
        }
    }

    /// <summary>
    /// Updates the tile object's color id and swaps its sprite to tileSprites[colorId]. tilesData
    /// is not changed.
    /// </summary>
    public void SetTileColorInTileObject(int tileId, int colorId)
    {
        tilesObject[tileId].GetComponent<TileObjectMethod>().tileColorID = colorId;
        tilesObject[tileId].GetComponent<SpriteRenderer>().sprite = tileSprites[colorId];
    }

    /// <summary>
    /// Returns the tail column minus the head column, which is -1, 0 or +1 for transporters built
    /// by this class. With the head in column 4 and the tail in column 5 it returns 1.
    /// </summary>
    public int GetTransporterOrientation(GameSettings.GameBoardObject transp, int tileId, int friendTileId)
    {
        int tf = 0, ff = 0;
        if (transp == GameSettings.GameBoardObject.Ladder)
        {
            tf = friendTileId; // is not a typo. This way ladder closer to right will have corrected mirror display
            ff = tileId;
        }
        else
        {
            tf = friendTileId;
            ff = tileId;
        }
        return tilesData[tf].pCol - tilesData[ff].pCol;
    }

    /// <summary>
    /// Creates the sprite object for one ladder or snake at the head tile.
    /// tilesData[tileId].friend_id must already name the tail, because
    /// SetTransporterSpriteAndXLocalScale reads the height from it. Ladders sort by the head row
    /// and snakes by the lower tail row, both as nTileY minus that row. The object goes under
    /// transpParent, is named like ladders_3, and the head tile object is marked with the type and
    /// tail.
    /// </summary>
    public void AddTransporterObject(GameSettings.GameBoardObject transp, int tileId, int friendTileId)
    {
        GameObject newTransp = new GameObject();
        newTransp.transform.position = tilesObject[tileId].transform.position;
        newTransp.AddComponent<SpriteRenderer>();
        int orientation = GetTransporterOrientation(transp, tileId, friendTileId);
        SetTransporterSpriteAndXLocalScale(transp, newTransp, tileId, friendTileId, orientation);
        Debug.Log("Tile ID = " + tileId + ", Friend ID = " + friendTileId + ", Orient = " + orientation);
        string layerName = " ";
        if (transp == GameSettings.GameBoardObject.Ladder)
        {
            layerName = "ladders";
            newTransp.GetComponent<SpriteRenderer>().sortingOrder = nTileY - tilesData[tileId].pRow;
        }
        else
        {
            layerName = "snakes";
            newTransp.GetComponent<SpriteRenderer>().sortingOrder = nTileY - tilesData[friendTileId].pRow;
        }
        newTransp.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        newTransp.transform.SetParent(transpParent);
        GameBoardObjectMethod gbom = newTransp.AddComponent<GameBoardObjectMethod>();
        gbom.tileID = tileId;
        gbom.friend_id = friendTileId;
        gbom.gboType = transp;
        newTransp.name = layerName + "_" + tileId;
        transpObjDict[transp].Add(newTransp);
        tilesObject[tileId].GetComponent<TileObjectMethod>().gameBoardObject = transp;
        tilesObject[tileId].GetComponent<TileObjectMethod>().friend_id = friendTileId;
    }

    /// <summary>
    /// Gives each existing transporter and bonus/trap object a TileMouseListener and a
    /// PolygonCollider2D, then calls OnMouseListenerAdded. Unity shapes the polygon from the
    /// current sprite when the collider is added, so this belongs after instantiation. Every type
    /// in GameSettings.Transporter and GameSettings.BonusAndTraps must be a key of transpObjDict or
    /// batObjDict.
    /// </summary>
    public void AddMouseListenerToAllGameBoardObjects()
    {
        foreach (GameSettings.GameBoardObject transp in GameSettings.Transporter)
        {
            foreach(GameObject go in transpObjDict[transp])
            {
                go.AddComponent<TileMouseListener>();
                go.AddComponent<PolygonCollider2D>();
                go.GetComponent<GameBoardObjectMethod>().OnMouseListenerAdded();
            }
        }
        foreach (GameSettings.GameBoardObject bat in GameSettings.BonusAndTraps)
        {
            foreach (GameObject go in batObjDict[bat])
            {
                go.AddComponent<TileMouseListener>();
                go.AddComponent<PolygonCollider2D>();
                go.GetComponent<GameBoardObjectMethod>().OnMouseListenerAdded();
            }
        }
    }

    // Add mouse events to the game board object
    public void AddMouseListenerToGameBoardObject(GameObject go)
    {
        // Same setup as above for a single object, such as one just created by
        // AddTransporterObject or AddBatObject. The object needs a GameBoardObjectMethod
        // component.
        go.AddComponent<TileMouseListener>();
        go.AddComponent<PolygonCollider2D>();
        go.GetComponent<GameBoardObjectMethod>().OnMouseListenerAdded();
    }

    // Add mouse events to all tiles because of drag and drop purpose for game board objects
    public void AddMouseListenerToAllTiles()
    {
        // Each tile gets a TileMouseListener that is not draggable and a new BoxCollider2D. This
        // needs tilesObject filled.
        foreach (GameObject t in tilesObject)
        {
            TileMouseListener tml = t.AddComponent<TileMouseListener>();
            tml.draggable = false; // not draggable
            t.AddComponent<BoxCollider2D>(); 
            t.GetComponent<TileObjectMethod>().OnMouseListenerAdded();
        }
    }

    // Move transporter (head tile), source (origin id) -> destination tile (dest id),
    // at the same time, the tail will be moved accordingly, this way, maintaining the orientation
    public void MoveTransporter(GameSettings.GameBoardObject transp, int originId, int destId, GameObject gboObj)
    {
        // Keeps the head-to-tail offset while moving the head. Example on a 5x5 board: ladder 3 ->
        // 7 (row 1 col 4 to row 2 col 3) has offsets +1 row and -1 column, so moving its head to
        // 11 (row 3 col 2) puts the tail at row 4 col 1, tile 19. The target row and column are
        // not range-checked, so callers must pick a head whose shifted tail stays on the board.
        int transOrientRow = tilesData[tilesData[originId].friend_id].pRow - tilesData[originId].pRow; // +1 need tail move up; -1 when tail need move down
        int transOrientCol = tilesData[tilesData[originId].friend_id].pCol - tilesData[originId].pCol; // +1 right; -1 left
        int destRow = tilesData[destId].pRow + transOrientRow;
        int destCol = tilesData[destId].pCol + transOrientCol;
        int destFriendId = TileObjectMethod.GetTileIDFromRC(nTileX, destRow, destCol);

        tilesData[originId].gameBoardObject = GameSettings.GameBoardObject.None;
        tilesData[originId].friend_id = -1;

        // The stored pair array is edited in place, so the entry keeps its position in the list.
        // originId must be a current head; otherwise FindIndex returns -1 and the indexer throws.
        int tpIndex = transpTilePosDict[transp].FindIndex(p => p[0] == originId);
        transpTilePosDict[transp][tpIndex][0] = destId;
        transpTilePosDict[transp][tpIndex][1] = destFriendId;

        tilesData[destId].gameBoardObject = transp;
        tilesData[destId].friend_id = destFriendId;
        // The sorting order follows the new head row. MoveTransporterObject still finds the object
        // by originId, and its sprite step reads tilesData[destId].friend_id, so the data above
        // must be updated first.
        gboObj.GetComponent<SpriteRenderer>().sortingOrder = nTileY - tilesData[destId].pRow;
        
        MoveTransporterObject(transp, originId, destId, destFriendId);
    }

    // Move transporter object (head only) in the game board parent, the tail is automatically changed accordingly in case of origin id.
    public void MoveTransporterObject(GameSettings.GameBoardObject transp, int originId, int destId, int destFriendId)
    {
        // find transporter object and move it to the destination tile

        int transIndex = transpObjDict[transp].FindIndex(x => x.GetComponent<GameBoardObjectMethod>().tileID == originId);
        // The object is found through its stored tileID, which is still originId at this point,
        // and is then given the new head and tail ids. Only the ids, the tile object markers, the
        // sprite and the x scale change here; the transform position is not set.
        GameBoardObjectMethod gboBasis = transpObjDict[transp][transIndex].GetComponent<GameBoardObjectMethod>();
        gboBasis.tileID = destId;
        gboBasis.friend_id = destFriendId;

        tilesObject[destId].GetComponent<TileObjectMethod>().friend_id = destFriendId;
        tilesObject[originId].GetComponent<TileObjectMethod>().friend_id = -1;
        tilesObject[originId].GetComponent<TileObjectMethod>().gameBoardObject = GameSettings.GameBoardObject.None;
        tilesObject[destId].GetComponent<TileObjectMethod>().gameBoardObject = transp;

        SetTransporterSpriteAndXLocalScale(transp, transpObjDict[transp][transIndex], destId, destFriendId, GetTransporterOrientation(transp, destId, destFriendId));
    }

    /// <summary>
    /// Removes a transporter by its head id: it clears the head's tilesData and removes its pair. A
    /// tail or empty tile makes FindIndex return -1, and RemoveAt then throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void DeleteTransporter(GameSettings.GameBoardObject transp, int tilePosId, bool destroy)
    {
        tilesData[tilePosId].gameBoardObject = GameSettings.GameBoardObject.None;
        tilesData[tilePosId].friend_id = -1;
        int tpIndex = transpTilePosDict[transp].FindIndex(p => p[0] == tilePosId);
        transpTilePosDict[transp].RemoveAt(tpIndex);
        if (destroy)
        {
            DestroyTransporterObject(transp, tilePosId);
        }
    }

    /// <summary>
    /// Destroys the scene object whose tileID is the head and clears the head tile object's
    /// markers. Like DeleteTransporter, it throws when no object matches.
    /// </summary>
    public void DestroyTransporterObject(GameSettings.GameBoardObject transp, int tilePosId)
    {
        int transIndex = transpObjDict[transp].FindIndex(x => x.GetComponent<GameBoardObjectMethod>().tileID == tilePosId);
        GameSettings.DestroyGameObject(transpObjDict[transp][transIndex]);
        transpObjDict[transp].RemoveAt(transIndex);
        tilesObject[tilePosId].GetComponent<TileObjectMethod>().gameBoardObject = GameSettings.GameBoardObject.None;
        tilesObject[tilePosId].GetComponent<TileObjectMethod>().friend_id = -1;
    }

    /// <summary>
    /// Moves a bonus/trap by overwriting its entry in the type's list, so the list order is kept.
    /// It does not check that destId is free, so the caller must.
    /// </summary>
    public void MoveBat(GameSettings.GameBoardObject bat, int originId, int destId)
    {
        tilesData[originId].gameBoardObject = GameSettings.GameBoardObject.None;
        tilesData[originId].friend_id = -1;

        int btIndex = batTilePosDict[bat].FindIndex(p => p == originId);
        batTilePosDict[bat][btIndex] = destId;

        tilesData[destId].gameBoardObject = bat;
        tilesData[destId].friend_id = -1; // just in case(bats shouldn't have friend tile)

        MoveBatObject(bat, originId, destId);
    }

    /// <summary>
    /// Updates the object's tileID and both tile objects, and re-mirrors a MoveBackward sprite for
    /// the destination row (flipped on odd pRow, not on even). As with transporters, the transform
    /// position is not changed here.
    /// </summary>
    public void MoveBatObject(GameSettings.GameBoardObject bat, int originId, int destId)
    {
        int batIndex = batObjDict[bat].FindIndex(x => x.GetComponent<GameBoardObjectMethod>().tileID == originId);
        GameBoardObjectMethod batObjBasis = batObjDict[bat][batIndex].GetComponent<GameBoardObjectMethod>();
        batObjBasis.tileID = destId;

        tilesObject[originId].GetComponent<TileObjectMethod>().gameBoardObject = GameSettings.GameBoardObject.None;
        tilesObject[originId].GetComponent<TileObjectMethod>().friend_id = -1;
        tilesObject[destId].GetComponent<TileObjectMethod>().gameBoardObject = bat;
        tilesObject[destId].GetComponent<TileObjectMethod>().friend_id = -1;
        if (bat == GameSettings.GameBoardObject.MoveBackward)
        {
            if (tilesData[destId].pRow % 2 == 1)
            {
                batObjDict[bat][batIndex].transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            }
            else
            {
                batObjDict[bat][batIndex].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Removes one bonus/trap entry by tile id. The tile must hold one of this type; otherwise
    /// RemoveAt(-1) throws.
    /// </summary>
    public void DeleteBat(GameSettings.GameBoardObject bat, int tilePosId, bool destroy)
    {
        tilesData[tilePosId].gameBoardObject = GameSettings.GameBoardObject.None;
        tilesData[tilePosId].friend_id = -1;
        int batIndex = batTilePosDict[bat].FindIndex(p => p == tilePosId);
        batTilePosDict[bat].RemoveAt(batIndex);
        if (destroy)
        {
            DestroyBatObject(bat, tilePosId);
        }
    }

    public void DestroyBatObject(GameSettings.GameBoardObject bat, int tilePosId)
    {
        int batIndex = batObjDict[bat].FindIndex(x => x.GetComponent<GameBoardObjectMethod>().tileID == tilePosId);
        GameSettings.DestroyGameObject(batObjDict[bat][batIndex]);
        batObjDict[bat].RemoveAt(batIndex);
        tilesObject[tilePosId].GetComponent<TileObjectMethod>().gameBoardObject = GameSettings.GameBoardObject.None;
        tilesObject[tilePosId].GetComponent<TileObjectMethod>().friend_id = -1;
    }

    /// <summary>
    /// Clears the markers of each tile that has an instantiated object of this type, then destroys
    /// the objects and empties both lists. Tiles listed in batTilePosDict without an object keep
    /// their tilesData type.
    /// </summary>
    public void DeleteAllBatsObjectOfParticularType(GameSettings.GameBoardObject batType)
    {
        foreach (GameObject bat in batObjDict[batType])
        {
            int tid = bat.GetComponent<GameBoardObjectMethod>().tileID;
            tilesData[tid].gameBoardObject = GameSettings.GameBoardObject.None;
            tilesData[tid].friend_id = -1;
            tilesObject[tid].GetComponent<TileObjectMethod>().gameBoardObject = GameSettings.GameBoardObject.None;
            tilesObject[tid].GetComponent<TileObjectMethod>().friend_id = -1;
        }
        GameSettings.DestroyGameObjects(batObjDict[batType]);
        batObjDict[batType].Clear();
        batTilePosDict[batType].Clear();
    }

    /// <summary>
    /// Transporter counterpart of the method above. Only head tiles carry markers, so only heads
    /// are reset.
    /// </summary>
    public void DeleteAllTranspObjectOfParticularType(GameSettings.GameBoardObject transpType)
    {
        List<GameObject> transpObjects = transpObjDict[transpType];
        foreach (GameObject trans in transpObjects)
        {
            int tid = trans.GetComponent<GameBoardObjectMethod>().tileID;
            tilesData[tid].gameBoardObject = GameSettings.GameBoardObject.None;
            tilesData[tid].friend_id = -1;
            tilesObject[tid].GetComponent<TileObjectMethod>().gameBoardObject = GameSettings.GameBoardObject.None;
            tilesObject[tid].GetComponent<TileObjectMethod>().friend_id = -1;
        }
        GameSettings.DestroyGameObjects(transpObjDict[transpType]);
        transpObjDict[transpType].Clear();
        transpTilePosDict[transpType].Clear();
    }

    /// <summary>
    /// Empties ladders, snakes and four bonus/trap types. AnswerQuestion entries are left in place.
    /// </summary>
    public void DeleteAllGameBoardObject()
    {
        DeleteAllTranspObjectOfParticularType(GameSettings.GameBoardObject.Ladder);
        DeleteAllTranspObjectOfParticularType(GameSettings.GameBoardObject.Snake);
        DeleteAllBatsObjectOfParticularType(GameSettings.GameBoardObject.ExtraOneTurn);
        DeleteAllBatsObjectOfParticularType(GameSettings.GameBoardObject.MoveBackward);
        DeleteAllBatsObjectOfParticularType(GameSettings.GameBoardObject.Swap);
        DeleteAllBatsObjectOfParticularType(GameSettings.GameBoardObject.RewardOrPunishment);
    }

    /// <summary>
    /// Turns a transporter's tail to another column at the same height.
    /// FindNearestEmptyTileForNewTail starts the search after the current column offset, so a
    /// straight transporter tries right, then left, then straight. A result of -1, or one equal to
    /// the current offset, leaves the transporter unchanged.
    /// </summary>
    public void SwitchTransporterOrientation(int tilePosId)
    {
        GameSettings.GameBoardObject trInQuestion = tilesData[tilePosId].gameBoardObject;
        int transOrientCol = tilesData[tilesData[tilePosId].friend_id].pCol - tilesData[tilePosId].pCol;
        int transOrientRow = tilesData[tilesData[tilePosId].friend_id].pRow - tilesData[tilePosId].pRow;
        int[] nearestAvailTile = FindNearestEmptyTileForNewTail(trInQuestion, tilePosId, transOrientRow, transOrientCol);
        int newTailId = nearestAvailTile[0];
        int newOrient = nearestAvailTile[1];
        if (newTailId != -1 && newOrient != transOrientCol)
        {
            ChangeTransporterTailLocation(trInQuestion, tilePosId, newTailId, newOrient, true);
        }
    }

    /// <summary>
    /// Switches between one-row and two-row height while keeping the direction: an offset of ±1
    /// searches at ±2, and ±2 searches at ±1. Passing orient -1 makes the search try the same
    /// column first, then right, then left.
    /// </summary>
    public void ChangeTransporterLevel(int tid)
    {
        GameSettings.GameBoardObject trInQuestion = tilesData[tid].gameBoardObject;
        int transOrientRow = tilesData[tilesData[tid].friend_id].pRow - tilesData[tid].pRow;
        int[] nearestAvailTile = new int[2];

        // the tail transporter can only change one row height either up or down depending on the orientation
        if (Mathf.Abs(transOrientRow) == 1)
        {
            if (transOrientRow > 0)
            {
                nearestAvailTile = FindNearestEmptyTileForNewTail(trInQuestion, tid, transOrientRow + 1, -1);
            }
            else
            {
                nearestAvailTile = FindNearestEmptyTileForNewTail(trInQuestion, tid, transOrientRow - 1, -1);
            }
        }
        else if (Mathf.Abs(transOrientRow) == 2)
        {
            if (transOrientRow > 0)
            {
                nearestAvailTile = FindNearestEmptyTileForNewTail(trInQuestion, tid, transOrientRow - 1, -1);
            }
            else
            {
                nearestAvailTile = FindNearestEmptyTileForNewTail(trInQuestion, tid, transOrientRow + 1, -1);
            }
        }

        int newTailId = nearestAvailTile[0];
        int newOrient = nearestAvailTile[1];
        if (newTailId != -1)
        {
            ChangeTransporterTailLocation(trInQuestion, tid, newTailId, newOrient, true);
        }
    }

    /// <summary>
    /// Retargets a transporter's tail by changing the head's friend_id and the pair's second entry.
    /// The data is written first because the sprite step in ChangeTransporterObjectTailLocation
    /// reads the height from tilesData[head].friend_id.
    /// </summary>
    public void ChangeTransporterTailLocation(GameSettings.GameBoardObject gbo, int head, int tail, int orientation, bool affectObject)
    {
        tilesData[head].friend_id = tail;
        int trIndex = transpTilePosDict[gbo].FindIndex(x => x[0] == head);
        transpTilePosDict[gbo][trIndex][1] = tail;
        if (affectObject)
        {
            ChangeTransporterObjectTailLocation(gbo, head, tail, orientation);
        }  
    }

    public void ChangeTransporterObjectTailLocation(GameSettings.GameBoardObject gbo, int head, int tail, int orientation)
    {
        // Finds the scene object by head id and throws if none matches.
        int tIndex = transpObjDict[gbo].FindIndex(x => x.GetComponent<GameBoardObjectMethod>().tileID == head);
        GameObject trObj = transpObjDict[gbo][tIndex];
        ChangeTransporterObjectTailLocation(gbo, trObj, head, tail, orientation);
    }

    /// <summary>
    /// Applies the new sprite and scale and stores the tail on the object and on the head tile
    /// object. It then replaces the PolygonCollider2D so that Unity rebuilds the outline from the
    /// new sprite.
    /// </summary>
    public void ChangeTransporterObjectTailLocation(GameSettings.GameBoardObject gbo, GameObject trObj, int head, int tail, int orientation)
    {
        SetTransporterSpriteAndXLocalScale(gbo, trObj, head, tail, orientation);
        trObj.GetComponent<GameBoardObjectMethod>().friend_id = tail;
        tilesObject[head].GetComponent<TileObjectMethod>().friend_id = tail;
        // re-draw polygon collider, because of changing head
        GameSettings.RemoveComponent<PolygonCollider2D>(trObj);
        trObj.AddComponent<PolygonCollider2D>();
    }

    /// <summary>
    /// Chooses the sprite and horizontal flip from height and column offset. The height comes from
    /// tilesData[head].friend_id, not from tail, so tilesData must already point at the new tail.
    /// Height 1 uses sprites 0 and 1, height 2 uses 2 and 3, and the lower index is the straight
    /// one. A slanted snake flips when its tail lies right and a slanted ladder when its tail lies
    /// left. Other heights or orientations change nothing.
    /// </summary>
    public void SetTransporterSpriteAndXLocalScale(GameSettings.GameBoardObject gbo, GameObject trObj, int head, int tail, int orientation)
	{
        int tHeight = Mathf.Abs(tilesData[tilesData[head].friend_id].pRow - tilesData[head].pRow); // currently, only 2 level snakes/ladders
        // This is the middle column. With nTileX = 5 it is 2, so straight snakes
        // whose head is in columns 3 to 5 are mirrored.
        int midCol = (int)Math.Floor((float)nTileX / 2);
		if (tHeight == 1) // level one trans
        {
			if (orientation == 0)
            {
				trObj.GetComponent<SpriteRenderer>().sprite = transpSpriteDict[gbo][0]; // set to normal sprite
				if (gbo == GameSettings.GameBoardObject.Snake)
				{
					if ( tilesData[head].pCol > midCol )
					{
						trObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
					}
					else
					{
						trObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					}
				}
			}
            else if (orientation == 1)
            {
				trObj.GetComponent<SpriteRenderer>().sprite = transpSpriteDict[gbo][1]; // set to inclined sprite
				if (gbo == GameSettings.GameBoardObject.Snake)
				{
					trObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				}
				else
				{
					trObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
			}
            else if (orientation == -1)
            {
				trObj.GetComponent<SpriteRenderer>().sprite = transpSpriteDict[gbo][1]; // set to inclined sprite
				if (gbo == GameSettings.GameBoardObject.Ladder)
				{
					trObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				}
				else
				{
					trObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
			}
		}
        else if (tHeight == 2) // level two trans
        {
            if (orientation == 0)
            {
                trObj.GetComponent<SpriteRenderer>().sprite = transpSpriteDict[gbo][2]; // set to normal sprite
                if (gbo == GameSettings.GameBoardObject.Snake)
                {
                    if ( tilesData[head].pCol > midCol )
                    {
                        trObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                    }
                    else
                    {
                        trObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    }
                }
            }
            else if (orientation == 1)
            {
                trObj.GetComponent<SpriteRenderer>().sprite = transpSpriteDict[gbo][3]; // set to inclined sprite
                if (gbo == GameSettings.GameBoardObject.Snake)
                {
                    trObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                }
                else
                {
                    trObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
            }
            else if (orientation == -1)
            {
                trObj.GetComponent<SpriteRenderer>().sprite = transpSpriteDict[gbo][3]; // set to inclined sprite
                if (gbo == GameSettings.GameBoardObject.Ladder)
                {
                    trObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                }
                else
                {
                    trObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
            }
        }
	}

    // Find the nearest empty (having GameBoardObject type None) tile given the orientation of the head transporter
    // Returns a id int[2]{tileId, diffCol} from head to tail (tail id, and orientation)
    public int[] FindNearestEmptyTileForNewTail(GameSettings.GameBoardObject gbType, int head, int height, int orient = -1)
    {
        // The sign of height is forced by type, so callers may pass either sign: snakes search
        // below the head and ladders above it.
        if (gbType == GameSettings.GameBoardObject.Snake)
        {
            height = -System.Math.Abs(height);
        }
        else
        {
            height = System.Math.Abs(height);
        }
        // Starting just after orient in this doubled list and taking three steps tries the other
        // two columns first and orient last. orient 0 gives +1, -1, 0; orient 1 gives -1, 0, +1;
        // orient -1 gives 0, +1, -1.
        int[] colDiff = {0, 1, -1, 0, 1, -1}; // ordering based on priority
        int indxDiff = System.Array.FindIndex(colDiff, x => x == orient);
        int dCol = -1;
        int potenTail = -1;
        int i = 0;
        while(i < 3)
        {
            i++;
            dCol = colDiff[indxDiff + i];
            int col = tilesData[head].pCol + dCol;
            int row = tilesData[head].pRow + height;
            // Columns off the board are skipped, and the id must be below nTile-1, so the last
            // tile never becomes a tail.
            if (col > 0 && col <= nTileX)
            {
                potenTail = TileObjectMethod.GetTileIDFromRC(nTileX, row, col);
                if (potenTail >= 0 && potenTail < nTile - 1)
                {
                    GameSettings.GameBoardObject trInQuestion = tilesData[potenTail].gameBoardObject;
                    // An empty tile ends the search and is returned.
                    if (trInQuestion == GameSettings.GameBoardObject.None)
                    {
                        break;
                    }
                    else if (trInQuestion == GameSettings.GameBoardObject.Ladder || trInQuestion == GameSettings.GameBoardObject.Snake)
                    {
                        // A tile that starts another transporter is accepted only if joining it
                        // would not close a loop and it is not already this head's tail. Otherwise
                        // the candidate is cleared and the search goes on.
                        bool isCircuit = IsTransportersCircular(potenTail, head, -1);
                        bool isCoincided = IsGameBoardObjectsCoincided(head, potenTail);
                        if (!isCircuit && !isCoincided)
                        {
                            break;
                        }
                        potenTail = -1;
                    }
                    else
                    {
                        // tile is already occupied by bonus and traps
                        break;
                    }
                }
                else
                {
                    potenTail = -1;
                }
            }
        }
        // When every candidate fails, the id is -1 and the second entry holds the last offset
        // tried.
        return new int[] { potenTail, dCol };
    }

    /// <summary>
    /// Steps to the next of four bonus/trap kinds by sprite index, wrapping from 3 to 0. A type at
    /// index 1 becomes the type GameSettings.batIntDict gives for 2, with sprite 2. The doubled
    /// array keeps bi + 1 in range.
    /// </summary>
    private void GetNextBatType(GameSettings.GameBoardObject gbo, out GameSettings.GameBoardObject nextBat, out Sprite nextBatSprite)
    {
        int batInt = GameSettings.batSpriteDict[gbo];
        int[] batIntAlt = { 0, 1, 2, 3, 0, 1, 2, 3 };
        int bi = System.Array.FindIndex(batIntAlt, x => x == batInt);
        nextBat = GameSettings.batIntDict[batIntAlt[bi + 1]];
        nextBatSprite = batSprites[batIntAlt[bi + 1]];
    }

    /// <summary>
    /// Converts one bonus/trap object to batType in place. The component, tilesData, sprite and
    /// scale change, and the object and its tile id move from the old type's lists to the new
    /// type's. The object must be in batObjDict under its current type, or RemoveAt(-1) throws.
    /// </summary>
    private GameObject SetBatObjectType(GameObject batObj, GameSettings.GameBoardObject batType, Sprite batSprite)
    {
        GameBoardObjectMethod gom = batObj.GetComponent<GameBoardObjectMethod>();
        GameSettings.GameBoardObject prevBatType = gom.gboType;
        gom.gboType = batType;
        tilesData[gom.tileID].gameBoardObject = batType;
        batObj.GetComponent<SpriteRenderer>().sprite = batSprite;
        if (batType == GameSettings.GameBoardObject.MoveBackward)
        {
            if (tilesData[gom.tileID].pRow % 2 == 1)
            {
                batObj.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            }
            else
            {
                batObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
        else
        {
            batObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        int indexBatInPrevBat = batObjDict[prevBatType].FindIndex(x => x.GetComponent<GameBoardObjectMethod>().tileID == gom.tileID);
        batObjDict[prevBatType].RemoveAt(indexBatInPrevBat);
        batObjDict[batType].Add(batObj);
        int indexBatTileObjInPrevBatType = batTilePosDict[prevBatType].FindIndex(x => x == gom.tileID);
        batTilePosDict[prevBatType].RemoveAt(indexBatTileObjInPrevBatType);
        batTilePosDict[batType].Add(gom.tileID);

        return batObj;
    }

    /// <summary>
    /// Cycles the type of the single bonus/trap on tilePosId, which must hold one.
    /// </summary>
    public void SwitchBatType(int tilePosId)
    {
        GameSettings.GameBoardObject currBat = tilesData[tilePosId].gameBoardObject;
        GameSettings.GameBoardObject nextBat;
        Sprite nextBatSprite;
        GetNextBatType(currBat, out nextBat, out nextBatSprite);

        int indexBatGameObject = batObjDict[currBat].FindIndex(x => x.GetComponent<GameBoardObjectMethod>().tileID == tilePosId);
        GameObject batObj = batObjDict[currBat][indexBatGameObject];
        SetBatObjectType(batObj, nextBat, nextBatSprite);
    }

    /// <summary>
    /// Cycles every object of the clicked tile's type at once and returns the converted objects.
    /// The Where/ToList copy is needed because SetBatObjectType removes each object from
    /// batObjDict[currBat] during the loop, and enumerating the live list would throw
    /// InvalidOperationException.
    /// </summary>
    public List<GameObject> SwitchBatTypeBatch(int tilePosId)
    {
        GameSettings.GameBoardObject currBat = tilesData[tilePosId].gameBoardObject;
        GameSettings.GameBoardObject nextBat;
        Sprite nextBatSprite;
        GetNextBatType(currBat, out nextBat, out nextBatSprite);

        // get batch of flag-similar list of batObjects
        List<GameObject> batObjBatch = batObjDict[currBat].Where(obj => obj.GetComponent<GameBoardObjectMethod>().gboType == currBat).ToList();

        // Change all similar bat types
        List<GameObject> batObjNext = new List<GameObject>();
        foreach (GameObject obj in batObjBatch)
        {
            batObjNext.Add(SetBatObjectType(obj, nextBat, nextBatSprite)); 
        }
        return batObjNext;
    }

    /// <summary>
    /// Follows the friend_id chain that starts at headID's current friend. It returns true if the
    /// walk reaches tailID, which would mean that linking tailID to headID closes a loop. The walk ends
    /// at -1, at tailID, or at oldHeadID, so a chain that passes through the transporter being
    /// replaced is not counted as a loop.
    /// </summary>
    public bool IsTransportersCircular(int headID, int tailID, int oldHeadID/* Don't care if circular with this oldHeadID tilePosId*/)
    {
        bool isCircuit = false;
        // When headID has no friend yet (friend_id is -1), the loop never runs and the result is
        // false.
        int currentHeadID = tilesData[headID].friend_id;
        // Example: tile 7 points to 12 and tile 12 points to 3. IsTransportersCircular(7, 3, -1)
        // reads 12, then tilesData[12].friend_id = 3, which equals tailID, so it returns true: a
        // transporter from 3 to 7 would close the loop 3 -> 7 -> 12 -> 3.
        while(currentHeadID != -1)
        {
            if (currentHeadID == tailID)
            {
                isCircuit = true;
                currentHeadID = -1; // get out of the loop
            }else if(currentHeadID == oldHeadID)
            {
                currentHeadID = -1; // get out of the loop
            }
            else
            {
                currentHeadID = tilesData[currentHeadID].friend_id;
            }
        }
        return isCircuit;
    }

    /// <summary>
    /// True when gbo1 already points at gbo2, that is, when gbo2 is gbo1's current tail.
    /// </summary>
    public bool IsGameBoardObjectsCoincided(int gbo1, int gbo2)
    {
        return (tilesData[gbo1].friend_id == gbo2);
    }

    // removes transporter and bat in GameBoard Object List
    // also clears the GameBoardObject stored in tilesData
    public void ClearGameBoardObject()
    {
        // Resets data first: tilesData, the position lists, the crossing segments and the pools.
        // It then destroys the objects of the types listed in GameSettings.Transporter and
        // GameSettings.BonusAndTraps and clears the tile objects' markers. The last loop needs
        // tilesObject instantiated.
        for(int i = 0; i < tilesData.Count; i++)
        {
            tilesData[i].gameBoardObject = GameSettings.GameBoardObject.None;
            tilesData[i].friend_id = -1;
        }

        foreach (GameSettings.GameBoardObject transp in GameSettings.Transporter)
        {
            transpTilePosDict[transp].Clear();
        }
        foreach (GameSettings.GameBoardObject bat in GameSettings.BonusAndTraps)
        {
            batTilePosDict[bat].Clear();
        }
        // Clear all synthetic property of gameboard object transporter
        snakesLine.Clear();
        laddersLine.Clear();

        // Clear all free tiles list
        freeTilesBat.Clear();
        freeTilesLadderLevel1.Clear();
        freeTilesLadderLevel2.Clear();
        freeTilesSnakeLevel1.Clear();
        freeTilesSnakeLevel2.Clear();
        // The pools are refilled in place rather than replaced, so existing references to them
        // stay valid, and each again holds 1 to nTile-2.
        for (int i = 1; i < nTile - 1; i++)
        {
            freeTilesBat.Add(i);
            freeTilesLadderLevel1.Add(i);
            freeTilesLadderLevel2.Add(i);
            freeTilesSnakeLevel1.Add(i);
            freeTilesSnakeLevel2.Add(i);
        }


        // Destroy all gameboard object instantiated in the scene
        foreach (GameSettings.GameBoardObject transp in GameSettings.Transporter)
        {
            GameSettings.DestroyGameObjects(transpObjDict[transp]);
            transpObjDict[transp].Clear();
        }
        foreach (GameSettings.GameBoardObject bat in GameSettings.BonusAndTraps)
        {
            GameSettings.DestroyGameObjects(batObjDict[bat]);
            batObjDict[bat].Clear();
        }

        // clear all the reference of old gameboardobject from tile objects
        foreach (GameObject tile in tilesObject)
        {
            tile.GetComponent<TileObjectMethod>().gameBoardObject = GameSettings.GameBoardObject.None;
            tile.GetComponent<TileObjectMethod>().friend_id = -1;
        }
    }

    /// <summary>
    /// Destroys the tile, arrow and start/finish objects but leaves tilesData and the board's lists
    /// as they are.
    /// </summary>
    public void ClearTilesObject()
    {
        GameSettings.DestroyGameObjects(tilesObject);
        GameSettings.DestroyGameObjects(dirArrowsObject);
        GameSettings.DestroyGameObjects(startFinishObject);
    }

    /// <summary>
    /// Changes the data, the tile object and the sprite together, without raising TileColorChanged.
    /// </summary>
    public void ChangeTileColor(int id, int icolor)
    {
        tilesData[id].tileColorID = icolor;
        tilesObject[id].GetComponent<TileObjectMethod>().tileColorID = icolor;
        tilesObject[id].GetComponent<SpriteRenderer>().sprite = tileSprites[icolor];
    }

    /// <summary>
    /// Recolors every tile whose object has the same color as the last clicked tile
    /// (TileObjectMethod.tileClicked), that tile included. The old color is read from tilesData but
    /// matches are tested on the tile objects, so the two must agree.
    /// </summary>
    public void ChangeAllTilesWithAParticularColorToAnother(int icolor)
    {
        int curTileClickedID = TileObjectMethod.tileClicked;
        int prevColorTypeID = tilesData[curTileClickedID].tileColorID;
        for (int i = 0; i < tilesObject.Count(); i++)
        {
            if (tilesObject[i].GetComponent<TileObjectMethod>().tileColorID == prevColorTypeID)
            {
                ChangeTileColor(i, icolor);
            }
        }
    }

    /// <summary>
    /// Does nothing when the object has no PolygonCollider2D.
    /// </summary>
    public void EnablePolygonCollider(GameObject go, bool enable)
    {
        if(go.GetComponent<PolygonCollider2D>())
        {
            go.GetComponent<PolygonCollider2D>().enabled = enable;
        }
    }

    /// <summary>
    /// Looks up the object on tile tid in its type's list. The object must be instantiated: a
    /// missing one makes Find return null, and the next line then throws NullReferenceException.
    /// </summary>
    public void EnablePolygonCollider(int tid, bool enable)
    {
        GameSettings.GameBoardObject gbo = tilesData[tid].gameBoardObject;
        if (gbo != GameSettings.GameBoardObject.None)
        {
            GameObject gbObj;
            if (gbo == GameSettings.GameBoardObject.Snake || gbo == GameSettings.GameBoardObject.Ladder)
            {
                gbObj = transpObjDict[gbo].Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == tid);
            }
            else
            {
                gbObj = batObjDict[gbo].Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == tid);
            }
            if (gbObj.GetComponent<PolygonCollider2D>())
            {
                gbObj.GetComponent<PolygonCollider2D>().enabled = enable;
            }
        }
    }

    /// <summary>
    /// Covers the bonus/trap objects and then the transporter objects. Objects without a
    /// PolygonCollider2D are skipped.
    /// </summary>
    public void EnableAllGboPolygonCollider(bool enable)
    {
        foreach (KeyValuePair<GameSettings.GameBoardObject, List<GameObject>> item in batObjDict)
        {
            foreach (GameObject go in item.Value)
            {
                EnablePolygonCollider(go, enable);
            }
        }
        foreach (KeyValuePair<GameSettings.GameBoardObject, List<GameObject>> item in transpObjDict)
        {
            foreach (GameObject go in item.Value)
            {
                EnablePolygonCollider(go, enable);
            }    
        }
    }

    /// <summary>
    /// Only ever enables colliders; false does nothing.
    /// </summary>
    public void EnableAllGboPolygonColliderIfTrueOnly(bool enable)
    {
        if (enable) EnableAllGboPolygonCollider(enable);
    }

    /// <summary>
    /// Sets the opposite of the argument.
    /// </summary>
    public void EnableAllGboPolygonColliderReversed(bool enable)
    {
        EnableAllGboPolygonCollider(!enable);
    }

    public void EnableBoxCollider( GameObject go, bool enable)
    {
        if (go.GetComponent<BoxCollider2D>())
        {
            go.GetComponent<BoxCollider2D>().enabled = enable;
        }
    }

    public void EnableAllTilesBoxCollider(bool enable)
    {
        foreach (GameObject tl in tilesObject)
        {
            EnableBoxCollider(tl, enable);
        }
    }

    public void EnableAllTilesBoxColliderReversed(bool enable)
    {
        EnableAllTilesBoxCollider(!enable);
    }

    /// <summary>
    /// When enable is true the tile colliders are turned off; false does nothing.
    /// </summary>
    public void EnableAllTilesBoxColliderReversedIfTrueOnly(bool enable)
    {
        if (enable) EnableAllTilesBoxCollider(!enable);
    }

    /// <summary>
    /// Keeps the summary name in step with the board name.
    /// </summary>
    public void RenameGameBoard(string gbName)
    {
        name = gbName;
        gbSum.name = gbName;
    }

    #region XML save & load serialization
    // needed for serialization
    public void FillData()
    {
        // Rebuilds the position lists from tilesData, and batTilePosDict and transpTilePosDict
        // must exist first. It appends without clearing, so lists that already hold entries get
        // duplicates. A tile marked Ladder or Snake becomes the pair {its id, its friend_id}.
        nTile = nTileX * nTileY;
        // fill this GameBoard with info from Instantiated Items
        for (int i = 0; i < nTile; i++)
        {
            GameSettings.GameBoardObject tileObjType = tilesData[i].gameBoardObject;
			if(tileObjType != GameSettings.GameBoardObject.None) 
			{
                if (tileObjType == GameSettings.GameBoardObject.Ladder || tileObjType == GameSettings.GameBoardObject.Snake)
                {
                    int[] transpPair = new int[2] { i, tilesData[i].friend_id };
                    transpTilePosDict[tileObjType].Add(transpPair);
				}
				else 
				{
					batTilePosDict[tileObjType].Add(i);
				}
			}
		}
    }

    /// <summary>
    /// Counts tiles per color id in six slots, so a color id outside 0 to 5 throws
    /// IndexOutOfRangeException. Example: the Random pattern's counts 13, 13, 12 and 12 for ids 0
    /// to 3 give {13, 13, 12, 12, 0, 0}.
    /// </summary>
    public int[] GetNumberOfTilesPerColor()
    {
        int[] result = new int[6];
        for(int i = 0; i < nTile; i++)
        {
            int clindx = tilesData[i].tileColorID;
            result[clindx] += 1;
        }
        return result;
    }

	/// <summary>
	/// Writes to GameSettings.persistentDataFolder under the file name that
	/// GameSettings.GetGameBoardNameForSaving builds from the board name.
	/// </summary>
	public void SaveGameBoard()
	{
		XmlWriterAndLoader.WriteToXml<GameBoard> (Path.Combine(GameSettings.persistentDataFolder, GameSettings.GetGameBoardNameForSaving(name)), this);
    }

    #endregion

    /// <summary>
    /// Refreshes the per-color counts, then returns the shared summary object itself.
    /// </summary>
    public GameBoardSummary GetGameBoardSummary()
    {
        UpdateGbSumTileColorNumber();
        return gbSum;
    }

    public void UpdateGbSumTileColorNumber()
    {
        gbSum.nColor = GetNumberOfTilesPerColor();
    }

    public void HighlightSignOnATile(int tid)
    {

    }

    /// <summary>
    /// Special additional function
    /// The goal is to find the chains of snakes and ladders from the source-fixed tileIDs parameter passed in the argument
    /// The source fixed tileID hereby means that the current tileID's friendIDs will also be checked such that:
    /// snakesNodePair[k][1] == tileIDs[n]
    /// OR snakesNodePair[k][0] == tileIDs[n]
    /// OR laddersNodePair[l][1] == tileIDs[n]
    /// OR laddersNodePair[l][0] == tileIDs[n]
    /// The objective is the investigation of chain of lengths>2
    /// Other transporters types than snakes&ladders are NOT possible to be destinations in the chain
    /// </summary>
    public List<int> FindChainOfSnakesAndLadders(List<int> tileIDs, List<int> alreadyInList)
    {
        // Walks outward from tileIDs one layer per call. For each tile it adds the heads of snakes
        // and ladders whose tail is that tile, plus the tile's own tail when that tail starts
        // another transporter. alreadyInList is the caller's list and records every id found, so
        // no id is added twice and the recursion stops once a layer adds nothing. Example: ladders
        // 3 -> 8 and 8 -> 15 and snake 14 -> 3, starting from {3} with alreadyInList {3}, yield
        // {14, 8}.
        if (tileIDs.Count > 0)
        {
            // The destination chain depends on the model of the transporter.
            // Find the destination based from the source
            // There should be no intersection of transporters tiles
            // friend tiles of source tileIDs[i] should not exist in alreadyInList because it is already considered
            List<int> tileIDStack = new List<int>(); // source

            foreach (int i in tileIDs)
            {
                // Search true-origin transporters of tileIDs[i]
                Debug.Log("Check tile " + i + " Links.");
                foreach (int[] snp in snakesNodePair)
                {
                    // snakesNodePair[][1] === snake mouth
                    if (snp[1] == i && !alreadyInList.Contains(snp[0]))
                    {
                        tileIDStack.Add(snp[0]);
                        alreadyInList.Add(snp[0]);
                        Debug.Log("(A) Added to chain: " + snp[0]);
                    }
                }
                foreach (int[] lp in laddersNodePair)
                {
                    // laddersNodePair[][1] === ladder's upper lvl tail
                    if (lp[1] == i && !alreadyInList.Contains(lp[0]))
                    {
                        tileIDStack.Add(lp[0]);
                        alreadyInList.Add(lp[0]);
                        Debug.Log("(B) Added chain " + lp[0]);
                    }
                }
                // tileIDs[i] itself is in another transporter connected to another tile (not between tileIDs[i].friend_id)
                // Example: TransportTile[3][tile+1, tile+2] where tile being the friend of tileIDs[i]
                if (!alreadyInList.Contains(tilesData[i].friend_id) && tilesData[tilesData[i].friend_id].friend_id != -1)
                {
                    tileIDStack.Add(tilesData[i].friend_id); // tileIDs[i].friend_id === lower friend(source) of [tile,tile+1,tile+2]
                    alreadyInList.Add(tilesData[i].friend_id);
                    Debug.Log("(C) Added to chain: " + tilesData[i].friend_id);
                }

            }
            // Recursive Call
            tileIDStack.AddRange(
                FindChainOfSnakesAndLadders(tileIDStack, alreadyInList)
            );
            return tileIDStack;
        }
        else
        {
            return new List<int>();
        }
        
    }

    /// <summary>
    /// Returns the ladder or snake object headed at tile i. It returns null when the tile holds
    /// another type or when no object has been created for it.
    /// </summary>
    public GameObject GetSnakeOrLadderInTile(int i)
    {
        GameObject gbo;
        if (tilesData[i].gameBoardObject == GameSettings.GameBoardObject.Ladder)
        {
            gbo = laddersObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
        }
        else if (tilesData[i].gameBoardObject == GameSettings.GameBoardObject.Snake)
        {
            gbo = snakesObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
        }
        else
        {
            gbo = null;
        }
        return gbo;
    }

    /// <summary>
    /// Same lookup for any type. AnswerQuestion and None fall to the default case and return null.
    /// </summary>
    public GameObject GetGboInTile(int i)
    {
        GameObject gbo = null;
        switch (tilesData[i].gameBoardObject)
        {
            case GameSettings.GameBoardObject.Ladder:
                gbo = laddersObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
                break;
            case GameSettings.GameBoardObject.Snake:
                gbo = snakesObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
                break;
            case GameSettings.GameBoardObject.ExtraOneTurn:
                gbo = extraTurnObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
                break;
            case GameSettings.GameBoardObject.MoveBackward:
                gbo = mvBackwardObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
                break;
            case GameSettings.GameBoardObject.Swap:
                gbo = swapObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
                break;
            case GameSettings.GameBoardObject.RewardOrPunishment:
                gbo = rewOrPunObject.Find(x => x.GetComponent<GameBoardObjectMethod>().tileID == i);
                break;
            default:
                break;
        }
        return gbo;
    }

    /// <summary>
    /// Returns every object that shares the type of tile i's object.
    /// </summary>
    public List<GameObject> GetAllGboOfTypeInTile(int i)
    {
        return GetAllGboOfType(tilesData[i].gameBoardObject);
    }

    /// <summary>
    /// Returns the board's live list for the type, not a copy, so changes to the result change the
    /// board. AnswerQuestion and None get a new empty list.
    /// </summary>
    public List<GameObject> GetAllGboOfType(GameSettings.GameBoardObject typ)
    {
        List<GameObject> gbo = new List<GameObject>();
        switch (typ)
        {
            case GameSettings.GameBoardObject.Ladder:
                gbo = laddersObject;
                break;
            case GameSettings.GameBoardObject.Snake:
                gbo = snakesObject;
                break;
            case GameSettings.GameBoardObject.ExtraOneTurn:
                gbo = extraTurnObject;
                break;
            case GameSettings.GameBoardObject.MoveBackward:
                gbo = mvBackwardObject;
                break;
            case GameSettings.GameBoardObject.Swap:
                gbo = swapObject;
                break;
            case GameSettings.GameBoardObject.RewardOrPunishment:
                gbo = rewOrPunObject;
                break;
            default:
                break;
        }
        return gbo;
    }
}

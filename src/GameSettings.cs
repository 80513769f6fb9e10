using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Settings and data shared by both scenes: the saved players, rewards or punishments and board
/// summaries, the choices made in the menus, and the lookup tables of the board model. The data is
/// read from the persistent data folder on first use and stays for the whole run.
/// </summary>
public static class GameSettings
{
	// The value names are written to the board files, so they must not be renamed.
	public enum GameBoardObject { None, Ladder, Snake, ExtraOneTurn, MoveBackward, Swap, AnswerQuestion, RewardOrPunishment }
	public enum DiceStyle { SingleDice = 0, DoubleDice = 1 }
	public enum DiceSource { Computer = 0, Manual }
	public enum GameDifficulty { Easy, Normal, Hard, UserDefined }
	public enum TileColorPattern { Random, AlternatingSuccessively, AlternatingByColumn }
	public enum TileColorMode { All, UserSelected, BasedOnPlayers }
	public enum GameMode { }

	private const string playersFile = "players.xml";
	private const string rewOrPunsFile = "rewards_or_punishments.xml";
	private const string gameBoardsSummaryFile = "gameboards_summary.xml";

	// Limits
	public static float tileWidth = 1.0f;
	public static int charLimGbName = 16;
	public static int charLimPlayerName = 12;
	public static int charLimTaskContent = 120;
	public static int maxGameboardsHeight = 20;
	public static int maxNumOfGameboards = 30;
	public static int maxNumOfPlayers = 12;

	// Data loaded from the persistent data folder
	public static string persistentDataFolder;
	public static PlayerList players;
	public static List<Player> playersSelected;
	public static RewardsOrPunishments rewOrPuns;
	public static GameBoardSummaryList gameBoardsSummary;
	public static ScoreSettings scoreSettings;
	public static Sprite[] playersSprite;

	// Choices of the current session
	public static int nTileX;
	public static int nTileY;
	public static int gamePlayedCount;
	public static bool playSound;
	public static bool strictFinishCrit;
	public static bool connectedSLAsSingle;
	public static DiceStyle diceStyle;
	public static DiceSource diceSource;
	public static GameDifficulty gameDifficulty;
	public static List<int> selectedPlayersTurnOrder;

	// Lookup tables
	public static Dictionary<int, DiceStyle> dictDiceStyle = new Dictionary<int, DiceStyle> {
		{ 0, DiceStyle.SingleDice },
		{ 1, DiceStyle.DoubleDice },
	};
	public static Dictionary<int, GameDifficulty> dictGameDifficulty = new Dictionary<int, GameDifficulty> {
		{ 0, GameDifficulty.Easy },
		{ 1, GameDifficulty.Normal },
		{ 2, GameDifficulty.Hard },
		{ 3, GameDifficulty.UserDefined },
	};
	public static Dictionary<int, TileColorPattern> colorPatternINTDict = new Dictionary<int, TileColorPattern> {
		{ 0, TileColorPattern.Random },
		{ 1, TileColorPattern.AlternatingSuccessively },
		{ 2, TileColorPattern.AlternatingByColumn },
	};
	public static Dictionary<int, TileColorMode> colorModeINTDict = new Dictionary<int, TileColorMode> {
		{ 0, TileColorMode.All },
		{ 1, TileColorMode.UserSelected },
		{ 2, TileColorMode.BasedOnPlayers },
	};
	// Frame of each sign in the sprite sheet "bonus&traps3", and back.
	public static Dictionary<GameBoardObject, int> batSpriteDict = new Dictionary<GameBoardObject, int> {
		{ GameBoardObject.ExtraOneTurn, 0 },
		{ GameBoardObject.MoveBackward, 1 },
		{ GameBoardObject.Swap, 2 },
		{ GameBoardObject.RewardOrPunishment, 3 },
	};
	public static Dictionary<int, GameBoardObject> batIntDict = new Dictionary<int, GameBoardObject> {
		{ 0, GameBoardObject.ExtraOneTurn },
		{ 1, GameBoardObject.MoveBackward },
		{ 2, GameBoardObject.Swap },
		{ 3, GameBoardObject.RewardOrPunishment },
	};
	// Indexed by PnlOrderedObjects.objOrder; the signs follow in the order of the new-board panel's counts.
	public static List<GameBoardObject> gmBoardObjBuildOrder = new List<GameBoardObject> {
		GameBoardObject.Ladder, GameBoardObject.Snake, GameBoardObject.ExtraOneTurn,
		GameBoardObject.MoveBackward, GameBoardObject.Swap, GameBoardObject.RewardOrPunishment,
	};
	public static List<GameBoardObject> Transporter = new List<GameBoardObject> {
		GameBoardObject.Ladder, GameBoardObject.Snake,
	};
	public static List<GameBoardObject> BonusAndTraps = new List<GameBoardObject> {
		GameBoardObject.ExtraOneTurn, GameBoardObject.MoveBackward, GameBoardObject.Swap,
		GameBoardObject.RewardOrPunishment,
	};

	static GameSettings()
	{
		Load();
	}

	/// <summary>
	/// Starts the session afresh from the files in Application.persistentDataPath. A missing file
	/// gives an empty list. Ids are not saved, so they are set to the list positions.
	/// </summary>
	public static void Load()
	{
		persistentDataFolder = Application.persistentDataPath;
		players = LoadOrCreate<PlayerList>(playersFile);
		rewOrPuns = LoadOrCreate<RewardsOrPunishments>(rewOrPunsFile);
		gameBoardsSummary = LoadOrCreate<GameBoardSummaryList>(gameBoardsSummaryFile);
		for (int i = 0; i < players.theList.Count; i++)
		{
			players.theList[i].id = i;
		}
		for (int i = 0; i < rewOrPuns.theList.Count; i++)
		{
			rewOrPuns.theList[i].id = i;
		}
		gameBoardsSummary.RenumberID();
		playersSelected = players.theList.FindAll(x => x.isSelected);
		scoreSettings = new ScoreSettings(30, 0, 1, 1);
		playersSprite = Resources.LoadAll<Sprite>("players02_071015");

		nTileX = 0;
		nTileY = 0;
		gamePlayedCount = 0;
		playSound = true;
		strictFinishCrit = false;
		connectedSLAsSingle = false;
		diceStyle = DiceStyle.SingleDice;
		diceSource = DiceSource.Computer;
		gameDifficulty = GameDifficulty.Normal;
		selectedPlayersTurnOrder = null;
	}

	private static T LoadOrCreate<T>(string fileName) where T : class, new()
	{
		string path = Path.Combine(persistentDataFolder, fileName);
		if (File.Exists(path))
		{
			return XmlWriterAndLoader.LoadFromXml<T>(path);
		}
		return new T();
	}

	public static void SavePlayers()
	{
		XmlWriterAndLoader.WriteToXml(Path.Combine(persistentDataFolder, playersFile), players);
	}

	public static void SaveRewOrPuns()
	{
		XmlWriterAndLoader.WriteToXml(Path.Combine(persistentDataFolder, rewOrPunsFile), rewOrPuns);
	}

	public static void SaveGameBoardsSummary()
	{
		XmlWriterAndLoader.WriteToXml(Path.Combine(persistentDataFolder, gameBoardsSummaryFile), gameBoardsSummary);
	}

	/// <summary>
	/// The board's tile count and summary are not saved; they are rebuilt here. Callers still run
	/// InitializeField and FillData.
	/// </summary>
	public static GameBoard LoadGameBoard(string path)
	{
		GameBoard gb = XmlWriterAndLoader.LoadFromXml<GameBoard>(path);
		gb.InitAfterXMLDeserialization();
		return gb;
	}

	// A file name only; callers put it in persistentDataFolder.
	public static string GetGameBoardNameForSaving(string gbName)
	{
		return "gb_" + gbName + ".xml";
	}

	public static void DeleteGameBoardXMLFile(string gbName)
	{
		File.Delete(Path.Combine(persistentDataFolder, GetGameBoardNameForSaving(gbName)));
	}

	/// <summary>
	/// Destroys every object of the collection, which may be null (no tiles yet). The callers clear
	/// their lists themselves.
	/// </summary>
	public static void DestroyGameObjects(IEnumerable<GameObject> gos)
	{
		if (gos == null)
		{
			return;
		}
		foreach (GameObject go in gos)
		{
			if (go != null)
			{
				Object.Destroy(go);
			}
		}
	}

	public static void DestroyGameObject(GameObject go)
	{
		Object.Destroy(go);
	}

	// At once, so that a component of the same type can be added right after.
	public static void RemoveComponent<T>(GameObject go) where T : Component
	{
		Object.DestroyImmediate(go.GetComponent<T>());
	}
}

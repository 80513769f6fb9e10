using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// XML record for one tile; -1 marks a field that is not set.
/// </summary>
public class TileData {
	[XmlElement("TileID")]
	public int tilePosID; // equal to the array index in tilesInGame

	[XmlElement("ColorID")]
	public int tileColorID;
	
	[XmlElement("XPos")]
	public float xCoord; // need not to be set in the DB
	[XmlElement("YPos")]
	public float yCoord; // need not to be set in the DB

	// set the game board object - due to rules.
	[XmlElement("GameBoardObject")]
	public GameSettings.GameBoardObject gameBoardObject;

	[XmlElement("FriendTileID")]
	public int friend_id; // friend ID if the gameBoardObject is set to certain friends

	[XmlElement("RowPos")]
	public int pRow;
	[XmlElement("ColumnPos")]
	public int pCol; // used to update the fields in FriendTile

	public TileData () {
		// initer
		tilePosID = -1;
		tileColorID = -1;
		gameBoardObject = GameSettings.GameBoardObject.None;

		friend_id = -1;
		xCoord = 0.0f;
		yCoord = 0.0f;

		pRow = -1;
		pCol = -1;

	}
}

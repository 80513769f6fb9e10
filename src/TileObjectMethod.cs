using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

/// <summary>
/// Tile behaviour and conversions between tile IDs and positions on a snake-shaped board.
/// </summary>
public class TileObjectMethod : MonoBehaviour {

	[XmlAttribute ("ID")]
	public int tilePosID; // equal to the array index in tilesInGame

	[XmlElement ("Color ID")]
	public int tileColorID;
	
	[XmlElement ("X Pos")]
	public float xCoord; // need not to be set in the DB
	[XmlElement ("Y Pos")]
	public float yCoord; // need not to be set in the DB

	// set the game board object - due to rules.
	[XmlElement ("Bonus and Traps")]
	public GameSettings.GameBoardObject gameBoardObject;

	[XmlElement ("Friend Tile ID")]
	public int friend_id; // friend ID if the gameBoardObject is set to certain friends

	public int pRow;
	public int pCol; // used to update the fields in FriendTile

	// to save the tile's ID that the user clicked - it will be continuosuly updated.
	public static int tileClicked;

	// to notify the gameboard controller that a TileObjectMethod has been initialized
	public Action mouseListenerAdded;

	public void SetTileClicked () {
		tileClicked = tilePosID;
	}

	// tilce ID - calculation and related 
    // R and C are one-based; the tile ID is zero-based
    public static int[] GetRCFromTileID(int nx, int tileID)
    {
        int[] posRC = new int[2];

        // one row has nx consecutive board tiles
        int R = (int)Mathf.Floor(tileID / nx) + 1;
        // the Board has serpentine shaped - odd rows has ascending order from left (1) to right (nx) index
        // on the other hand, the even rows has descending order from right (nx) to left (1)
        posRC[0] = R;


        // now for the C part
        int C = 0;
        if (R % 2 == 1)
        {
            // Example with nx = 5: tile 3 is at R 1, C 4, and tile 6 is at R 2, C 4, because even
            // rows run right to left.
            C = tileID - nx * (R - 1) + 1;
        }
        else
        {
            C = nx * R - tileID;
        }

        posRC[1] = C;

        return posRC;

    }
	
	public static int GetTileIDFromRC(int nx,int R,int C) {
		
		// Only columns above nx are rejected; C values below 1 and rows below 1 are not checked.
		if (C <= nx) {

			int boardTileIndex = 0;
			
			if ( R % 2 == 1 ){
				boardTileIndex = (R-1)*nx + C - 1;
			}else {
				// even (positve) serpentine shape is just mirrored like the inverse character S with respect to the negative one.
				boardTileIndex = R * nx - C; 
			}

			return boardTileIndex;
		}
		else {
			return -1;
		}
	}

	/*
	 * UTILITY SHUFFLER
	 */

	public static void Shuffle (List<int> tileColor) {

		List<int> sourceValues = new List<int>(tileColor); // this object serve as the pool before shuffling 

		List<int> unpickedIndexes = new List<int> ();  // prepared to hold the random picked
		// Pool of source indexes; each is taken once, so the result is a permutation of the input
		// values.
		for (int i = 0; i < tileColor.Count; i++) { unpickedIndexes.Add (i); }

		// shuffle!
		for (int i = 0; i < tileColor.Count; i++) {

			int randomIndex = UnityEngine.Random.Range (0, unpickedIndexes.Count);
			tileColor [i] = sourceValues [unpickedIndexes [randomIndex]];; // picking a tile color in a random fashion
			unpickedIndexes.RemoveAt (randomIndex); // cleaning... 	

		}
	}

	// calculate how many rows and columns from one tile to another tile in the game board
	// in real value 
	// use one dimensional array with length = 2 to hold the value of R and C, to be used compared real RC value to new RC value 
	// this only calculates the new position (based on the old position); and thus serve only as the basis for initialized random init 
	public static int[] GetDeltaRCFromTwoTileID (int nx,int firstId, int secndId) {

		int[] firstTileArr = GetRCFromTileID (nx, firstId);
		int[] secTileArr = GetRCFromTileID (nx, secndId);
		
		int deltaRow = secTileArr [0] - firstTileArr [0];
		int deltaCol = secTileArr [1] - firstTileArr [1];
		return new int [] {deltaRow, deltaCol};
	}

    /*
	 * Sprite Visualization Helper
	 */

    public void EnableCollider (bool val) {
        gameObject.GetComponent<BoxCollider2D>().enabled = val;
    }

    void PutObjectSpriteOnTop()
    {
        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "dragged_object";
    }

    public void OnMouseListenerAdded()
    {
        TileMouseListener tml = GetComponent<TileMouseListener>();
        tml.mouseFirstDownActionHandler += SetTileClicked;
        tml.mouseDownActionHandler += SetTileClicked;

        if (mouseListenerAdded != null)
            mouseListenerAdded();
    }
}

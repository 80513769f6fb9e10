/*
 * Player record for XML serialization: ColorID holds the color index and Auto the AI flag, and
 * PlayerList wraps the players in a Players array of Player elements.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Player : SelectableObjectWithIdentifier {
	[XmlElement( "ColorID" )] public int playerColorID;

// True when the player is managed by AI.
	[XmlElement( "Auto" )] public bool automatic;

	public Player()
	{}

	public Player( string namePlayer, int idPlayer, int colorPlayer, bool isSel, bool auto )
	: base( idPlayer, namePlayer, isSel ) {
		playerColorID = colorPlayer;
		automatic = auto;
	}
}

[XmlRoot( "Available_Players" )]
public class PlayerList{
	[XmlArray( "Players" ), XmlArrayItem( "Player" )]
	public List< Player > theList = new List< Player >();
}

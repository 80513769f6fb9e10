using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// What the board lists show of a saved board without loading it: its name, size and the number
/// of tiles of each colour. The board itself is saved in its own file, named after it.
/// </summary>
public class GameBoardSummary : SelectableObjectWithIdentifier {

	[XmlElement("Height")]
	public int height;

	[XmlElement("Width")]
	public int width;

	// Tiles per colour id 0..5.
	[XmlArray("TilesPerColor"), XmlArrayItem("Count")]
	public int[] nColor;

	/// <summary>
	/// Needed by XmlSerializer to load the saved summaries.
	/// </summary>
	public GameBoardSummary()
	{}

	public GameBoardSummary(string name, bool isSelected, int height, int width)
	: base(-1, name, isSelected) {
		this.height = height;
		this.width = width;
	}
}

[XmlRoot("Available_GameBoards")]
public class GameBoardSummaryList {

	[XmlArray("GameBoards"), XmlArrayItem("GameBoard")]
	public List<GameBoardSummary> theList = new List<GameBoardSummary>();

	/// <summary>
	/// Ids are not saved; they are kept equal to the list positions.
	/// </summary>
	public void RenumberID()
	{
		for (int i = 0; i < theList.Count; i++) {
			theList[i].id = i;
		}
	}
}

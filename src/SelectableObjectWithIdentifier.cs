/*
 * A base record of name, id and selection flag shared by list items. XmlInclude lets XmlSerializer
 * read and write the three listed subclasses through this type.
 */
using System.Xml.Serialization;

[XmlInclude(typeof(RewardOrPunishment))]
[XmlInclude(typeof(Player))]
[XmlInclude(typeof(GameBoardSummary))]
public class SelectableObjectWithIdentifier : ISelectableObjectWithIdentifier{

	public SelectableObjectWithIdentifier(){
		name = "<Empty>";
		id = -1;
		isSelected = false;
	}

	public SelectableObjectWithIdentifier(int i, string n, bool s){
		name = n;
		id = i;
		isSelected = s;
	}

	public SelectableObjectWithIdentifier(string n){
		name = n;
		id = -1;
		isSelected = false;
	}

	[XmlElement("Name")]
	public string name{ get; set;}
	/// <summary>
	/// id is not serialized, so an object read back from XML keeps the -1 set by the parameterless
	/// constructor until code assigns it.
	/// </summary>
	[XmlIgnore]
	public int id{ get; set;}
	[XmlElement("IsSelected")]
	public bool isSelected{ get; set;}
}

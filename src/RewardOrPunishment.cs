/*
 * A selectable, XML-serializable reward or punishment entry with a weight. The constructors set
 * weight to 1, except the string-only one, which leaves it at the int default of 0.
 */
using System.Xml.Serialization;


public class RewardOrPunishment : SelectableObjectWithIdentifier{

	public RewardOrPunishment () : base(){
		weight = 1;
	}

	public RewardOrPunishment (string cont, bool selected, int rewPunId) : base(rewPunId, cont, selected){
		weight = 1;
	}

	public RewardOrPunishment (string cont, bool selected, int rewPunId, int wg) : base(rewPunId, cont, selected){
		weight = wg;
	}

	public RewardOrPunishment (string content) : base(content){

	}

	[XmlElement("weight")]
	public int weight{ get; set;}

	public void SetContent(string cont){
		name = cont;
	}

}

/*
 * Plain health settings (maximum, critical, bonus and loss points) mapped to named XML elements.
 * XmlSerializer needs the empty constructor to read them back.
 */
using System.Xml.Serialization;

[XmlRoot("ScoreSettings")]
public class ScoreSettings {
	[XmlElement("Maximum_Health")]
	public int maxHealth;

	[XmlElement("Critical_Health")]
	public int criticalHealth;

	[XmlElement("Health_Bonus_Point")]
	public int healthPlus;

	[XmlElement("Health_Loss_Point")]
	public int healthMinus;

	public ScoreSettings(){

	}

	public ScoreSettings(int maxH, int critH, int plusH, int minH){
		maxHealth = maxH;
		criticalHealth = critH;
		healthPlus = plusH;
		healthMinus = minH;
	}

}

/*
 * Dice settings serialized as XML. XmlSerializer needs the empty constructor, and the two-argument
 * one leaves lowerNLimit at 0.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("Dice_Settings")]
public class DiceSettings{
    [XmlElement("Dice_Style")]
    public GameSettings.DiceStyle diceStyle;
    [XmlElement("Random_Number_Upper_Limit")]
    public int upperNLimit;
    [XmlElement("Random_Number_Lower_Limit")]
    public int lowerNLimit;

    public DiceSettings(){}

    public DiceSettings(GameSettings.DiceStyle dStyle, int nLim){
        diceStyle=dStyle;
        upperNLimit=nLim;
    }
}

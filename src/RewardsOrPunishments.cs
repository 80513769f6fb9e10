/*
 * A root wrapper that XmlSerializer writes as one element holding the list, with each entry tagged
 * RewOrPun.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("AvailableRewardsandPunishments")]
public class RewardsOrPunishments {

	[XmlArray("RewardsAndPunishments")]
	[XmlArrayItem("RewOrPun")]
	public List<RewardOrPunishment> theList = new List<RewardOrPunishment>();

}

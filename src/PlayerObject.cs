/*
 * Flat saved record of a player: team, shirt number, nickname and ID, one string per appearance
 * part, and custom, goalkeeper and gender flags. Every string defaults to empty, the number to 0
 * and the flags to false.
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

[DataClass("HSPLAYER", 0, 1)]
public class PlayerObject : DataContainer
{
	public PlayerObject()
	{
	}

	[Data("TeamId", 0, "")]
	public string TeamId { get; set; }

	[Data("Number", 0, 0)]
	public int Number { get; set; }

	[Data("NickName", 0, "")]
	public string NickName { get; set; }

	[Data("PlayerId", 0, "")]
	public string PlayerId { get; set; }

	[Data("SkinColor", 0, "")]
	public string SkinColor { get; set; }

	[Data("Head", 0, "")]
	public string Head { get; set; }

	[Data("Hair", 0, "")]
	public string Hair { get; set; }

	[Data("Nose", 0, "")]
	public string Nose { get; set; }

	[Data("Eyes", 0, "")]
	public string Eyes { get; set; }

	[Data("Mouth", 0, "")]
	public string Mouth { get; set; }

	[Data("Beard", 0, "")]
	public string Beard { get; set; }

	[Data("Foot_Left", 0, "")]
	public string Foot_Left { get; set; }

	[Data("Arm_Left", 0, "")]
	public string Arm_Left { get; set; }

	[Data("Hand_Left", 0, "")]
	public string Hand_Left { get; set; }

	[Data("Arm_Right", 0, "")]
	public string Arm_Right { get; set; }

	[Data("Hand_Right", 0, "")]
	public string Hand_Right { get; set; }

	[Data("Leg_Left", 0, "")]
	public string Leg_Left { get; set; }

	[Data("Leg_Right", 0, "")]
	public string Leg_Right { get; set; }

	[Data("Custom", 0, false)]
	public bool Custom { get; set; }

	[Data("GoalKeeper", 0, false)]
	public bool GoalKeeper { get; set; }

	/// <summary>
	/// Gender is the only member tagged with 1 instead of 0, and it defaults to GenderType.Male.
	/// </summary>
	[Data("Gender", 1, GenderType.Male)]
	public GenderType Gender { get; set; }
}

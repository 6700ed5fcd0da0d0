/*
 * Holds player settings as public fields in a subclass of SaveGameAppConfig; each field is tagged
 * with an attribute giving its name string, a number and a value of the field's type.
 */
using ElmeNex.Core.App.Config;
using ElmeNex.Core.Data.Attributes;

[DataClass("HSC", 0u, 9u)]
public class HeadSoccerConfig : SaveGameAppConfig
{
	[Data("FirstNotification", 0u, -1)]
	public int FirstNotification;

	[Data("SecondNotification", 0u, -1)]
	public int SecondNotification;

	[Data("ThirdNotification", 0u, -1)]
	public int ThirdNotification;

	[Data("FourthNotification", 0u, -1)]
	public int FourthNotification;

	/// <summary>
	/// This member is a nested ServerDataSave object, tagged with Child rather than Data.
	/// </summary>
	[Child("ServerData", 0u, false, false, false, false, false, false, "")]
	public ServerDataSave serverDataSave;

	[Data("CloudSavePermission", 1u, false)]
	public bool CloudSavePermission;

	[Data("CloudFeaturePopupTimesShown", 1u, 0)]
	public int CloudFeaturePopupTimesShown;

	[Data("UnsuccessfulCloudSave", 1u, 0)]
	public int UnsuccessfulCloudSave;

	[Data("HaveConflict", 1u, false)]
	public bool HaveConflict;

	[Data("PlayGamesAutologinEnabled", 7u, true)]
	public bool PlayGamesAutologinEnabled;
}

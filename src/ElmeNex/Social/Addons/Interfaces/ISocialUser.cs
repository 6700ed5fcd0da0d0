/*
 * Minimal social user: an addon type tag plus a settable id and name.
 */
namespace ElmeNex.Social.Addons.Interfaces
{
	public interface ISocialUser
	{
		string AddonType { get; }

		string UserID { get; set; }

		string Name { get; set; }
	}
}

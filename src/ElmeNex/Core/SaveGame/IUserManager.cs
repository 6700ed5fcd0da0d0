/*
 * Multi-user save management: users are keyed by ShortGuid and one of them is current; adding or
 * deleting a user takes a flag that chooses whether to save.
 */
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.SaveGame
{
	public interface IUserManager
	{
		bool IsMultiUserCapable { get; }

		UserData GetCurrentUser { get; }

		void AddNewUser(bool save);

		UserData SetCurrentUser(ShortGuid userId);

		ShortGuid[] GetUserIds();

		UserData GetUser(ShortGuid userId);

		void DelUser(ShortGuid userId, bool save);
	}
}

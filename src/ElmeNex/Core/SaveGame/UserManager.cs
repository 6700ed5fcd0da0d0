/*
 * Holds the app's user: the save keeps a single user (not multi-user capable), created as the user
 * data type the GameApp is configured with.
 */
using System;
using ElmeNex.Core.App;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.SaveGame
{
    public class UserManager : IUserManager
    {
        private readonly Type m_userType;
        private UserData m_current;

        public UserManager(Type userType)
        {
            m_userType = userType;
        }

        public bool IsMultiUserCapable
        {
            get { return false; }
        }

        public UserData GetCurrentUser
        {
            get { return m_current; }
        }

        /// <summary>
        /// Replaces the user with a new one, saving it if asked.
        /// </summary>
        public void AddNewUser(bool save)
        {
            UserData user = CreateUser();
            user.UserId = ShortGuid.NewGuid();
            SetUser(user);

            if (save)
            {
                GameApp.Instance.RequestSaveGame(null);
            }
        }

        public UserData SetCurrentUser(ShortGuid userId)
        {
            return GetUser(userId);
        }

        public ShortGuid[] GetUserIds()
        {
            return m_current != null ? new[] { m_current.UserId } : new ShortGuid[0];
        }

        public UserData GetUser(ShortGuid userId)
        {
            return m_current != null && m_current.UserId == userId ? m_current : null;
        }

        /// <summary>
        /// Deleting the user starts a new one.
        /// </summary>
        public void DelUser(ShortGuid userId, bool save)
        {
            if (GetUser(userId) != null)
            {
                AddNewUser(save);
            }
        }

        /// <summary>
        /// A new, unsaved instance of the user data type.
        /// </summary>
        public UserData CreateUser()
        {
            return (UserData)Activator.CreateInstance(m_userType);
        }

        internal void SetUser(UserData user)
        {
            m_current = user;
        }
    }
}

/*
 * Input for sending a Facebook message: a title, the text, an action type, an item id and the
 * friends who receive it.
 */
#region NameSpaces

using Facebook.Unity;
using ElmeNex.Social.Addons.Interfaces.Message;
using ElmeNex.Social.Facebook.SaveGame.Data;

#endregion

namespace ElmeNex.Social.Facebook.Addons.Data
{
    public class FacebookSendMessageData : ISendMessageData
    {
        #region Fields

        public string Title;
        public string Message;
        public OGActionType ActionType;
        public string ItemID;
        public FacebookFriendData[] SendToList;
        #endregion
        #region ISendMessageData Members
        public bool IsValid()
        {
            // Valid only when title, message and item id are non-empty and SendToList has at least
            // one entry; ActionType is not checked.
            return !(string.IsNullOrEmpty(Title) || string.IsNullOrEmpty(Message) || string.IsNullOrEmpty(ItemID) || SendToList == null || SendToList.Length == 0);
        }
        #endregion
    }
}

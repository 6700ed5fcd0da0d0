/*
 * Holds one Facebook message for the shared social layer, always tagged with the Facebook backend
 * token.
 */
using Facebook.Unity;
using ElmeNex.Social.Facebook.Addons;
using ElmeNex.Social.Addons.Interfaces.Friend;
using ElmeNex.Social.Addons.Interfaces.Message;

namespace ElmeNex.Social.Facebook.SaveGame.Data
{
    public class FacebookMessageData : ISocialMessage
    {
        public string AddonType { get { return FacebookBackendAddon.FACEBOOK_TOKEN; } }
        public string MessageID { get; set; }
        public bool IsInMessage { get; set; }
        public ISocialFriend Sender { get; set; }

        /// <summary>
        /// Facebook SDK action type and target object name of the message.
        /// </summary>
        public OGActionType ActionType;
        public string ObjectId;
        public string ObjectName;
        public string Body { get; set; }
    }
}

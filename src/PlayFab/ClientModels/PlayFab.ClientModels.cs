using System.Collections.Generic;
using PlayFab.Json;
using PlayFab.Internal;
using PlayFab;
using PlayFab.ClientModels;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// Retrieves the title-specific custom data for the user which is readable by the client
    /// </summary>
    public class GetUserDataRequest
    {
        /// <summary>
        /// Optional list of Data-keys to returns, along with all public data, for other player accounts.
        /// </summary>
        public List<string> Keys { get; set; }
        /// <summary>
        /// The account to retrieve data for. Note that data for other accounts that the local player doesn't have
        /// access to will simply be ignored in the result.
        /// </summary>
        public string PlayFabId { get; set; }
        /// <summary>
        /// The version that currently exists according to the caller. The call will return the data for all of the
        /// keys if the version in the system is greater than this.
        /// </summary>
        public int? IfChangedFromDataVersion { get; set; }
    }

    /// <summary>
    /// Result of requesting the title-specific custom data for the user which is readable by the client
    /// </summary>
    public class GetUserDataResult : PlayFabResultCommon
    {
        /// <summary>
        /// User specific custom data
        /// </summary>
        public Dictionary<string, UserDataRecord> Data { get; set; }
        /// <summary>
        /// Indicates the current version of the data that has been set. This is incremented with every set call for that
        /// type of data (read-only, internal, etc). This version can be provided in Get calls to find updated data.
        /// </summary>
        public uint DataVersion { get; set; }
    }
}

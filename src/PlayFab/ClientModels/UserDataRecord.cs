/*
 * Holds one user data entry: its value, when it last changed, and an optional permission.
 */
using System;

namespace PlayFab.ClientModels
{
    public class UserDataRecord
    {
        public string Value { get; set; }

        public DateTime LastUpdated { get; set; }

        public UserDataPermission? Permission { get; set; }
    }
}

/*
 * Unity asset holding one environment's PlayFab developer secret key and title id, both empty by
 * default.
 */
using UnityEngine;

namespace ElmeNex.Serializers.Playfab.Config
{
    [System.Serializable]
    public sealed class PlayfabEnvironmentConfig : ScriptableObject
    {
        public string DeveloperSecretKey = string.Empty;

        public string TitleID = string.Empty;
    }
}

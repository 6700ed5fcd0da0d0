/*
 * Unity asset holding PlayFab settings for each game environment, with lookups that return the
 * developer secret key or the title id for an environment.
 */
using ElmeNex.Core.Config;
using ElmeNex.Serializers.Playfab.Addons;
using UnityEngine;

namespace ElmeNex.Serializers.Playfab.Config
{
    public sealed class PlayfabGameConfig : ScriptableObject
    {
        [System.Serializable]
        public class DictionaryOfPlayfabEnvironmentConfig : SerializableDictionary<GameEnvironment, PlayfabEnvironmentConfig> { }
        public DictionaryOfPlayfabEnvironmentConfig Environments;

        /// <summary>
        /// An absent environment key or a null entry gives string.Empty instead of throwing;
        /// Environments itself must not be null.
        /// </summary>
        public string DeveloperSecretKey(GameEnvironment environment)
        {
            if (Environments.ContainsKey(environment) && Environments[environment] != null)
            {
                return Environments[environment].DeveloperSecretKey;
            }
            return string.Empty;
        }

        public string TitleID(GameEnvironment environment)
        {
            if (Environments.ContainsKey(environment) && Environments[environment] != null)
            {
                return Environments[environment].TitleID;
            }
            return string.Empty;
        }
        
    }
}

/*
 * Unity asset that maps each game environment to its Facebook settings and answers which app URL
 * to use for a given environment.
 */
#region NameSpaces

using System;
using ElmeNex.Core.Config;
using UnityEngine;

#endregion

namespace ElmeNex.Social.Facebook.Config
{
    public sealed class FacebookGameConfig : ScriptableObject
    {
        #region Declarations

        /// <summary>
        /// A [Serializable] concrete subclass of the generic dictionary, so the Environments field
        /// has a non-generic type.
        /// </summary>
        [Serializable]
        public class DictionaryOfFacebookEnvironmentConfig :
            SerializableDictionary<GameEnvironment, FacebookEnvironmentConfig>
        {
        }
        #endregion

        #region Fields
        public DictionaryOfFacebookEnvironmentConfig Environments;
        #endregion

        #region Methods

        /// <summary>
        /// Returns that environment's FacebookURL, or an empty string when the environment has no
        /// entry or a null entry. For example, a missing key yields an empty string and no
        /// exception.
        /// </summary>
        public string FacebookAppUrl(GameEnvironment environment)
        {
            if (Environments.ContainsKey(environment) && Environments[environment] != null)
            {
                return Environments[environment].FacebookURL;
            }

            return string.Empty;
        }

        #endregion
    }
}

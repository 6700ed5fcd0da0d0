/*
 * Unity asset that names one message item by name, id and locked flag.
 */
using System;
using UnityEngine;

namespace ElmeNex.Social.Facebook.Addons.Data
{
    [Serializable]
    public class FacebookMessageItemCfg : ScriptableObject
    {
        #region Fields
        public string Name;
	    public string Id;
	    public bool Locked;
        #endregion
    }
}

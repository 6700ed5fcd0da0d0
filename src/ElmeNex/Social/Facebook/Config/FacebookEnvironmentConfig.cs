/*
 * Asset holding the app's social SDK settings: app id, init flags, iOS URL suffix, app-link
 * schemes and the Android manifest path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElmeNex.Social.Facebook.Config
{
	[System.Serializable]
	public sealed class FacebookEnvironmentConfig : ScriptableObject
	{
		public const string DefaultAndroidManifestPath = "_Game_/Plugins/Android/AndroidManifest.xml";

		private const string DefaultNewNamespace = "New App";

		public string Namespace = DefaultNewNamespace;

		public string AppId = "0";
		public bool Cookie = true;
		public bool Logging = true;
		public bool Status = true;
		public bool Xfbml;
		public bool FrictionlessRequests = true;

		public string ChannelUrl => "/channel.html";
		/// <summary>
		/// Empty while Namespace is empty or still the "New App" default. Otherwise it is the
		/// canvas address built from Namespace, with a trailing slash.
		/// </summary>
		public string FacebookURL => string.IsNullOrEmpty(this.Namespace) || this.Namespace.Equals(DefaultNewNamespace) ? string.Empty : $"https://apps.facebook.com/{this.Namespace}/";

		public string IosURLSuffix = string.Empty;
		public List<string> AppLinkSchemes;

		public string AndroidManifestPath = DefaultAndroidManifestPath;

	}
}

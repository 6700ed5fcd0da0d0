/*
 * Addon settings holding an install id and a last update time; after default initialization, a
 * null or empty id resets the time to DateTime.MinValue.
 */
using ElmeNex.Core.Data.Attributes;
using System;

namespace ElmeNex.Core.Addons.Config
{
	[DataClass("SerializerADDONCFG", 1, 1)]
	public class SerializerAddonConfig : AddonConfig
	{
		[Data("InstallId", 1)]
		public string InstallId;

		[Data("LastUpdated", 1)]
		public DateTime LastUpdated;

		protected override void DefaultPostInitWithPropertiesCustom()
		{
			if (string.IsNullOrEmpty(InstallId))
			{
				LastUpdated = DateTime.MinValue;
			}
		}
	}
}

/*
 * Base data container for addon settings, tagged ADDONCFG.
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.Addons.Config
{
	[DataClass("ADDONCFG", 0, 0)]
	public class AddonConfig : DataContainer
	{
		public AddonConfig()
		{ }
	}
}

/*
 * Abstract base for saved addon user data; DeserializeLegacy returns true unless overridden.
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.SaveGame.Data
{
	[DataClass("AUD", 0, 0)]
	public abstract class AddonUserData : DataContainer
	{
		protected AddonUserData()
			: base()
		{ }

		public virtual bool DeserializeLegacy()
		{
			return true;
		}
	}
}

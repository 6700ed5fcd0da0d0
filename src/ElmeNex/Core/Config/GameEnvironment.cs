/*
 * Build environments; LIVE is zero and therefore the default value.
 */
namespace ElmeNex.Core.Config
{
	public enum GameEnvironment
	{
		LIVE = 0,
		QA = 1,
		Unlocked = 2,
		Development = 3,
		Testing = 4
	}
}

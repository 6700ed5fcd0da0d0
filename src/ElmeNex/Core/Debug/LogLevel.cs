/*
 * Log levels ordered by value from VERBOSE 0 to DISABLED 6, with ALWAYS just below DISABLED.
 */
namespace ElmeNex.Core.Debug
{
	public enum LogLevel
	{
		VERBOSE = 0,
		DEBUG = 1,
		INFO = 2,
		WARNING = 3,
		ERROR = 4,
		ALWAYS = 5,
		DISABLED = 6
	}
}

/*
 * Severity levels rising from Debug 1 to Critical 5; Undefined is zero.
 */
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined = 0,
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Critical = 5
	}
}

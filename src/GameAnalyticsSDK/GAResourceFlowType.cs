/*
 * Resource flow direction, where Source adds resources and Sink spends them; Undefined is zero.
 */
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Undefined = 0,
		Source = 1,
		Sink = 2
	}
}

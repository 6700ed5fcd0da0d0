/*
 * Stand-in for the Adjust SDK's event (analytics attribution): a token and an optional revenue, kept
 * for Adjust.TrackedEvents.
 */
namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public AdjustEvent(string eventToken)
        {
            EventToken = eventToken;
        }

        public string EventToken { get; private set; }

        public double? Revenue { get; private set; }

        public string Currency { get; private set; }

        public void setRevenue(double amount, string currency)
        {
            Revenue = amount;
            Currency = currency;
        }
    }
}

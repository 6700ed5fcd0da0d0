/*
 * Turns store purchases and two gameplay checkpoints into named events sent through
 * SingletonAnalyticsManager. SendPurchaseEvent maps a product ID to a tier token and a numeric
 * value. SendCheckpointEvent maps an AdjustEvent to its own token. Both methods are static, keep
 * no state and only pick constants to send.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class AdjustEventsHelper 
{

	public enum AdjustPurchase
	{
		Tier1,
		Tier2,
		Tier4,
		Tier5,
		Tier10,
		Tier20,
		Tier50
	}

	public enum AdjustEvent
	{
		CompletedLevel1
		,CompletedFirstInterstitial
	}

	private const string kAdjustTier1 = "ADJUST_EVENT_TOKEN_TIER1";
	private const string kAdjustTier2 = "ADJUST_EVENT_TOKEN_TIER2";
	private const string kAdjustTier4 = "ADJUST_EVENT_TOKEN_TIER4";
	private const string kAdjustTier5 = "ADJUST_EVENT_TOKEN_TIER5";
	private const string kAdjustTier10 = "ADJUST_EVENT_TOKEN_TIER10";
	private const string kAdjustTier20 = "ADJUST_EVENT_TOKEN_TIER20";
	private const string kAdjustTier50 = "ADJUST_EVENT_TOKEN_TIER50";

	private const string kAdjustLevel1 = "ADJUST_EVENT_TOKEN_LEVEL1";
	private const string kAdjustInterstitial = "ADJUST_EVENT_TOKEN_INTERSTITIAL";

	/// <summary>
	/// Each tier value is 0.7 times its tier number; for example, Tier20 is 0.7 × 20 = 14.
	/// </summary>
	private const float kAdjustTier1Value = 0.7f;
	private const float kAdjustTier2Value = 1.4f;
	private const float kAdjustTier4Value = 2.8f;
	private const float kAdjustTier5Value = 3.5f;
	private const float kAdjustTier10Value = 7f;
	private const float kAdjustTier20Value = 14f;
	private const float kAdjustTier50Value = 35f;

	// Coins
	private const string coins1 = "com.peltara.headsoccer.coins1_v3";
	private const string coins2 = "com.peltara.headsoccer.coins2_v3";
	private const string coins3 = "com.peltara.headsoccer.coins3_v3";
	private const string coins4 = "com.peltara.headsoccer.coins4_v3";
	private const string coins5 = "com.peltara.headsoccer.coins5_v3";
	// Gems
	private const string gems1 = "com.peltara.headsoccer.gems1_v3";
	private const string gems2 = "com.peltara.headsoccer.gems2_v3";
	private const string gems3 = "com.peltara.headsoccer.gems3_v3";
	private const string gems4 = "com.peltara.headsoccer.gems4_v3";
	private const string gems5 = "com.peltara.headsoccer.gems5_v3";
	// Other
	private const string doubleCoins = "com.peltara.headsoccer.doublecoins_v3";
	private const string removeAds = "com.peltara.headsoccer.removeads_v3";


    public static void SendPurchaseEvent(string productID, string transactionID = null)
    {
		string adjustEvent = string.Empty;
		double adjustValue = 0;

		// Matching coins and gems packs share a tier. For example, gems3 sends kAdjustTier10 with
		// value 7, and coins1 sends kAdjustTier2 with value 1.4.
		switch (productID)
		{
			case coins1:
			case gems1:
				adjustEvent = kAdjustTier2;
				adjustValue = kAdjustTier2Value;
				break;
			case coins2:
			case gems2:
				adjustEvent = kAdjustTier5;
				adjustValue = kAdjustTier5Value;
				break;
			case coins3:
			case gems3:
				adjustEvent = kAdjustTier10;
				adjustValue = kAdjustTier10Value;
				break;
			case coins4:
			case gems4:
				adjustEvent = kAdjustTier20;
				adjustValue = kAdjustTier20Value;
				break;
			case coins5:
			case gems5:
				adjustEvent = kAdjustTier50;
				adjustValue = kAdjustTier50Value;
				break;

			// Double Coins
			case doubleCoins:
				adjustEvent = kAdjustTier4;
				adjustValue = kAdjustTier4Value;
				break;

			// Remove Ads
			case removeAds:
				adjustEvent = kAdjustTier1;
				adjustValue = kAdjustTier1Value;
				break;

			// An unknown product ID leaves adjustEvent empty, so the check below sends nothing.
			default:
				break;
		}

		if (!string.IsNullOrEmpty(adjustEvent))
		{
			SingletonAnalyticsManager.Instance.SendAdjustPurchasedItem(adjustEvent, adjustValue);
		}
    }

    public static void SendCheckpointEvent(AdjustEvent eventToSend)
    {
		// Each AdjustEvent value sends its own token; with only two values defined, every call
		// sends exactly one event.
		if (eventToSend == AdjustEvent.CompletedFirstInterstitial)
		{
			SingletonAnalyticsManager.Instance.SendAdjustEvent(kAdjustInterstitial);
		}
		else if (eventToSend == AdjustEvent.CompletedLevel1)
		{
			SingletonAnalyticsManager.Instance.SendAdjustEvent(kAdjustLevel1);
		}
    }
}

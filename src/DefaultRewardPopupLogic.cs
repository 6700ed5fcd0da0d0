/*
 * Pays a one-off reward described by the window parameters. Before showing, it reads the currency
 * flag (index 5), the description (index 1) and the amount (index 2, parsed from a string), and
 * resets the accept guard. AcceptReward pays once and logs analytics chosen by currency and
 * description. It then sends a particle to the matching counter and goes back two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ElmeNex.Core.Utils;

public class DefaultRewardPopupLogic : WindowLogic
{
    private WindowViewConfiguration windowViewConfiguration;

    private bool   Gems;
    private int    amount;
    private string description;
    private bool   rewardAccepted;

    [SerializeField]
    private RectTransform prizeParticlesOrigin;
    [SerializeField]
    private RectTransform prizeParticlesMoneyEnd;
    [SerializeField]
    private RectTransform prizeParticlesGoldEnd;

    protected override void WindowPreShow(Window window, bool forward)
    {
        WindowViewConfiguration windowViewConfiguration = window.WindowViewConfigurator.Configuration;
        Gems          = (bool)windowViewConfiguration.parameters[5];
        description   = windowViewConfiguration.parameters[1] as string;
        // Parameter 2 must be a string holding an integer, or int.Parse throws.
        amount        = int.Parse(windowViewConfiguration.parameters[2] as string);
        rewardAccepted = false;
    }

    public void AcceptReward()
    {
        // Guards against repeated taps during the two-second wait, so the reward is paid at most
        // once per show.
        if (rewardAccepted)
            return;
        rewardAccepted = true;
        // A true Gems flag pays Gold, otherwise it pays Money.
        Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, (Gems ? Currency.Gold : Currency.Money), amount, CurrencyContext.NoIAP);

        AssetData particle;
        RectTransform end;

        if(Gems)
        {
            // The analytics event depends on the description text. If it equals the localised
            // "HEREISYOURCOINS" string, the reward is logged as social; any other text is logged
            // as a default free reward.
            if(description == Localization.Get("HEREISYOURCOINS"))
            {
                Singleton<SingletonAnalyticsManager>.Instance.ResourceSocial(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, amount, "Everyplay_Share");
            }
            else
            {
                Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, amount, "Default");
            }
            particle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle();
            end = prizeParticlesGoldEnd;
        }
        else
        {
            // Likewise, a Money reward whose description equals the localised
            // "CHALLENGES_COMPLETED" text is logged against the user's team.
            if(description == Localization.Get("CHALLENGES_COMPLETED"))
            {
                Singleton<SingletonAnalyticsManager>.Instance.ResourceChallengeCompleted(SingletonAnalyticsManager.resourceCurrency.mainCurrency, amount, Singleton<Blackboard>.Instance.UserTeam.ID);
            }
            else
            {
                Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.mainCurrency, amount, "Default");
            }
            particle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle();
            end = prizeParticlesMoneyEnd;
        }

        Singleton<ParticleManager>.Instance.SpawnParticle(particle, prizeParticlesOrigin, end);


        StartCoroutine(GoBack());
    }

    private IEnumerator GoBack()
    {
        // Waits two seconds so the particle can play before the popup closes.
        yield return new WaitForSeconds(2.0f);

        Singleton<WindowManager>.Instance.Back(true);
    }
}

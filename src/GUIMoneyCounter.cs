/*
 * Shows the player's money and gold as whole numbers formatted for the user's language, and
 * animates them while the currency manager plays out a change. Start fills both labels from the
 * manager's current totals. After that, the manager drives the view through six events: a started,
 * updated and complete event for each currency. These trigger the win animation and sound, rewrite
 * the label with each value, and return to idle. A flag tracks the subscription, so repeated
 * enable, disable or destroy calls never attach or detach the handlers twice. ShowShop opens the
 * full shop popup and logs the visit.
 */
using UnityEngine;
using ElmeNex.Core.Utils;
using UnityEngine.UI;
using DG.Tweening;
using System.Globalization;

public class GUIMoneyCounter : MonoBehaviour
{
    [SerializeField]
    private Text moneyText;

    [SerializeField]
    private Text goldText;

    [SerializeField]
    private Animator MoneyAnimator;

    [SerializeField]
    private Animator GoldAnimator;

    [SerializeField]
    private ParticleSystem GoldParticle;

    //MONEY      
    [SerializeField]
    AudioClip moneyStartAudio;

    [SerializeField]
    AudioClip moneyLoopAudio;

    //GOLD      
    [SerializeField]
    AudioClip goldStartAudio;

    [SerializeField]
    AudioClip goldLoopAudio;

    /// <summary>
    /// Set only after all six handlers are attached, so unsubscribing detaches only what was
    /// attached and a second OnEnable does not stack handlers.
    /// </summary>
    bool subscribedToSingletonCurrencyManager;

    void Start()
    {
        this.Refresh();
    }

    void OnEnable()
    {
        this.SubscribeToSingletonCurrencyManager();
    }

    void OnDisable()
    {
        this.UnsubscribeToSingletonCurrencyManager();
    }

    private void SubscribeToSingletonCurrencyManager()
    {
        // When no manager exists yet, nothing is attached and the flag stays false, so the counter
        // gets no live updates until OnEnable runs again with a manager present.
        if (Singleton<SingletonCurrencyManager>.Instance != null && !this.subscribedToSingletonCurrencyManager)
        {
            Singleton<SingletonCurrencyManager>.Instance.OnGoldDisplayStarted += this.StartAnimatingGold;
            Singleton<SingletonCurrencyManager>.Instance.OnGoldDisplayUpdated += this.UpdateGold;
            Singleton<SingletonCurrencyManager>.Instance.OnGoldDisplayComplete += this.StopAnimatingGold;
            Singleton<SingletonCurrencyManager>.Instance.OnMoneyDisplayStarted += this.StartAnimatingMoney;
            Singleton<SingletonCurrencyManager>.Instance.OnMoneyDisplayUpdated += this.UpdateMoney;
            Singleton<SingletonCurrencyManager>.Instance.OnMoneyDisplayComplete += this.StopAnimatingMoney;

            this.subscribedToSingletonCurrencyManager = true;
        }
    }

    private void UnsubscribeToSingletonCurrencyManager()
    {
        // When IsInstanceValid is false, nothing is removed and the flag stays true.
        if (Singleton<SingletonCurrencyManager>.IsInstanceValid && this.subscribedToSingletonCurrencyManager)
        {
            Singleton<SingletonCurrencyManager>.Instance.OnGoldDisplayStarted -= this.StartAnimatingGold;
            Singleton<SingletonCurrencyManager>.Instance.OnGoldDisplayUpdated -= this.UpdateGold;
            Singleton<SingletonCurrencyManager>.Instance.OnGoldDisplayComplete -= this.StopAnimatingGold;
            Singleton<SingletonCurrencyManager>.Instance.OnMoneyDisplayStarted -= this.StartAnimatingMoney;
            Singleton<SingletonCurrencyManager>.Instance.OnMoneyDisplayUpdated -= this.UpdateMoney;
            Singleton<SingletonCurrencyManager>.Instance.OnMoneyDisplayComplete -= this.StopAnimatingMoney;

            this.subscribedToSingletonCurrencyManager = false;
        }
    }

    /// <summary>
    /// After OnDisable has already run, this call does nothing because the flag was cleared there.
    /// </summary>
    void OnDestroy()
    {
        this.UnsubscribeToSingletonCurrencyManager();
    }

    /// <summary>
    /// Maps the user's language setting to a culture name for number formatting. The match is exact
    /// and case-sensitive, and any other value falls back to en-US. For example, 1234567 with N0
    /// reads 1,234,567 under en-US and 1.234.567 under de-DE.
    /// </summary>
    string SpecificCulture()
    {
        string specificCulture;
        if (Singleton<Blackboard>.Instance.user.Language.Equals("ENGLISH"))
        {
            specificCulture = "en-US";
        }
        else if (Singleton<Blackboard>.Instance.user.Language.Equals("FRENCH"))
        {
            specificCulture = "fr-FR";
        }
        else if (Singleton<Blackboard>.Instance.user.Language.Equals("ITALIAN"))
        {
            specificCulture = "it-IT";
        }
        else if (Singleton<Blackboard>.Instance.user.Language.Equals("GERMAN"))
        {
            specificCulture = "de-DE";
        }
        else if (Singleton<Blackboard>.Instance.user.Language.Equals("SPANISH"))
        {
            specificCulture = "es-ES";
        }
        else
        {
            specificCulture = "en-US";
        }

        return specificCulture;
    }

    /// <summary>
    /// Called for each value the manager reports while counting gold, so the loop clip is started
    /// again on every update. A new culture object is created on each call.
    /// </summary>
    void UpdateGold(int gold)
    {
        if (this.goldText != null)
        {
            this.goldText.text = gold.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }
        
        if(this.goldLoopAudio != null)
            Singleton<SoundManager>.Instance.playSfx(goldLoopAudio, 1f, false); 
    }

    /// <summary>
    /// The money counterpart of UpdateGold: it rewrites the label and restarts the money loop clip
    /// on every reported value.
    /// </summary>
    void UpdateMoney(int money)
    {
        if (this.moneyText != null)
        {
            this.moneyText.text = money.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }

        if (this.moneyLoopAudio != null)
            Singleton<SoundManager>.Instance.playSfx(moneyLoopAudio, 1f, false);
    }

    /// <summary>
    /// Writes the manager's current totals straight to the labels, with no animation or sound, so
    /// they are correct before any display event arrives.
    /// </summary>
    void Refresh()
    {
        if (this.moneyText != null)
        {
            this.moneyText.text = Singleton<SingletonCurrencyManager>.Instance.Money.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }

        if (this.goldText != null)
        {
            this.goldText.text = Singleton<SingletonCurrencyManager>.Instance.Gold.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }
    }

    public void ShowShop()
    {
        // The popup is opened first and the analytics event is sent afterwards, once per call.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup, new WindowViewConfiguration(WindowContext.ShopFull, null));
        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopAccessInteractionEvent();
    }

    // ********************* begin animation section ********************************
    void StartAnimatingGold(int gold)
    {
        // GoldWin and Idle must match state names in the gold Animator's controller, or Play finds
        // no state to enter.
        this.GoldAnimator.Play("GoldWin");
        // Only gold has particles; the money side plays just its animator and sound.
        this.GoldParticle.Play();
        if (this.goldStartAudio != null)
            Singleton<SoundManager>.Instance.playSfx(goldStartAudio, 1f, false);
    }

    /// <summary>
    /// Returns the animator to Idle and stops the particles; the label keeps the last value written
    /// by UpdateGold.
    /// </summary>
    void StopAnimatingGold(int gold)
    {
        this.GoldAnimator.Play("Idle");
        this.GoldParticle.Stop();
    }

    /// <summary>
    /// The amount passed in is not used; the money label changes only through UpdateMoney.
    /// </summary>
    void StartAnimatingMoney(int gold)
    {
        this.MoneyAnimator.Play("MoneyWin");
        if (this.moneyStartAudio != null)
            Singleton<SoundManager>.Instance.playSfx(moneyStartAudio, 1f, false);
    }

    void StopAnimatingMoney(int money)
    {
        this.MoneyAnimator.Play("Idle");
    }
}

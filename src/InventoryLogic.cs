/*
 * Runs the skills and inventory window: it keeps five skill controllers, the player display and
 * the skill polygon in step with the selected player in the shared Blackboard, and turns button
 * presses into skill upgrades, popups or a match launch. WindowPreShow initialises the controllers
 * and attaches Blackboard and ParticleManager handlers; WindowPreHide detaches them, so the two
 * hooks must stay paired. An upgrade takes money or a free skill, calls the controller's
 * item.Use(), locks input, queues particles and checks for a level-up. The input lock is released
 * only when the ParticleManager reports that all particles have finished. Player sprites fade out
 * and in as the InventoryPopup goes to the background or returns.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using System;
using DebugTools;
using DG.Tweening;

/// <summary>
/// Window logic for the skills screen; the base WindowLogic calls the overridden lifecycle hooks,
/// and the public methods are the targets of UI buttons.
/// </summary>
public class InventoryLogic : WindowLogic
{
    /// <summary>
    /// Its isEquipmentLocked flag decides whether UnlockEquipmentForPlayer acts and whether
    /// GoToMatch and Back may leave; on show it also receives the user's kit when it is assigned.
    /// </summary>
    public PlayerLoader player;
    /**
     * GUI
     */

    [SerializeField] private GUIPlayerInfo guiPlayerInfo;

    /// <summary>
    /// Its sorting layer moves between Background and Foreground together with the player fade, so
    /// the lock icon hides and shows with the player sprites.
    /// </summary>
    [SerializeField] private Canvas LockIcon;

    /// <summary>
    /// Subscribed and unsubscribed together with the skill controllers; its improveButton gates the
    /// tutorial in WindowShown, and SetPowerupView refreshes it whenever the window returns to the
    /// foreground.
    /// </summary>
    [SerializeField] private PlayerDisplayer PlayerDisplayer;
    /// <summary>
    /// Only its child SpriteRenderers are used, as the targets of the fade in HidePlayer and
    /// ShowPlayer.
    /// </summary>
    [SerializeField] private PlayerRenderer PlayerRenderer;
    /// <summary>
    /// Joins the same Subscribe/Unsubscribe cycle as the controllers, so it follows player changes.
    /// </summary>
    [SerializeField] private PolygonGroupView PolygonSkills;

    /// <summary>
    /// Used as both the start and end point of the aura particle, so the aura plays in place over
    /// the player.
    /// </summary>
    [SerializeField] private RectTransform playerParticleRectTransform;
    /// <summary>
    /// Shows the video reward as "+N", where N is coinsReward; it is set on show and again after a
    /// level-up, because the reward depends on the level.
    /// </summary>
    [SerializeField] private Text VideoReward;

    /// <summary>
    /// Floors the entry of Constants.awardsFriendlyList at the user's current level; an entry of
    /// 37.8 would give 37 and the label "+37".
    /// </summary>
    private int coinsReward
    {
        get
        {
            return Mathf.FloorToInt(Constants.awardsFriendlyList[Singleton<Blackboard>.Instance.slot.UserLevel]);
        }
    }

    // Unseen Badge
    [SerializeField] private BadgeManager _unseenBadge;

    // Skill controllers
    [Header("SkillController")]
    [SerializeField] private SkillController speedController;
    /// <summary>
    /// The controllers are initialised on every pre-show and refreshed by UpdateControllers. Each
    /// controller's item.Use() is the step that actually applies an upgrade.
    /// </summary>
    [SerializeField] private SkillController kickController;
    [SerializeField] private SkillController jumpController;
    [SerializeField] private SkillController dashController;
    [SerializeField] private SkillController powerUpController;

    // Stars
    [Header("Particle init tranforms")]
    [SerializeField] private RectTransform starSpeedParticleInit;
    /// <summary>
    /// Start points of the experience star particles, one per skill; every star flies to the shared
    /// starParticleEnd.
    /// </summary>
    [SerializeField] private RectTransform starJumpParticleInit;
    [SerializeField] private RectTransform starKickParticleInit;
    [SerializeField] private RectTransform starDashParticleInit;
    /// <summary>
    /// The power-up star start point, public unlike the other four.
    /// </summary>
    public RectTransform starPowerUpParticleInit;

    /// <summary>
    /// The common end point of all five star particle flights.
    /// </summary>
    public RectTransform starParticleEnd;


    // Skills particles transforms
    [Header("Skills Transforms")]
    [SerializeField] private RectTransform speedRectTransform;
    /// <summary>
    /// Each skill's transform serves as both start and end of its skill-text particle, so that
    /// effect plays on the skill's own row.
    /// </summary>
    [SerializeField] private RectTransform jumpRectTransform;
    [SerializeField] private RectTransform kickRectTransform;
    [SerializeField] private RectTransform dashRectTransform;
    [SerializeField] private RectTransform powerUpRectTransform;

    // Skills polygon particles transforms
    [Header("Skills Polygon Transforms")]
    [SerializeField] private RectTransform speedPolygonText;
    /// <summary>
    /// Anchors for the pentagon text particle of each skill, again used as both start and end.
    /// </summary>
    [SerializeField] private RectTransform jumpPolygonText;
    [SerializeField] private RectTransform kickPolygonText;
    [SerializeField] private RectTransform dashPolygonText;
    [SerializeField] private RectTransform powerUpPolygonText;


    // Other members
    private State state;
    /// <summary>
    /// The item whose preview is showing; the selector handlers and WindowPreHide call
    /// DiscardPreview on it before they replace or clear it.
    /// </summary>
    private InventoryItem currentItem;

    // Aura particle controller

    private ParticleUIController auraParticle;
    private ParticleUIController skillsTextParticle;
    private ParticleUIController skillsPentagonParticle;

    /*
     * State
     */

    protected override void WindowPreShow(Window window, bool forward)
    {
        // Each controller's Init runs before UpdateControllers and Subscribe use them later in
        // this method.
        base.WindowPreShow(window, forward);
        speedController.Init();
        kickController.Init();
        jumpController.Init();
        dashController.Init();
        powerUpController.Init();
        // We need to update the UI in case the users player changed
        Singleton<Blackboard>.Instance.OnUserPlayerChanged += UpdateControllers;
        // The handler removes the ImprovingSkill input lock that every Expand*Button adds, so
        // input stays locked until the queued particles end.
        Singleton<ParticleManager>.Instance.AllParticlesDidFinishEvent += InstanceOnAllParticlesDidFinishEvent;

        // Set on every show because UserLevel, which the reward is read from, may have changed
        // while the window was hidden.
        VideoReward.text = string.Format("+{0}", coinsReward);

        // Fills the controllers once with the current player's data; later changes arrive through
        // OnUserPlayerChanged.
        UpdateControllers();
        if (player != null)
        {
            // Dresses the player in the user's kit; nothing is dressed when no player is assigned.
            player.PlayerClothes(Singleton<Blackboard>.Instance.UserKit);
        }
        // Before a player change, the views drop the old player's data, and after it they
        // resubscribe, so OnUserPlayerChanged runs both UpdateControllers and Subscribe.
        // WindowPreHide removes all three handlers.
        Singleton<Blackboard>.Instance.OnPreUserPlayerChanged += Unsubscribe;
        Singleton<Blackboard>.Instance.OnUserPlayerChanged += Subscribe;
        // The first subscription is made by hand, since no change event fires for the player
        // already selected.
        Subscribe();
        if (_unseenBadge != null)
        {
            // The badge is optional; Init precedes Refresh whenever it is present.
            _unseenBadge.Init();
            _unseenBadge.Refresh();
        }
    }

    /// <summary>
    /// Public so that Blackboard's OnUserPlayerChanged can call it; it touches the same seven views
    /// as Unsubscribe, so any view added to one belongs in the other.
    /// </summary>
    public void Subscribe()
    {
        PlayerDisplayer.Subscribe();
        PolygonSkills.Subscribe();
        speedController.Subscribe();
        jumpController.Subscribe();
        kickController.Subscribe();
        dashController.Subscribe();
        powerUpController.Subscribe();
    }

    /// <summary>
    /// Runs on OnPreUserPlayerChanged and on every WindowPreHide, detaching the views before their
    /// player data changes or the window leaves.
    /// </summary>
    public void Unsubscribe()
    {
        PlayerDisplayer.Unsubscribe();
        PolygonSkills.Unsubscribe();
        speedController.Unsubscribe();
        jumpController.Unsubscribe();
        kickController.Unsubscribe();
        dashController.Unsubscribe();
        powerUpController.Unsubscribe();
    }

    void InstanceOnAllParticlesDidFinishEvent()
    {
        // Runs once ParticleManager reports that every spawned particle is done, which ends the
        // input lock taken for the upgrade.
        Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.ImprovingSkill);
    }

    public void ShowPowerUpSelector()
    {
        // Opens the selector and sends the interaction event; WindowShown calls this when the user
        // holds no power-up.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.PowerUpSelectionPopup);
        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendPowerUpInteractionEvent();
    }

    public void UnlockEquipmentForPlayer()
    {
        // Nothing happens unless the player's equipment is locked.
        if (player.isEquipmentLocked)
        {
            // By the end, the list holds three entries in order: localized text, a count as a
            // string, and the equipment index; the list grows past its initial capacity of 2.
            List<object> configuration = new List<object>(2);

            // Add needed trophies to upgrade
            switch (Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID])
            {
                // The switch reads the user's equipment index for the current team; index 1 opens
                // the popup only while SecondEquipmentUnlocked is false and otherwise returns
                // quietly.
                case 1:
                    if (Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked)
                    {
                        return;
                    }
                    else
                    {
                        configuration.Add(Localization.Get("UNLOCKSECONDCLOTHES"));
                        configuration.Add("40");
                    }
                    break;
                // Index 2 works the same way against ThirdEquipmentUnlocked.
                case 2:
                    if (Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked)
                    {
                        return;
                    }
                    else
                    {
                        configuration.Add(Localization.Get("UNLOCKTHIRDCLOTHES"));
                        configuration.Add("20");
                    }
                    break;
                // Any other index, 0 included, logs an error and opens no popup.
                default:
                    Debug.LogError("ERROR: Equipment to unlock isn't selected, equipmentUnlockingPlayer: " + Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID]);
                    return;
            }
            // Appends the index so the popup knows which equipment to unlock.
            configuration.Add(Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID]);
            WindowViewConfiguration config = new WindowViewConfiguration(configuration);
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockClothesPopup, config);
        }
    }

    public void GoToMatch()
    {
        // While the equipment is locked, the else branch shows CANT_CONTINUE and no match starts.
        if (!player.isEquipmentLocked)
        {
            // With a server threshold of 3, three or more losses in a row open the improve-skills
            // popup in place of the match; two losses go on to the match. Any upgrade resets the
            // counter in PostBarUpdatePopup.
            if (Singleton<Blackboard>.Instance.slot.ContinousLosedMatches >= Singleton<Blackboard>.Instance.config.serverDataSave.improveYourSkillsMessage)
            {
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.ImproveYourSkillsPopup);
            }
            else
            {
                // The team sent with the selected player is EditorPlayer.TeamId in TeamChallenge
                // mode and UserTeam.ID in every other mode.
                Singleton<SingletonAnalyticsManager>.Instance.DesignSelectedPlayer(Singleton<Blackboard>.Instance.userPlayerSelectedID.ToString(), Singleton<Blackboard>.Instance.gameMode.Equals(Blackboard.GameMode.TeamChallenge) ? Singleton<Blackboard>.Instance.EditorPlayer.TeamId : Singleton<Blackboard>.Instance.UserTeam.ID);
                // The target scene is set and the music fades before MatchLoader is opened.
                Singleton<Blackboard>.Instance.sceneToLoad = Blackboard.Scene.Game;
                Singleton<SoundManager>.Instance.fadeOutMusic();
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchLoader);
            }
        }
        else
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(new List<object>() { Localization.Get("CANT_CONTINUE"), Localization.Get("OK") }));
        }
    }

    protected override void WindowShown(Window window)
    {
        base.WindowShown(window);

        // Test if older version so that we don't allow increase skills
        if (Singleton<Blackboard>.Instance.slot.UsingLegacyExp)
        {
            // Display info message
            WindowViewConfiguration config = new WindowViewConfiguration(WindowContext.None, new List<object>() { Localization.Get("SKILLSLEGACY"), Localization.Get("OK") });
            // Legacy-experience slots get the info popup, and the power-up check is skipped; the
            // tutorial checks below still run.
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, config);
        }
        else
        {
            // A Power up has to be selected
            bool testIfPowerUpExists = false;
            // Queries the item database for inventory items tagged with the Power Up category.
            List<Tag> testTag = new List<Tag>() { new Tag("Type", "Inventory"), new Tag("Category", "Power Up") };
            InventoryItemID testID = new InventoryItemID(testTag);
            // The loop stops at the first compatible item the user holds more than zero of.
            List<InventoryItem> testCompatibleItems = Singleton<InventoryManager>.Instance.Database.GetCompatibleItems(testID, false);
            foreach (InventoryItem item in testCompatibleItems)
            {
                // Get the current selected item (if any) for this category
                InventoryItemDynamic itemDynamic = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(item.inventoryItemID);
                // A null entry means the user has never held that item.
                if (itemDynamic != null && (itemDynamic.Quantity() > 0))
                {
                    testIfPowerUpExists = true;
                    break;
                }
            }
            if (!testIfPowerUpExists)
            {
                // Show only every N matches played
                if (Singleton<Blackboard>.Instance.slot.MatchesPlayed % Singleton<Blackboard>.Instance.config.serverDataSave.improveYourSkillsMessage == 0)
                {
                    // The divisor is the same server threshold that GoToMatch compares losses
                    // against; with 5, the selector opens after 0, 5 or 10 matches but not after
                    // 7.
                    ShowPowerUpSelector();
                }
            }
        }

        // Tutorial
        // Show tutorial if
        // - Enabled
        // - Not finished
        // - Game Mode is diferent from tutorials
        if (!Singleton<Blackboard>.Instance.config.serverDataSave.TutorialEnabled ||
            Singleton<Blackboard>.Instance.slot.SkillImprovementTutorialCompleted ||
            Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Practice ||
            Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.None)
        {
            // No tutorial when it is disabled on the server, already completed, or in Practice or
            // None mode.
            return;
        }

        //// and improve button is enabled
        if (PlayerDisplayer.improveButton != null && !PlayerDisplayer.improveButton.IsActive())
        {
            // Only an existing but inactive improve button stops the tutorial; a missing button
            // does not.
            return;
        }

        // The configurator is an optional component on the same GameObject; without it the
        // tutorial is skipped.
        InventoryViewConfigurator configurator = GetComponent<InventoryViewConfigurator>();
        if (configurator == null)
        {
            return;
        }

        // ExpandSpeedButton turns this off again once the free tutorial upgrade has been used.
        configurator.EnableTutorial();
    }

    protected override void WindowOnBackground(Window window)
    {
        // Fades the player only when the window passed in is InventoryPopup; other windows leave
        // the sprites as they are.
        base.WindowOnBackground(window);
        if (window.WindowId == WindowId.InventoryPopup)
        {
            HidePlayer();
        }
    }

    protected override void WindowOnForeground(Window window)
    {
        base.WindowOnForeground(window);
        // Update the power up view
        PlayerDisplayer.SetPowerupView();

        // Coming back from InventoryPopup fades the player in and refreshes the unseen badge.
        if (window.WindowId == WindowId.InventoryPopup)
        {
            ShowPlayer();
            _unseenBadge.Refresh();
        }
    }

    /*
     * Events
     */

    private void InventorySelectorOnOnItemUpgraded(InventoryItem item)
    {
        // Clears the reference without calling DiscardPreview.
        currentItem = null;
        Debugger.LogVerbose("Inventory item selected: " + item.name);
    }

    private void InventorySelectorOnOnItemSelected(InventoryItem item)
    {
        // The old preview is dropped before the new item replaces it, so only one preview is live
        // at a time.
        DiscardCurrentPreview();

        currentItem = item;
        Debugger.LogVerbose("Inventory item selected: " + item.name);
    }

    private void DiscardCurrentPreview()
    {
        // With no item selected, nothing is discarded.
        if (currentItem != null)
        {
            currentItem.DiscardPreview();
        }
    }

    private void InventorySelectorOnOnCategorySelected(string category)
    {
        // A category change ends any preview and leaves no item selected.
        if (currentItem != null)
        {
            currentItem.DiscardPreview();
        }
        currentItem = null;
        Debugger.LogVerbose("Inventory category selected: " + category);
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
        base.WindowPreHide(window, forward);

        // If leaving, make sure no preview is active
        if (currentItem != null)
        {
            // Leaving the window drops the preview and the reference, so a later show starts with
            // no preview.
            currentItem.DiscardPreview();
            currentItem = null;
        }

        switch (window.WindowId)
        {
            case WindowId.ExchangeMoneyPopup:
            case WindowId.ShopPopup:
                DiscardCurrentPreview();
                break;
        }

        // Matches the Subscribe call in WindowPreShow; it runs on every pre-hide, whatever the
        // window.
        Unsubscribe();

        // Hide player only if inventory popup
        if (window.WindowId == WindowId.InventoryPopup)
        {
            // Only for InventoryPopup, the same rule as in WindowOnBackground.
            HidePlayer();
        }

        // IsInstanceValid is checked before Instance, so detaching is skipped when the singleton
        // is not valid.
        if (Singleton<Blackboard>.IsInstanceValid)
        {
            // Removes the three Blackboard handlers that WindowPreShow attached.
            Singleton<Blackboard>.Instance.OnUserPlayerChanged -= UpdateControllers;
            Singleton<Blackboard>.Instance.OnPreUserPlayerChanged -= Unsubscribe;
            Singleton<Blackboard>.Instance.OnUserPlayerChanged -= Subscribe;
        }

        if (Singleton<ParticleManager>.IsInstanceValid)
        {
            // Detached under its own validity check, apart from Blackboard.
            Singleton<ParticleManager>.Instance.AllParticlesDidFinishEvent -= InstanceOnAllParticlesDidFinishEvent;
        }
    }

    private void HidePlayer()
    {
        // Tweens every child sprite to white with zero alpha over 0.25 seconds, so any colour tint
        // is replaced, not just the alpha.
        SpriteRenderer[] spriteRenderer = PlayerRenderer.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer element in spriteRenderer)
        {
            element.DOColor(new Color(1f, 1f, 1f, 0f), 0.25f);
        }
        // Puts the lock icon on the Background layer along with the faded player.
        LockIcon.sortingLayerName = "Background";
    }

    private void ShowPlayer()
    {
        // The reverse fade takes 0.75 seconds and ends at opaque white.
        SpriteRenderer[] spriteRenderer = PlayerRenderer.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer element in spriteRenderer)
        {
            element.DOColor(new Color(1f, 1f, 1f, 1f), 0.75f);
        }
        // Brings the lock icon back to the Foreground layer.
        LockIcon.sortingLayerName = "Foreground";
    }

    public void PlaySkillVideo()
    {
        // ShowVideoRewardMessage is handed over as the callback for the Skills zone.
        Singleton<SingletonVideoAdsManager>.Instance.ShowVideo(VideoRequestZone.Skills, ShowVideoRewardMessage);
    }

    public void ExpandSpeedButton()
    {
        // The price table is indexed by current level, then by lowercase skill key; at level 2 it
        // reads skillPricesList[2]["speed"]. The price is read even for free or legacy upgrades
        // and goes to analytics either way.
        int price = Constants.skillPricesList[Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel]["speed"];
        // The upgrade goes ahead if a free speed skill remains, the slot uses legacy experience,
        // or the money covers the price; otherwise the exchange popup opens.
        if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Speed") || Singleton<Blackboard>.Instance.slot.UsingLegacyExp || Singleton<Blackboard>.Instance.slot.Money >= price)
        {
            // Money is taken only on the paid path, neither legacy nor free.
            if (!Singleton<Blackboard>.Instance.slot.UsingLegacyExp && !Singleton<Blackboard>.Instance.FreeSkillsRemaining("Speed"))
            {
                // Consume
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, price, CurrencyContext.NoIAP);
            }

            // A remaining free skill is consumed after the money check, so one press uses either
            // money or a free skill, never both.
            if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Speed"))
            {
                Singleton<Blackboard>.Instance.ConsumeFreeSkill("Speed");

                // Free skill usage for tutorial
                if (!Singleton<Blackboard>.Instance.slot.SkillImprovementTutorialCompleted && Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.None)
                {
                    // Among the five skills, only speed marks the tutorial complete; the flag is
                    // saved right away.
                    Singleton<Blackboard>.Instance.slot.SkillImprovementTutorialCompleted = true;
                    Singleton<Blackboard>.Instance.Save();

                    InventoryViewConfigurator configurator = GetComponent<InventoryViewConfigurator>();
                    if (configurator == null)
                    {
                        return;
                    }

                    // Undoes EnableTutorial from WindowShown.
                    configurator.DisableTutorial();
                }
            }

            //Do it
            speedController.item.Use();
            // The level is zero-padded to two digits, so level 4 is reported as "Speed04".
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, price, "Speed" + Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel.ToString("00"), Singleton<Blackboard>.Instance.UserPlayer.ID.ToString());

            //Update UI
            PostBarUpdatePopup();
            // Released by InstanceOnAllParticlesDidFinishEvent once the particles below have
            // finished.
            Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);

            // The rate is taken from the skill level and given for both of the last two arguments.
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetExperienceUpgradeParticle(), starSpeedParticleInit, starParticleEnd, GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel), GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel)));
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsTextUpgradeParticle(), speedRectTransform, speedRectTransform));

            // The aura particle used depends on whether the current window is Inventory or a
            // popup.
            if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.Inventory)
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            else
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraPopupParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsPentagonTextParticle(), speedPolygonText, speedPolygonText));
            // Plays the four queued particles in the order they were configured.
            Singleton<ParticleManager>.Instance.SpawnParticlesSequentially();

            // Set just before UpdateSpeed, which returns the state to Idle within the same call.
            state = State.Upgrading;
            UpdateSpeed(false);
        }
        else
        {
            ShowExchangePopup(price);
            return;
        }
    }

    /// <summary>
    /// Particle rate by level band: below 3 gives 2, 3 to 5 gives 5, 6 and 7 give 10, and 8 or more
    /// gives 15; level 4 returns 5. The starting value of 1 is always overwritten, and negative
    /// levels fall into the first band.
    /// </summary>
    private int GetExperienceParticlesRateForSkillUpgrade(int skillLevel) {
        int change = 1;
        if (skillLevel < 3) {
            change = 2;
        } else if (skillLevel < 6) {
            change = 5;
        } else if (skillLevel < 8) {
            change = 10;
        } else {
            change = 15;
        }
        return change;
    }

    public void ExpandKickButton()
    {
        // Same flow as ExpandSpeedButton with the "kick" price key, but the free kick upgrade does
        // not touch the tutorial.
        int price = Constants.skillPricesList[Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel]["kick"];
        if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Kick") || Singleton<Blackboard>.Instance.slot.UsingLegacyExp || Singleton<Blackboard>.Instance.slot.Money >= price)
        {
            if (!Singleton<Blackboard>.Instance.slot.UsingLegacyExp && !Singleton<Blackboard>.Instance.FreeSkillsRemaining("Kick"))
            {
                // Consume
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, price, CurrencyContext.NoIAP);
            }

            // As with speed, the free skill is consumed only on the non-paying path.
            if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Kick"))
            {
                Singleton<Blackboard>.Instance.ConsumeFreeSkill("Kick");
            }

            //Do it
            kickController.item.Use();
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, price, "Kick" + Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel.ToString("00"), Singleton<Blackboard>.Instance.UserPlayer.ID.ToString());

            //Update UI
            PostBarUpdatePopup();
            Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);

            // Starts from starKickParticleInit; the rest matches the speed effect sequence.
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetExperienceUpgradeParticle(), starKickParticleInit, starParticleEnd, GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel), GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel)));
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsTextUpgradeParticle(), kickRectTransform, kickRectTransform));
            if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.Inventory)
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            else
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraPopupParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsPentagonTextParticle(), kickPolygonText, kickPolygonText));
            Singleton<ParticleManager>.Instance.SpawnParticlesSequentially();
            state = State.Upgrading;
            UpdateKick(false);
        }
        else
        {
            ShowExchangePopup(price);
            return;
        }
    }

    public void ExpandJumpButton()
    {
        // Same upgrade flow keyed "jump" for the price and "Jump" for free skills.
        int price = Constants.skillPricesList[Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel]["jump"];
        if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Jump") || Singleton<Blackboard>.Instance.slot.UsingLegacyExp || Singleton<Blackboard>.Instance.slot.Money >= price)
        {
            if (!Singleton<Blackboard>.Instance.slot.UsingLegacyExp && !Singleton<Blackboard>.Instance.FreeSkillsRemaining("Jump"))
            {
                // Consume
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, price, CurrencyContext.NoIAP);
            }
            if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Jump"))
            {
                Singleton<Blackboard>.Instance.ConsumeFreeSkill("Jump");
            }
            //Do it
            jumpController.item.Use();
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, price, "Jump" + Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel.ToString("00"), Singleton<Blackboard>.Instance.UserPlayer.ID.ToString());
            
            //Update UI
            PostBarUpdatePopup();
            Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);

            // Starts from starJumpParticleInit.
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetExperienceUpgradeParticle(), starJumpParticleInit, starParticleEnd, GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel), GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel)));
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsTextUpgradeParticle(), jumpRectTransform, jumpRectTransform));
            if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.Inventory)
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            else
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraPopupParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsPentagonTextParticle(), jumpPolygonText, jumpPolygonText));

            Singleton<ParticleManager>.Instance.SpawnParticlesSequentially();
            state = State.Upgrading;
            UpdateJump(false);
        }
        else
        {
            ShowExchangePopup(price);
            return;
        }
    }

    public void ExpandDashButton()
    {
        // Same upgrade flow keyed "dash" for the price and "Dash" for free skills.
        int price = Constants.skillPricesList[Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel]["dash"];
        if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Dash") || Singleton<Blackboard>.Instance.slot.UsingLegacyExp || Singleton<Blackboard>.Instance.slot.Money >= price)
        {
            if (!Singleton<Blackboard>.Instance.slot.UsingLegacyExp && !Singleton<Blackboard>.Instance.FreeSkillsRemaining("Dash"))
            {
                // Consume
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, price, CurrencyContext.NoIAP);
            }

            if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Dash"))
            {
                Singleton<Blackboard>.Instance.ConsumeFreeSkill("Dash");
            }
            //Do it
            dashController.item.Use();
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, price, "Dash" + Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel.ToString("00"), Singleton<Blackboard>.Instance.UserPlayer.ID.ToString());
            
            //Update UI
            PostBarUpdatePopup();
            Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);

            // Starts from starDashParticleInit.
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetExperienceUpgradeParticle(), starDashParticleInit, starParticleEnd, GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel), GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel)));
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsTextUpgradeParticle(), dashRectTransform, dashRectTransform));
            if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.Inventory)
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            else
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraPopupParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsPentagonTextParticle(), dashPolygonText, dashPolygonText));
            Singleton<ParticleManager>.Instance.SpawnParticlesSequentially();
            
            state = State.Upgrading;
            UpdateDash(false);
        }
        else
        {
            ShowExchangePopup(price);
            return;
        }
    }

    public void ExpandPowerButton()
    {
        // The price key here is "power", while free skills use "Power Up" and analytics uses
        // "PowerUp"; all three spellings are expected by their separate lookups.
        int price = Constants.skillPricesList[Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel]["power"];
        if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Power Up") || Singleton<Blackboard>.Instance.slot.UsingLegacyExp || Singleton<Blackboard>.Instance.slot.Money >= price)
        {
            if (!Singleton<Blackboard>.Instance.slot.UsingLegacyExp && !Singleton<Blackboard>.Instance.FreeSkillsRemaining("Power Up"))
            {
                // Consume
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, price, CurrencyContext.NoIAP);
            }

            if (Singleton<Blackboard>.Instance.FreeSkillsRemaining("Power Up"))
            {
                Singleton<Blackboard>.Instance.ConsumeFreeSkill("Power Up");
            }
            //Do it
            powerUpController.item.Use();
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, price, "PowerUp" + Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel.ToString("00"), Singleton<Blackboard>.Instance.UserPlayer.ID.ToString());
            
            //Update UI
            PostBarUpdatePopup();
            Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.ImprovingSkill);

            // Starts from the public starPowerUpParticleInit.
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetExperienceUpgradeParticle(), starPowerUpParticleInit,  starParticleEnd, GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel), GetExperienceParticlesRateForSkillUpgrade(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel)));
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsTextUpgradeParticle(), powerUpRectTransform, powerUpRectTransform));
            if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.Inventory)
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            else
            {
                Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsUpgradePlayerAuraPopupParticle(), playerParticleRectTransform, playerParticleRectTransform));
            }
            Singleton<ParticleManager>.Instance.ConfigureParticle(new ParticleManager.ParticleData(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetSkillsPentagonTextParticle(), powerUpPolygonText, powerUpPolygonText));
            Singleton<ParticleManager>.Instance.SpawnParticlesSequentially();
            

            state = State.Upgrading;
            UpdatePowerUp(false);
        }
        else
        {
            ShowExchangePopup(price);
            return;
        }
    }

    private void UpdateControllers()
    {
        // Each controller gets its skill's level, the number of price rows as the level cap, its
        // price key and whether a free upgrade remains; with 10 price rows, every skill caps at
        // 10.
        speedController.UpdateController(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel, Constants.skillPricesList.Count, "speed", Singleton<Blackboard>.Instance.FreeSkillsRemaining("Speed"));
        kickController.UpdateController(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel, Constants.skillPricesList.Count, "kick", Singleton<Blackboard>.Instance.FreeSkillsRemaining("Kick"));
        jumpController.UpdateController(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel, Constants.skillPricesList.Count, "jump", Singleton<Blackboard>.Instance.FreeSkillsRemaining("Jump"));
        dashController.UpdateController(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel, Constants.skillPricesList.Count, "dash", Singleton<Blackboard>.Instance.FreeSkillsRemaining("Dash"));
        powerUpController.UpdateController(Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel, Constants.skillPricesList.Count, "power", Singleton<Blackboard>.Instance.FreeSkillsRemaining("Power Up"));
    }

    /// <summary>
    /// Public, and run by every upgrade right after the controller's item.Use().
    /// </summary>
    public void PostBarUpdatePopup()
    {
        // Any upgrade clears the consecutive-loss count that GoToMatch checks.
        Singleton<Blackboard>.Instance.slot.ContinousLosedMatches = 0;

        SendUnlockedTickToAnalytics();
        // Reports the slot's experience after the upgrade.
        Singleton<SingletonAnalyticsManager>.Instance.PlayerSkillLevel(Singleton<Blackboard>.Instance.slot.Experience);

        // Runs the level-up check; the Update* call that follows runs it again, but LastLevel
        // already matches by then, so the popup opens only once.
        UpdateUserLevel();
    }

    private void UpdateSpeed(bool effectsAfterBlink)
    {
        // Refreshes every controller, not just speed, because the price and free state of the
        // others can change too.
        UpdateControllers();
        state = State.Idle;

        UpdateUserLevel();
    }

    private void UpdateKick(bool effectsAfterBlink)
    {
        UpdateControllers();
        // Same refresh-then-idle sequence as UpdateSpeed.
        state = State.Idle;

        UpdateUserLevel();
    }

    private void UpdateJump(bool effectsAfterBlink)
    {
        // Same refresh-then-idle sequence as UpdateSpeed.
        UpdateControllers();
        state = State.Idle;

        UpdateUserLevel();
    }

    private void UpdateDash(bool effectsAfterBlink)
    {
        // Same refresh-then-idle sequence as UpdateSpeed.
        UpdateControllers();
        state = State.Idle;

        UpdateUserLevel();
    }

    private void UpdatePowerUp(bool effectsAfterBlink)
    {
        // Same refresh-then-idle sequence as UpdateSpeed.
        UpdateControllers();
        state = State.Idle;

        UpdateUserLevel();
    }

    private void ShowExchangePopup(int price)
    {
        List<object> config = new List<object>(1);
        // Passes the shortfall; a price of 500 with 320 money sends 180.
        config.Add(price - Singleton<Blackboard>.Instance.slot.Money);
        WindowViewConfiguration wv = new WindowViewConfiguration(WindowContext.ExchangeMoney, config);
        // Opened in the ExchangeMoney context; WindowPreHide discards previews when this popup is
        // the window passed in.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.ExchangeMoneyPopup, wv);
    }

    /*
     * Analytics
     */
    void SendUnlockedTickToAnalytics()
    {
    }

    /*
     * Effects
     */

    private void UpdateUserLevel()
    {
        //If level is up
        if (Singleton<Blackboard>.Instance.slot.LastLevel < Singleton<Blackboard>.Instance.slot.UserLevel)
        {
            // The popup gets the previous and new level as strings; a move from level 3 to 4 sends
            // "3" and "4", with the previous level computed as UserLevel - 1.
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.LevelUpPopup, new WindowViewConfiguration(WindowContext.LevelUp, new List<object>() { (Singleton<Blackboard>.Instance.slot.UserLevel - 1).ToString(), Singleton<Blackboard>.Instance.slot.UserLevel.ToString(), "5"}));
            // The same previous-level value is reported for both the cup and league unlock events.
            Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedCupDesign((Singleton<Blackboard>.Instance.slot.UserLevel - 1).ToString(), SingletonAnalyticsManager.UnlockMode.Play);
            Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedLeagueDesign((Singleton<Blackboard>.Instance.slot.UserLevel - 1).ToString(), SingletonAnalyticsManager.UnlockMode.Play);
            // Syncing LastLevel stops the same level-up from reopening the popup on the next call.
            Singleton<Blackboard>.Instance.slot.LastLevel = Singleton<Blackboard>.Instance.slot.UserLevel;

            // coinsReward is read from the new level, so the label is refreshed here.
            VideoReward.text = string.Format("+{0}", coinsReward);
        }

        if (guiPlayerInfo != null)
        {
            // The info panel is optional and refreshed on every call, levelled up or not.
            guiPlayerInfo.RefreshInformation(true);
        }
        // Fires on every call, so listeners hear about every upgrade, not just level-ups.
        Singleton<Blackboard>.Instance.OnUserSkillsUpdated.Invoke();
    }

    public void Back()
    {
        // Leaving is refused with CANT_CONTINUE while the equipment is locked; otherwise the
        // window manager goes back.
        if (player.isEquipmentLocked)
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(new List<object>() { Localization.Get("CANT_CONTINUE"), Localization.Get("OK") }));
        else
            Singleton<WindowManager>.Instance.Back(true);
    }

    /*
     *  Video Methods
     */

    // Video Successfully Played
    private void ShowVideoRewardMessage()
    {
        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendVideoRewardConversionEvent();
        // Opens the retry popup in the VideoRewardShop context, with the coin reward as a string
        // followed by two flags.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.RetryVideoPopup, new WindowViewConfiguration(WindowContext.VideoRewardShop, new List<object>() { coinsReward.ToString(),false,true }));
    }

    //Video not reproduced
    private void VideoNotWatched()
    {
        Debugger.LogInfo("Video not watched.");
    }

    /// <summary>
    /// Each Expand*Button sets Upgrading, and its Update* call sets Idle again before returning.
    /// </summary>
    enum State
    {
        Idle,
        Upgrading,
        Blinking
    }
}

/*
 * Opens a chest for one reward and grants it. EventRewardViewConfigurator passes the reward in
 * through SetReward. WindowPreShow then chooses the chest animation and labels by reward type,
 * spawns the open-chest particle and starts PlayAnimation. After a delay, PlayAnimation plays the
 * animation and calls Get on the reward, and for currency it flies a particle from the chest to
 * the money or gold counter. Hiding sets GameManager.RewardPopupShown when that singleton exists.
 */
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using DebugTools;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class EventRewardPopup : WindowLogic
{
    [SerializeField] private ChestController chest;
    [SerializeField] private RectTransform _chestRectTransform;
    [SerializeField] private RectTransform _moneyRectTransform;
    [SerializeField] private RectTransform _goldRectTransform;

    private const string ANIM_COINS = "OpenMoney";
    private const string ANIM_GOLD = "OpenGold";
    private const string ANIM_INVENTORY = "OpenComplemento";
    private const string ANIM_SKILL = "OpenHabilidad";

    private Animator chestAnimator;

    private AssetData particle;

    private RewardEditorModel _reward;

    public void SetReward(RewardEditorModel reward)
    {
        this._reward = reward;
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        // Without a reward no labels, particles or animation are set up.
        if (_reward == null)
            return;

        var rewardType = _reward.getType();

        // ANIM_COINS is the fallback for unlisted reward types; particle stays null unless the
        // reward is currency.
        string animToPlay = ANIM_COINS;
        particle = null;

        switch (rewardType)
        {
            case RewardType.COINS:
                // A coin equal to the Money currency name is soft money; any other coin value is
                // treated as gold.
                if (_reward.coin == Currency.Money.ToString())
                {
                    animToPlay = ANIM_COINS;
                    chest.SetAmount(_reward.amount);
                    particle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase
                        .GetCoinDirectionalParticle();
                }
                else
                {
                    animToPlay = ANIM_GOLD;
                    chest.SetAmount(_reward.amount);
                    particle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase
                        .GetGoldDirectionalParticle();
                }

                break;
            case RewardType.SKILLS:
                animToPlay = ANIM_SKILL;
                chest.SetSkill(_reward);
                break;
            case RewardType.ELEMENT_EDITOR:
                animToPlay = ANIM_INVENTORY;
                chest.SetInventory(_reward);
                break;
            case RewardType.POWER_UPS:
                animToPlay = ANIM_INVENTORY;
                chest.SetPowerUp(_reward);
                break;
        }

        var particleUIController = Singleton<ParticleManager>.Instance.SpawnParticle(
            Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetOpenChestParticle(), chest.GetComponent<RectTransform>(),
            chest.GetComponent<RectTransform>());
        particleUIController.transform.localPosition = Vector3.down * 75f;

        chestAnimator = chest.GetComponentInChildren<Animator>();
        StartCoroutine(PlayAnimation(animToPlay, _reward));
    }

    protected override void WindowHidden(Window window)
    {
        if (Singleton<GameManager>.IsInstanceValid)
            Singleton<GameManager>.Instance.RewardPopupShown = true;
    }


    IEnumerator PlayAnimation(string animationName, RewardEditorModel reward)
    {
        yield return new WaitForSeconds(0.3f);
        chestAnimator.Play(animationName);

        // Non-currency rewards are granted as the animation starts; currency waits 1.5 s more
        // before granting and launching the flight particle.
        if (particle == null)
        {
            reward.Get();
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        reward.Get();
        // Same Money test as in WindowPreShow, so the particle lands on the matching counter.
        var endPoint = reward.coin == Currency.Money.ToString() ? _moneyRectTransform : _goldRectTransform;
        Singleton<ParticleManager>.Instance.SpawnParticle(particle, _chestRectTransform, endPoint);
    }
}

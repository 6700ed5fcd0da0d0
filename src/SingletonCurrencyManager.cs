/*
 * Keeps both currency totals directly in the Blackboard save slot and persists them through Save
 * calls whose priority depends on the action. ModifyCurrency records the old total, applies the
 * change, then starts a delayed tween that moves the shown value to the new total while raising
 * Started, Updated and Complete events.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ElmeNex.Core.Utils;

public class SingletonCurrencyManager : PersistentSingleton<SingletonCurrencyManager>
{
	#region delegates
	public delegate void GoldDisplayDelegate(int gold);
	public event GoldDisplayDelegate OnGoldDisplayStarted;
	public event GoldDisplayDelegate OnGoldDisplayUpdated;
	public event GoldDisplayDelegate OnGoldDisplayComplete;
	public delegate void MoneyDisplayDelegate(int money);
	public event GoldDisplayDelegate OnMoneyDisplayStarted;
	public event MoneyDisplayDelegate OnMoneyDisplayUpdated;
	public event MoneyDisplayDelegate OnMoneyDisplayComplete;
	#endregion

	/// <summary>
	/// Shown values trail the real totals and are what listeners receive while a tween runs.
	/// </summary>
	private int _displayGold, _displayMoney;
	private float tweenTime = 1.5f;
	private Ease tweenEase = Ease.InOutQuad;

	public int Gold { 
		get { return Singleton<Blackboard>.Instance.slot.Gold; }
		private set { Singleton<Blackboard>.Instance.slot.Gold = value; }
	}
	public int Money { 
		get { return Singleton<Blackboard>.Instance.slot.Money; }
		private set { Singleton<Blackboard>.Instance.slot.Money = value; }
	}  
	private Tween _goldTween, _moneyTween;

	/// <summary>
	/// Must be started with StartCoroutine; waits the given seconds, then saves with the given
	/// severity.
	/// </summary>
	IEnumerator DelayedSave(float time, int severity){
		yield return new WaitForSeconds(time);
		Singleton<Blackboard>.Instance.Save(severity);
	}

	public void ModifyCurrency(CurrencyAction currencyAction, Currency currency, int quantity, CurrencyContext context = CurrencyContext.NoIAP){
		// Subtraction negates the amount, so quantity should be non-negative; totals are not
		// clamped at zero here.
		if(currencyAction == CurrencyAction.Substract) quantity = -quantity;
		switch(currency){
		case Currency.Gold:
			// Recorded before the change so the tween starts from the old total.
			_displayGold = Gold;
			Gold += quantity;
			UpdateGoldCounter();
			switch(currencyAction){
			case CurrencyAction.Add:
				// Gold gains save with 0 outside purchases and 2 for purchases; spending saves
				// with -1.
				if (context == CurrencyContext.NoIAP) {
					Singleton<Blackboard>.Instance.Save(0);
				} else {
					Singleton<Blackboard>.Instance.Save(2);
				}
				break;
			case CurrencyAction.Substract:
				Singleton<Blackboard>.Instance.Save(-1);
				break;
			}


			break;
		case Currency.Money:			
			_displayMoney = Money;
			Money += quantity;
			UpdateMoneyCounter();
			// Money saves with -1 whether added or spent, whatever the context.
			Singleton<Blackboard>.Instance.Save(-1);
			break;
		}
	}

	/// <summary>
	/// Rounds up: 250 gives 2, 200 gives 1, 0 gives 0.
	/// </summary>
	public int MoneyToGoldConversion(float money){
		return Mathf.CeilToInt(money / 200f);
	}

	/// <summary>
	/// Sends the real totals straight to the Updated listeners, with no animation.
	/// </summary>
	public void UpdateDisplays(){
		if(OnGoldDisplayUpdated != null) OnGoldDisplayUpdated(Gold);
		if(OnMoneyDisplayUpdated != null) OnMoneyDisplayUpdated(Money);
	}

	void UpdateGoldCounter(){
		// Waits 0.8 s, then eases over 1.5 s from _displayGold to the new Gold.
		if (_goldTween.IsActive()) _goldTween.Kill();
		_goldTween = DOTween
			.To(()=> _displayGold, x=> _displayGold = x, Gold, tweenTime)
			.SetEase(tweenEase)
			.OnStart(GoldTweenStart)
			.OnUpdate(GoldTweenStep)
			.OnComplete(GoldTweenComplete)
			.SetDelay(0.8f);
	}
	void UpdateMoneyCounter(){
		if (_moneyTween.IsActive()) _moneyTween.Kill();
		_moneyTween = DOTween
			.To(()=> _displayMoney, x=> _displayMoney = x, Money, tweenTime)
			.SetEase(tweenEase)
			.OnStart(MoneyTweenStart)
			.OnUpdate(MoneyTweenStep)
			.OnComplete(MoneyTweenComplete)
			.SetDelay(0.8f);
	}
	void GoldTweenStart(){
		if(OnGoldDisplayStarted != null) OnGoldDisplayStarted(_displayGold);
	}
	void GoldTweenComplete(){
		if(OnGoldDisplayComplete != null) OnGoldDisplayComplete(_displayGold);
	}
	void GoldTweenStep(){
		if(OnGoldDisplayUpdated != null) OnGoldDisplayUpdated(_displayGold);
	}
	void MoneyTweenStart(){
		if(OnMoneyDisplayStarted != null) OnMoneyDisplayStarted(_displayMoney);
	}
	void MoneyTweenStep(){
		if(OnMoneyDisplayUpdated != null) OnMoneyDisplayUpdated(_displayMoney);
	}
	void MoneyTweenComplete(){
		if(OnMoneyDisplayComplete != null) OnMoneyDisplayComplete(_displayMoney);
	}

	protected override void OnDestroy ()
	{
		// Stops the tweens so their callbacks do not run after this object is destroyed.
		_goldTween.Kill();
		_moneyTween.Kill();
		base.OnDestroy ();
	}
}

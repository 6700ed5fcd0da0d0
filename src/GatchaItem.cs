/*
 * Handles one gatcha capsule. A tap plays the open animation, locks its button, marks the
 * division's gatcha as received and shows the reward amount. Three seconds later it enables the
 * next button on the gatcha window. The money is credited in AddGatchaPrize, which GetItem does
 * not call.
 */
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class GatchaItem: MonoBehaviour {
	#region Params
	Animator animator;
	[SerializeField] GameObject gatcha;
	[SerializeField] GameObject reward;
	[SerializeField] Text rewardText;
	[SerializeField] AudioClip gatchaOpenAudioClip;
	#endregion

	#region Open
	/// <summary>
	/// Cached here because GetItem and DisableGatcha both play states on it.
	/// </summary>
	void Awake() {
		animator = GetComponent<Animator>();
	}

	public void GetItem() {
		animator.Play("Open");
		gameObject.GetComponent<Button>().interactable = false;

		Singleton<DivisionManager>.Instance.GatchaReceived = true;
		// The reward comes from the current division, so a reward of 50 shows "+50".
		rewardText.text = "+" + Singleton<DivisionManager>.Instance.CurrentDivision.gatchaReward.ToString();

		StartCoroutine(NavigateToNext());
		// Passing true includes inactive particle objects, which are switched on before they play.
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true)) {
			particle.gameObject.SetActive(true);
			particle.Play();
		}
	}

	public void AddGatchaPrize() {
		SingletonCurrencyManager.Instance.ModifyCurrency(
			CurrencyAction.Add,
			Currency.Money,
			Singleton<DivisionManager>.Instance.CurrentDivision.gatchaReward,
			CurrencyContext.NoIAP
		);
	}

	public void DisableGatcha() {
		this.animator.Play("Lock");
		gameObject.GetComponent<Button>().interactable = false;
	}

	IEnumerator NavigateToNext() {
		// Wait for the effect to be played
		yield return new WaitForSeconds(3f);

		// Only a Gatcha window logic can take the call. Any other current window after the wait
		// just logs an error.
		Gatcha currentGatching = WindowManager.Instance.CurrentWindow.WindowLogic as Gatcha;
		if (currentGatching != null) {
			currentGatching.EnableNextButton();
		} else {
			DG.Tweening.Core.Debugger.LogError("Current window is not Gatcha.");
		}
	}

	public void PlayGatchaOpenAudio() {
		if (gatchaOpenAudioClip != null) {
			SoundManager.Instance.playSfx(gatchaOpenAudioClip);
		}
	}
	#endregion
}

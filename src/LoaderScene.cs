/*
 * Runs a loading-screen window that fills a progress bar and, when an interstitial is due, tries
 * to show one before moving on to "Menu Scene". WindowPreShow resets the bar and prepares the ad
 * managers. WindowShown saves, animates the bar, schedules a delayed show attempt and subscribes
 * to ad events. The menu is loaded from one of several places: the end of the bar tween when no
 * interstitial is expected, the waiting timeout, a cache failure or a dismissed interstitial.
 * WindowPreHide unsubscribes and advances the interstitial counter, and WindowHidden plays menu
 * music and replaces an empty power-up selection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoaderScene : WindowLogic
{
	//Scene Elements
	public AudioClip MenuMusic;
	public Image loadingScrollBar;
	public RawImage officialApp;

	private float initialBarSize;

	/// <summary>
	/// True when MustShowAds() allows ads and the counter is a multiple of launchIntersitial. For
	/// example, with launchIntersitial 3, counters 0, 3 and 6 qualify. WindowPreHide increments the
	/// counter on each visit.
	/// </summary>
	private bool MustShowInterstitial =>
		Singleton<Blackboard>.Instance.MustShowAds() && Singleton<Blackboard>.Instance.slot.NumberTimesIntersitial %
		Singleton<Blackboard>.Instance.config.serverDataSave.launchIntersitial == 0;

	private const float timeToLoad = 3f;
	private const float INTERSTITIALTIMEOUT = 5f;
	private bool MaxWaitingTimeReached;
	/// <summary>
	/// Built once and reused, so the cache callbacks can stop the same timeout instance they
	/// started.
	/// </summary>
	private IEnumerator WaitingCoroutine;

	protected override void WindowPreShow(Window window, bool forward)
	{
		loadingScrollBar.fillAmount = 0;

		ManageOfficialAppImage();

		InitAds();
	}

	protected override void WindowShown(Window window)
	{
		Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("Start-LoaderScene");
		Singleton<Blackboard>.Instance.Save();
		Debug.Log("Scene to load: " + Singleton<Blackboard>.Instance.sceneToLoad);

		var delay = 1.5f;

		Debugger.LogInfo($"Will show interstitial after {delay} seconds");
		// This attempt only shows an ad that is already cached 1.5 seconds after the window
		// appears.
		StartCoroutine(ShowInterstitialWithDelay(delay));

		// Fills the bar from 0 to 1 over timeToLoad seconds. On completion it loads the menu only
		// when no interstitial is expected. Otherwise the ad callbacks or the timeout must change
		// the scene.
		DOTween.To(floatValue => loadingScrollBar.fillAmount = floatValue, loadingScrollBar.fillAmount, 1, timeToLoad)
			.OnComplete(() =>
			{
				if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tutorial || !MustShowInterstitial ||
				    Singleton<InternetManager>.Instance.internetStatus != InternetStatus.Online)
				{
					Debugger.LogInfo("[Iron Source] Going to Menu Scene...");
					SceneManager.LoadScene("Menu Scene");
				}
			});

		ShowAds();
	}

	protected override void WindowPreHide(Window window, bool forward)
	{
		UnsubscribeToAdsManagerEvents();
		// Advancing the counter here changes MustShowInterstitial for the next visit.
		Singleton<Blackboard>.Instance.slot.NumberTimesIntersitial++;
	}

	protected override void WindowHidden(Window window)
	{
		Singleton<SoundManager>.Instance.playMusic(MenuMusic);
		var selectedPowerUp = Singleton<Blackboard>.Instance.slot.SelectedPowerup;
		// Matches the selected power-up formatted as two digits, so 7 becomes "07". First throws
		// if no entry matches.
		var powerUpData = Constants.powerUpsDictionary.First(x => x["id"].Equals(selectedPowerUp.ToString("D2")));

		var tags = new List<Tag>
		{
			new Tag("Type", "Inventory"),
			new Tag("Category", "Power Up"),
			new Tag("Element", powerUpData["privateName"])
		};

		if (Singleton<Blackboard>.Instance.slot.GlobalInventory != null)
		{
			var powerUpInventory = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(tags);
			// A fallback is searched only when the selected power-up has none left.
			if (powerUpInventory.Quantity() == 0)
			{
				tags = new List<Tag>
				{
					new Tag("Type", "Inventory"),
					new Tag("Category", "Power Up")
				};

				var id = new InventoryItemID(tags);

				var items = Singleton<InventoryManager>.Instance.Database.GetCompatibleItems(id);

				// No break, so every owned item overwrites SelectedPowerup. The last one visited,
				// which is the first in the database list, wins.
				foreach (var item in Enumerable.Reverse(items))
				{
					var powerUpInInventory = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(item.inventoryItemID.Tags);
					if (powerUpInInventory != null && powerUpInInventory.Quantity() > 0)
					{
						// The Element tag is matched case-insensitively against privateName, and
						// the matching id string is parsed into the stored int.
						var powerUpElement = powerUpInInventory.Tags.First(tag => tag.Key == "Element").Value;
						var powerUp = Constants.powerUpsDictionary.First(powerup =>
							powerup["privateName"].Equals(powerUpElement, System.StringComparison.CurrentCultureIgnoreCase));

						var powerUpId = powerUp["id"];
						Singleton<Blackboard>.Instance.slot.SelectedPowerup = int.Parse(powerUpId);
					}
				}
			}
		}
	}

	private IEnumerator ShowInterstitialWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (Singleton<AdsManager>.Instance.AdsManagerState == AdsManager.States.Cached)
			Singleton<AdsManager>.Instance.ShowCachedInterstitial();
	}

	#region PRIVATE METHODS

	private void ManageOfficialAppImage()
	{
		officialApp.texture = Localization.LoadLocalizedImage("Splash.OfficialApp");
	}

	/// <summary>
	/// Video ads are initialized whenever the device is online. The interstitial manager is
	/// initialized only after the tutorial is completed and when an interstitial is due.
	/// </summary>
	private void InitAds()
	{
		if (Singleton<InternetManager>.Instance.internetStatus != InternetStatus.Online)
			return;

		if (!Singleton<SingletonVideoAdsManager>.Instance.Initialized)
			Singleton<SingletonVideoAdsManager>.Instance.Init();

		if (!Singleton<Blackboard>.Instance.slot.TutorialCompleted)
			return;

		if (MustShowInterstitial && Singleton<AdsManager>.Instance.AdsManagerState == AdsManager.States.NotInitialized)
			Singleton<AdsManager>.Instance.Init();
	}

	private void ShowAds()
	{
		if (!Singleton<Blackboard>.Instance.slot.TutorialCompleted)
			return;

		if (!MustShowInterstitial)
			return;

		// Subscriptions are made before Init or CacheInterstitial runs, so their results reach the
		// callbacks.
		Singleton<AdsManager>.Instance.CacheSucceeded += AdsManagerCacheSucceeded;
		Singleton<AdsManager>.Instance.CachedFailed += AdsManagerCacheFailed;
		Singleton<AdsManager>.Instance.OnShown += AdsManagerInterstitialShown;
		Singleton<AdsManager>.Instance.OnDismissed += AdsManagerInterstitialDismissed;

		switch (Singleton<AdsManager>.Instance.AdsManagerState)
		{
			case AdsManager.States.NotInitialized:
				Singleton<AdsManager>.Instance.Init();
				Singleton<AdsManager>.Instance.CacheInterstitial();
				break;
			case AdsManager.States.Cached:
				Debugger.LogInfo("[Iron Source] - Showing interstitial previously cached.");
				Singleton<AdsManager>.Instance.ShowCachedInterstitial();
				break;
			// In any other state, caching is requested and a timeout of InterstitialWaitingTime
			// seconds starts that loads the menu if nothing arrives. The NotInitialized branch
			// starts no timeout.
			default:
				Singleton<AdsManager>.Instance.CacheInterstitial();
				if (WaitingCoroutine == null)
					WaitingCoroutine = WaitForTheInterstitialToLoad();
				StartCoroutine(WaitingCoroutine);
				break;
		}
	}

	private IEnumerator WaitForTheInterstitialToLoad()
	{
		yield return new WaitForSeconds(Singleton<Blackboard>.Instance.config.serverDataSave.InterstitialWaitingTime);
		MaxWaitingTimeReached = true;
		Debugger.LogInfo(
			$"[Iron Source] Timeout reached after {Singleton<Blackboard>.Instance.config.serverDataSave.InterstitialWaitingTime} seconds. Going to Menu Scene...");
		SceneManager.LoadScene("Menu Scene");
	}

	private void UnsubscribeToAdsManagerEvents()
	{
		// Mirrors ShowAds, which only subscribes once the tutorial is completed.
		if (!Singleton<Blackboard>.Instance.slot.TutorialCompleted)
			return;

		if (Singleton<AdsManager>.IsInstanceValid)
		{
			Debugger.LogInfo("[Iron Source] Unsubscribing to AdsManager events.");
			Singleton<AdsManager>.Instance.CacheSucceeded -= AdsManagerCacheSucceeded;
			Singleton<AdsManager>.Instance.CachedFailed -= AdsManagerCacheFailed;
			Singleton<AdsManager>.Instance.OnShown -= AdsManagerInterstitialShown;
			Singleton<AdsManager>.Instance.OnDismissed -= AdsManagerInterstitialDismissed;
		}
	}

	#endregion

	#region ADS MANAGER CALLBACK

	private void AdsManagerCacheSucceeded()
	{
		if (!Singleton<Blackboard>.Instance.slot.TutorialCompleted)
			return;

		// A successful cache cancels the timeout and shows at once. ShowInterstitialWithDelay
		// still re-checks the Cached state.
		if (WaitingCoroutine != null)
			StopCoroutine(WaitingCoroutine);

		StartCoroutine(ShowInterstitialWithDelay(0));
	}

	private void AdsManagerCacheFailed(float time)
	{
		if (WaitingCoroutine != null)
			StopCoroutine(WaitingCoroutine);
		Debugger.LogInfo("[Iron Source] Going to Menu Scene...");
		SceneManager.LoadScene("Menu Scene");
	}

	private void AdsManagerInterstitialShown()
	{
		Singleton<Blackboard>.Instance.Save();
	}

	private void AdsManagerInterstitialDismissed()
	{
		Debugger.LogInfo("[Iron Source] Going to Menu Scene...");
		SceneManager.LoadScene("Menu Scene");
	}

	#endregion
}

/*
 * Handles the level-up popup. When shown, it unlocks the tournament and league for the new level,
 * grants a gold prize, plays gold particles and saves. The Facebook share button disables itself
 * and logs in with publish permissions if needed. It then captures the screen as a PNG and builds
 * a form holding that image and a level-up message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using ElmeNex.Core.Utils;
using UnityEngine;

public class LevelUpPopupLogic : WindowLogic
{
	public LevelUpPopupLogic()
	{
	}

	protected override void WindowShown(Window window)
	{
		// Unlocking and the prize come before Save, so both are written in the same save.
		this.UnlockCompetitions();
		this.AddPrize();
		LevelUpPopupViewConfigurator levelUpPopupViewConfigurator = Singleton<WindowManager>.Instance.CurrentPopup.WindowViewConfigurator as LevelUpPopupViewConfigurator;
		if (levelUpPopupViewConfigurator != null)
		{
			levelUpPopupViewConfigurator.ShowParticles();
		}
		Singleton<Blackboard>.Instance.Save(-1);
	}

	private void UnlockCompetitions()
	{
		// The index is UserLevel - 1, so UserLevel must be at least 1; reaching level 2 unlocks
		// the entries at index 1 in both lists.
		Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.UserLevel - 1].locked = false;
		Singleton<Blackboard>.Instance.slot.Leagues[Singleton<Blackboard>.Instance.slot.UserLevel - 1].locked = false;
	}

	private void AddPrize()
	{
		// The prize defaults to 5 gold. A third parameter, when present, must be a numeric string:
		// "10" grants 10 gold, and non-numeric text makes int.Parse throw.
		int prize = 5;
		if (this.Window.WindowViewConfigurator.Configuration.parameters.Count > 2)
		{
			prize = int.Parse(this.Window.WindowViewConfigurator.Configuration.parameters[2] as string);
		}
		Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Gold, prize, CurrencyContext.NoIAP);
		Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, prize, "LevelUp");
		// UserLevel equals 2 right after level 1 is finished, so that is when the level-1
		// checkpoint is sent to Adjust.
		if (Singleton<Blackboard>.Instance.slot.UserLevel == 2)
		{
			AdjustEventsHelper.SendCheckpointEvent(AdjustEventsHelper.AdjustEvent.CompletedLevel1);
		}
	}

	public void ShareByFacebook()
	{
		// Once set, sharingFB stays true for this instance, so further taps are ignored.
		if (this.sharingFB)
		{
			return;
		}
		LevelUpPopupViewConfigurator levelUpPopupViewConfigurator = this.Window.WindowViewConfigurator as LevelUpPopupViewConfigurator;
		if (levelUpPopupViewConfigurator != null)
		{
			levelUpPopupViewConfigurator.DisableFacebookButton();
		}
		this.sharingFB = true;
		Debug.Log("ShareByFacebook Level Up");
		Singleton<SoundManager>.Instance.playSfx("FX_Menu_Button");
		if (!FB.IsLoggedIn)
		{
			Debug.Log("FB: Logging in...");
			FB.LogInWithPublishPermissions(new List<string>
			{
				"publish_actions"
			}, new FacebookDelegate<ILoginResult>(this.AuthCallback));
		}
		else
		{
			Debug.Log("FB: Posting after loggin in...");
			this.postLinkToFacebook();
		}
	}

	private void AuthCallback(ILoginResult result)
	{
		// The login result is not inspected; FBLogged gets postLinkToFacebook as the action to
		// run.
		base.StartCoroutine(FacebookHelper.FBLogged(new Action(this.postLinkToFacebook), null));
	}

	private void postLinkToFacebook()
	{
		Singleton<SingletonAnalyticsManager>.Instance.DesignFacebookShare("LevelUp");
		base.StartCoroutine(this.TakeScreenshot());
	}

	private IEnumerator TakeScreenshot()
	{
		// ReadPixels must run after the frame has finished rendering, so capture waits for end of
		// frame.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		// Captures the full screen: on a 1920x1080 display the texture is 1920 by 1080 RGB24. It
		// is destroyed right after PNG encoding, since only the bytes are needed.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();
		Destroy(tex);
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "HeadSoccer.png");
		wwwForm.AddField("message", Singleton<SingletonAlertManager>.Instance.facebookMessageLevelUp());
		LevelUpPopupViewConfigurator viewConfigurator = this.Window.WindowViewConfigurator as LevelUpPopupViewConfigurator;
		if (viewConfigurator != null)
		{
			viewConfigurator.DisableFacebookButton();
		}
		yield break;
	}

	private bool sharingFB;
}

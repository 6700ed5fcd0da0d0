/*
 * A coroutine that polls FB.IsLoggedIn each frame for about five seconds. It then runs the
 * logged-in action, or the optional fallback if the login never arrived.
 */
using System;
using System.Collections;
using Facebook.Unity;
using UnityEngine;

public static class FacebookHelper
{
	public static IEnumerator FBLogged(Action action, Action notLoggedInAction = null)
	{
		float time = 0f;
		while (!FB.IsLoggedIn && time < 5f)
		{
			yield return null;
			time += Time.deltaTime;
		}
		if (FB.IsLoggedIn)
		{
			action();
		}
		else if (notLoggedInAction != null)
		{
			notLoggedInAction();
		}
	}
}

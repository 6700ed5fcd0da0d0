/*
 * Sets the GooglePlay sprite on the services button when enabled; when pressed, it starts a login
 * only if the user is neither authenticated nor logging in, then opens the leaderboard and reports
 * analytics.
 */
using ElmeNex.Core.Utils;
using ElmeNex.HeadSoccer.Social.Gaming;
using UnityEngine;
using UnityEngine.UI;

public class ButtonViewSwitcher : MonoBehaviour
{

    public Image GameServices;
    public Sprite GooglePlay;

    void OnEnable()
    {
        GameServices.sprite = GooglePlay;
    }

    public void GoToGameServices()
    {
        if (!SocialGamingFactory.Build().IsUserAuthenticated() && !SocialGamingFactory.Build().IsUserLoginIn())
        {
            SocialGamingFactory.Build().LoginToService();
        }
        SocialGamingFactory.Build().ShowLeaderBoard(string.Empty);
        Singleton<SingletonAnalyticsManager>.Instance.DesignGameCenter();
    }

}

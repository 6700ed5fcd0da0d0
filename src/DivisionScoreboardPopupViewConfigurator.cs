/*
 * Holds the scoreboard popup's scene references and starting scope for DivisionScoreboardPopup.
 * DynamicConfigure reads the leaderboard id from the first window parameter as a string, then
 * refreshes the scope buttons.
 */
using System;
using ArabicSupport;
using ElmeNex.Core.Properties;
using Com.ElmeNex.HeadSoccer.Controllers;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using DebugTools;

public class DivisionScoreboardPopupViewConfigurator : WindowViewConfigurator
{

    public int RowsPerPage;
    public GameObject LeaderboardRowObject;
    public Sprite GenericAvatar;
    public ScrollRect scrollRect;
    public RectTransform RowContainer;
    public GameObject LoadingPanel;

    [SerializeField] private Button GlobalButton;
    [SerializeField] private Button FriendsButton;

    public UserScope userScope;

    public string leaderboard { get; private set; }
    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        leaderboard = configuration.parameters[0] as string;
        RefreshButtons(userScope);
    }

    public void RefreshButtons(UserScope userScope)
    {
        // A button is interactable only while its scope is not the active one.
        GlobalButton.interactable = !userScope.Equals(UserScope.Global);
        FriendsButton.interactable = !userScope.Equals(UserScope.FriendsOnly);
    }
}

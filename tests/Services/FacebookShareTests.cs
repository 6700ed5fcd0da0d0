/*
 * The Facebook share button of the level-up popup (shown as a level gained shows it): it signs the local user in with the publish
 * permission, sends its analytics event once the login has answered and hides itself; a second press
 * does nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GameAnalyticsSDK;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    public class FacebookShareTests
    {
        [Fact]
        public void TheLevelUpShareSignsInAndSendsItsEventOnce()
        {
            StartWorld.StartAtMain();
            File.WriteAllText(StartWorld.DataFile("local_user.json"), "{\"id\": \"fb-3\", \"name\": \"Bea\"}");
            FB.LogOut();
            Blackboard.Instance.slot.LegacyExp = Blackboard.Instance.config.serverDataSave.LevelXP[1];
            WindowManager.Instance.NavigateTo(WindowId.LevelUpPopup, new WindowViewConfiguration(WindowContext.LevelUp, new List<object> { "1", "2", "5" }));
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.LevelUpPopup, 5), "at " + StartWorld.Popup);

            int sent = GameAnalytics.RecordedEvents.Count;
            StartWorld.Tap<LevelUpPopupLogic>("ShareByFacebook");
            Host.Run(0.5f);
            StartWorld.Tap<LevelUpPopupLogic>("ShareByFacebook");
            Host.Run(0.5f);

            Assert.True(FB.IsLoggedIn);
            Assert.Equal("fb-3", AccessToken.CurrentAccessToken.UserId);
            Assert.Single(GameAnalytics.RecordedEvents.Skip(sent), e => e.EventId == "Social:Share:LevelUp");
            FB.LogOut();
        }
    }
}

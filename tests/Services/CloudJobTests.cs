/*
 * The cloud save from the main menu: the cloud button and popup sign the local user in through
 * Facebook and PlayFab and, with the permission granted, upload the save; another install of the same
 * user downloads it (the cloud side being ahead) or, when neither side is ahead, lets the player choose
 * in the SaveConflictPopup, and then keeps the cloud save under its own install.
 */
using System;
using System.IO;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    public class CloudJobTests
    {
        /// <summary>A new install at the main menu with the local user set, not signed in.</summary>
        private static void Install()
        {
            FB.LogOut();
            StartWorld.StartAtMain();
            File.WriteAllText(StartWorld.DataFile("local_user.json"), "{\"id\": \"fb-7\", \"name\": \"Ann\"}");
        }

        /// <summary>The device online, as InternetManager finds it where its probe answers.</summary>
        private static void Online()
        {
            typeof(InternetManager).GetProperty("internetStatus").SetValue(Singleton<InternetManager>.Instance, InternetStatus.Online);
        }

        /// <summary>The cloud button, the Facebook connection and the permission, until the popups close.</summary>
        private static void ConnectAndGrant()
        {
            StartWorld.Tap<CloudButton>("ManageCloudSave");
            Assert.Equal(WindowId.CloudSavePopup, StartWorld.Popup);
            StartWorld.Tap<CloudSavePopup>("ConnectToFacebook");
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.CloudSavePopup, 5), "at " + StartWorld.Popup);
            StartWorld.Tap<CloudSavePopup>("PermissionGranted");
            Assert.True(Host.RunUntil(() => StartWorld.Popup != WindowId.CloudLoadingPopup && StartWorld.Popup != WindowId.CloudSavePopup, 5), "at " + StartWorld.Popup);
        }

        private static HeadSoccerSlot Progress(int won, int experience, int money)
        {
            HeadSoccerSlot slot = Blackboard.Instance.slot;
            for (int i = 0; i < won; i++)
            {
                slot.Leagues[i].won = true;
                slot.Tournaments[i].won = true;
            }
            slot.LegacyExp = experience;
            slot.Money = money;
            return slot;
        }

        /// <summary>On a backend of its own, a first install signs in, grants the permission and uploads its progress.</summary>
        private static void FirstInstallUploads()
        {
            Environment.SetEnvironmentVariable("PLAYFAB_DATA_PATH", Path.Combine(Path.GetTempPath(), "playfab-" + Guid.NewGuid().ToString("N")));
            Install();
            StartWorld.Tap<CloudButton>("ManageCloudSave");
            Assert.Equal(WindowId.InfoPopup, StartWorld.Popup);
            WindowManager.Instance.Back(true);
            Online();
            ConnectAndGrant();
            Progress(2, 300, 4321);
            StartWorld.Save();
        }

        private static void LeaveBackend()
        {
            FB.LogOut();
            Environment.SetEnvironmentVariable("PLAYFAB_DATA_PATH", null);
        }

        [Fact]
        public void TheSaveGoesToTheCloudAndComesBackOnAnotherInstall()
        {
            try
            {
                FirstInstallUploads();

                Install();
                Online();
                ConnectAndGrant();
                Assert.Equal(4321, Blackboard.Instance.slot.Money);
            }
            finally
            {
                LeaveBackend();
            }
        }

        [Fact]
        public void ARestartedInstallIsStillSignedInAndItsOwnCloudSaveIsNoConflict()
        {
            try
            {
                FirstInstallUploads();

                StartWorld.Restart();
                Assert.True(Host.RunUntil(() => PlayFabClientAPI.IsClientLoggedIn(), 5));
                Assert.Equal("fb-7", AccessToken.CurrentAccessToken.UserId);
                Online();
                StartWorld.Tap<CloudButton>("ManageCloudSave");
                StartWorld.Tap<CloudSavePopup>("ConnectToFacebook");
                Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.CloudSavePopup, 5), "at " + StartWorld.Popup);
                Assert.Equal(4321, Blackboard.Instance.slot.Money);
                Assert.False(Blackboard.Instance.config.HaveConflict);
            }
            finally
            {
                LeaveBackend();
            }
        }

        [Fact]
        public void AConflictIsLeftToThePlayerAndTheChoiceGoesUpUnderTheSecondInstall()
        {
            try
            {
                FirstInstallUploads();

                Install();
                HeadSoccerSlot local = Progress(0, 300, 99);
                local.PaidsInApp = true;
                StartWorld.Save();
                Online();
                ConnectAndGrant();
                Assert.Equal(WindowId.SaveConflictPopup, StartWorld.Popup);
                StartWorld.Tap<SaveConflictPopup>("SelectSaveGameB");
                StartWorld.Tap<SaveConflictPopup>("Confirm");
                Assert.True(Host.RunUntil(() => Blackboard.Instance.slot.Money == 4321, 5));
                Assert.Equal(WindowId.None, StartWorld.Popup);
                Assert.True(Blackboard.Instance.slot.PaidsInApp);

                StartWorld.Save();
                Host.Run(1);
                Assert.False(Blackboard.Instance.config.HaveConflict);
                string record = null;
                PlayFabClientAPI.GetUserData(new GetUserDataRequest(), r => record = r.Data["Data0"].Value, e => { });
                Assert.True(Host.RunUntil(() => record != null, 1));
                Assert.StartsWith(GameApp.Instance.AppConfig.InstallID + "&", record);
            }
            finally
            {
                LeaveBackend();
            }
        }
    }
}

/*
 * The permission gate of the first scene: without a storage permission the game stays in it and
 * explains why (in the language file's words, else built-in English); closing the explanation asks
 * again, and once granted the game loads and goes on to the menu.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    /// <summary>
    /// Both tests start the first scene with a storage permission denied and read the explanation
    /// text from the live InfoPopupViewConfigurator's description.
    /// </summary>
    public class PermissionGateTests
    {
        [Fact]
        public void MissingStoragePermissionIsExplainedAndAskedAgainUntilGranted()
        {
            // Begin clears the denied set, so the denial has to be added after it and before
            // Restart; Restart(false) stops at the first scene instead of running on to the Main
            // window.
            StartWorld.Begin();
            UniAndroidPermission.Denied.Add(AndroidPermission.READ_EXTERNAL_STORAGE);
            StartWorld.Restart(false);
            Host.Run(0.5f);

            Assert.Equal("AndroidPermissionsChecker", StartWorld.Scene);
            Assert.Equal(WindowId.InfoPopup, StartWorld.Popup);
            Assert.Equal("The game needs permission to store your progress on this device. Please allow it.",
                UnityEngine.Object.FindObjectOfType<InfoPopupViewConfigurator>().description.text);

            // Closing the explanation should leave the checker's result at Repeat with the game
            // still in the first scene, so it asks again rather than going on.
            StartWorld.Tap<InfoPopup>("ClosePopup");
            Host.Run(0.2f);
            Assert.Equal(AndroidPermissionsAction.Repeat, UnityEngine.Object.FindObjectOfType<AndroidPermissionsChecker>().PermissionRequestResult);
            Assert.Equal("AndroidPermissionsChecker", StartWorld.Scene);

            // Clearing the denied set grants the permission; after the pause and resume cycle the
            // test expects the checker to find it and the game to move on to the ads loader scene.
            UniAndroidPermission.Denied.Clear();
            Host.Pause(true);
            Host.Pause(false);
            Host.Run(0.2f);
            Assert.Equal("Ads Loader Scene", StartWorld.Scene);
            StartWorld.RunUntilMain();
        }

        [Fact]
        public void LanguageFileWithoutTheTextFallsBackToBuiltInEnglish()
        {
            // Every resource file is copied into a unique temporary folder under the same relative
            // path, so the edit to English.txt below changes only this test's copy.
            string resources = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(resources, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            string english = Path.Combine(resources, "Languages", "Strings", "English.txt");
            // Dropping every line that starts with ANDROIDPERMISSION leaves the language file
            // without the text, so the popup must show the built-in English, which begins with the
            // product name.
            File.WriteAllLines(english, File.ReadAllLines(english).Where(line => !line.StartsWith("ANDROIDPERMISSION")));
            Environment.SetEnvironmentVariable("RESOURCES_PATH", resources);
            try
            {
                StartWorld.Begin();
                // This test denies the write permission, where the first test denied the read
                // permission.
                UniAndroidPermission.Denied.Add(AndroidPermission.WRITE_EXTERNAL_STORAGE);
                StartWorld.Restart(false);
                Host.Run(0.2f);
                Assert.StartsWith(Application.productName + " needs permission to save your game progress.",
                    UnityEngine.Object.FindObjectOfType<InfoPopupViewConfigurator>().description.text);
            }
            finally
            {
                // The finally block runs even when the assertion fails, so later tests read the
                // shipped resources again and the copied folder is removed.
                Environment.SetEnvironmentVariable("RESOURCES_PATH", null);
                Directory.Delete(resources, true);
            }
        }
    }
}

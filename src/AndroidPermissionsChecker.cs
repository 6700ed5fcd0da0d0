/*
 * Gates game start on the mandatory storage permissions: Awake checks them through the helper and
 * either loads the next scene or shows an explanation popup and listens for the helper's one
 * request result. Each return from pause checks again, so permissions granted in system settings
 * start loading on resume. The popup text comes from the language file for the device language,
 * with built-in English as a fallback. CheckPermissionsData turns a request result into an
 * AndroidPermissionsAction, which is stored in PermissionRequestResult.
 */
using DebugTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using ElmeNex.Core.Utils;

public class AndroidPermissionsChecker : MonoBehaviour
{
    public List<AndroidPermission> OptionalPermissionsToRequest = new List<AndroidPermission>();

    /// <summary>
    /// Only these permissions decide access; an empty list makes AccessGranted and
    /// CheckGrantedPermissions return true.
    /// </summary>
    public List<AndroidPermission> MandatoryPermissionsToRequest = new List<AndroidPermission> { AndroidPermission.WRITE_EXTERNAL_STORAGE, AndroidPermission.READ_EXTERNAL_STORAGE };

    public AndroidPermissionsHelper Helper;
    public AndroidPermissionsAction PermissionRequestResult;
    /// <summary>
    /// Set once the next scene load starts, so the load is never started twice when Awake and a
    /// resume both see access granted.
    /// </summary>
    private bool loadGameStarted;

    /// <summary>
    /// Startloadgame.
    /// </summary>
    private void StartLoadGame()
    {
        // With a popup open, the call only closes it and loads nothing; loading needs a later call
        // made with no popup showing.
        if (WindowManager.Instance.CurrentPopup != null)
        {
            WindowManager.Instance.Back(true);
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "AndroidPermissionsChecker" && !loadGameStarted)
            {
                loadGameStarted = true;
                SceneManager.LoadScene("Ads Loader Scene");
            }
            else
            {
                Debugger.LogWarning("[APC] - Won't load game in scene " + SceneManager.GetActiveScene().name + ". Previously started process: " + this.loadGameStarted);
            }
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected void Awake()
    {
        Debugger.LogInfo("[APC] - Awake");
        Debugger.Init(true, Debug.isDebugBuild, false);

        WindowManager.Instance.Init(WindowId.AndroidPermissions);

        // Helper must be set and initialised before AccessGranted, which calls its IsGranted.
        if (this.Helper == null)
        {
            this.Helper = FindObjectOfType<AndroidPermissionsHelper>();
        }

        this.Helper.Init();

        if (SceneManager.GetActiveScene().name == "AndroidPermissionsChecker")
        {
            if (!this.AccessGranted())
            {
                Debugger.LogInfo("[APC] - Access not granted.");
                // Subscribed only when a request may follow; the handler removes itself after the
                // first result.
                AndroidPermissionsHelper.OnPermissionsRequested += this.AndroidPermissionsHelperOnOnPermissionsRequested;

                this.ShowPermissionsPopup();
            }
            else
            {
                Debugger.LogInfo("[APC] - Access granted.");
                this.StartLoadGame();
            }
        }
    }

    /// <summary>
    /// Shows the permissions popup.
    /// </summary>
    private void ShowPermissionsPopup()
    {
        string permissionRequestText = this.GetPermissionRequestText();
        // An empty or missing localized text falls back to this English message.
        string textPopup = (!string.IsNullOrEmpty(permissionRequestText)) ? permissionRequestText : Application.productName + " needs permission to save your game progress. If you have previously selected ‘Always Deny’ you must accept it through System Preferences -> Applications -> HS Russia.";

        WindowManager.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.AndroidPermissions, new List<object> { textPopup }));
    }

    /// <summary>
    /// Gets the permission request text.
    /// </summary>
    /// <returns>The permission request text.</returns>
    private string GetPermissionRequestText()
    {
        string systemAppLanguage = this.GetSystemLanguage();

        // The name is the system language, such as "English", so the asset path becomes
        // "Languages/Strings/English"; no such asset gives an empty string.
        TextAsset textAsset = Resources.Load("Languages/Strings/" + systemAppLanguage) as TextAsset;
        if (textAsset == null)
        {
            return string.Empty;
        }

        // After "ANDROIDPERMISSION =" the class takes letters, digits, whitespace and non-word
        // characters except line breaks, so the match ends at the end of the line or at a
        // character outside it, such as an underscore.
        string inputString = @"ANDROIDPERMISSION\s+=\s+[A-Za-z0-9\p{L}\s\W-[\r\n]]+";
        string replaceString = @"ANDROIDPERMISSION\s+=\s+";
        Regex androidPermissionRegex = new Regex(inputString);
        Regex replacePermissionRegex = new Regex(replaceString);
        var androidPermissionMatch = androidPermissionRegex.Match(textAsset.text);

        // Removing the key prefix leaves only the value: "ANDROIDPERMISSION = Allow storage"
        // becomes "Allow storage". With no match, ToString gives an empty string, which selects
        // the fallback text.
        string request = replacePermissionRegex.Replace(androidPermissionMatch.ToString(), string.Empty);

        return request;
    }

    /// <summary>
    /// Gets the system language.
    /// </summary>
    /// <returns>The system language.</returns>
    private string GetSystemLanguage()
    {
        string systemAppLanguage = Application.systemLanguage.ToString();

        // Only an Unknown enum value queries Java; the result is then a language code such as
        // "en", and that code becomes the resource file name.
        if (systemAppLanguage.ToLower() == "unknown")
        {
            systemAppLanguage = this.GetSystemLanguageFromJNDI();
        }

        return systemAppLanguage;
    }

    /// <summary>
    /// Gets the system language from JNDI.
    /// </summary>
    /// <returns>The system language from J ND.</returns>
    private string GetSystemLanguageFromJNDI()
    {
        AndroidJavaClass locale = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject currentLocale = locale.CallStatic<AndroidJavaObject>("getDefault");

        return currentLocale.Call<string>("getLanguage");
    }

    /// <summary>
    /// Unsubscribes from the permissions requested event.
    /// </summary>
    protected void OnDestroy()
    {
        // Removes the handler if it never ran; removing a handler that is not subscribed does
        // nothing.
        AndroidPermissionsHelper.OnPermissionsRequested -= this.AndroidPermissionsHelperOnOnPermissionsRequested;
    }

    /// <summary>
    /// Androids the permissions helper on on permissions requested.
    /// </summary>
    /// <param name="androidPermissionRequestData">Android permission request data.</param>
    private void AndroidPermissionsHelperOnOnPermissionsRequested(AndroidPermissionsHelper.AndroidPermissionRequestData androidPermissionRequestData)
    {
        // Unsubscribing first means a later result never overwrites the stored action.
        AndroidPermissionsHelper.OnPermissionsRequested -= this.AndroidPermissionsHelperOnOnPermissionsRequested;
        this.PermissionRequestResult = this.CheckPermissionsData(androidPermissionRequestData);
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // Runs only on resume; when access is granted, StartLoadGame is called in any scene and
        // logs a warning outside the checker scene.
        if (!pauseStatus)
        {
            if (!this.AccessGranted())
            {
                if (SceneManager.GetActiveScene().name == "AndroidPermissionsChecker")
                {
                    this.ShowPermissionsPopup();
                }
            }
            else
            {
                this.StartLoadGame();
            }
        }
    }

    /// <summary>
    /// Accesses the granted.
    /// </summary>
    /// <returns><c>true</c>, if granted was accessed, <c>false</c> otherwise.</returns>
    private bool AccessGranted()
    {
        Debugger.LogInfo("[APC] - Checking access state...");

        bool actualAccessState = true;

        // Stops at the first mandatory permission not granted.
        foreach (AndroidPermission permissionToCheck in this.MandatoryPermissionsToRequest)
        {
            if (!this.Helper.IsGranted(permissionToCheck))
            {
                actualAccessState = false;

                break;
            }
        }

        Debugger.LogInfo("[APC] - Current access state " + actualAccessState);

        if (!actualAccessState)
        {
            return false;
        }
        else
        {
            // Granted access also sets the stored result, so it reads AccessGranted even without a
            // request event.
            this.PermissionRequestResult = AndroidPermissionsAction.AccessGranted;

            return true;
        }
    }

    /// <summary>
    /// Requests the permissions.
    /// </summary>
    public void RequestPermissions()
    {
        List<AndroidPermission> permissionsToRequest = new List<AndroidPermission>();

        // Mandatory permissions come first and optional ones follow; duplicates are not removed.
        if (this.MandatoryPermissionsToRequest != null && this.MandatoryPermissionsToRequest.Count > 0)
        {
            permissionsToRequest.AddRange(this.MandatoryPermissionsToRequest);
        }

        if (this.OptionalPermissionsToRequest != null && this.OptionalPermissionsToRequest.Count > 0)
        {
            permissionsToRequest.AddRange(this.OptionalPermissionsToRequest);
        }

        this.Helper.RequestPermissions(permissionsToRequest.ToArray());
    }

    /// <summary>
    /// Requests the mandatory permissions.
    /// </summary>
    public void RequestMandatoryPermissions()
    {
        this.Helper.RequestPermissions(this.MandatoryPermissionsToRequest.ToArray());
    }

    /// <summary>
    /// Checks the permissions data.
    /// </summary>
    /// <returns>The permissions data.</returns>
    /// <param name="permissionsRequestData">Permissions request data.</param>
    public AndroidPermissionsAction CheckPermissionsData(AndroidPermissionsHelper.AndroidPermissionRequestData permissionsRequestData)
    {
        if (permissionsRequestData != null)
        {
            // Already granted and newly granted permissions are merged into one list for the
            // all-granted test.
            List<AndroidPermission> grantedPermissions = permissionsRequestData.AlreadyGrantedPermissions;
            grantedPermissions.AddRange(permissionsRequestData.GrantedPermissions);

            // Checked in order: all mandatory granted gives AccessGranted; else any mandatory one
            // denied gives Repeat; else any mandatory one blocked gives ShowInstructions. With
            // mandatory {WRITE, READ}, granted {WRITE} and not granted {READ}, the result is
            // Repeat.
            if (this.CheckGrantedPermissions(grantedPermissions))
            {
                return AndroidPermissionsAction.AccessGranted;
            }
            else if (this.CheckNotGrantedPermissions(permissionsRequestData.NotGrantedPermissions))
            {
                return AndroidPermissionsAction.Repeat;
            }
            else if (this.CheckBlockedPermissions(permissionsRequestData.BlockedPermissions))
            {
                return AndroidPermissionsAction.ShowInstructions;
            }
        }

        // Null data, or a result matching none of the three cases, also gives AccessGranted.
        Debugger.LogInfo("[ANDROIDPERMISSION] - No mandatory permissions to check. Granting access.");
        return AndroidPermissionsAction.AccessGranted;
    }

    /// <summary>
    /// Checks the granted permissions.
    /// </summary>
    /// <returns><c>true</c>, if granted permissions were checked, <c>false</c> otherwise.</returns>
    /// <param name="permissions">Permissions.</param>
    public bool CheckGrantedPermissions(List<AndroidPermission> permissions)
    {
        if (permissions != null)
        {
            // True only when every mandatory permission appears in the list; optional ones are
            // ignored.
            return this.MandatoryPermissionsToRequest.All(p => permissions.Contains(p));
        }

        return false;
    }

    /// <summary>
    /// Checks the not granted permissions.
    /// </summary>
    /// <returns><c>true</c>, if not granted permissions were checked, <c>false</c> otherwise.</returns>
    /// <param name="permissions">Permissions.</param>
    public bool CheckNotGrantedPermissions(List<AndroidPermission> permissions)
    {
        if (permissions != null)
        {
            // Permissions in the list that are not mandatory never count.
            return permissions.Any(skipPermissions => this.MandatoryPermissionsToRequest.Contains(skipPermissions));
        }

        return false;
    }

    /// <summary>
    /// Checks the blocked permissions.
    /// </summary>
    /// <returns><c>true</c>, if blocked permissions were checked, <c>false</c> otherwise.</returns>
    /// <param name="permissions">Permissions.</param>
    public bool CheckBlockedPermissions(List<AndroidPermission> permissions)
    {
        if (permissions != null)
        {
            // Reached only after the granted and denied checks have failed.
            return permissions.Any(skipPermissions => this.MandatoryPermissionsToRequest.Contains(skipPermissions));
        }

        return false;
    }
}

/*
 * Requests Android runtime permissions through the UniAndroidPermission plugin and reports the
 * result through the static OnPermissionsRequested event. RequestPermissions builds a fresh
 * CurrentPermissionsData and splits the input into already granted permissions and ones still to
 * ask for. It hands only the second group to the plugin. The plugin's list response reaches the
 * handler subscribed in Awake, which sorts the results into granted, not granted and blocked. Each
 * path ends in NotifyRequestedPermissions, whose coroutine waits for a subscriber, fires the
 * event, then clears the data field.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DebugTools;

public class AndroidPermissionsHelper : MonoBehaviour
{
    public bool LogEnabled = false;
    /// <summary>
    /// Static, so every helper instance shares it; a notification is held back until at least one
    /// handler is attached.
    /// </summary>
    public static event System.Action<AndroidPermissionRequestData> OnPermissionsRequested;
    /// <summary>
    /// Holds the request in progress; RequestPermissions replaces it, and the notification
    /// coroutine and Init set it back to null.
    /// </summary>
    public AndroidPermissionRequestData CurrentPermissionsData;
    public bool IsInitialized { get; protected set; }
    public bool IsRequesting { get; protected set; }

    #region AndroidPermissionData
    /// <summary>
    /// Outcome of one request. The constructor leaves every list empty rather than null; the
    /// response handler replaces GrantedPermissions and NotGrantedPermissions with new lists and
    /// appends to BlockedPermissions.
    /// </summary>
    public class AndroidPermissionRequestData
    {
        public AndroidPermission[] RequestedPermissions;

        public List<AndroidPermission> FilteredPermissions;
        public List<AndroidPermission> AlreadyGrantedPermissions;
        public List<AndroidPermission> GrantedPermissions;
        public List<AndroidPermission> BlockedPermissions;
        public List<AndroidPermission> NotGrantedPermissions;

        public AndroidPermissionRequestData(AndroidPermission[] permissions)
        {
            RequestedPermissions        = permissions;
            FilteredPermissions         = new List<AndroidPermission>();
            AlreadyGrantedPermissions   = new List<AndroidPermission>();
            BlockedPermissions          = new List<AndroidPermission>();
            GrantedPermissions          = new List<AndroidPermission>();
            NotGrantedPermissions       = new List<AndroidPermission>();
        }

    }
    #endregion

    /// <summary>
    /// Resets state only on the first call or when forced; a forced reset drops any request data
    /// still held.
    /// </summary>
    public void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            Debugger.LogInfo("[ANDROIDPERMISSION] - Helper: Initializing...");
            this.IsInitialized      = true;
            this.IsRequesting       = false;
            this.CurrentPermissionsData = null;
        }
    }

    protected void Awake()
    {
        // Plugin responses reach this helper only through this subscription, since
        // RequestPermissions passes no callbacks.
        UniAndroidPermission.OnRequestPermissionListResponse += HandleOnRequestPermissionListResponse;
    }

    protected void OnDestroy()
    {
        StopAllCoroutines();
        UniAndroidPermission.OnRequestPermissionListResponse -= HandleOnRequestPermissionListResponse;
    }

    public bool IsGranted(AndroidPermission permission)
    {
        Debugger.LogInfo("[APC] - Checking permission " + permission);
        return UniAndroidPermission.IsPermitted(permission);
    }

    /// <summary>
    /// Example: asking for A and B while A is already granted puts A in AlreadyGrantedPermissions
    /// and sends only B to the plugin. If nothing is left to ask for, the plugin is not called and
    /// the notification starts at once. When the input is null or empty, CurrentPermissionsData is
    /// not replaced, so the event carries whatever the field already holds.
    /// </summary>
    public void RequestPermissions(params AndroidPermission[] permissions)
    {
        if (permissions != null && permissions.Length > 0)
        {
            this.IsRequesting           = true;
            // Must exist before FilterPermissions runs, because that method adds into its lists.
            this.CurrentPermissionsData = new AndroidPermissionRequestData(permissions);
            FilterPermissions(permissions);

            if (this.CurrentPermissionsData.FilteredPermissions != null && this.CurrentPermissionsData.FilteredPermissions.Count > 0)
            {
                if(LogEnabled)
                {
                    foreach (AndroidPermission p in this.CurrentPermissionsData.FilteredPermissions) Debugger.LogInfo("[AndroidPermissionHelper] FilteredPermissions: " + p);
                }

                UniAndroidPermission.RequestPremissionList(this.CurrentPermissionsData.FilteredPermissions.ToArray(), null, null);
            }
            else
            {
                Debugger.LogInfo("[ANDROIDPERMISSION] - No more permissions to ask for.");
                NotifyRequestedPermissions();
            }
        }
        else
        {
            Debugger.LogInfo("[ANDROIDPERMISSION] - No more permissions to ask for.");
            NotifyRequestedPermissions();
        }
    }

    /// <summary>
    /// Writes into CurrentPermissionsData, so it assumes RequestPermissions created that data
    /// before the response arrived. A null or empty list leaves the matching default list
    /// untouched; the notification runs either way.
    /// </summary>
    protected void HandleOnRequestPermissionListResponse(List<string> permittedList, List<string> notPermittedList)
    {
        //re-subscribe
        UniAndroidPermission.OnRequestPermissionListResponse += HandleOnRequestPermissionListResponse;

        if (LogEnabled)
        {
            Debugger.LogInfo("[AndroidPermissionsHelper] OnRequestPermissionListResponse");
        }
        if (permittedList != null && permittedList.Count > 0)
        {
            this.CurrentPermissionsData.GrantedPermissions = GetAndroidPermissionsFromStrings(permittedList);
            foreach (AndroidPermission p in this.CurrentPermissionsData.GrantedPermissions) Debugger.LogInfo("[ANDROIDPERMISSIONS] - Helper: Granted " + p);
        }

        if (notPermittedList != null && notPermittedList.Count > 0)
        {
            this.CurrentPermissionsData.NotGrantedPermissions = GetAndroidPermissionsFromStrings(notPermittedList);
            foreach (AndroidPermission p in this.CurrentPermissionsData.NotGrantedPermissions) Debugger.LogInfo("[ANDROIDPERMISSIONS] - Helper: Not granted " + p);

            if (this.CurrentPermissionsData.NotGrantedPermissions.Count > 0)
            {
                foreach (AndroidPermission p in this.CurrentPermissionsData.NotGrantedPermissions)
                {
                    // A denied permission for which the plugin reports that no rationale should be
                    // shown is also recorded as blocked.
                    if (!UniAndroidPermission.ShouldShowRequestPermissionRationale(p))
                    {
                        this.CurrentPermissionsData.BlockedPermissions.Add(p);
                    }
                }
            }
        }

        NotifyRequestedPermissions();
    }

    /// <summary>
    /// Sorts each permission by its current grant state; a permission listed twice is checked and
    /// added twice.
    /// </summary>
    protected void FilterPermissions(AndroidPermission[] permissions)
    {
        if (permissions != null && permissions.Length > 0)
        {
            foreach (AndroidPermission p in permissions)
            {
                if (IsGranted(p))
                    this.CurrentPermissionsData.AlreadyGrantedPermissions.Add(p);
                else
                    this.CurrentPermissionsData.FilteredPermissions.Add(p);
            }
        }
    }

    /// <summary>
    /// Skips null or empty strings; null or empty input yields an empty list, never null.
    /// </summary>
    protected List<AndroidPermission> GetAndroidPermissionsFromStrings(List<string> permissionStrings)
    {
        List<AndroidPermission> permissions = new List<AndroidPermission>();
        if (permissionStrings != null && permissionStrings.Count > 0)
        {
            foreach (string pString in permissionStrings)
            {
                if (!string.IsNullOrEmpty(pString))
                    permissions.Add(GetAndroidPermissionFromString(pString));
            }
        }
        return permissions;
    }

    /// <summary>
    /// Strips the android.permission. prefix and parses the rest as a member name, so
    /// android.permission.X becomes X; the match is case-sensitive. A parse failure is logged and
    /// WRITE_EXTERNAL_STORAGE is returned instead.
    /// </summary>
    protected AndroidPermission GetAndroidPermissionFromString(string permissionString)
    {
        AndroidPermission result = AndroidPermission.WRITE_EXTERNAL_STORAGE;
        try
        {
            result = (AndroidPermission)System.Enum.Parse(typeof(AndroidPermission), permissionString.Replace("android.permission.", string.Empty));
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
        }
        return result;
    }

    protected void NotifyRequestedPermissions()
    {
        if (LogEnabled)
        {
            Debug.Log("[AndroidPermissionsHelper] Notify Permissions Requested");
        }

        StartCoroutine(NotifyWhenListenersAvailable());
    }

    IEnumerator NotifyWhenListenersAvailable()
    {
        // An event with no handler is null, so invoking it before a subscriber exists would throw.
        yield return new WaitUntil(() =>
            OnPermissionsRequested != null
        );
        
        // IsRequesting is cleared before the handlers run. The field is nulled after they return,
        // but the handlers keep the object they received.
        this.IsRequesting = false;
        OnPermissionsRequested(this.CurrentPermissionsData);
        this.CurrentPermissionsData = null;
    }
}

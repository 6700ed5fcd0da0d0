/*
 * Initializes a permissions helper on wake, subscribes to its static completion event, requests
 * four fixed Android permissions on demand and logs each category of the result. A Requesting flag
 * blocks a new request until the event handler clears it, and the handler is unsubscribed when the
 * object is destroyed.
 */
using UnityEngine;

public class AndroidPermissionsTest : MonoBehaviour
	{
		public AndroidPermissionsHelper Helper;

		/// <summary>
		/// Set before a request and cleared only by the event handler, so if the event never fires,
		/// later calls do nothing.
		/// </summary>
		protected bool Requesting;

		public void Awake()
		{
			Helper.Init(false);
			// The event is static, so the handler must be removed on destruction or it would keep
			// being called on a destroyed instance.
			AndroidPermissionsHelper.OnPermissionsRequested += AndroidPermissionsHelper_OnPermissionsRequested;
		}

		/// <summary>
		/// Called from OnDestroy. Calling it again only repeats the removal, and removing a handler
		/// that is not subscribed has no effect.
		/// </summary>
		public void Destroy()
		{
			AndroidPermissionsHelper.OnPermissionsRequested -= AndroidPermissionsHelper_OnPermissionsRequested;
		}

		private void OnDestroy()
		{
			Destroy();
		}

		public void RequestPermissions()
		{
			if (Requesting == false)
			{
				Requesting = true;
				Helper.RequestPermissions(new AndroidPermission[]
				{
					AndroidPermission.WRITE_EXTERNAL_STORAGE,
					AndroidPermission.GET_ACCOUNTS,
					AndroidPermission.ACCESS_COARSE_LOCATION,
					AndroidPermission.ACCESS_FINE_LOCATION
				});
			}
		}

		void AndroidPermissionsHelper_OnPermissionsRequested(AndroidPermissionsHelper.AndroidPermissionRequestData permissionRequestData)
		{
			Debug.Log("[AndroidPermissionTest] OnPermissionRequested");

			// Cleared before the data is inspected, so a null payload still allows a new request.
			Requesting = false;

			// Each result list may be null and is then skipped.
			if (permissionRequestData != null)
			{
				if (permissionRequestData.RequestedPermissions != null)
				{
					foreach (var p in permissionRequestData.RequestedPermissions)
					{
						Debug.Log("[AndroidPermissionTest] Requested: " + p);
					}
				}
				if (permissionRequestData.FilteredPermissions != null)
				{
					foreach (var p in permissionRequestData.FilteredPermissions)
					{
						Debug.Log("[AndroidPermissionTest] Filtered: " + p);
					}
				}
				if (permissionRequestData.AlreadyGrantedPermissions != null)
				{
					foreach (var p in permissionRequestData.AlreadyGrantedPermissions)
					{
						Debug.Log("[AndroidPermissionTest] AlreadyGranted: " + p);
					}
				}
				if (permissionRequestData.BlockedPermissions != null)
				{
					foreach (var p in permissionRequestData.BlockedPermissions)
					{
						Debug.Log("[AndroidPermissionTest] Blocked: " + p);
					}
				}
				if (permissionRequestData.GrantedPermissions != null)
				{
					foreach (var p in permissionRequestData.GrantedPermissions)
					{
						Debug.Log("[AndroidPermissionTest] Granted: " + p);
					}
				}
				if (permissionRequestData.NotGrantedPermissions != null)
				{
					foreach (var p in permissionRequestData.NotGrantedPermissions)
					{
						Debug.Log("[AndroidPermissionTest] NotGranted: " + p);
					}
				}
			}
		}
	}

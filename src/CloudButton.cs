/*
 * Drives a cloud-save button. Awake destroys the button for users whose Hacker flag is set and
 * disables and fades it when cloud saving is off. Otherwise Awake fetches the Playfab login addon
 * and starts an asynchronous internet check. While cloud saving is on, LateUpdate recolours the
 * icon every frame from permission, login, connection and conflict state, and a press opens a
 * popup chosen by the current internet status.
 */
using System;
using DG.Tweening;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using ElmeNex.Serializers.Playfab.Addons;
using UnityEngine;
using UnityEngine.UI;

public class CloudButton : MonoBehaviour
{
    [SerializeField]
    private Image CloudImage;
    
    [SerializeField]
    private Button button;
    
    [SerializeField]
    private CanvasGroup canvasGroup;

    [Range(0,1)] [SerializeField]
    private float alphaDisabled;
    
    [SerializeField]
    public Color OkColor;
    
    [SerializeField]
    public Color conflictColor;
    
    [SerializeField]
    public Color NoInternetColor;
    
    [SerializeField]
    public Color NoUsedColor;
    
    public float ColorTransitionTime;
    private PlayfabLoginAddon playfab;

    public void ManageCloudSave()
    {
        // While the status is still Checking, a press does nothing, so the user has to tap again
        // once the check finishes.
        switch (Singleton<InternetManager>.Instance.internetStatus)
        {
            case InternetStatus.Offline:
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup,
                    new WindowViewConfiguration(
                        new System.Collections.Generic.List<object>() {Localization.Get("INTERNET_REQUIRED"), Localization.Get("OK")}));
                break;
            case InternetStatus.Online:

                //for in case the user gets fb permission from another app but had conflict in that moment
                if(Singleton<Blackboard>.Instance.config.CloudSavePermission &&
                   Singleton<Blackboard>.Instance.config.HaveConflict)
                {
                    // Permission plus an unresolved conflict reopens the cloud loading popup in
                    // the CloudLogin context instead of the save popup.
                    Singleton<WindowManager>.Instance.NavigateTo(WindowId.CloudLoadingPopup,
                        new WindowViewConfiguration(WindowContext.CloudLogin,
                            new System.Collections.Generic.List<object>() {Localization.Get("FACEBOOKLOGIN"), true}));
                }
                else
                {
                    Singleton<WindowManager>.Instance.NavigateTo(WindowId.CloudSavePopup);
                }
                
                break;
            case InternetStatus.Checking:
                break;
        }
        
        
    }

    /// <summary>
    /// Checks run in priority order: missing permission or no Playfab login beats offline, and
    /// offline beats conflict, so an online, logged-in user with a conflict gets conflictColor. The
    /// method reads playfab, which Awake sets only when cloud saving is enabled, the same flag
    /// LateUpdate checks first.
    /// </summary>
    public void CloudColor()
    {
        if(!Singleton<Blackboard>.Instance.config.CloudSavePermission || !playfab.IsLogged)
        {
            CloudImage.DOColor(NoUsedColor, ColorTransitionTime);
        }
        else if (Singleton<InternetManager>.Instance.internetStatus == InternetStatus.Offline)
        {
            CloudImage.DOColor(NoInternetColor, ColorTransitionTime);
        }
        else if (Singleton<Blackboard>.Instance.config.HaveConflict)
        {
            CloudImage.DOColor(conflictColor, ColorTransitionTime);
        }
        else
        {
            CloudImage.DOColor(OkColor, ColorTransitionTime);
        }
        
    }

    private void LateUpdate()
    {
        if (Singleton<Blackboard>.Instance.config.serverDataSave.CloudEnabled)
        {
            CloudColor();
        }
    }

    private void Awake()
    {
        if (Singleton<Blackboard>.Instance.user.Hacker.StoredValue)
        {
            Destroy(gameObject);
        }
        else if (Singleton<Blackboard>.Instance.config.serverDataSave.CloudEnabled)
        {
            playfab = GameApp.Instance.GetAddon<ILoginAddon>("Playfab") as PlayfabLoginAddon;
            Singleton<InternetManager>.Instance.CheckInternetConnectionAsync();
        }
        else
        {
            button.interactable = false;
            // alphaDisabled, limited to 0–1 in the inspector, fades the whole group to show that
            // the button is off.
            canvasGroup.alpha = alphaDisabled;
        }
        
        
    }
}

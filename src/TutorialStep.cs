/*
 * Represents one serializable tutorial step. Init either applies the step's InitialConditions
 * right away or first shows a localized info popup and applies them once that popup hides.
 * Completion only goes one way: MarkAsCompleted sets the flag and reports analytics, and after
 * that Init does nothing.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Utils;

[Serializable]
public class TutorialStep
{
    public int Number;
    public HSTutorialId.TutorialId Id;
    /// <summary>
    /// Read-only, so the flag can only be set through MarkAsCompleted.
    /// </summary>
    public bool Completed { get { return _completed; } }
    public UnityEngine.Events.UnityEvent InitialConditions;
    public UnityEngine.Events.UnityEvent Clean;
    public float DelayAfterEnd;
    public bool ShowInformationPopup;
    public string IPTitle;     
    public string IPMessage;
    public string IPButton;
    
    private bool _completed;
    
    public void Init()
    {
        // A completed step is never re-initialized.
        if (_completed)
        {
            return;
        }

        // Only a null message is excluded, so an empty IPMessage still shows the popup.
        if (ShowInformationPopup && IPMessage != null)
        {
            // Subscribes before NavigateTo so that the popup's hide event is not missed.
            WindowManager.Instance.OnWindowHidden += InstanceOnOnWindowHidden;
            string ipTitle = !string.IsNullOrEmpty(IPTitle)
                ? Localization.Get(IPTitle)
                : string.Empty;
            string ipMessage = Localization.Get(IPMessage);
            string ipButton = !string.IsNullOrEmpty(IPButton)
                ? Localization.Get(IPButton)
                : Localization.Get("OK");
            // The popup receives these values in this order: message, button, title.
            List<object> values = new List<object> { ipMessage, ipButton, ipTitle };
            WindowManager.Instance.NavigateTo(WindowId.InfoPopupTitle, new WindowViewConfiguration(WindowContext.FTUETutorial, values));
        }
        else
        {
            ApplyInitialConditions();
        }
    }

    private void ApplyInitialConditions()
    {
        
        // The null-conditional call covers a step built without an event.
        InitialConditions?.Invoke();

        // The analytics start event fires only once the initial conditions have been applied, so
        // with a popup it fires after the popup closes.
        Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepStart(Id.ToString());
    }

    private void InstanceOnOnWindowHidden(Window window)
    {
        // Other windows hiding are ignored, and the handler stays subscribed until the info popup
        // itself hides.
        if (window.WindowId != WindowId.InfoPopupTitle)
        {
            return;
        }
        
        ApplyInitialConditions();
        // Unsubscribing keeps later info popups from applying the conditions again.
        WindowManager.Instance.OnWindowHidden -= InstanceOnOnWindowHidden;
    }
    
    /// <summary>
    /// completionTime is passed only to analytics.
    /// </summary>
    public void MarkAsCompleted(float completionTime)
    {
        _completed = true;
        Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepEnd(Id.ToString(), completionTime);
    }

    public TutorialStep()
    {
        
    }

    public TutorialStep(int number, HSTutorialId.TutorialId id, UnityEngine.Events.UnityEvent initialConditions,
        float delayAfterEnd)
    {
        Number = number;
        Id = id;
        InitialConditions = initialConditions;
        DelayAfterEnd = delayAfterEnd;
    }
}

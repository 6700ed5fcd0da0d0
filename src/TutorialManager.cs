/*
 * Runs a list of tutorial steps one after another and times each one. Init runs once: it stops the
 * game's counter, sets the match to Playing and opens the intro info popup. Steps can be added
 * only after Init, and StartTutorial then starts the first one. Outside code reports a finished
 * step by id through CompletedStep. On a match, the step is cleaned, marked with its time, and
 * replaced after its DelayAfterEnd by the next step. After the last step, the manager raises
 * TutorialCompleted and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;

public class TutorialManager : MonoBehaviour
{
    private bool _initialized;
    private float _stepUptime;
    /// <summary>
    /// A single enumerator is used for every step. Stopping and restarting it resumes the same
    /// loop, which is why _stepUptime is reset separately.
    /// </summary>
    private IEnumerator _stepUptimeCounter;

    [SerializeField] 
    private TutorialStep _currentStep;

    [SerializeField]
    private RewardEditorModel _reward;

    [SerializeField] 
    private List<TutorialStep> _steps = new List<TutorialStep>();
    
    public RewardEditorModel Reward { get { return _reward; } set { _reward = value; } }
    public TutorialStep CurrentStep { get { return _currentStep; } }


    public delegate void TutorialCompletedDelegate();

    public event TutorialCompletedDelegate TutorialCompleted;
    
    public void Init()
    {
        // A repeat call does nothing. The other public methods ignore any call made before Init.
        if (_initialized)
        {
            return;
        }
        
        _initialized = true;
        _stepUptime = 0;
        _stepUptimeCounter = StepUptimeCounter();

        ApplyTutorialGeneralConditions(); //Manage FTUE Data
        
        showPopUpInfo();

    }

    public void AddStep(TutorialStep step)
    {
        if (!_initialized)
        {
            return;
        }
        
        _steps.Add(step);
    }

    public void StartTutorial()
    {
        if (!_initialized)
        {
            return;
        }

        // A current step whose Id is not None means the tutorial is already running, so a second
        // start does nothing.
        if (_currentStep != null && _currentStep.Id != HSTutorialId.TutorialId.None)
        {
            return;
        }

        _currentStep = _steps.FirstOrDefault();
        _currentStep.Init();
        StartCoroutine(_stepUptimeCounter);
    }

    public void CompletedStep(HSTutorialId.TutorialId stepId)
    {
        if (!_initialized)
        {
            return;
        }

        // A step that is already completed, or an id that doesn't match the current step, is
        // ignored, so duplicate or out-of-order reports can't advance the tutorial.
        if (_currentStep.Completed)
        {
            return;
        }
        
        if (_currentStep.Id == stepId)
        {
            CompleteCurrentStep();
        }
    }


    void CompleteCurrentStep()
    {
        if (!_initialized)
        {
            return;
        }

        Debugger.LogInfo(string.Format("Completed tutorial step {0} in {1} seconds.", _currentStep.Id, _stepUptime));
        _currentStep.Clean.Invoke();
        _currentStep.MarkAsCompleted(_stepUptime);

        // Timing stops before the delay, so DelayAfterEnd never counts toward the next step.
        StopCoroutine(_stepUptimeCounter);
        _stepUptime = 0;
        
        StartCoroutine(NextStep());
    }

    IEnumerator NextStep()
    {
        if (!_initialized)
        {
            yield return null;
        }

        yield return new WaitForSeconds(_currentStep.DelayAfterEnd);

        // The position is found by reference. With three steps, finishing index 2 gives 3, which
        // is not below Count, so the tutorial ends.
        int currentStepIndex = _steps.IndexOf(_currentStep);
        int nextStepIndex = currentStepIndex + 1;
        if (nextStepIndex < _steps.Count)
        {
            _currentStep = _steps[nextStepIndex];
            _currentStep.Init();
            StartCoroutine(_stepUptimeCounter);
        }
        else
        {
            if (TutorialCompleted != null)
            {
                TutorialCompleted.Invoke();
            }
            Destroy(this);
        }
    }

    IEnumerator StepUptimeCounter()
    {
        while (true)
        {
            // Adds each frame's delta at the end of the frame, so the total is in seconds.
            _stepUptime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    
    void showPopUpInfo()
    {
        //Navigate to Info PopUp - FTUE Use Only ******
        WindowViewConfiguration windowViewConfiguration = new WindowViewConfiguration(WindowContext.FTUETutorial, new List<object>
        {
            Localization.Get("FTUE_POPUP_INIT_TEXT"),           // <string>    arg1 
            Localization.Get("OK"),                             // <string>    arg2
            Localization.Get("FTUE_POPUP_INIT_TITLE")           // <string>    arg3
        });
        
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopupTitle, windowViewConfiguration);
    }
    
    void ApplyTutorialGeneralConditions()
    {
        Singleton<GameManager>.Instance.StopCounter();
        Singleton<GameManager>.Instance.matchState = GameManager.MatchEnum.Playing;
    }
}

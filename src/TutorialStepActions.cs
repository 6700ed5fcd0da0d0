/*
 * Defines the contract for tutorial step actions and three match tutorial steps: moving backward,
 * dashing backward and dashing forward. Each ApplyInitialConditions stops the counter, removes the
 * user's powerup, hides the right player and the ball, and then sets up the current window's
 * MatchGUIConfigurator with a localized label and a step animation. Clean returns the animator to
 * Idle, and FtueBackwards also destroys the spot it spawned. When the current window's
 * configurator is not a MatchGUIConfigurator, all HUD changes are skipped.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public abstract class TutorialStepActions : MonoBehaviour
{
	/// <summary>
	/// Sets the scene up for the step; Clean undoes the visual part afterwards.
	/// </summary>
	public abstract void ApplyInitialConditions();
	public abstract void Clean();
}

public class FtueBackwards : TutorialStepActions
{
    /// <summary>
    /// The spawned spot is kept so that Clean can destroy it.
    /// </summary>
    GameObject _leftSpotGo;
    
	/**
	 * Set initial conditions to start tutorial
	 */
	public override void ApplyInitialConditions ()
	{
        // Stop counter
        GameManager.Instance.StopCounter();
        GameManager.Instance.playerUserController.havePowerup = false;

        GameManager.Instance.rightPlayer.SetActive(false);
        GameManager.Instance.DisableBall();

        // Resources.Load returns null when the asset is missing. Because this happens before the
        // HUD setup, a missing spot skips all the HUD changes below.
        var left = Resources.Load("Left Spot");
        
        if (left == null)
            return;
        
        // Instantiate returns an Object, so the cast is needed to store it as a GameObject.
        _leftSpotGo = Instantiate(left) as GameObject;
		
		// Requires WindowManager to have a current window.
		MatchGUIConfigurator configurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator ;
		
		if (configurator == null)
			return;
		
		configurator.TutorialItems.SetActive (true);
		configurator.LeftPowerUpIcon.SetActive (false);
		configurator.RightPowerUpIcon.SetActive (false);
		configurator.PauseButton.SetActive (false);
		// Unlike the dash steps, this step also hides the scoreboard, the timer and the powerup
		// buttons.
		configurator.Scoreboard.SetActive(false);
		configurator.Timer.SetActive(false);
		configurator.LeftPowerUp.SetActive(false);
		configurator.RightPowerUp.SetActive(false);

		configurator.TutorialLabelText.gameObject.SetActive(true);
        // The background follows the label's activeSelf, which was just set to true.
        configurator.TutorialLabelTextBackground.SetActive(configurator.TutorialLabelText.gameObject.activeSelf);
		configurator.TutorialLabelText.text = Localization.Get("FTUE_ACTION_MOVE_LEFT_RIGHT");

		// The Animator on TutorialItems needs a state with this exact name.
		configurator.TutorialItems.GetComponent<Animator>().Play("BackwardStep");
	}

	/**
	 * Resets the tutorial animation and removes the spot
	 */
	public override void Clean()
	{
		MatchGUIConfigurator configurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator ;
		if (configurator != null)
			configurator.TutorialItems.GetComponent<Animator>().Play("Idle");

        // The field is null when ApplyInitialConditions returned before spawning, and Unity's null
        // check is also true for an already destroyed object.
        if (_leftSpotGo == null)
            return;
		
        Destroy(_leftSpotGo);
	}
}

/// <summary>
/// Works like FtueBackwards but spawns no spot and leaves the scoreboard, timer and powerup buttons
/// alone.
/// </summary>
public class FtueDashBackwards : TutorialStepActions
{
	/**
	 * Set initial conditions to start tutorial
	 */
	public override void ApplyInitialConditions ()
	{
	    
	    // Stop counter
	    GameManager.Instance.StopCounter();
	    GameManager.Instance.playerUserController.havePowerup = false;

	    GameManager.Instance.rightPlayer.SetActive(false);
	    GameManager.Instance.DisableBall();

        MatchGUIConfigurator configurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator ;
		
		if (configurator == null)
			return;
		
		configurator.TutorialItems.SetActive (true);
		configurator.LeftPowerUpIcon.SetActive (false);
		configurator.RightPowerUpIcon.SetActive (false);
		configurator.PauseButton.SetActive (false);

		configurator.TutorialLabelText.gameObject.SetActive(true);
		configurator.TutorialLabelTextBackground.SetActive(configurator.TutorialLabelText.gameObject.activeSelf);
		
		// Shows the sprint-left prompt in place of the move prompt.
		configurator.TutorialLabelText.text = Localization.Get("FTUE_ACTION_SPRINT_LEFT");
		configurator.TutorialItems.GetComponent<Animator>().Play("DashBackwardStep");
	}

	/**
	 * Resets the tutorial animation
	 */
	public override void Clean()
	{
		// Has only the animator to reset, since this step spawns nothing.
		MatchGUIConfigurator configurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator ;
		if (configurator != null)
			configurator.TutorialItems.GetComponent<Animator>().Play("Idle");
	}
}


/// <summary>
/// Like FtueDashBackwards, but it does not set TutorialItems active, so the animation plays on
/// TutorialItems in whatever active state it already has.
/// </summary>
public class FtueDashForward : TutorialStepActions
{
	/**
	 * Set initial conditions to start tutorial
	 */
	public override void ApplyInitialConditions ()
	{
	    
	    // Stop counter
	    GameManager.Instance.StopCounter();
	    GameManager.Instance.playerUserController.havePowerup = false;

	    GameManager.Instance.rightPlayer.SetActive(false);
	    GameManager.Instance.DisableBall();

        MatchGUIConfigurator configurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator ;
		
		if (configurator == null)
			return;
		
		configurator.LeftPowerUpIcon.SetActive (false);
		configurator.RightPowerUpIcon.SetActive (false);
		configurator.PauseButton.SetActive (false);
		
		configurator.TutorialLabelText.gameObject.SetActive(true);
		configurator.TutorialLabelTextBackground.SetActive(configurator.TutorialLabelText.gameObject.activeSelf);
		
		configurator.TutorialLabelText.text = Localization.Get("FTUE_ACTION_SPRINT_RIGHT");
		// The state name must match the Animator state exactly as spelled here.
		configurator.TutorialItems.GetComponent<Animator>().Play("DashFowardStep");
	}

	/**
	 * Resets the tutorial animation
	 */
	public override void Clean()
	{
		MatchGUIConfigurator configurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator ;
		if (configurator != null)
			configurator.TutorialItems.GetComponent<Animator>().Play("Idle");
	}
}

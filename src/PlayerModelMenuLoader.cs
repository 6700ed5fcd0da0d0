/*
 * Renders either the user's or the opponent's player from the Blackboard in the menu, chosen by
 * the opponent flag. The component re-renders whenever the Blackboard raises the matching changed
 * event. It subscribes in OnEnable and unsubscribes in OnDisable, each only when the Blackboard
 * singleton is valid, and Start draws the first render.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

/**
* Player model loader for the user or opponent player in the menu
*/
public class PlayerModelMenuLoader : MonoBehaviour 
{
    public PlayerRenderer PlayerRenderer;

    /// <summary>
    /// Chooses both the event and the player source, so it should not change while enabled, or
    /// OnDisable would unsubscribe from the wrong event.
    /// </summary>
    public bool opponent;

    /// <summary>
    /// Runs before Start, so the changed event is hooked before the first render.
    /// </summary>
    public void OnEnable()
    {
        if (!opponent)
        {
            // User player has a changed callback
            if (Singleton<Blackboard>.IsInstanceValid)
            {
                Singleton<Blackboard>.Instance.OnUserPlayerChanged += RenderPlayer;
            }
        }
        else
        {
            // Random player has a changed callback
            if (Singleton<Blackboard>.IsInstanceValid)
            {
                Singleton<Blackboard>.Instance.OnOpponentPlayerChanged += RenderPlayer;
            }
        }
    }

    /// <summary>
    /// Mirrors OnEnable so that a disabled object does not keep re-rendering.
    /// </summary>
    private void OnDisable()
    {
        if (!opponent)
        {
            // User player has a changed callback
            if (Singleton<Blackboard>.IsInstanceValid)
            {
                Singleton<Blackboard>.Instance.OnUserPlayerChanged -= RenderPlayer;
            }
        }
        else
        {
            // Random player has a changed callback
            if (Singleton<Blackboard>.IsInstanceValid)
            {
                Singleton<Blackboard>.Instance.OnOpponentPlayerChanged -= RenderPlayer;
            }
        }
    }

    void Start()
    {
        // Only logs the problem; RenderPlayer below checks the renderer again.
        if (this.PlayerRenderer == null)
        {
            Debugger.LogError("PlayerRenderer not setted.");
        }

		RenderPlayer ();
	}

    /**
	 * Render player with activated accessories
	 */
    private void RenderPlayer ()
    {

        if (this.PlayerRenderer != null)
        {
            if (!opponent)
            {
                // Unlike PlayerModelControllerMenu, this always uses kit 1.
                this.PlayerRenderer.Render(Singleton<Blackboard>.Instance.UserPlayer.GetPartsToRender(1, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), true);
            }
            else
            {
                this.PlayerRenderer.Render(Singleton<Blackboard>.Instance.OpponentPlayer.GetPartsToRender(1, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), true);
            }

        }
        else
        {
            Debugger.LogError("PlayerRenderer not setted in: " + gameObject.name);
        }

    }

}

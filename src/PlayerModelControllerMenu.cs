/*
 * On Start, picks a random player from the database and renders it in a random kit chosen among
 * the ones the current save slot has unlocked.
 */
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

/**
* Player model controller for the menu
*/
public class PlayerModelControllerMenu : MonoBehaviour 
{
    public PlayerModel player;

    public PlayerRenderer PlayerRenderer;
	
	void Start()
    {
        SelectPlayerModel ();
        RenderPlayer ();
	}

    /*
    * Select a random player model
    */
    public void SelectPlayerModel ()
    {
        // The chosen model is kept in the public field for RenderPlayer and for other callers.
        player = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetRandomPlayer (true);
    }

    /**
    * Render player with activated accessories
    */
    private void RenderPlayer ()
    {
        if (this.PlayerRenderer != null) {
            if (player != null) {
                // The kit index and the database determine which parts the renderer draws.
                this.PlayerRenderer.Render (player.GetPartsToRender (GetRandomKit (), Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), true);
            } else {
                Debugger.LogError ("Player model not found in: " + gameObject.name);
            }
        } else {
            Debugger.LogError ("PlayerRenderer not setted in: " + gameObject.name);	
        }
    }

    /**
    * Get a random kit from available
    */
    private int GetRandomKit ()
    {
        List<int> availableKits = new List<int> ();
        availableKits.Add (0);

        // Requires Blackboard.Instance.slot to be non-null when RenderPlayer runs.
        if (Blackboard.Instance.slot.SecondEquipmentUnlocked) {
            availableKits.Add (1);
        }

        if (Blackboard.Instance.slot.ThirdEquipmentUnlocked) {
            availableKits.Add (2);
        }

        // The integer Random.Range excludes its upper bound. With kit 2 unlocked and kit 1 not,
        // the list is [0,2], so an index of 0 or 1 gives kit 0 or kit 2.
        return availableKits [Random.Range (0, availableKits.Count)];
    }
}

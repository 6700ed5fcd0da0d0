/*
 * Keeps a player object inside a rectangle marked by four scene objects. Each frame it compares
 * the player's position with the Left, Top, Right and Bottom markers, and when a side is crossed
 * it moves the player back inside by the offset set for that axis and logs a warning.
 */
using UnityEngine;
using ElmeNex.Core.Utils;
using ElmeNex.Gameplay.Enums;
using ElmeNex.Core.DataManagement;
using DebugTools;


public class PlayerLimitsChecker : MonoBehaviour
{

	public GameObject PlayerToBeChecked;

	[Header( "Defining limits (use placeholder best)" ) ]
	[Space( 5f )]
	public GameObject Left;
	public GameObject Top;
	public GameObject Right;
	public GameObject Bottom;

	[Header( "Specify an offset per axis (for reset)" ) ]
	[Space( 5f )]
	public float X_Offset;
	public float Y_Offset;
	 

	// Use this for initialization
	void Start() 
	{
		// Only logs here, and Update skips all checks while the player is unset.
		if (PlayerToBeChecked == null)
		{
			Debugger.LogError("PlayerLimitsChecker - The player is not set in inspector"); 
		}
	}

	// Update is called once per frame
	void Update() 
	{
		// Left, Top, Right and Bottom are read with no null checks, so all four must be assigned
		// whenever a player is set.
		if (PlayerToBeChecked != null)
		{
			// Each correction also sets z to 0, so the player is kept on the z = 0 plane.
			if (PlayerToBeChecked.transform.position.y < Bottom.transform.position.y)
			{
				// With Bottom at y -3 and Y_Offset 0.5, the player is placed at y -2.5.
				PlayerToBeChecked.transform.position = new Vector3(PlayerToBeChecked.transform.position.x, Bottom.transform.position.y + Y_Offset, 0f);
                Debugger.LogWarning("PlayerLimitsChecker - Player: " + PlayerToBeChecked.name + " went off the field limits in Y axis.");
			}
			if (PlayerToBeChecked.transform.position.y > Top.transform.position.y)
			{
				PlayerToBeChecked.transform.position = new Vector3(PlayerToBeChecked.transform.position.x, Top.transform.position.y - Y_Offset, 0f);
                Debugger.LogWarning("PlayerLimitsChecker - Player: " + PlayerToBeChecked.name + " went off the field limits in Y axis.");
			}
			 
			// The x checks read the position after any y correction, so crossing a corner corrects
			// both axes in the same frame.
			if (PlayerToBeChecked.transform.position.x < Left.transform.position.x)
			{
				PlayerToBeChecked.transform.position = new Vector3(Left.transform.position.x + X_Offset, PlayerToBeChecked.transform.position.y, 0f);
                Debugger.LogWarning("PlayerLimitsChecker - Player: " + PlayerToBeChecked.name + " went off the field limits in X axis.");
			}
			if (PlayerToBeChecked.transform.position.x > Right.transform.position.x)
			{
				PlayerToBeChecked.transform.position = new Vector3(Right.transform.position.x - X_Offset, PlayerToBeChecked.transform.position.y, 0f);
                Debugger.LogWarning("PlayerLimitsChecker - Player: " + PlayerToBeChecked.name + " went off the field limits in X axis.");
			}
		}
	}

}

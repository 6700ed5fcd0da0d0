/*
 * Shows the male or female symbol for the user player's gender while the Type category is open,
 * and hides the whole indicator for any other category.
 */
using System;
using UnityEngine;
using ElmeNex.Core.Utils;

public class GenderIndicator : MonoBehaviour
{
	[Space]
	[SerializeField]
	private GameObject maleSymbol;
	[SerializeField]
	private GameObject femaleSymbol;

    public void ShowIndicator(string category)
    {
        UpdateGenderSymbol(category);
    }
	
	private void UpdateGenderSymbol(string category)
	{
		//Display gender symbols only if category is equal to "Type"
		if (category == "Type")
		{
			EnableGenderSymbols();
			// A gender other than Male or Female leaves both symbols as they were.
			switch (Blackboard.Instance.UserPlayer.Gender)
			{
				case GenderType.Male:
					maleSymbol.SetActive(true);
					femaleSymbol.SetActive(false);
					break;
				case GenderType.Female:
					maleSymbol.SetActive(false);
					femaleSymbol.SetActive(true);
					break;
			}
		}
		else
		{
			DisableGenderSymbols();
		}
	}

	private void EnableGenderSymbols()
	{
		if(!this.gameObject.activeSelf)
			this.gameObject.SetActive(true);
	}
	
	public void DisableGenderSymbols()
	{
		// Deactivates the whole indicator object, not just the symbols.
		this.gameObject.SetActive(false);
	}
}

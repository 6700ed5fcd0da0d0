/*
 * Builds the power-up picker. On Start it queries the inventory database for items tagged as
 * inventory power-ups, then creates and configures one prefab per item under the scroll content.
 * UpdateList refreshes those entries and the scroll handler toggles the edge masks. Before hiding,
 * it tells the match or team selection window underneath to refresh its power-up view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpSelectionPopupLogic : WindowLogic
{
	public PowerUpSelectionPopupLogic()
	{
	}

	private void Start()
	{
		List<Tag> tags = new List<Tag>();
		tags.Add(new Tag("Type", "Inventory"));
		tags.Add(new Tag("Category", "Power Up"));
		// Items are matched on the two tags; ToList copies the matches so the loop can index them.
		this.items = Singleton<InventoryManager>.Instance.Database.GetCompatibleItems(new InventoryItemID(tags), false).ToList<InventoryItem>();
		for (int i = 0; i < this.items.Count; i++)
		{
			GameObject powerUpObject = UnityEngine.Object.Instantiate<GameObject>(this.powerupPrefab);
			// After reparenting, scale is reset to one and z to 0 so each entry sits flat in the
			// content at its normal size.
			powerUpObject.transform.SetParent(this.content.transform);
			powerUpObject.transform.localScale = Vector3.one;
			powerUpObject.transform.localPosition = new Vector3(powerUpObject.transform.localPosition.x, powerUpObject.transform.localPosition.y, 0f);
			PowerUpConfigurator configurator = powerUpObject.GetComponent<PowerUpConfigurator>();
			configurator.SetPowerUpByIndex(this.items[i], this.items[i].state);
			this.powerUpConfigurators.Add(configurator);
		}
		// The list always opens scrolled to its left end.
		this.scrollRect.horizontalNormalizedPosition = 0f;
	}

	public void UpdateList()
	{
		foreach (PowerUpConfigurator powerUpConfigurator in this.powerUpConfigurators)
		{
			powerUpConfigurator.SetPowerUpByIndex();
		}
	}

	protected override void WindowPreHide(Window window, bool forward)
	{
		// CurrentWindow is the window under this popup; only MatchPlayers and
		// TeamAndPlayerSelection are refreshed, and any other window is left as is.
		if (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic is MatchPlayers)
		{
			MatchPlayers matchPlayers = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as MatchPlayers;
			matchPlayers.playerDisplayer.SetPowerupView();
		}
		else if (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic is TeamAndPlayerSelection)
		{
			TeamAndPlayerSelection teamAndPlayerSelection = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as TeamAndPlayerSelection;
			teamAndPlayerSelection.playerDisplayer.SetPowerupView();
		}
	}

	public void OnValueChanged(Vector2 newPosition)
	{
		// Normalized x runs from 0 to 1: at 0 only the right mask shows, at 1 only the left, and
		// at 0.5 both show.
		this.leftMask.enabled = (newPosition.x > 0f);
		this.rightMask.enabled = (newPosition.x < 1f);
	}

	[SerializeField]
	private GameObject powerupPrefab;

	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private GameObject content;

	[SerializeField]
	private InventoryItemID idsToShow;

	[SerializeField]
	private Image leftMask;

	[SerializeField]
	private Image rightMask;

	/// <summary>
	/// One configurator per item, in item order, filled by Start and refreshed by UpdateList.
	/// </summary>
	private List<PowerUpConfigurator> powerUpConfigurators = new List<PowerUpConfigurator>();

	private List<InventoryItem> items = new List<InventoryItem>();
}

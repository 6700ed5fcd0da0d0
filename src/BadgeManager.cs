/*
 * Shows or hides a badge that counts unseen inventory items or owned skills. It is set up either
 * from the serialized tag strings through Init() or from one item through Init(item), and only the
 * first Init that keeps the object active takes effect. Refresh reads the Blackboard slot's unseen
 * and skills inventories, writes a count into the quantity text, and keeps the badge or fades it
 * out. A fade sets the image alpha to zero and then deactivates the GameObject, and Refresh
 * returns at once while the object is inactive.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class BadgeManager
	: MonoBehaviour
{
	private const string ZONEKEY = "Zone";
	private const string CATEGORYKEY = "Category";
	private const string TYPEKEY = "Type";
	private const string SKILLCATEGORY = "Skill";
	private const string ELEMENTKEY = "Element";

	[SerializeField]
	private string Zone;
	[SerializeField]
	private string Type;
	[SerializeField]
	private string Category;
	[SerializeField]
	private string Element;

	private List<InventoryItem> _unseenItems;
	private InventoryItem Item;
	private List<Tag> Tags;
	[SerializeField]
	private Image _unseenBadge;
	[SerializeField]
	private Text _quantity;
	private bool _initialized;

	public void Init()
	{
		if (_initialized)
		{
			return;
		}
		// The badge stays active only when at least one of the four tag strings is set. If all are
		// empty it is hidden and left uninitialized, so a later Init call tries again.
		gameObject.SetActive(!string.IsNullOrEmpty(Zone) || !string.IsNullOrEmpty(Category) || !string.IsNullOrEmpty(Type) || !string.IsNullOrEmpty(Element));
		if (!gameObject.activeSelf)
		{
			return;
		}

		Tags = new List<Tag>();
		if (!string.IsNullOrEmpty(Zone))
		{
			Tags.Add(new Tag(ZONEKEY, Zone));
		}
		if (!string.IsNullOrEmpty(Category))
		{
			Tags.Add(new Tag(CATEGORYKEY, Category));
		}
		if (!string.IsNullOrEmpty(Type))
		{
			Tags.Add(new Tag(TYPEKEY, Type));
		}
		if (!string.IsNullOrEmpty(Element))
		{
			Tags.Add(new Tag(ELEMENTKEY, Element));
		}
		_initialized = true;
	}

	public void Init(InventoryItem item)
	{
		if (_initialized)
		{
			return;
		}
		gameObject.SetActive(item != null);
		if (!gameObject.activeSelf)
		{
			return;
		}
		Item = item;
		_initialized = true;
	}

	public void Refresh(string categoryOverride = null)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		if (!string.IsNullOrEmpty(categoryOverride))
		{
			// Swaps the category tag for the override, so the compatibility queries below use the
			// new category.
			Tags.Remove(new Tag(CATEGORYKEY, Category));
			Category = categoryOverride;
			Tags.Add(new Tag(CATEGORYKEY, Category));
		}
		if (Item != null)
		{
			InventoryItem unseenItem = Singleton<Blackboard>.Instance.slot.UnseenInventory.Items().FirstOrDefault(i => i.InventoryItemId == Item.InventoryItemId);
			if (unseenItem != null)
			{
				_quantity.text = "1";
				EnableBadge();
			}
			else
			{
				DisableBadge();
			}
		}
		else if (Tags != null)
		{
			bool hasAnyCompatible = false;
			if (Category == SKILLCATEGORY)
			{
				// Skill badges count the skills inventory rather than unseen items.
				hasAnyCompatible = Singleton<Blackboard>.Instance.slot.SkillsInventory.Length > 0;
				if (hasAnyCompatible)
				{
					// With fewer than three tags, the badge shows the sum of all skill quantities,
					// e.g. quantities 2 and 3 show "5". With three or more tags, it shows the
					// quantity of the single item whose ID is built from the tags.
					if (Tags.Count < 3)
					{
						int totalQuantity = 0;
						foreach (InventoryItemDynamic compatibleItem in Singleton<Blackboard>.Instance.slot.SkillsInventory.ItemsList)
						{
							totalQuantity += compatibleItem.Quantity();
						}
						if (_quantity != null)
						{
							_quantity.text = totalQuantity.ToString();
						}
					}
					else
					{
						InventoryItemDynamic item = Singleton<Blackboard>.Instance.slot.SkillsInventory.GetItem(new InventoryItemID(Tags));
						if (_quantity != null && item != null)
						{
							_quantity.text = item.Quantity().ToString();
						}
					}
				}
			}
			else
			{
				// Other categories count unseen items whose ID is compatible with an ID built from
				// the configured tags.
				hasAnyCompatible = Singleton<Blackboard>.Instance.slot.UnseenInventory.Items().Any(item => item.InventoryItemId.IsCompatible(new InventoryItemID(Tags)));
				if (hasAnyCompatible)
				{
					List<InventoryItem> compatibleItems = Singleton<Blackboard>.Instance.slot.UnseenInventory.Items().Where(item => item.InventoryItemId.IsCompatible(new InventoryItemID(Tags))).ToList();
					if (_quantity != null)
					{
						_quantity.text = compatibleItems.Count.ToString();
					}
				}
			}
			
			if(!hasAnyCompatible) DisableBadge();
		}
	}

	public void MarkAsSeen()
	{
		if (_unseenBadge == null)
		{
			return;
		}
		DisableBadge();
	}

	private void DisableBadge()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		// Fades the badge to transparent over a quarter second and only then deactivates the
		// GameObject.
		_unseenBadge.DOColor(new Color32(255, 255, 255, 0), 0.25f).OnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}

	private void EnableBadge()
	{
		if (_unseenBadge != null)
		{
			_unseenBadge.DOKill();
			Color color = _unseenBadge.color;
			color.a = 1f;
			_unseenBadge.color = color;
		}
		gameObject.SetActive(true);
	}
}

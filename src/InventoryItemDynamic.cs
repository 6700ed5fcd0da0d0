/*
 * Holds a tag-based item ID together with a count, an equip state and an administration ID, and
 * converts it to and from the colon-separated record "adminId:color:variation:amount:state", where
 * NIL stands for a missing color or variation. The string constructor splits the admin ID on '-'
 * to rebuild Zone, Type, Category, Subcategory and Element tags. GetItem resolves the
 * InventoryItem from the InventoryManager database only when none is held yet. Serialized reads
 * color and variation back from that item, so the item must be set first, either by the string
 * constructor or by GetItem.
 */
using System.Linq;
using ElmeNex.Core.Utils;

[System.Serializable]
public class InventoryItemDynamic : InventoryItemID
{
    private const string NILVALUE = "NIL";
    /// <summary>
    /// These indexes point into the colon-split record: 0 is the admin ID, 1 the color, 2 the
    /// variation, 3 the amount and 4 the state.
    /// </summary>
    private const int PROXYINDEX = 0;
    private const int AMOUNTINDEX = 3;
    private const int STATEINDEX = 4;
    private const int COLORINDEX = 1;
    private const int VARIATIONINDEX = 2;

    private const string TYPEKEY = "Type";

    private const string ZONEKEY = "Zone";

    private const string CATEGORYKEY = "Category";

    private const string SUBCATEGORYKEY = "Subcategory";

    private const string ELEMENTKEY = "Element";

    private const string VARIATIONKEY = "Variation";

    private const string COLORKEY = "Color";

    private int amount = 0;

    private InventoryItem.States state;

    public string administrationId;

    /// <summary>
    /// The item is not serialized; after deserialization it is null until GetItem looks it up
    /// again.
    /// </summary>
    [System.NonSerialized] private InventoryItem item;

    /// <summary>
    /// Copies the tags of the given ID through the tag-list constructor, then records the
    /// administration ID.
    /// </summary>
    public InventoryItemDynamic(InventoryItemID itemID, string administrationId, InventoryItem.States state,
        int amount = 1) : this(itemID.Tags, state, amount)
    {
        this.administrationId = administrationId;
    }

    /// <summary>
    /// Field initializers run before any constructor body, so these separators are already set when
    /// the string constructor splits its input.
    /// </summary>
    private char SERIALIZATIONSEPARATOR = ':';
    private char ADMINISTRATIONSEPARATOR = '-';
    private char SPACESEPARATOR = ' ';

    public InventoryItemDynamic(System.Collections.Generic.List<Tag> tags, InventoryItem.States state,
        int amount = 1) : base(tags)
    {
        this.amount = amount;
        this.state = state;
    }

    public InventoryItemDynamic()
    {
    }

    /// <summary>
    /// Example: "Head-Hat-Cowboy:NIL:NIL:1:Equipped" splits into five fields, and the admin ID
    /// splits into "Head", "Hat" and "Cowboy". "Head" is not "Inventory", so the item gets Zone
    /// Inventory, Type, and Category and Subcategory from "Hat", plus Element from "Cowboy"; the
    /// result has amount 1 and is Equipped.
    /// </summary>
    public InventoryItemDynamic(string seralizedId)
    {
        InventoryItemID inventoryItemId = new InventoryItemID();
        string[] splittedSeralizedId = seralizedId.Split(SERIALIZATIONSEPARATOR);
        // String.Split always returns at least one element, so this check and the one below always
        // pass.
        if (splittedSeralizedId.Length > 0)
        {
            string fullAdministrationId = splittedSeralizedId[PROXYINDEX];
            string[] splittedAdministrationId = fullAdministrationId.Split(ADMINISTRATIONSEPARATOR);
            if (splittedAdministrationId.Length > 0)
            {
                string zone = splittedAdministrationId[0].ToString();
                // In the Inventory zone the second admin segment becomes the Category; each of its
                // space-separated words is converted and the words are rejoined. Both branches
                // index segments 1 and 2, so an admin ID with fewer than three '-' parts throws
                // IndexOutOfRangeException.
                if (zone.Equals("Inventory",
                    System.StringComparison.CurrentCultureIgnoreCase))
                {
                    inventoryItemId.Tags.Add(new Tag(TYPEKEY, splittedAdministrationId[0].ToCamelCase()));
                    string[] administrationSubCategory = splittedAdministrationId[1].Split(SPACESEPARATOR);

                    string[] administrationSubCategoryConverted = new string[administrationSubCategory.Length];
                    for (int i = 0; i < administrationSubCategory.Length; i++)
                    {
                        administrationSubCategoryConverted[i] = administrationSubCategory[i].ToCamelCase();
                    }

                    // The first word is added without a separator and every later word after one
                    // space, so "Boost Pack" turns back into two converted words joined by a
                    // single space.
                    string administrationSubCategoryConcatenated = string.Empty;
                    foreach (var str in administrationSubCategoryConverted)
                    {
                        if (administrationSubCategoryConcatenated.Equals(string.Empty))
                        {
                            administrationSubCategoryConcatenated = string.Format("{0}{1}",
                                administrationSubCategoryConcatenated, str);
                        }
                        else
                        {
                            administrationSubCategoryConcatenated = string.Format("{0}{1}{2}",
                                administrationSubCategoryConcatenated, SPACESEPARATOR, str);
                        }
                    }

                    inventoryItemId.Tags.Add(new Tag(CATEGORYKEY, administrationSubCategoryConcatenated));
                    inventoryItemId.Tags.Add(new Tag(ELEMENTKEY, splittedAdministrationId[2].ToCamelCase()));
                }
                else
                {
                    inventoryItemId.Tags.Add(new Tag(ZONEKEY, "Inventory"));
                    inventoryItemId.Tags.Add(new Tag(TYPEKEY, splittedAdministrationId[0].ToCamelCase()));
                    string subcat = splittedAdministrationId[1].ToString();

                    // Hat, Mask, Foot and Glasses use their own name as both Category and
                    // Subcategory; every other subcategory is filed under Category "Body".
                    if (subcat.Equals("Hat", System.StringComparison.CurrentCultureIgnoreCase) ||
                        subcat.Equals("Mask", System.StringComparison.CurrentCultureIgnoreCase) ||
                        subcat.Equals("Foot", System.StringComparison.CurrentCultureIgnoreCase) ||
                        subcat.Equals("Glasses", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        inventoryItemId.Tags.Add(
                            new Tag(CATEGORYKEY, splittedAdministrationId[1].ToCamelCase()));
                        inventoryItemId.Tags.Add(
                            new Tag(SUBCATEGORYKEY, splittedAdministrationId[1].ToCamelCase()));
                        inventoryItemId.Tags.Add(
                            new Tag(ELEMENTKEY, splittedAdministrationId[2].ToCamelCase()));

                        // Of these four, only Mask reads a variation from field 2, and none of
                        // them reads a color.
                        if (subcat.Equals("Mask", System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (splittedSeralizedId.Length > 2 &&
                                !splittedSeralizedId[VARIATIONINDEX].Equals(NILVALUE, System.StringComparison.CurrentCultureIgnoreCase))
                            {
                                string variation = splittedSeralizedId[VARIATIONINDEX];
                                inventoryItemId.Tags.Add(new Tag(VARIATIONKEY, variation));
                            }
                        }
                    }
                    else
                    {
                        inventoryItemId.Tags.Add(
                            new Tag(CATEGORYKEY, "Body"));
                        inventoryItemId.Tags.Add(
                            new Tag(SUBCATEGORYKEY, splittedAdministrationId[1].ToCamelCase()));
                        inventoryItemId.Tags.Add(
                            new Tag(ELEMENTKEY, splittedAdministrationId[2].ToCamelCase()));

                        // Body items take their color from field 1 and their variation from field
                        // 2, and skip either one when it is NIL in any letter case.
                        if (splittedSeralizedId.Length > 1 &&
                            !splittedSeralizedId[COLORINDEX].Equals(NILVALUE, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            string color = splittedSeralizedId[COLORINDEX];
                            inventoryItemId.Tags.Add(new Tag(COLORKEY, color));
                        }

                        if (splittedSeralizedId.Length > 2 &&
                            !splittedSeralizedId[VARIATIONINDEX].Equals(NILVALUE, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            string variation = splittedSeralizedId[VARIATIONINDEX];
                            inventoryItemId.Tags.Add(new Tag(VARIATIONKEY, variation));
                        }
                    }
                }
            }
        }

        // The state is Equipped only when field 4 matches the enum name exactly, with case
        // counting; a shorter record or any other text gives Available.
        InventoryItem.States state = InventoryItem.States.Available;
        if (splittedSeralizedId.Length > 4)
        {
            if (splittedSeralizedId[STATEINDEX] == InventoryItem.States.Equipped.ToString())
            {
                state = InventoryItem.States.Equipped;
            }
        }

        int amount = 0;
        // Field 3 is indexed without a length check, so a record with fewer than four fields
        // throws; a value that does not parse leaves the amount at 0.
        int.TryParse(splittedSeralizedId[AMOUNTINDEX], out amount);


        Tags = inventoryItemId.Tags;
        // The item is built straight from the parsed ID, so GetItem will not query the database
        // for it.
        item = new InventoryItem(inventoryItemId);
        this.amount = amount;

        this.state = state;

        // Only the first field is stored, so the color, variation, amount and state are not part
        // of administrationId.
        administrationId = splittedSeralizedId[PROXYINDEX];
    }

    public InventoryItem.States State
    {
        get { return state; }
        set { this.state = value; }
    }

    /// <summary>
    /// The units are copied from amount only at the database lookup; later calls to Consume or
    /// Increment do not change item.units.
    /// </summary>
    public InventoryItem GetItem()
    {
        if (item == null)
        {
            item = Singleton<InventoryManager>.Instance.Database.GetItem(this, false);
            item.units = amount;
        }

        // An administration ID that the item already has is kept; this one is filled in only when
        // the item's is null or empty.
        if (string.IsNullOrEmpty(item.administrationId))
        {
            item.administrationId = administrationId;
        }

        return item;
    }

    public int Quantity()
    {
        return amount;
    }

    public virtual bool Consume()
    {
        if (amount > 0)
        {
            amount--;

            return true;
        }

        return false;
    }

    /// <summary>
    /// The quantity is taken only if the amount stays at zero or above: with an amount of 3,
    /// Consume(3) leaves 0 and returns true, while Consume(4) returns false and changes nothing.
    /// </summary>
    public virtual bool Consume(int quantity)
    {
        if (amount - quantity >= 0)
        {
            amount -= quantity;
            return true;
        }

        return false;
    }

    public virtual void Increment(int amount)
    {
        this.amount += amount;
    }

    public virtual void Increment() //for this dynamic resource, 1 at the time.
    {
        Increment(1);
    }

    public InventoryItemID GetInventoryItemID()
    {
        return this;
    }

    /// <summary>
    /// Reads the item field directly, so item must already be set. Example: admin ID
    /// "Head-Hat-Cowboy", no color, variation "2", amount 1 and state Available give
    /// "Head-Hat-Cowboy:NIL:2:1:Available". The fields keep the order that the string constructor
    /// reads.
    /// </summary>
    public string Serialized()
    {
        string serialized = string.Empty;
        var serializedAdministrationId = this.administrationId;

        var colorTag =
            item.InventoryItemId.Tags.FirstOrDefault(t => t.Key == COLORKEY);
        var variationTag =
            item.InventoryItemId.Tags.FirstOrDefault(t => t.Key == VARIATIONKEY);

        if (colorTag != null)
            serializedAdministrationId = string.Format("{0}{1}{2}", serializedAdministrationId,
                SERIALIZATIONSEPARATOR, colorTag.Value);
        else
            serializedAdministrationId = string.Format("{0}{1}{2}", serializedAdministrationId,
                SERIALIZATIONSEPARATOR, NILVALUE);

        if (variationTag != null)
            serializedAdministrationId = string.Format("{0}{1}{2}", serializedAdministrationId,
                SERIALIZATIONSEPARATOR, variationTag.Value);
        else
            serializedAdministrationId = string.Format("{0}{1}{2}", serializedAdministrationId,
                SERIALIZATIONSEPARATOR, NILVALUE);

        // The state is written by its enum name, which is the text the string constructor compares
        // with Equipped.
        serialized = string.Format("{0}{1}{2}{3}{4}", serializedAdministrationId, SERIALIZATIONSEPARATOR, amount,
            SERIALIZATIONSEPARATOR, state);
        return serialized;
    }
}

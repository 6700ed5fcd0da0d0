/*
 * The tier column of the editor price table; only ever cast from that table's int.
 */
public enum InventoryItemTier
{
}

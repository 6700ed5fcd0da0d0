/*
 * One item of an InventoryBundle: its ID, its administration ID and how many units it gives.
 */
using System;

[Serializable]
public class BundleTag
{
    public InventoryItemID Key = new InventoryItemID();
    public string AdministrationId;
    public int Value;
}

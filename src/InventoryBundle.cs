/*
 * A database item that stands for several items: adding it to an inventory adds each of its bundle tags.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InventoryBundle : InventoryItem
{
    public List<BundleTag> bundleTags = new List<BundleTag>();
}

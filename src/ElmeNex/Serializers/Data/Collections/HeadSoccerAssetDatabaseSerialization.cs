/*
 * Serializable copies of asset records. Building an AssetDataStore from an AssetData copies its
 * resource path and turns its ID into an AssetIDStore, which copies the type, category, element
 * and variations into a StringList. AssetDataStoreList holds many stores. The DataClass, Data and
 * Child attributes give each container and field the name and numbers used by the base container
 * machinery.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;
using ElmeNex.Serializers.Data.Collections;

namespace ElmeNex.Serializers.Data.Collections
{
    [DataClass("ADSCL", 2, 2)]
    public sealed class AssetDataStoreList : DataContainerList<AssetDataStore>
    {
        public AssetDataStoreList() { }
        public AssetDataStoreList(IEnumerable<AssetDataStore> collection) : base(collection) { }
        public AssetDataStoreList(int capacity) : base(capacity) { }
    }
}

[DataClass("HSASSETDATA", 2, 2)]
public class AssetDataStore : DataContainer
{
    [Child("assetID", 2)]
    public AssetIDStore assetID;

    [Data("ResourcePath", 2)]
    public string ResourcePath;
    public AssetDataStore()
    {
    }

    public AssetDataStore(AssetData assetData)
    {
        // Copies the ID's fields into a new AssetIDStore instead of keeping the AssetID object, so
        // later changes to that object do not reach the store.
        assetID = new AssetIDStore(assetData.assetID);
        ResourcePath = assetData.ResourcePath;
    }
}

[DataClass("HSASSETIDSTORE", 2, 2)]
public class AssetIDStore : DataContainer
{
    [Data("Type", 2)]
    public string Type;

    [Data("Category", 2)]
    public string Category;

    [Data("Element", 2)]
    public string Element;

    [Child("Variations", 2)]
    public StringList Variations = new();
    
    public AssetIDStore()
    {
    }

    public AssetIDStore(AssetID assetId)
    {
        Type = assetId.Type;
        Category = assetId.Category;
        Element = assetId.Element;

        // Variations already holds an empty list from its initializer, so the variations are
        // appended in source order; a null Variations on the source makes this foreach throw.
        foreach (string variation in assetId.Variations)
        {
            Variations.Add(variation);
        }
    }
}

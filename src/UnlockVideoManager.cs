/*
 * Counts video views for each item until the item's price quantity is reached. WatchedVideo starts
 * a counter at 1 or increments the existing one. It then either removes the counter and runs the
 * unlock callback, or runs the still-locked callback. Counters are keyed by the item ID with
 * variations stripped, so all variants of an item share one count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using DebugTools;
using ElmeNex.Core.Utils;

[System.Serializable]
public class UnlockVideoManager {

    private List<VideosWatchedCounter> _itemsList = new List<VideosWatchedCounter>();

    public List<VideosWatchedCounter> ItemsList {
        get {return _itemsList;}
        set { _itemsList = value;}
    }

    /// <summary>
    /// Unlocks only when the count equals buyPrice.quantity from the InventoryManager database.
    /// With a quantity of 3, the first and second calls report still locked, and the third removes
    /// the counter and reports unlocked.
    /// </summary>
    public void WatchedVideo(InventoryItem item, Action callbackIfStillLocked, Action callbackIfUnlocked){
        VideosWatchedCounter videosWatcheCounter = GetItem(item.InventoryItemId);

        if (videosWatcheCounter == null)
        {
            videosWatcheCounter = AddItem(item.InventoryItemId);
        }
        else {
            videosWatcheCounter.VideosWatched++;
        }

        if(videosWatcheCounter.VideosWatched == Singleton<InventoryManager>.Instance.Database.GetItem(item.InventoryItemId,true).buyPrice.quantity)
        {
            _itemsList.Remove(videosWatcheCounter);
            callbackIfUnlocked();
        }
        else
        {
            callbackIfStillLocked();
        }
    }

    public bool ContainsItem(InventoryItemID itemId){
        // Matches on the stripped ID, the same key AddItem stores.
        return _itemsList.Any(item => item.ItemId == itemId.WithoutVariations());
    }

    public VideosWatchedCounter GetItem(InventoryItemID itemId){
        return _itemsList.FirstOrDefault(item => item.ItemId == itemId.WithoutVariations());
    }

    private VideosWatchedCounter AddItem(InventoryItemID itemId){
        VideosWatchedCounter newItem = new VideosWatchedCounter(itemId.WithoutVariations());
        // Starts at 1 because the call that creates the counter counts as the first view.
        newItem.VideosWatched++;
        _itemsList.Add(newItem);
     return newItem;
    }

    ////////////////////////////////////////SERIALIZER////////////////////////////////////////
    public static string ToStringSerialization(List<VideosWatchedCounter> videosWatchedCounter)
    {
        if (!videosWatchedCounter.GetType().IsSerializable)
            return null;
        
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(ms, videosWatchedCounter);
            return System.Convert.ToBase64String(ms.ToArray());
        }
    }

    public static List<VideosWatchedCounter> FromStringDeserialization(string serializedString)
    {
        var toBytes = System.Convert.FromBase64String(serializedString);
        using (MemoryStream ms = new MemoryStream(toBytes))
        {
            // Loads through SaveDataSerializationBinder; a root object of another type gives null.
            List<VideosWatchedCounter> videosWatchedCounter = new BinaryFormatter { Binder = new SaveDataSerializationBinder() }.Deserialize(ms) as List<VideosWatchedCounter>;
            return videosWatchedCounter;
        }
    }
    ////////////////////////////////////////SERIALIZER////////////////////////////////////////

    [System.Serializable]
    public class VideosWatchedCounter 
    {
        public InventoryItemID ItemId;
        /// <summary>
        /// The constructor sets this to 0, and AddItem raises it to 1 right away.
        /// </summary>
        public int VideosWatched;

        public VideosWatchedCounter(InventoryItemID itemId ){
            this.ItemId = itemId;
            this.VideosWatched = 0;
        }
    }
}

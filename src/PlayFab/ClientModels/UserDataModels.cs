/*
 * Plain data records for client calls: a store item with its prices, an item purchase request, a
 * statistic update, and the account details a user may have linked on each platform. Each type has
 * only a parameterless constructor and public get/set properties, so the objects are filled by
 * object initializers or a serializer and do no checking of their own.
 */
using System;
using System.Collections.Generic;
namespace PlayFab.ClientModels
{
    public class StoreItem
    {
        public StoreItem() { }
        public string ItemId { get; set; }
        /// <summary>
        /// Each key names a currency; the values are unsigned, so a negative price cannot be held.
        /// </summary>
        public Dictionary<string, uint> VirtualCurrencyPrices { get; set; }
        public Dictionary<string, uint> RealCurrencyPrices { get; set; }
    }
    public class ItemPurchaseRequest
    {
        public ItemPurchaseRequest() { }
        public string ItemId { get; set; }
        public uint Quantity { get; set; }
        public string Annotation { get; set; }
        public List<String> UpgradeFromItems { get; set; }
    }
    public class StatisticUpdate
    {
        public StatisticUpdate() { }
        public string StatisticName { get; set; }
        /// <summary>
        /// Nullable, so a missing version (null) stays distinct from version 0.
        /// </summary>
        public uint? Version { get; set; }
        public int Value { get; set; }
    }
    public class UserPrivateAccountInfo
    {
        public UserPrivateAccountInfo() { }
        public string Email { get; set; }
    }
    public class UserIosDeviceInfo
    {
        public UserIosDeviceInfo() { }
        public string IosDeviceId { get; set; }
    }
    public class UserAndroidDeviceInfo
    {
        public UserAndroidDeviceInfo() { }
        public string AndroidDeviceId { get; set; }
    }
    public class UserKongregateInfo
    {
        public UserKongregateInfo() { }
        public string KongregateId { get; set; }
        public string KongregateName { get; set; }
    }
    public class UserPsnInfo
    {
        public UserPsnInfo() { }
        public string PsnAccountId { get; set; }
        public string PsnOnlineId { get; set; }
    }
    public class UserXboxInfo
    {
        public UserXboxInfo() { }
        public string XboxUserId { get; set; }
    }
    public class UserCustomIdInfo
    {
        public UserCustomIdInfo() { }
        public string CustomId { get; set; }
    }
}

/*
 * Stand-in for Prime31's Google IAB plugin (Android in-app billing). It answers UNPAID: billing is
 * supported, the inventory query returns a SKU for each product id asked (with no known price,
 * "0", the game's own placeholder) and no owned purchases, and every purchase ends in
 * purchaseFailedEvent as cancelled by the user (response 1005). Answers come through
 * GoogleIABManager's events on the player loop (the next update), never inside the call.
 *
 * TestPaid is for tests only: it is internal and only the test assembly sees it. When a test sets it, purchases
 * succeed and stay owned until consumed (or until the engine's world is reset).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public static class GoogleIAB
{
    /// <summary>Only tests set this (off by default): purchases then succeed.</summary>
    internal static bool TestPaid;

    private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

    public static void init(string publicKey)
    {
        Later(() => GoogleIABManager.OnBillingSupported());
    }

    public static void queryInventory(string[] skus)
    {
        Later(() => GoogleIABManager.OnQueryInventorySucceeded(
            owned.Where(p => TestPaid && skus.Contains(p.productId)).ToList(),
            skus.Select(sku => new GoogleSkuInfo(sku)).ToList()));
    }

    public static void purchaseProduct(string sku)
    {
        Later(() =>
        {
            if (!TestPaid)
            {
                GoogleIABManager.OnPurchaseFailed("User cancelled (response: 1005:User Canceled) for " + sku);
                return;
            }
            GooglePurchase purchase = new GooglePurchase(sku, Guid.NewGuid().ToString("N"));
            owned.Add(purchase);
            GoogleIABManager.OnPurchaseSucceeded(purchase);
        });
    }

    public static void consumeProduct(string sku)
    {
        Later(() =>
        {
            GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
            if (purchase == null)
            {
                GoogleIABManager.OnConsumePurchaseFailed("Item not owned: " + sku);
                return;
            }
            owned.Remove(purchase);
            GoogleIABManager.OnConsumePurchaseSucceeded(purchase);
        });
    }

    private static void Later(Action answer)
    {
        Callbacks.Get().pending.Add(answer);
    }

    /// <summary>
    /// The hidden object (made on first use, kept across scenes) whose Update delivers the answers.
    /// A new one means a fresh world, so nothing is owned any more.
    /// </summary>
    private class Callbacks : MonoBehaviour
    {
        private static Callbacks instance;
        internal readonly List<Action> pending = new List<Action>();

        internal static Callbacks Get()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[GoogleIAB]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Callbacks>();
                owned.Clear();
            }
            return instance;
        }

        private void Update()
        {
            Action[] answers = pending.ToArray();
            pending.Clear();
            foreach (Action answer in answers)
                answer();
        }
    }
}

/*
 * Holds an in-app category and key; both virtual methods are overridable.
 */
using DG.Tweening;
using UnityEngine;

public class InappGift : MonoBehaviour
{
    public enum InappType
    {
        PowerUp = 1,
        Kit = 2,
        Gold = 3
    }
    public InappType Inapp;
    public string InappKey;
    /// <summary>
    /// Returns InappKey unchanged unless overridden.
    /// </summary>
    public virtual string GetOrGenerateItemID()
    {
        return InappKey;
    }
    public virtual void GiftItNow()
    {

    }
   
}

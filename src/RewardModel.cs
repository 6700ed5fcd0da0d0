using System;

/// <summary>
///  @description Information about the shop with data from AdminPanel and Edit Shop
/// </summary>
/// 
[Serializable]
public class RewardModel
{
    public enum RewardType
    {
        Gold,
        Cash
    };

    public RewardType Reward;
    public int Amount;
}

/// <summary>
/// Reward kinds, Gold as 0 and Car as 1.
/// </summary>
public enum DLRewardType
{
    Gold,
    Car
}

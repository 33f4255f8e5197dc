/*
 * Serializable reward entry: reward type, gold amount, and car index defaulting to 1.
 */
using UnityEngine;

[System.Serializable]
public class DailyGiftReward
{
	public DLRewardType DlRewardType;

	public int goldAmount;

    public int carIndex = 1;
}

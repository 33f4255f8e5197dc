/*
 * Asset holding the ordered daily gift rewards behind a getter-only property.
 */
using UnityEngine;

[CreateAssetMenu]
public class DailyGiftData : ScriptableObject
{
	[SerializeField]
	private DailyGiftReward[] _rewards;

	public DailyGiftReward[] Rewards
	{
		get
		{
			return _rewards;
		}
	}
}

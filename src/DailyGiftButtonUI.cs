/*
 * One day's button in the daily gift panel. Init shows the day name, a gold amount or a car icon
 * by reward type, and a claimed or unclaimed background. ShowReward arms a claim callback and
 * highlights the button, OnClick runs that callback once, and HideReward restores the claimed
 * look.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftButtonUI : MonoBehaviour
{
	[SerializeField]
	private Text _dayText;

	[SerializeField]
	private GameObject _goldIcon;

	[SerializeField]
	private Text _goldText;

	[SerializeField]
	private GameObject _carIcon;

	[SerializeField]
	private GameObject _tick;

	[SerializeField]
	private GameObject _highlight;

	[SerializeField]
	private Image _bgIcon;

	[SerializeField]
	private Sprite _iconOn;

	[SerializeField]
	private Sprite _iconOff;

	[SerializeField]
	private Button _reward;

	System.Action _onClick;

	public void Init(string dayName, DailyGiftReward reward, bool isRewarded)
	{
		_dayText.text = dayName;

		// Init only switches icons on, so a reward type other than Gold or Car leaves both icons
		// as the prefab has them.
		switch(reward.DlRewardType)
		{
			case DLRewardType.Gold:
				_goldIcon.SetActive(true);
				_goldText.gameObject.SetActive(true);
				_goldText.text = reward.goldAmount.ToString();
				break;

			case DLRewardType.Car:
				_carIcon.SetActive(true);
				break;
		}

		if (isRewarded)
		{
			_bgIcon.sprite = _iconOff;
			_tick.SetActive(true);
		}
		else
		{
			_bgIcon.sprite = _iconOn;
		}
	}

	public void OnClick()
	{
		if (_onClick != null)
		{
			_onClick();
			// Cleared after running so a repeated click grants nothing; the analytics event below
			// is still sent on every click.
			_onClick = null;
		}

		MonoSingleton<AnalytiscManager>.Instance.OnClickButton("DailyGift_Btn_" + _dayText.text);
	}

	public void ShowReward(System.Action rewardAction)
	{
		_onClick = rewardAction;
		_highlight.SetActive(true);
		_bgIcon.sprite = _iconOn;
		_tick.SetActive(false);
	}

	public void HideReward()
	{
		_highlight.SetActive(false);
		_bgIcon.sprite = _iconOff;
		_tick.SetActive(true);
	}
}

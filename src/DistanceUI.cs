/*
 * Builds the end-of-run payout screen. Display fills a bar over several frames, shows distance,
 * zombie and mission earnings, and computes the total. When a rewarded ad is loaded, it arms the
 * bonus button, so OnClick plays the ad and RewardGold then adds the total to the saved gold.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class DistanceUI : MonoBehaviour
{
    [SerializeField]AudioSource _audio;
    [SerializeField]Button _x2Money;
    [SerializeField]Text _x2Prices;
    [SerializeField]Image slider;
    [SerializeField]Text _distanceValue;
    [SerializeField]Text _zombieValue;
    [SerializeField]Text _missionValueText;
    [SerializeField]Text _totalValue;
    [SerializeField]GameObject _replay;
    [SerializeField]GameObject _gara;
    [SerializeField]GameObject _next;
    [SerializeField]GameObject _rate;
    Action _onClick;
    int _totalGold;
    int _missionValue;
    public int TotalGold { get => _totalGold; set => _totalGold = value; }
    public int MissionValue { get => _missionValue; set => _missionValue+= value; }

    public void Display(float distancePercent,int distanceValue,int zombieValue,bool x2, bool nextMap = false)
    {
        gameObject.SetActive(true);

        // With nextMap, the next button replaces the replay and garage buttons, and the rate
        // prompt shows only while the Rated preference is below 1.
        _replay.SetActive(!nextMap);
        _gara.SetActive(!nextMap);
        _next.SetActive(nextMap);
        if(nextMap)_rate.SetActive(PlayerPrefs.GetInt("Rated",0)<1);
        _audio.Play();
        StartCoroutine(FillRoutine(distancePercent, 0.02f));
        string multi = x2 ? " x2" : string.Empty;
        _distanceValue.text = "$" + distanceValue + multi;
        _zombieValue.text = "$" + zombieValue+ multi;
        _missionValueText.text = "$" + _missionValue;
        // Mission money is added after doubling, so it is never doubled: distance 100, zombies 50,
        // x2 and mission 30 give 330.
        _totalGold = distanceValue + zombieValue;
        _totalGold = x2 ? _totalGold * 2 : _totalGold;
        _totalGold += _missionValue;
        _totalValue.text = _totalGold.ToString();
        if(Admob.Instance.IsRewardLoaded())
        {
            // This is set only when an ad is ready, and it reads _totalGold when the reward
            // completes.
            _onClick = () =>
            { 
                Admob.Instance.ShowReward(()=>{RewardGold(_totalGold);_x2Money.gameObject.SetActive(false);});
            };
            _x2Prices.text = "+" + _totalGold;
            _x2Money.gameObject.SetActive(true);
        }
        else _x2Money.gameObject.SetActive(false);
    }

    public void OnClick()
    {
        _onClick?.Invoke();
    }

    void RewardGold(int gold)
    {
        GameSettings.Instance.PlayerInfo.resouce.gold += gold;
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
        // The granted gold equals the total, so the label now shows twice the total.
        _totalValue.text = (_totalGold * 2).ToString();
    }

    IEnumerator FillRoutine(float percent,float speed)
    {
        slider.fillAmount = 0;
        // The fill grows 0.02 per frame, so reaching 0.5 takes 25 frames.
        while(slider.fillAmount < percent )
        {
            slider.fillAmount += speed;
            yield return null;
        }
    }
}

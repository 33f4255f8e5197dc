/*
 * Tracks the car's progress between startX and endX. Each frame it updates the progress node, arms
 * a part drop at every 20% step, and signals completion once past endX. At a run's end it pauses
 * time and pays gold for distance plus zombie earnings, doubled when a stored start time lies
 * ahead. It then saves player data and loads the garage, the same map or the next map.
 */
using System.Collections;
using UnityEngine;

public class DistanceManager : MonoSingleton<DistanceManager>
{
    [SerializeField] private float          startX, endX;
    DistanceUI             _ui;
    DistanceNodeUI         _node;
    DoubleMoney            _double;

    public CarControl car;

    bool            _gameComplete;

    /// <summary>
    /// Static, so Start zeroes it for each run; EarnMoney(int) adds to it.
    /// </summary>
    private static int _zombieEarn;

    private float[] _distanceBreaks;
    private int     _currentBreak;
    private int     _distanceBreaksCount = 4;

    public int CurrentDistGold
    {
        // Reading this overwrites _currentDistGold with the car's coin count, which TotalMoneyEarn
        // then uses.
        get { return _currentDistGold = car.CoinEarn; }
    }

    int TotalMoneyEarn
    {
        get { return _currentDistGold + _zombieEarn; }
    }

    private int _currentDistGold;
    private bool _loadGara;
    private bool _loadReplay;
    private bool _earnReward;

    // Use this for initialization
    void Start()
    {
        _ui = MonoSingleton<UIController>.Instance.DistanceUi;
        _node = MonoSingleton<UIController>.Instance.DistanceNodeUi;
        _double = DoubleMoney.Instance;
        _zombieEarn = 0;
        _distanceBreaks = new float[_distanceBreaksCount];
        // Breaks are fractions of endX itself, not of the span from startX.
        _distanceBreaks[0] = endX * 0.2f;
        _distanceBreaks[1] = endX * 0.4f;
        _distanceBreaks[2] = endX * 0.6f;
        _distanceBreaks[3] = endX * 0.8f;
    }

    void Update()
    {
        if (car.RigidPos.x > endX && !_gameComplete)
        {
            _gameComplete = true;
            GameController.Instance.GameComplete();
        }
        else
        {
            // At most one break is passed per frame, each arming one drop on the car.
            if (_currentBreak < _distanceBreaksCount)
            {
                if (car.RigidPos.x >= _distanceBreaks[_currentBreak])
                {
                    _currentBreak += 1;
                    car.DropPart();
                }
            }
            _node.Display(Mathf.InverseLerp(startX, endX, car.RigidPos.x));
            
        }
    }

    public void ShowDistanceAfter1s()
    {
        if (_gameComplete)
            return;
        StartCoroutine(WaitFor1Second());
    }

    IEnumerator WaitFor1Second()
    {
        yield return new WaitForSeconds(1);
        ShowDistance(false);
    }

    public void ShowDistance(bool nextMap)
    {
        // timeScale 0 leaves the game paused while the result UI shows.
        Time.timeScale = 0;
        EarnMoney();
        float distance = Mathf.InverseLerp(startX, endX, car.RigidPos.x);
        _ui.Display(distance, _currentDistGold, _zombieEarn, _double.startTime > System.DateTime.Now, nextMap);
    }

	public void CrossValue(int value)
	{
		_ui.MissionValue = value;
	}

    void EarnMoney()
    {
        // Guarded so gold is paid once, even when both a result display and a navigation call run
        // it.
        if (_earnReward)
            return;
        
        _earnReward         = true;
        // Distance pay is x / 3 truncated: x = 300 gives 100, and negative positions pay 0.
        _currentDistGold    = (int)(car.RigidPos.x / 3);
        if (_currentDistGold < 0)
        {
            _currentDistGold = 0;
        }
        // A start time still in the future doubles the total; otherwise the start time is reset to
        // now and saved, and the plain total is paid.
        if (_double.startTime > System.DateTime.Now)//double the goldearned
        {//its time to double
            GameSettings.Instance.PlayerInfo.resouce.gold += (TotalMoneyEarn * 2);
        }
        else
        {//save start time
            _double.startTime   = System.DateTime.Now;
            _double.Save();
            GameSettings.Instance.PlayerInfo.resouce.gold += TotalMoneyEarn;
        }
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
    }

    public void BackToGarage()
    {
        // _loadGara is shared with NextMap, so only one of the two can start a load.
        if (_loadGara)
            return;

        _loadGara = true;

        EarnMoney();
        MonoSingleton<Admob>.Instance.GameOver();
        MonoSingleton<MapLoading>.Instance.LoadGarage();
    }

    public void Replay()
    {
        if (_loadReplay)
            return;

        _loadReplay = true;

        EarnMoney();
        MonoSingleton<SoundManager>.Instance.UnpauseMusic();
        MonoSingleton<Admob>.Instance.GameOver();
        MonoSingleton<MapLoading>.Instance.LoadMap(GameSettings.Instance.PlayerInfo.currentMap);
    }

	public void NextMap()
	{
        if (_loadGara)
            return;
        _loadGara = true;
		MonoSingleton<MapLoading>.Instance.NextMap(GameSettings.Instance.PlayerInfo.currentMap);
	}

	public void EarnMoney(int money)
    {
        _zombieEarn += money;
    }
}

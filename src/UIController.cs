/*
 * Singleton hub for the in-game canvas. It exposes the child panels and gauges to gameplay code
 * and forwards button clicks to analytics and to DistanceManager navigation. It also opens and
 * closes the pause panel, which reuses the mission panel in pause mode and stops time while open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoSingleton<UIController>
{
    [SerializeField]
    private SettingPanelOnOff _setting;

    [SerializeField]
    private MissionUI _mission;

    [SerializeField]
    private WarningUI _warning;

    [SerializeField]
    private MagnetUI _magnet;

    [SerializeField]
    private ComboUI _combo;

    [SerializeField]
    private CountDownUI _count;

    [SerializeField]
    private DistanceUI _distanceUI;

    [SerializeField]
    private DistanceNodeUI _distanceNodeUI;

    [SerializeField]
    private Text _bullet;

    [Header("Gauge")]
    public GaugeUI fuelGauge;

    public GaugeUI speedGauge;

    public GaugeUI boostGauge;

    bool _isGamePaused;

    private void Start()
    {
        // Renders the canvas through the main camera at plane distance 10 instead of as an
        // overlay.
        Canvas canvas = GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = Camera.main;
        canvas.planeDistance = 10;
    }

    public MissionUI MissionUI
    {
        get
        {
            return _mission;
        }
    }

    public DistanceUI DistanceUi
    {
        get
        {
            return _distanceUI;
        }
    }

    public MagnetUI Magnet
    {
        get
        {
            return _magnet;
        }
    }

    public DistanceNodeUI DistanceNodeUi
    {
        get
        {
            return _distanceNodeUI;
        }
    }

    public WarningUI Warning
    {
        get
        {
            return _warning;
        }
    }

    public ComboUI Combo
    {
        get
        {
            return _combo;
        }
    }

    /// <summary>
    /// Write-only; shows the bullet count as text.
    /// </summary>
    public int Bullet
    {
        set
        {
            _bullet.text = value.ToString();
        }
    }

    public void OnClickButton(string buttonName)
    {
        MonoSingleton<AnalytiscManager>.Instance.OnClickButton(buttonName);   
    }

    public void OpenSettingPanel()
    {
		MonoSingleton<SoundManager>.Instance.PauseMusic();
        _mission.PauseMode();
        _mission.SetActive(true);
        // Records whether this call stops time. If time was already stopped, closing the panel
        // later leaves it stopped.
        _isGamePaused = Time.timeScale > 0;
        if (_isGamePaused)
        {
            Time.timeScale = 0;
        }
    }

    public void ClosetSettingPanel()
    {
        if (_isGamePaused)
        {
            // Resumes at scale 1, not at the earlier value, and only when opening the panel did
            // the stopping.
            Time.timeScale = 1;
        }
		MonoSingleton<SoundManager>.Instance.UnpauseMusic();
        _mission.ShowMode();
        // Hiding the mission panel also runs and clears its OnPanelClose callback.
        _mission.SetActive(false);
    }

    public void ActiveStartCount(bool active)
    {
        _count.gameObject.SetActive(active);
    }

    public void DisplayStartCount(int number)
    {
        _count.Count(number);
    }

    public void BackToGara()
    {
        MonoSingleton<DistanceManager>.Instance.BackToGarage();
    }

    public void Replay()
    {
        MonoSingleton<DistanceManager>.Instance.Replay();
    }

    public void NextMap()
    {
        MonoSingleton<DistanceManager>.Instance.NextMap();
    }

    public void Rate()
    {
        // Stores a rated flag in PlayerPrefs before opening the store page.
        PlayerPrefs.SetInt("Rated", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Runs one map: brings in the car chosen in the garage, counts down, passes the HUD's controls to
/// the car, counts zombies and combos, and ends the run on game over or at the map's end.
/// </summary>
public class GameController : MonoBehaviour
{
    [SerializeField] private Transform _startPoint;
    [SerializeField] private Transform _target;
    [SerializeField] private CameraFollow _camera;
    [SerializeField] private int _lastMap = 4;
    [SerializeField] private float _comboTime = 2;
    [SerializeField] private float _slowMotionScale = 0.3f;

    private CarControl _car;
    private UIController _ui;
    private int _zombieCount;
    private int _comboCount;
    private float _comboTimer;

    /// <summary>
    /// Null outside a map, which is how the garage's mission panel knows no run is going on.
    /// </summary>
    public static GameController Instance { get; private set; }

    public CarControl Car
    {
        get { return _car; }
    }

    public int CurrentZombieCount
    {
        get { return _zombieCount; }
    }

    public int CurrentComboCount
    {
        get { return _comboCount; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The garage hands over an inactive, frozen car; the run drives a copy of it, so a replay
    /// starts again from the same car.
    /// </summary>
    IEnumerator Start()
    {
        _ui = MonoSingleton<UIController>.Instance;
        MonoSingleton<MapLoading>.Instance.ActivePanel(false);

        GameObject selected = GameSettings.Instance.SelectedCar;
        GameObject carObject = Instantiate(selected, _startPoint.position, Quaternion.identity);
        CarProperty from = selected.GetComponent<CarProperty>();
        CarProperty property = carObject.GetComponent<CarProperty>();
        property.VaDap = from.VaDap;
        property.TocDo = from.TocDo;
        property.Nay = from.Nay;
        property.DayLui = from.DayLui;
        property.Dan = from.Dan;
        property.LucDay = from.LucDay;
        property.Xang = from.Xang;

        foreach (Rigidbody2D body in carObject.GetComponentsInChildren<Rigidbody2D>(true))
        {
            body.bodyType = RigidbodyType2D.Dynamic;
        }
        carObject.SetActive(true);

        _car = carObject.GetComponent<CarControl>();
        // The start point marks where the body goes; the wheels hang from it on their joints.
        carObject.transform.position += (Vector3)((Vector2)_startPoint.position - _car.RigidPos);
        _car.AssignProperty(property);
        MonoSingleton<DistanceManager>.Instance.car = _car;

        _ui.ActiveStartCount(true);
        for (int i = 3; i > 0; i--)
        {
            _ui.DisplayStartCount(i);
            yield return new WaitForSeconds(1);
        }
        _ui.DisplayStartCount(0);

        // The missions shown while counting down make way for the run.
        _ui.MissionUI.SetActive(false);
        _car.enabled = true;
        _camera.StartFollow();

        yield return new WaitForSeconds(1);
        _ui.ActiveStartCount(false);
    }

    void Update()
    {
        if (_comboTimer > 0)
        {
            _comboTimer -= Time.deltaTime;
            _ui.Combo.UpdateTime(_comboTimer, _comboTime);
            if (_comboTimer <= 0)
            {
                _comboCount = 0;
                _ui.Combo.UpdateCombo(0);
            }
        }
    }

    #region HUD controls

    public void Gas(bool down)
    {
        _car.SpeedUp = down;
    }

    public void Boost(bool down)
    {
        _car.BoostUp = down;
        if (down)
        {
            _car.StartBoost();
        }
        else
        {
            _car.StopBoost();
        }
    }

    /// <summary>
    /// -1 tilts back, 1 tilts forward, 0 lets go.
    /// </summary>
    public void Tilt(float value)
    {
        _car.Rotation = value;
    }

    #endregion

    /// <summary>
    /// Each kill adds to the combo, which ends when no zombie falls within _comboTime.
    /// </summary>
    public void OnZombieKilled()
    {
        _zombieCount++;
        _comboCount++;
        _comboTimer = _comboTime;
        _ui.Combo.UpdateCombo(_comboCount);
    }

    public void StartShaking()
    {
        _camera.Shaking = true;
    }

    public void StopShaking()
    {
        _camera.Shaking = false;
    }

    public void SlowMotion(float seconds)
    {
        StartCoroutine(SlowMotionRoutine(seconds));
    }

    IEnumerator SlowMotionRoutine(float seconds)
    {
        Time.timeScale = _slowMotionScale;
        yield return new WaitForSecondsRealtime(seconds);
        // A pause or the end screen set since then keeps its own time scale.
        if (Time.timeScale == _slowMotionScale)
        {
            Time.timeScale = 1;
        }
    }

    public void Woa()
    {
        _ui.Warning.Woa();
    }

    public void Amazing()
    {
        _ui.Warning.Amazing();
    }

    public void Awesome()
    {
        _ui.Warning.Awasome();
    }

    /// <summary>
    /// The car stalled: missions pay and show, and closing them leads to the distance screen.
    /// </summary>
    public void GameOver()
    {
        _camera.StopFollow();
        ShowMissions(MonoSingleton<DistanceManager>.Instance.ShowDistanceAfter1s);
    }

    /// <summary>
    /// The car passed the map's end: the camera moves to the end point and closes the door.
    /// </summary>
    public void GameComplete()
    {
        // The car now only drives in to the target; its own controls and stall check stop.
        _car.SpeedUp = false;
        _car.BoostUp = false;
        _car.StopBoost();
        _car.enabled = false;
        _camera.StopFollow();
        _camera.MoveToEndPoint();
    }

    public void OnDoorClosing()
    {
        StartCoroutine(DriveInRoutine());
    }

    IEnumerator DriveInRoutine()
    {
        yield return _car.MoveToTarget(_target);
        UnlockNextMap();
        ShowMissions(() => MonoSingleton<DistanceManager>.Instance.ShowDistance(true));
    }

    void ShowMissions(System.Action onClose)
    {
        MissionUI mission = _ui.MissionUI;
        mission.ShowMode();
        mission.OnPanelClose = onClose;
        mission.OnGameOver();
    }

    void UnlockNextMap()
    {
        GameSettings.PlayerData player = GameSettings.Instance.PlayerInfo;
        if (player.currentMap >= _lastMap)
            return;

        player.currentMap++;
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);

        AnalytiscManager analytics = MonoSingleton<AnalytiscManager>.Instance;
        switch (player.currentMap)
        {
            case 1:
                analytics.UnlockMap2();
                break;
            case 2:
                analytics.UnlockMap3();
                break;
            case 3:
                analytics.UnlockMap4();
                break;
            case 4:
                analytics.UnlockMap5();
                break;
        }
    }
}

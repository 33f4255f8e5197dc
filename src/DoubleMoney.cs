using System;
using UnityEngine;

/// <summary>
/// Holds the time until which a run's gold is paid twice, kept in the player prefs.
/// </summary>
public class DoubleMoney : MonoSingleton<DoubleMoney>
{
    private const string KEY = "DoubleMoney";

    public DateTime startTime;

    protected override void Awake()
    {
        base.Awake();
        long ticks;
        startTime = long.TryParse(PlayerPrefs.GetString(KEY), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Save()
    {
        PlayerPrefs.SetString(KEY, startTime.Ticks.ToString());
    }
}

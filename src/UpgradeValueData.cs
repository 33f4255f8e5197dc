using System;
using UnityEngine;

/// <summary>
/// Per-part values for one level. Private serialized fields let Unity fill the values from the
/// asset, and the properties expose them through IUpgradeData.
/// </summary>
[Serializable]
public class UpgradeValueData : IUpgradeData
{
    [SerializeField] private float engine;
    [SerializeField] private float gearbox;
    [SerializeField] private float wheels;
    [SerializeField] private float zombiekit;
    [SerializeField] private float gun;
    [SerializeField] private float boost;
    [SerializeField] private float fuel;

    #region Accessors

    public float Engine
    {
        get => engine;
        set => engine = value;
    }

    public float Gearbox
    {
        get => gearbox;
        set => gearbox = value;
    }

    public float Wheels
    {
        get => wheels;
        set => wheels = value;
    }

    public float Zombiekit
    {
        get => zombiekit;
        set => zombiekit = value;
    }

    public float Gun
    {
        get => gun;
        set => gun = value;
    }

    public float Boost
    {
        get => boost;
        set => boost = value;
    }

    public float Fuel
    {
        get => fuel;
        set => fuel = value;
    }

    #endregion
}

/*
 * One row of seven integer part values stored in serialized private fields. Each value has a
 * get/set property, so the row can be read and changed through IUpgradePrice.
 */
using System;
using UnityEngine;

/// <summary>
/// Marked Serializable so Unity can save these rows, private fields included, inside an asset's
/// serialized array.
/// </summary>
[Serializable]
public class UpgradePriceSuvData : IUpgradePrice
{
    [SerializeField] private int engine;
    [SerializeField] private int gearbox;
    [SerializeField] private int wheels;
    [SerializeField] private int zombiekit;
    [SerializeField] private int gun;
    [SerializeField] private int boost;
    [SerializeField] private int fuel;

    #region Accessors

    public int Engine
    {
        get => engine;
        set => engine = value;
    }

    public int Gearbox
    {
        get => gearbox;
        set => gearbox = value;
    }

    public int Wheels
    {
        get => wheels;
        set => wheels = value;
    }

    public int Zombiekit
    {
        get => zombiekit;
        set => zombiekit = value;
    }

    public int Gun
    {
        get => gun;
        set => gun = value;
    }

    public int Boost
    {
        get => boost;
        set => boost = value;
    }

    public int Fuel
    {
        get => fuel;
        set => fuel = value;
    }

    #endregion
}

/*
 * Holds chosen upgrade levels and turns them into car stats by indexing one upgrade data array; it
 * also switches the visible wheel sprite, gun, boost and zombie kit objects.
 * CarControl.AssignProperty reads the stat properties, so levels must be set before that call.
 */
using UnityEngine;

public class CarProperty : MonoBehaviour 
{
    [SerializeField] private BaseUpgrade    _upgradeData;
    [SerializeField] private Sprite[]       _wheelSprites;
    [SerializeField] private SpriteRenderer[]       _wheelRenders;
    [SerializeField] private GameObject     _gunObject, _boostObject;
    [SerializeField] private GameObject[]   _zombieKits;

    /// <summary>
    /// Levels used directly as indices into _upgradeData.DataArray; they default to 0.
    /// </summary>
    private int     _vaDap, _tocDo, _nay, _xang;
    private int     _currentZombieKit = -1;
    /// <summary>
    /// −1 marks an upgrade not owned; the matching getters then return 0 or null instead of
    /// indexing.
    /// </summary>
    private int     _dayLui = -1;
    private int     _dan =-1, _lucDay = -1;
    
    /// <summary>
    /// Plain public fields read by CarControl.AssignProperty; nothing in this class assigns them.
    /// </summary>
    public float MaxSpeed, MaxBoost, BoostInc;
    
    public float Engine
    {
        get { return _upgradeData.DataArray[_vaDap].Engine; }
    }

    public float SpeedInc
    {
        get { return _upgradeData.DataArray[_tocDo].Gearbox; }
    }

    public float Wheels
    {
        get { return _upgradeData.DataArray[_nay].Wheels; }
    }

    public float ZombieKit
    {
        get { if (_dayLui >= 0) return _upgradeData.DataArray[_dayLui].Zombiekit; else return 0; }
    }

    public DropableObject ZombieKitDrop
    {
        // Uses the _dayLui level as the kit slot, not the kit shown by ActiveZombieKit.
        get { if (_dayLui >= 0) return _zombieKits[_dayLui].GetComponent<DropableObject>(); else return null; }
    }

    public float Bullet
    {
        get { if (_dan >= 0) return _upgradeData.DataArray[_dan].Gun; else return 0; }
    }

    public float BoostFuel
    {
        get { if (_lucDay >= 0) return _upgradeData.DataArray[_lucDay].Boost; else return 0; }
    }

    public float GasFuel
    {
        get { return _upgradeData.DataArray[_xang].Fuel; }
    }

    public int VaDap
    {
        get { return _vaDap; }
        set { _vaDap = value; }
    }

    public int TocDo
    {
        get { return _tocDo; }
        set { _tocDo = value; }
    }

    public int Nay
    {
        get { return _nay; }
        set { _nay = value; }
    }

    public int DayLui
    {
        get { return _dayLui; }
        set { _dayLui = value; }
    }

    public int Dan
    {
        get { return _dan; }
        set { _dan = value; }
    }

    public int LucDay
    {
        get { return _lucDay; }
        set { _lucDay = value; }
    }

    public int Xang
    {
        get { return _xang; }
        set { _xang = value; }
    }

    public void ChangeWheels(int index)
    {
        for (int i = 0; i < _wheelRenders.Length; i++)
        {
            // Every wheel renderer gets the same sprite for the index.
            _wheelRenders[i].sprite = _wheelSprites[index];
        }
    }

    public void ActiveGun(bool isActive)
    {
        if (_gunObject != null)
        {
            _gunObject.SetActive(isActive);
        }
    }

    public void ActiveBoost(bool isActive)
    {
        if (_boostObject != null)
        {
            _boostObject.SetActive(isActive);
        }
    }

    public void ActiveZombieKit(int index)
    {
        // An empty slot leaves the current kit shown; otherwise the previous kit is hidden before
        // the new one is shown and remembered.
        if (_zombieKits[index] == null)
            return;

        if (_currentZombieKit != -1)
        {
            _zombieKits[_currentZombieKit].SetActive(false);
        }

        _zombieKits[index].SetActive(true);
        _currentZombieKit = index;
    }

}

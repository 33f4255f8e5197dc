using UnityEngine;

/// <summary>
/// Price asset of a car; the first entry is the unlock price.
/// </summary>
[CreateAssetMenu]
public class BaseCarPrice : ScriptableObject
{
    [SerializeField]
    private CarPriceData[] _prices = default;

    public CarPriceData[] DataArray
    {
        get => _prices;
        set => _prices = value;
    }
}

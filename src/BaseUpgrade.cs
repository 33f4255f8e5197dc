/*
 * Asset base whose DataArray holds upgrade data in an unserialized private field.
 */
using UnityEngine;

public class BaseUpgrade : ScriptableObject
{
    private IUpgradeData[] _upgradeDatas = default;

    public IUpgradeData[] DataArray
    {
        get => _upgradeDatas;
        set => _upgradeDatas = value;
    }
}

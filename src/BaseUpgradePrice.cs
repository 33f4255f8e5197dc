/*
 * Asset base exposing price entries through DataArray, backed by a field that is not serialized.
 */
using UnityEngine;

public class BaseUpgradePrice : ScriptableObject
{
    private IUpgradePrice[] _upgradeDatas = default;

    public IUpgradePrice[] DataArray
    {
        get => _upgradeDatas;
        set => _upgradeDatas = value;
    }
}

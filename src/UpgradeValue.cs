using System.Linq;
using UnityEngine;

/// <summary>
/// Upgrade value table asset for a car. Each dataArray entry is one level of part values.
/// </summary>
[System.Serializable]
public class UpgradeValue : BaseUpgrade
{
    public UpgradeValueData[] dataArray;

    void OnEnable()
    {
        // A missing array is replaced by an empty one so Cast never gets null, and DataArray ends
        // up empty rather than null.
        if (this.dataArray == null) this.dataArray = new UpgradeValueData[0];

        DataArray = dataArray.Cast<IUpgradeData>().ToArray();
    }
}

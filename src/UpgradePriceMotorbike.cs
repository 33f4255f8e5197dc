/*
 * Asset of UpgradePriceMotorbikeData rows. On enable a missing array becomes an empty one, so
 * DataArray is set to an empty array rather than failing on null.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class UpgradePriceMotorbike : BaseUpgradePrice
{
    public UpgradePriceMotorbikeData[] dataArray;

    [SerializeField] [HideInInspector]
    public string SheetName = string.Empty;

    [SerializeField] [HideInInspector]
    public string WorksheetName = string.Empty;

    void OnEnable()
    {
        if (this.dataArray == null) this.dataArray = new UpgradePriceMotorbikeData[0];

        DataArray = dataArray.Cast<IUpgradePrice>().ToArray();
    }
}

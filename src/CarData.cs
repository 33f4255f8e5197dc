/*
 * Car asset with its index, name, purchase flag, prices, prefab and upgrade lists per part type.
 */
using UnityEngine;

[CreateAssetMenu]
public class CarData : ScriptableObject
{
	public int carIndex;
	public string cantBuyDecs;
	public string carName;
	public bool canBuy = true;
	public BaseCarPrice price;
	public GameObject prefab;
	public BaseUpgradePrice upgradePrices;
	public UpgradeData[] upgrade;
}

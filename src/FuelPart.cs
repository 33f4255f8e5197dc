/*
 * Fuel part asset, carrying only the description and icon from PartData.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Parts/Fuels")]
public class FuelPart : PartData
{

}

/*
 * Gearbox part asset, carrying only the description and icon from PartData.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Parts/Gearbox")]
public class GearboxPart : PartData
{

}

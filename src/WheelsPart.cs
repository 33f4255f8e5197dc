/*
 * Wheels part asset, carrying only the description and icon from PartData.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Parts/Wheels")]
public class WheelsPart : PartData
{

}

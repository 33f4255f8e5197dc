/*
 * Boost part asset, carrying only the description and icon from PartData.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Parts/Boost")]
public class BoostPart : PartData
{

}

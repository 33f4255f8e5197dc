/*
 * Gun part asset, carrying only the description and icon from PartData.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Parts/Gun")]
public class GunPart : PartData
{

}

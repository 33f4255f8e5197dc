/*
 * Zombie kit part asset, carrying only the description and icon from PartData.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Parts/ZombieKit")]
public class ZombiekitPart : PartData
{

}

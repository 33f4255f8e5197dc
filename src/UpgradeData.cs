/*
 * Asset listing the available parts of one part type for a car's upgrades.
 */
using UnityEngine;

[CreateAssetMenu]
public class UpgradeData : ScriptableObject
{
	public PartType type;

	public PartData[] parts;
}

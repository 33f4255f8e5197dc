/*
 * Engine part asset, carrying only the description and icon from PartData.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Parts/Engine")]
public class EnginePart : PartData
{

}

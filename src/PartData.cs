/*
 * Base asset for car parts, holding a description and an icon sprite.
 */
using UnityEngine;

public class PartData : ScriptableObject
{
    public string desc;

	public Sprite icon;
}

using UnityEngine;

/// <summary>
/// Asset listing every mission that can be drawn; players hold indices into dataArray.
/// </summary>
[CreateAssetMenu]
public class MissionData : ScriptableObject
{
    public Mission[] dataArray;
}

using System;

/// <summary>
/// One mission row: maxTime is the count to reach, price the gold paid when it is reached.
/// </summary>
[Serializable]
public class Mission
{
    public MissionKind kind;
    public string decs;
    public int maxTime;
    public int price;
}

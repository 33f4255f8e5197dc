/// <summary>
/// OneTime kinds count within a single run and restart from 0; Total kinds add up across runs.
/// </summary>
public enum MissionKind
{
    KillOneTime,
    TotalKill,
    Combo10OneTime,
    Combo20OneTime,
    Combo30OneTime,
    Combo40OneTime,
    Combo10Total,
    Combo20Total,
    Combo30Total,
    Combo40Total
}

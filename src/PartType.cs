/// <summary>
/// Upgrade categories in slot order; the upper-case names are compared in the upgrade popup.
/// </summary>
public enum PartType
{
    Engine,
    Gearbox,
    Wheels,
    Zombiekit,
    Gun,
    Boost,
    Fuel
}

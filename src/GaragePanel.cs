/// <summary>
/// The garage's three panels: Main 0, Upgrade 1, Unlock 2.
/// </summary>
public enum GaragePanel
{
    Main,
    Upgrade,
    Unlock
}

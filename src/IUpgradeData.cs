/// <summary>
/// One row of an upgrade value table: what each part category gives the car at that level.
/// </summary>
public interface IUpgradeData
{
    float Engine { get; set; }
    float Gearbox { get; set; }
    float Wheels { get; set; }
    float Zombiekit { get; set; }
    float Gun { get; set; }
    float Boost { get; set; }
    float Fuel { get; set; }
}

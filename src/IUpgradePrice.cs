/// <summary>
/// One row of a price table: the price of the next level of each part category.
/// </summary>
public interface IUpgradePrice
{
    int Engine { get; set; }
    int Gearbox { get; set; }
    int Wheels { get; set; }
    int Zombiekit { get; set; }
    int Gun { get; set; }
    int Boost { get; set; }
    int Fuel { get; set; }
}

/// <summary>
/// A Bonus pickup carrying fuelEarn; MapScene overrides the default with 6.
/// </summary>
public class FuelBonus : Bonus
{
    public float fuelEarn = 5;
}

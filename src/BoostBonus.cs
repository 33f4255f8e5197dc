/// <summary>
/// A Bonus pickup carrying boostEarn; MapScene sets it to 2.
/// </summary>
public class BoostBonus : Bonus
{
    public float boostEarn = 2;
}

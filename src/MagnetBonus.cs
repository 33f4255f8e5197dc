/// <summary>
/// A Bonus that adds only a duration field, 5 by default.
/// </summary>
public class MagnetBonus : Bonus
{
    public float duration = 5;
}

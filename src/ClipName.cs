/// <summary>
/// Sound effects that SoundManager.Play picks by name; None plays nothing.
/// </summary>
public enum ClipName
{
    None,
    Box,
    Gas,
    Zombie,
    Coin
}

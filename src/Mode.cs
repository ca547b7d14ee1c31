/// <summary>
/// The mode of the current run: the campaign against enemy archers, or two players on one screen.
/// </summary>
public enum Mode
{
    Campaign,
    PvP
}

/// <summary>
/// Two firing directions: Left is 0 and Right is 1.
/// </summary>
public enum DirectionFire
{
    Left,
    Right
}

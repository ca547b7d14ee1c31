/// <summary>
/// TakeDamage sets Die once curHp falls to zero or below.
/// </summary>
public enum StateStickMan
{
    Idle,
    Shooting,
    Die
}

/// <summary>
/// Seven days valued 0 to 6: Day1 is 0, Day7 is 6.
/// </summary>
public enum Day
{
    Day1,
    Day2,
    Day3,
    Day4,
    Day5,
    Day6,
    Day7
}

/// <summary>
/// A win can be tied to cash, number of days or level.
/// </summary>
public enum WinCondition
{
    CASH, DAYS, LEVEL
}

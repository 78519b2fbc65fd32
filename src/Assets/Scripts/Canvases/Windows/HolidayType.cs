/// <summary>
/// Kinds of holiday; XMAS is the only value, ordinal 0.
/// </summary>
public enum HolidayType
{
    XMAS
}

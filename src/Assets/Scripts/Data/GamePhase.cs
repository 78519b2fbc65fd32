/// <summary>
/// Members are listed alphabetically, and NULL is an ordinary member rather than a null reference.
/// </summary>
public enum GamePhase
{
    EndDay, MainGame, NULL, StartDay
}

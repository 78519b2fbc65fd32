// The game is lost when cash is no longer positive and no pre-fail help is left (Game.PreFailHelpIsNeeded).
public enum LoseCondition
{
    /// <summary>
    /// CASH is the only member, so a switch over this enum needs just one case.
    /// </summary>
    CASH
}

using UnityEngine;

public enum DifficultyLevel
{
    EASY
}

public static class DifficultyLevelMethods
{
    private const int EASY_STARTING_MONEY = 5000;

    public static int getStartingMoney(DifficultyLevel difficulty)
    {
        switch (difficulty)
        {
            case DifficultyLevel.EASY:
                return EASY_STARTING_MONEY;
        }
        throw new UnityException("No starting money for difficulty " + difficulty);
    }
}

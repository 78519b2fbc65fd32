using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameFromTheMenuReachesTheFirstDay()
    {
        GameHost.Boot();
        Assert.Equal("AA_MainMenu", SceneManager.GetActiveScene().name);

        Game game = GameHost.NewGame();

        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, game.Day);
        Assert.Equal(GamePhase.StartDay, game.GamePhase);
        Assert.Equal(DifficultyLevelMethods.getStartingMoney(DifficultyLevel.EASY), game.Cash);
    }
}

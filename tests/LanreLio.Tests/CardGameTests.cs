using LanreLio;
using StandIn;
using Xunit;

public class CardGameTests : GameTest
{
    [Fact]
    public void GameManagerCapsLevelAndScoreAndKeepsThemInPlayerPrefs()
    {
        GameManager.Level = 12345;
        GameManager.Score = 123456789;
        Engine.Reset(); // a new run reads the prefs back from the file
        Assert.Equal(9998, GameManager.Level);
        Assert.Equal(9999999, GameManager.Score);
    }
}

using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void LevelStarts()
    {
        StartGame();
        Assert.Contains("GoldText: 1000", Player.Program.Screen());
    }
}

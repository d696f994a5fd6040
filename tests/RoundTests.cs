using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void RoundStartsWithFightAndTheGameObjects()
    {
        StartRound();
        string screen = ScreenText();
        Assert.Contains("== InfiniteLevel", screen);
        Assert.Contains("text MainText: \"Fight!\"", screen);
        Assert.Contains("sprite Poopy: anim_walk_0 at (-2.00, -0.25, 0.00)", screen);
        Assert.Contains("sprite Base: slash_obstacle_0", screen);
        Assert.Contains("buttons: [Pause]", screen);
        Assert.Equal(0, MainLogic.Score);
    }

    [Fact]
    public void SlashesKillEnemiesForScoreCoinsAndLevelCheer()
    {
        StartRound();
        while (MainLogic.Score < 10)
        {
            KillEnemy();
            Assert.Equal((int)MainLogic.Score * ConstantManager.COIN_VALUE, Coins);
        }
        Engine.Frame();
        Assert.Contains("\"Level 2\"", ScreenText());
    }
}

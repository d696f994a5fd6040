/*
 * Drives a round in which nobody taps, so enemies reach the base and the Game Over popup opens.
 * Its buttons are pressed through Engine.Press. The tests cover declining, continuing with enough
 * coins, and being short of them. A last test calls Base.DecreaseLife directly to follow the base
 * sprite's counter.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    /// <summary>
    /// No taps, so enemies reach the base until the popup shows.
    /// </summary>
    private static void PlayToGameOver()
    {
        StartRound();
        WaitFor(PopupManager.IsShowing);
    }

    [Fact]
    public void EnemiesAtTheBaseStepItsDamageUntilTheRoundEndsAndNoGoesToTheEnd()
    {
        StartRound();
        SpriteRenderer baseSprite = GameObject.Find("Base").GetComponent<SpriteRenderer>();
        // Each hit steps the base sprite one stage, 1 to 3.
        WaitFor(() => baseSprite.sprite.name == "slash_obstacle_1");
        WaitFor(() => baseSprite.sprite.name == "slash_obstacle_2");
        WaitFor(() => baseSprite.sprite.name == "slash_obstacle_3");
        // One more frame before reading the screen text, as the other tests do after a change.
        Engine.Frame();
        string dying = ScreenText();
        Assert.Contains("sprite DeadPoopy: anim_die_", dying);
        Assert.Contains("vibrations: 1", dying);
        // The player is dying and has vibrated once, but the popup only opens within the next 100
        // frames.
        Assert.False(PopupManager.IsShowing());

        WaitFor(PopupManager.IsShowing, 100);
        Engine.Frame();
        string popup = ScreenText();
        // An empty label sits between the title and the ¢750 price.
        Assert.Contains("labels: Game Over |  | ¢750 | Continue?", popup);
        Assert.Contains("buttons: [NO] [¢750]", popup);
        // Press returns true only if a button with that text was drawn.
        Assert.True(Engine.Press("NO"));
        Assert.Equal("EndGameScreen", ScreenManager.GetInstance().GetScreenName());
    }

    [Fact]
    public void ContinueWithCoinsRepairsTheBaseAndSpendsThem()
    {
        PlayToGameOver();
        // 800 coins minus the 750 price leaves the 50 checked below.
        UserManager.AddCoins(800);
        Engine.Press("¢750");
        Assert.False(PopupManager.IsShowing());
        Assert.Equal(50, Coins);
        Assert.Equal(1, AchievementManager.GetInstance().Get("SAVE_ME"));
        string screen = ScreenText();
        Assert.Contains("sprite Base: slash_obstacle_0", screen);
        Assert.DoesNotContain("sprite DeadPoopy", screen);
        // Height growing over 10 frames shows play resumed after the continue.
        float height = MainLogic.CurrentHeight;
        Engine.Frames(10);
        Assert.True(MainLogic.CurrentHeight > height);
    }

    [Fact]
    public void ShortOfCoinsTheCoinScreenLeadsBackToTheGameOverPopup()
    {
        PlayToGameOver();
        // With 0 coins the first popup closes and a No coins popup follows.
        Engine.Press("¢750");
        // The first popup closed before its callback opened the next one.
        string noCoins = ScreenText();
        Assert.Contains("labels: No coins", noCoins);
        Assert.Contains("buttons: [NO] [Get coins]", noCoins);
        Engine.Press("Get coins");
        Assert.Equal("CoinCarousel", ScreenManager.GetInstance().GetScreenName());

        // Back in the level, the game-over state is restored: popup, dying player, no coins spent.
        Go("InfiniteLevel");
        Assert.True(PopupManager.IsShowing());
        Assert.True(MainLogic.PoopyScript.IsDying());
        Assert.Contains("labels: Game Over", ScreenText());
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void BaseRewindsItsCounterAtTheWreckedSprite()
    {
        StartRound();
        Base playerBase = GameObject.Find("Base").GetComponent<Base>();
        SpriteRenderer sprite = playerBase.GetComponent<SpriteRenderer>();
        // Three hits reach slash_obstacle_3 and kill the player; a fourth shows slash_obstacle_1.
        for (int i = 0; i < 3; i++) playerBase.DecreaseLife();
        Assert.Equal("slash_obstacle_3", sprite.sprite.name);
        Assert.True(MainLogic.PoopyScript.IsDying());
        playerBase.DecreaseLife();
        Assert.Equal("slash_obstacle_1", sprite.sprite.name);
    }
}

/*
 * Plays rounds of InfiniteLevel through taps, Super and GUI presses. Each test reads the engine's
 * screen text and the game's statics (score, height, coins). PlayUntil and KillEnemy from GameTest
 * slash enemies as they come in reach. The last test reads the logo's scale on the intro screen
 * that GameTest's constructor opens.
 */
using System.Linq;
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
        // The player starts bottom left at (-2, -0.25).
        Assert.Contains("sprite Poopy: anim_walk_0 at (-2.00, -0.25, 0.00)", screen);
        Assert.Contains("sprite Base: slash_obstacle_0", screen);
        Assert.Contains("buttons: [Pause]", screen);
        Assert.Equal(0, MainLogic.Score);
    }

    [Fact]
    public void SlashesKillEnemiesForScoreCoinsAndLevelCheer()
    {
        StartRound();
        Tap("left");
        string jumped = ScreenText();
        // A left tap jumps across to y 3.75 with y scale -1 and plays slash then jump.
        Assert.Contains("at (-2.00, 3.75, 0.00) scale (1.00, -1.00, 0.00)", jumped);
        Assert.Matches("sounds: .*slash, jump", jumped);
        Engine.Frames(60);
        // A second tap on the side already taken plays no jump sound.
        Tap("left");
        Assert.DoesNotContain("jump", ScreenText());
        // The jump ended with its slash, so the next jump across sounds again.
        Engine.Frames(60);
        Tap("right");
        Assert.Matches("sounds: .*slash, jump", ScreenText());

        // After every kill, coins equal score times COIN_VALUE; reaching 10 points shows the Level
        // 2 text on the next frame.
        while (MainLogic.Score < 10)
        {
            KillEnemy();
            Assert.Equal((int)MainLogic.Score * ConstantManager.COIN_VALUE, Coins);
        }
        Engine.Frame();
        Assert.Contains("\"Level 2\"", ScreenText());
    }

    [Fact]
    public void SuperStrikeClearsTheFacedLaneAndTheButtonComesBack()
    {
        StartRound();
        // The enemy just slashed dead still plays its die animation in the faced lane: it is not killed again.
        KillEnemy();
        bool right = MainLogic.PoopyScript.RightSided();
        Enemy[] others = Enemies.Where(e => e.MovesRight != right).ToArray();
        // Faced counts enemies in the player's lane minus the dying one. For example, 5 enemies
        // with 2 in the other lane gives 2.
        int faced = Enemies.Length - others.Length - 1;
        Super();
        Assert.Contains("text MainText: \"Super!\"", ScreenText());
        Engine.Frames(60);
        // After 60 frames each faced enemy has scored once on top of the first kill, while the
        // other lane's enemies live on.
        Assert.Equal(1 + faced, (int)MainLogic.Score);
        Assert.Equal((1 + faced) * ConstantManager.COIN_VALUE, Coins);
        Assert.All(others, e => Assert.Contains(e, Enemies));

        Transform button = GameObject.Find("SuperStrikeButton").transform;
        // While Super recharges its button sits at x -4; a press then changes nothing, and the
        // button returns to x 0 within 200 frames.
        Assert.Equal(-4, button.position.x);
        Super();
        Assert.Equal(1 + faced, (int)MainLogic.Score);
        WaitFor(() => button.position.x == 0, 200);
    }

    [Fact]
    public void PauseHoldsPlayUntilThePopupCloses()
    {
        StartRound();
        // While paused, height stays the same over 300 frames and no enemies appear.
        Assert.True(Engine.Press("Pause"));
        Assert.Contains("labels: Paused", ScreenText());
        float height = MainLogic.CurrentHeight;
        Engine.Frames(300);
        Assert.Equal(height, MainLogic.CurrentHeight);
        Assert.Empty(Enemies);

        Assert.True(Engine.Press("Resume"));
        Engine.Frames(10);
        Assert.True(MainLogic.CurrentHeight > height);
    }

    [Fact]
    public void EnergyBarNarrowsToItsValueAndFlashesWhenFull()
    {
        StartRound();
        EnergyBar bar = Object.FindObjectsOfType<EnergyBar>()[0];
        // The front bar is the sprite with y scale 20.
        SpriteRenderer front = Object.FindObjectsOfType<SpriteRenderer>().First(s => s.transform.localScale.y == 20);
        bar.SetValue(30);
        Engine.Frame();
        // Value 30 gives x scale 45 and value 100 gives 150, so 1.5 per point; red is 0.1 below
        // full and 1 at full.
        Assert.Contains("scale (45.00, 20.00, 1.00)", ScreenText());
        Assert.Equal(0.1f, front.color.r);
        bar.SetValue(100);
        Engine.Frame();
        Assert.Equal(150, front.transform.localScale.x);
        Assert.Equal(1, front.color.r);
    }

    [Fact]
    public void LogoWobblesOnTheIntroScreen()
    {
        Transform logo = GameObject.Find("PoopyLogo").transform;
        float min = 1, max = 0;
        // Over 40 frames the logo's x scale swings between about 0.75 and 0.85.
        for (int i = 0; i < 40; i++)
        {
            Engine.Frame();
            min = System.Math.Min(min, logo.localScale.x);
            max = System.Math.Max(max, logo.localScale.x);
        }
        Assert.InRange(min, 0.749f, 0.76f);
        Assert.InRange(max, 0.84f, 0.851f);
    }
}

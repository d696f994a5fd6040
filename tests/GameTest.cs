using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, cleared PlayerPrefs and the game's statics as at launch,
/// with the scenes built as the example builds them, and drives the game through the engine's input.
/// </summary>
public abstract class GameTest : System.IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        MainLogic.ChallengeData = null;
        MainLogic.ShowSaveMe = false;
        MainLogic.TutorialMode = false;
        MainLogic.Reset = true;
        ChallengeCarousel.SelectedId = null;
        LeaderboardScreen.CurrentPeriod = LeaderboardScreen.LeaderboardPeriod.AllTime;
        LeaderboardScreen.MultiplayerMode = false;
        // The game server's address points at a closed port of this machine unless a test starts the stand-in.
        System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
        Scenes.Start();
        Engine.Frame();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    protected static void Go(string scene) { Program.Run("go", scene); }

    /// <summary>A round after the tutorial.</summary>
    protected static void StartRound()
    {
        PlayerPrefs.SetInt("PLAYED_TUTORIAL", 1);
        Go("InfiniteLevel");
    }

    protected static void Tap(string side) { Program.Run("tap", side); }

    protected static string ScreenText() { return Engine.ScreenText(); }

    protected static int Coins { get { return PlayerPrefs.GetInt("COINS"); } }

    protected static void Super() { Program.Run("super", string.Empty); }

    protected static Enemy[] Enemies { get { return Object.FindObjectsOfType<Enemy>(); } }

    /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
    protected static void WaitFor(System.Func<bool> condition, int limit = 20000)
    {
        for (int i = 0; i < limit && !condition(); i++) Engine.Frame();
        Assert.True(condition(), "condition not reached in " + limit + " frames");
    }

    /// <summary>
    /// Plays until done: slashes each enemy that comes within the player's reach, the one nearest the
    /// base first, jumping across when it walks in the other lane.
    /// </summary>
    protected static void PlayUntil(System.Func<bool> done, int limit = 20000)
    {
        WaitFor(() =>
        {
            Enemy near = Enemies.Where(e => e.MovesRight
                                                ? e.transform.position.y > -1.25f && e.transform.position.y < 0.75f
                                                : e.transform.position.y > 2.8f && e.transform.position.y < 4.75f)
                                .OrderBy(e => System.Math.Abs(e.transform.position.y - 1.8f)).FirstOrDefault();
            if (near != null) Tap(near.MovesRight ? "right" : "left");
            return done();
        }, limit);
    }

    /// <summary>Plays challenge `index`, after the tutorial, until it is won.</summary>
    protected static void WinChallenge(int index)
    {
        PlayerPrefs.SetInt("PLAYED_TUTORIAL", 1);
        Assert.Null(Program.Run("play", index.ToString()));
        Assert.Equal("InfiniteLevel", ScreenManager.GetInstance().GetScreenName());
        PlayUntil(() => ScreenManager.GetInstance().GetScreenName() == "EndGameScreen");
    }

    protected static void KillEnemy()
    {
        float score = MainLogic.Score;
        PlayUntil(() => MainLogic.Score > score);
    }
}

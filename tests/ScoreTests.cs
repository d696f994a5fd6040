using UnityEngine;
using Xunit;

public class ScoreTests : GameTest
{
    private static int Achievement(string target) { return AchievementManager.GetInstance().Get(target); }

    [Fact]
    public void WinningSavesTheBestScoreAndTheScoreAchievements()
    {
        WinChallenge(0);
        int best = UserManager.LastScore;
        Assert.True(best > 0);
        Assert.Equal(best, PlayerPrefs.GetInt("MAX_SCORE"));
        Assert.Equal(best, Achievement("SCORE_HIGH"));
        Assert.Equal(best, Achievement("SCORE_CURRENT"));
        Assert.Equal(1, Achievement("SCORE_CONSECUTIVE_HIGH"));
        // The tutorial challenge pays its reward only before the tutorial is played.
        Assert.Equal(0, UserManager.LastReward);

        // A lower score keeps the best and the streak; a zero score skips the achievements.
        MainLogic.ChallengeData = null;
        StartRound();
        MainLogic.Score = best - 1;
        MainLogic.GetInstance().SaveScore();
        Assert.Equal(best, PlayerPrefs.GetInt("MAX_SCORE"));
        Assert.Equal(best, Achievement("SCORE_HIGH"));
        Assert.Equal(best - 1, Achievement("SCORE_CURRENT"));
        Assert.Equal(1, Achievement("SCORE_CONSECUTIVE_HIGH"));
        MainLogic.Score = 0;
        MainLogic.GetInstance().SaveScore();
        Assert.Equal(best - 1, Achievement("SCORE_CURRENT"));
        // Rounds outside challenges count as games played, whatever the score.
        Assert.Equal(2, Achievement("GAMES_PLAYED"));
    }
}

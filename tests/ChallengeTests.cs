using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
    [Fact]
    public void BuyOncePlayAndWinCompletesAndSelectsTheNext()
    {
        PlayerPrefs.SetInt("PLAYED_TUTORIAL", 1);
        List<Challenge> challenges = ChallengeManager.GetInstance().GetChallenges();
        Challenge first = challenges[1];
        Assert.False(first.Unlocked);
        UserManager.AddCoins(first.Price + 5);
        first.Buy(ScreenManager.GetInstance());
        first.Buy(ScreenManager.GetInstance());
        Assert.Equal(5, Coins);
        Assert.True(first.Unlocked);

        first.Play();
        Engine.Frames(2);
        Assert.Equal("InfiniteLevel", ScreenManager.GetInstance().GetScreenName());
        PlayUntil(() => ScreenManager.GetInstance().GetScreenName() == "EndGameScreen");
        Assert.True(first.Completed);
        Assert.Equal("COMPLETED", PlayerPrefs.GetString("CH_first"));
        Assert.Equal("second", ChallengeCarousel.SelectedId);
        Assert.True(challenges[2].Unlocked);
    }
}

/*
 * Checks buying, winning and saved states of challenges through ChallengeManager's list,
 * PlayerPrefs and the carousel's selection. Each test starts from GameTest's fresh engine and
 * cleared prefs. The first test pays for a locked challenge and wins it. The second stores states
 * before the list is read, so the list is built from them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameTest
{
    [Fact]
    public void BuyOncePlayAndWinCompletesAndSelectsTheNext()
    {
        List<Challenge> challenges = ChallengeManager.GetInstance().GetChallenges();
        Challenge first = challenges[1];
        Assert.False(first.Unlocked);
        // Adding price plus 5 and buying twice leaves 5 coins, so the second Buy on an unlocked
        // challenge charges nothing.
        UserManager.AddCoins(first.Price + 5);
        first.Buy(ScreenManager.GetInstance());
        first.Buy(ScreenManager.GetInstance());
        Assert.Equal(5, Coins);
        Assert.True(first.Unlocked);

        // The round starts at the challenge's starting point, 100 short of its end: about 500 frames.
        first.StartingPoint = 500;
        // 8 to 9 s of game time is roughly 480 to 540 frames at 1/60 s, matching the 500 frames
        // set above.
        WinChallenge(1);
        Assert.InRange(Time.time, 8, 9);
        Assert.True(first.Completed);
        Assert.Equal("COMPLETED", PlayerPrefs.GetString("CH_first"));
        Assert.Equal("second", ChallengeCarousel.SelectedId);
        Assert.True(challenges[2].Unlocked);
    }

    [Fact]
    public void SavedStatesUnlockAndCompletingTheLastKeepsTheSelection()
    {
        // Set before GetChallenges so the list reads them: BOUGHT unlocks without completing.
        PlayerPrefs.SetString("CH_first", "BOUGHT");
        PlayerPrefs.SetString("CH_second", "COMPLETED");
        List<Challenge> challenges = ChallengeManager.GetInstance().GetChallenges();
        Assert.Equal(new[] { "tutorial", "first", "second" }, challenges.ConvertAll(c => c.Id));
        Assert.True(challenges[0].Unlocked && challenges[1].Unlocked && challenges[2].Unlocked);
        Assert.False(challenges[1].Completed);
        Assert.True(challenges[2].Completed);

        ChallengeCarousel.SelectedId = "second";
        // With no challenge after the last, the selection stays on it.
        challenges[2].Complete(ScreenManager.GetInstance());
        Assert.Equal("second", ChallengeCarousel.SelectedId);
        Assert.Equal(0, PlayerPrefs.GetInt("PLAYED_TUTORIAL"));
        // PLAYED_TUTORIAL read 0 before this only as GetInt's default after DeleteAll.
        challenges[0].Complete(ScreenManager.GetInstance());
        Assert.Equal(1, PlayerPrefs.GetInt("PLAYED_TUTORIAL"));
    }
}

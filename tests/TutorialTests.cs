/*
 * Plays the first round in tutorial mode. It waits for each frozen "TAP HERE!" pause and taps as
 * prompted, then checks that the tutorial is recorded as played and that the next round starts a
 * real fight.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void FirstPlayPromptsTwoTapsThenTheNextRoundFights()
    {
        Go("InfiniteLevel");
        Assert.Contains("\"Tutorial\"", ScreenText());
        // This waits up to 300 frames for the climb to pass 10.5 while time is almost frozen.
        WaitFor(() => MainLogic.CurrentHeight > 10.5f && Time.timeScale < 0.05f, 300);
        Assert.Contains("text PressText: \"TAP HERE!\" at (-1.00, 7.00, -1.00)", ScreenText());

        Tap("left");
        WaitFor(() => MainLogic.CurrentHeight > 23 && Time.timeScale < 0.05f, 300);
        Assert.Contains("text PressText: \"TAP HERE!\" at (-1.00, -3.00, -1.00)", ScreenText());
        Tap("right");
        Assert.False(MainLogic.TutorialMode);
        Assert.Equal(1, PlayerPrefs.GetInt("PLAYED_TUTORIAL"));
        Assert.Equal(1, AchievementManager.GetInstance().Get("TUTORIAL"));
        Engine.Frames(60);
        Assert.True(Time.timeScale > 0.9f);

        Go("InfiniteLevel");
        Assert.Contains("\"Fight!\"", ScreenText());
    }
}

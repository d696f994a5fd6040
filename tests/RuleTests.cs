/*
 * Tests game rules through the GameTest harness: the spawner's shrinking delay between enemies,
 * the three achievement tracking modes, animations ending exactly on target with one callback
 * each, and skin variables, colours and sprite frames. Each test advances frames through Engine
 * and checks the state it observes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void SpawnDelayShrinksByATwentiethToTheFloorOfSixty()
    {
        // A device locale with a comma decimal separator reads the dotted defaults the same.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        StartRound();
        Base playerBase = GameObject.Find("Base").GetComponent<Base>();
        var seen = new HashSet<Enemy>();
        var spawns = new List<int>();
        // Over 4000 frames each enemy is recorded once in seen, so spawns ends up holding the
        // frame on which each new enemy first appeared.
        for (int frame = 0; frame < 4000; frame++)
        {
            Engine.Frame();
            // The base is kept whole, so no game over stops the spawner.
            playerBase.ResetSprite();
            // Any stops at the first enemy whose Add succeeds, so at most one spawn is logged per
            // frame.
            if (Enemies.Any(seen.Add)) spawns.Add(frame);
        }
        // Each gap is the frame distance between one spawn and the one before it, so spawn frames
        // 0 and 201 give a gap of 201.
        int[] gaps = spawns.Skip(1).Select((f, i) => f - spawns[i]).ToArray();
        // Each gap is about a twentieth shorter than the one before it: 201 minus 201/20 is about
        // 191, and 191 minus 191/20 is about 181.
        Assert.Equal(new[] { 201, 191, 181, 172 }, gaps.Take(4));
        // Each gap is paired with the gap before it, so this fails if the delay ever grows.
        Assert.All(gaps.Skip(1).Select((g, i) => g <= gaps[i]), Assert.True);
        // The last three gaps are all 61 frames, which shows the delay has stopped shrinking.
        Assert.Equal(new[] { 61, 61, 61 }, gaps.Skip(gaps.Length - 3));
    }

    [Fact]
    public void AchievementsIncrementOverwriteKeepTheLargerAndComplete()
    {
        AchievementManager manager = AchievementManager.GetInstance();
        AchievementData high = manager.Achievements.Single(a => a.Target == "SCORE_HIGH");
        manager.Track("GAMES_PLAYED", 2, AchievementManager.TargetType.Increment);
        manager.Track("GAMES_PLAYED", 3, AchievementManager.TargetType.Increment);
        Assert.Equal(5, manager.Get("GAMES_PLAYED"));
        manager.Track("SCORE_CURRENT", 7, AchievementManager.TargetType.Overwrite);
        manager.Track("SCORE_CURRENT", 4, AchievementManager.TargetType.Overwrite);
        Assert.Equal(4, manager.Get("SCORE_CURRENT"));

        // With IfLarger, progress moves only upward, so the later smaller value of 1 leaves it at
        // Value - 1.
        manager.Track("SCORE_HIGH", high.Value - 1, AchievementManager.TargetType.IfLarger);
        manager.Track("SCORE_HIGH", 1, AchievementManager.TargetType.IfLarger);
        Assert.Equal(high.Value - 1, high.Progress);
        Assert.False(high.Completed || high.NewAchievement);
        // Reaching the target Value completes the achievement, marks it as new and stores it under
        // the "ACH_" key.
        manager.Track("SCORE_HIGH", high.Value, AchievementManager.TargetType.IfLarger);
        Assert.True(high.Completed && high.NewAchievement);
        Assert.Equal(high.Value, PlayerPrefs.GetInt("ACH_SCORE_HIGH"));
    }

    [Fact]
    public void AnimationEndsAtItsTargetAndCallsBackOnce()
    {
        var moved = new GameObject("Moved");
        var gone = new GameObject("Gone");
        int calls = 0;
        AnimationManager.GetInstance().StartAnimation(moved, new Vector3(3, 4, 0), Vector3.one * 2, Quaternion.Euler(0, 0, 90), 10,
                                                      AnimationManager.AnimationType.ElasticEaseO, delegate { calls++; });
        AnimationManager.GetInstance().StartAnimation(gone, new Vector3(3, 4, 0), Vector3.one, Quaternion.identity, 10,
                                                      AnimationManager.AnimationType.BounceEaseO, delegate { calls += 10; });
        // The second object is destroyed before any frame runs, so its +10 callback must never
        // fire; calls equal to 1 means the first callback fired exactly once.
        Object.Destroy(gone);
        // After 5 frames the elastic animation is still running, so x has not yet settled at 3.
        Engine.Frames(5);
        Assert.NotEqual(3f, moved.transform.position.x);
        Engine.Frames(20);
        Assert.Equal(1, calls);
        Assert.Equal(new Vector3(3, 4, 0), moved.transform.position);
        Assert.Equal(Vector3.one * 2, moved.transform.localScale);
        Assert.Equal(90, moved.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void SkinGivesItsVariablesColoursAndFramesInOrder()
    {
        // Empty variables read as absent, so the code's defaults hold.
        Assert.False(SkinManager.HasVar("START_GAME_TEXT"));
        // Both an empty variable and an unknown one read as null.
        Assert.Null(SkinManager.GetVar("ENEMY_FREQUENCY"));
        Assert.Null(SkinManager.GetVar("NO_SUCH_VARIABLE"));
        Assert.True(SkinManager.IsLoaded());
        Assert.Equal(Util.FromHex("F6BB43"), ConstantManager.COLORS[1]);
        Assert.Equal(new Color(0.9137255f, 0.34117648f, 0.24313726f), ConstantManager.COLORS[0]);
        // The frames come back in index order.
        Assert.Equal(new[] { "slash_obstacle_0", "slash_obstacle_1", "slash_obstacle_2", "slash_obstacle_3" },
                     SkinManager.GetAllSprites("slash_obstacle").Select(s => s.name));
    }
}

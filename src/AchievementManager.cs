/*
 * Loads the achievement records once on Awake and seeds each record's progress and completion from
 * the counter stored for its target. Track then updates that stored counter and every record that
 * shares the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tracks counted targets in PlayerPrefs "ACH_" + target and moves the achievement records of
/// Resources "achievements" (Sku|Name|Description|Target|Value) on: a record reaching its Value
/// turns Completed and NewAchievement.
/// </summary>
public class AchievementManager : Manager<AchievementManager>
{
    public enum TargetType { Increment, Overwrite, IfLarger }

    public List<AchievementData> Achievements;

    private void Awake()
    {
        Achievements = Util.ReadLines("achievements").Select(l => l.Split('|'))
            .Select(f => new AchievementData(f[0], f[1], f[2], f[3], int.Parse(f[4]))).ToList();
        foreach (AchievementData a in Achievements)
        {
            a.Progress = Get(a.Target);
            a.Completed = a.Progress >= a.Value;
        }
    }

    public int Get(string target)
    {
        return PlayerPrefs.GetInt("ACH_" + target, 0);
    }

    public void Track(string target, int value, TargetType type)
    {
        int current = Get(target);
        // With 3 stored: Increment 2 stores 5, IfLarger 2 keeps 3, and Overwrite 2 stores 2.
        // Progress can therefore drop, but Completed is never cleared.
        if (type == TargetType.Increment)
        {
            value += current;
        }
        else if (type == TargetType.IfLarger)
        {
            value = Mathf.Max(value, current);
        }
        PlayerPrefs.SetInt("ACH_" + target, value);
        foreach (AchievementData a in Achievements.Where(a => a.Target == target))
        {
            a.Progress = value;
            if (!a.Completed && a.Progress >= a.Value)
            {
                // NewAchievement is set only here, when a record first reaches its Value. Awake
                // never sets it, even for records already complete at load.
                a.Completed = a.NewAchievement = true;
            }
        }
    }
}

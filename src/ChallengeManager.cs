/*
 * Reads the challenge list on the first GetChallenges call, sorts it by Index and sets each
 * entry's state from PlayerPrefs. Later calls return the same cached list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The challenges from Resources "challenges" (Id|Index|Title|Price|Reward|CompletedReward|
/// StartingPoint|EndPoint|BackgroundColor), in Index order; Unlocked and Completed come from
/// PlayerPrefs "CH_" + Id.
/// </summary>
public class ChallengeManager : Manager<ChallengeManager>
{
    private List<Challenge> m_challenges;

    public List<Challenge> GetChallenges()
    {
        // Later calls skip this block, so PlayerPrefs changes made after the first call are not
        // reread.
        if (m_challenges == null)
        {
            m_challenges = Util.ReadLines("challenges").Select(l => l.Split('|')).Select(f => new Challenge
            {
                Id = f[0], Index = int.Parse(f[1]), Title = f[2], Price = int.Parse(f[3]), Reward = int.Parse(f[4]),
                CompletedReward = int.Parse(f[5]), StartingPoint = int.Parse(f[6]), EndPoint = int.Parse(f[7]),
                BackgroundColor = int.Parse(f[8])
            }).OrderBy(c => c.Index).ToList();
            foreach (Challenge c in m_challenges)
            {
                string state = PlayerPrefs.GetString("CH_" + c.Id);
                c.Completed = state == "COMPLETED";
                // A challenge is unlocked when it is free, bought or completed. Any other stored
                // string, including none, leaves a priced challenge locked.
                c.Unlocked = c.Price == 0 || state == "BOUGHT" || c.Completed;
            }
        }
        return m_challenges;
    }
}

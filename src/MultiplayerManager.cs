/*
 * Sends the player's last score as a fire-and-forget POST and fetches leaderboards in two steps.
 * TriggerGetScore starts a request and clears the old rows. IsDataReady is then polled until it
 * parses the answer, after which GetScore returns the rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talks to the game server: publishes the player's scores and fetches the leaderboard rows.
/// </summary>
public class MultiplayerManager : Manager<MultiplayerManager>
{
    public class LeaderboardData
    {
        public int Index;
        public string Name;
        public int Score;
        public bool OwnPlayer;
    }

    private WWW m_request;
    private List<LeaderboardData> m_scores;

    public static string PlayerId
    {
        get
        {
            if (!PlayerPrefs.HasKey("PLAYER_ID"))
            {
                // A GUID is made and stored on first access, so later calls return the same id.
                PlayerPrefs.SetString("PLAYER_ID", Guid.NewGuid().ToString());
            }
            return PlayerPrefs.GetString("PLAYER_ID");
        }
    }

    public void PublishScore()
    {
        string name = PlayerPrefs.GetString("ONLINE_NAME");
        var form = new WWWForm();
        form.AddField("id", PlayerId);
        // An empty or unset name is sent as Player.
        form.AddField("name", string.IsNullOrEmpty(name) ? "Player" : name);
        form.AddField("score", UserManager.LastScore);
        form.AddField("mode", "single");
        new WWW(ConstantManager.LEADERBOARD_PUBLISH_PATH, form);
    }

    public void TriggerGetScore(bool multiplayer, string period)
    {
        // Clearing the rows makes IsDataReady false until the new answer arrives. A second trigger
        // replaces the pending request.
        m_scores = null;
        var form = new WWWForm();
        form.AddField("id", PlayerId);
        form.AddField("mode", multiplayer ? "multi" : "single");
        form.AddField("period", period);
        m_request = new WWW(ConstantManager.LEADERBOARD_REQUEST_PATH, form);
    }

    /// <summary>
    /// True once the answer has arrived without error; its "index|name|score|own" lines are read
    /// into the rows on the first call that sees it.
    /// </summary>
    public bool IsDataReady()
    {
        if (m_scores == null && m_request != null && m_request.isDone && m_request.error == null)
        {
            var scores = new List<LeaderboardData>();
            foreach (string line in m_request.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Trim drops a trailing \r. A line such as 3|Player|120|1 gives rank 3, score 120
                // and OwnPlayer true.
                string[] fields = line.Trim().Split('|');
                scores.Add(new LeaderboardData
                {
                    Index = int.Parse(fields[0]),
                    Name = fields[1],
                    Score = int.Parse(fields[2]),
                    OwnPlayer = fields[3] == "1"
                });
            }
            m_scores = scores;
        }
        return m_scores != null;
    }

    public List<LeaderboardData> GetScore()
    {
        // Stays null until IsDataReady has returned true; a failed request keeps it null.
        return m_scores;
    }
}

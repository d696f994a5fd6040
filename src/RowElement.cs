using UnityEngine;

/// <summary>
/// One leaderboard row: rank, name and score.
/// </summary>
public class RowElement : MonoBehaviour
{
    public GUIText RankText;
    public GUIText NameText;
    public GUIText ScoreText;

    public void Init(MultiplayerManager.LeaderboardData data)
    {
        RankText.text = data.Index + ".";
        NameText.text = data.Name;
        ScoreText.text = data.Score.ToString();
    }

    /// <summary>
    /// A row without a score.
    /// </summary>
    public void Skip()
    {
        RankText.text = "-";
        ScoreText.text = "-";
    }

    /// <summary>
    /// Marks the player's own row.
    /// </summary>
    public void Highlight()
    {
        RankText.color = Color.yellow;
        NameText.color = Color.yellow;
        ScoreText.color = Color.yellow;
    }
}

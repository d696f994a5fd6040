using UnityEngine;

/// <summary>
/// The player's state between screens and the coin balance, kept in PlayerPrefs "COINS".
/// </summary>
public static class UserManager
{
    public static bool NewGame;
    public static int LastDistance;
    public static bool DistanceToAdd;
    public static bool CoinsToAdd;
    public static int LastReward;
    public static int LastScore;

    public static void Buy(int price)
    {
        AddCoins(-price);
    }

    public static void AddCoins(int n)
    {
        PlayerPrefs.SetInt("COINS", PlayerPrefs.GetInt("COINS") + n);
    }

    /// <summary>
    /// True when the balance covers the price; otherwise, when showPopup, a popup whose buttons run
    /// onNo and onGetCoins.
    /// </summary>
    public static bool CheckCanBuyWithPopup(int price, PopupManager.PopupCallback onNo,
                                            PopupManager.PopupCallback onGetCoins, bool showPopup)
    {
        if (PlayerPrefs.GetInt("COINS") >= price) return true;
        if (showPopup)
        {
            PopupManager.Show("TXT_TITLE_POPUP_NO_COINS",
                              new object[] { "TXT_POPUP_NO_COINS", LocalizationExtension.NL("$c|" + price) },
                              new[] { "NO", "TXT_GET_COINS" }, new[] { onNo, onGetCoins }, 0,
                              PopupManager.PopupType.Narrow);
        }
        return false;
    }

    public static void PublishChallenge(string id, MonoBehaviour parent, bool completed)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", MultiplayerManager.PlayerId);
        form.AddField("challenge", id);
        form.AddField("completed", completed ? 1 : 0);
        new WWW(ConstantManager.FACEBOOK_CHALLENGES_PATH, form);
    }
}

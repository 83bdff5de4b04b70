using UnityEngine;

/// <summary>
/// The keys the game stores its choices under, and the coin total.
/// </summary>
public class StoreManager
{
    public const string SelectedSpinner = "SelectedSpinner";

    public const string BG_Selected = "BG_Selected";

    public const string Total_Spins = "Total_Spins";

    public const string ShowHelp1 = "ShowHelp1";

    public const string ShowHelp2 = "ShowHelp2";

    public const string Coins = "Coins";

    public static void AddCoins(int coins)
    {
        PlayerPrefs.SetInt(StoreManager.Coins, StoreManager.GetCoins() + coins);
    }

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt(StoreManager.Coins, 0);
    }
}

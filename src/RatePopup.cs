/*
 * Its ok action opens the store, marks the game as rated, pays the rating reward and closes.
 */
using UnityEngine;

public class RatePopup : Popup
{
    public static RatePopup Instance;

    private void Awake()
    {
        RatePopup.Instance = this;
    }

    public void rateClick()
    {
        GirlGameConfigs.mee.rateNow();
        PlayerPrefs.SetString("rated", "true");
        Popup.reward(GirlGameConfigs.ratingCoins);
        this.close();
    }
}

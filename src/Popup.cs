using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the popups share: a panel shown on open with a title and message, and a close button.
/// </summary>
public class Popup : MonoBehaviour
{
    public GameObject panel;

    public Text titleTxt;

    public Text messageTxt;

    public void Open(string title, string message)
    {
        this.titleTxt.text = title;
        this.messageTxt.text = message;
        this.open();
    }

    public void open()
    {
        this.panel.SetActive(true);
    }

    public void close()
    {
        this.panel.SetActive(false);
        if (gamePlayHandler.Instance)
        {
            gamePlayHandler.Instance.makePopOpenFalse();
        }
    }

    // In game a reward is paid with the coin burst when the popup closes; in the menu at once.
    protected static void reward(int coins)
    {
        if (gamePlayHandler.Instance)
        {
            gamePlayHandler.Instance.bonusCoins += coins;
        }
        else
        {
            StoreManager.AddCoins(coins);
        }
    }
}

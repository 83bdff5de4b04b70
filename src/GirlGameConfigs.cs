/*
 * Keeps settings as statics and as fields of one scene object, and forwards ad, toast, store and
 * share requests. Awake publishes the object through mee. Ads and toasts go to NativeServices,
 * while rating and sharing open URLs built from storeLink.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdsPageType { menu, ingame }

/// <summary>
/// The game's settings: its name and store link, the prompts' messages, rewards and the result
/// counts they come at; and the doors to the ads, the toast, the store and sharing.
/// </summary>
public class GirlGameConfigs : MonoBehaviour
{
    /// <summary>
    /// This is null until Awake runs; the popups reach the instance methods through it.
    /// </summary>
    public static GirlGameConfigs mee;

    public static string rateMessage = "Do you like the game? Rate it and get coins.";

    public static string shareMessage = "Share the game with your friends and get coins.";

    public static string discountMessage = "New spinners are on sale now.";

    public static int ratingCoins = 100;

    public static int shareCoins = 50;

    public string gameName = "Fidget Spinner";

    public string storeLink = "https://play.google.com/store/apps/details?id=com.example.fidgetspinner";

    public List<int> ratingTimeInLevels = new List<int> { 3 };

    public List<int> shareInLevels = new List<int> { 6 };

    public List<int> discountInLevels = new List<int> { 7 };

    private void Awake()
    {
        GirlGameConfigs.mee = this;
    }

    public void showRotationAds(int adType, AdsPageType page, bool force)
    {
        // The page is passed as the enum's name, 'menu' or 'ingame'.
        NativeServices.ShowRotationAds(adType, page.ToString(), force);
    }

    public static void jarToast(string message)
    {
        NativeServices.Toast(message);
    }

    public void rateNow()
    {
        Application.OpenURL(this.storeLink);
    }

    public void shareFB(string text)
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(this.storeLink) + "&quote=" + Uri.EscapeDataString(text));
    }

    public void shareTwitter(string text)
    {
        // Text and link are joined with a space, trimmed and escaped as one value, so empty text
        // leaves just the link.
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString((text + " " + this.storeLink).Trim()));
    }
}

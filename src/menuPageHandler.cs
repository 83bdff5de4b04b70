/*
 * Drives the main menu. Start shows menu ads and the header when a GirlGameConfigs instance
 * exists, fades the top black image to clear over 0.3 seconds, and starts the menu music. The
 * entrance tweens run only once that fade completes. The button handlers play a click sound, then
 * load the InGame scene or call the rate and share actions on GirlGameConfigs.mee.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuPageHandler : MonoBehaviour
{
    private void Start()
    {
        if (GirlGameConfigs.mee)
        {
            GirlGameConfigs.mee.showRotationAds(1, AdsPageType.menu, false);
            NewUI.Instance.ShowHeader();
        }

        // oncompletetarget sends the disableTopBlackImg callback to this object rather than to the
        // faded image, which is where StartAnim lives.
        iTween.FadeTo(this.topBlackImg, iTween.Hash(new object[]
        {
            "alpha",
            0,
            "time",
            0.3f,
            "OnComplete",
            "disableTopBlackImg",
            "oncompletetarget",
            base.gameObject
        }));
        AudioClipManager.Instance.Play(MenuSounds.BG);
    }

    private void StartAnim()
    {
        // The scale is reset to one first, so the spring from zero always ends at full size.
        this.guest.transform.localScale = Vector3.one;
        iTween.ScaleFrom(this.guest, iTween.Hash(new object[]
        {
            "x",
            0,
            "y",
            0,
            "time",
            0.6f,
            "easetype",
            iTween.EaseType.spring
        }));
        // The three buttons rise from local y -700 with delays of 0.3, 0.4 and 0.5 seconds, so
        // they arrive one after another.
        iTween.MoveFrom(this.fb, iTween.Hash(new object[]
        {
            "y",
            -700,
            "time",
            0.5f,
            "delay",
            0.3f,
            "islocal",
            true,
            "easetype",
            iTween.EaseType.spring
        }));
        iTween.MoveFrom(this.rate, iTween.Hash(new object[]
        {
            "y",
            -700,
            "time",
            0.5f,
            "delay",
            0.4f,
            "islocal",
            true,
            "easetype",
            iTween.EaseType.spring
        }));
        iTween.MoveFrom(this.twitter, iTween.Hash(new object[]
        {
            "y",
            -700,
            "time",
            0.5f,
            "delay",
            0.5f,
            "islocal",
            true,
            "easetype",
            iTween.EaseType.spring
        }));
    }

    private void disableTopBlackImg()
    {
        StartAnim();
    }

    public void fconnectClick()
    {
    }

    public void guestClick(Button playBtn)
    {
        Debug.Log("GuestClick");
        // The button is disabled so repeated taps cannot start more scene loads while the async
        // load runs.
        playBtn.interactable = false;
        AudioClipManager.Instance.Play(MenuSounds.Button);
        BGSoundManager.Instance.StopPlaying();
        Application.LoadLevelAsync("InGame");
    }

    public void FShareClick()
    {
        AudioClipManager.Instance.Play(MenuSounds.RestBtn);
        GirlGameConfigs.mee.shareFB(string.Empty);
    }

    public void RateClick()
    {
        AudioClipManager.Instance.Play(MenuSounds.RestBtn);
        // The rate popup opens only for a player who has not rated while a rating reward is
        // configured. Otherwise the player goes straight to rateNow.
        if (PlayerPrefs.GetString("rated", "false") == "false" && GirlGameConfigs.ratingCoins != 0)
        {
            RatePopup.Instance.Open(GirlGameConfigs.mee.gameName, GirlGameConfigs.rateMessage);
        }
        else{
            GirlGameConfigs.mee.rateNow();
        }
    }

    public void TwitterClick()
    {
        AudioClipManager.Instance.Play(MenuSounds.RestBtn);
        GirlGameConfigs.mee.shareTwitter(string.Empty);
        // The share reward is granted only on the first tweet, and the stored flag blocks repeats.
        // The toast appears only when the reward is positive.
        if (!PlayerPrefsX.GetBool("twitted"))
        {
            StoreManager.AddCoins(GirlGameConfigs.shareCoins);
            PlayerPrefsX.SetBool("twitted", true);
            if(GirlGameConfigs.shareCoins > 0)
            {
                GirlGameConfigs.jarToast("Coins added");
            }
        }
    }

    public GameObject guest;

    public GameObject fb;

    public GameObject rate;

    public GameObject twitter;

    public GameObject topBlackImg;
}

/*
 * Runs the in-game screen. Awake registers the component as the static Instance, caches
 * background-button positions and loads the stored result-page count. Start and resetGamePlay then
 * restore the shared spinCheck singleton's spin state and the score texts. Between rounds
 * checkToOpenPopups opens at most one of the rate, share, discount, bonus-spinner or upgrade
 * popups, chosen from resultPageDisplayCount, and sets spinCheck.isOpenAnyPopUp while it is open.
 * setPopupOpenFalse clears that flag and pays out pending bonusCoins through the coin animation. A
 * chain of Invoke-scheduled showHelp methods moves a tutorial hand image, and the shown state of
 * each hint is stored as "true"/"false" strings in PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class gamePlayHandler : MonoBehaviour
{
    private void Awake()
    {
        // Set first, because coinsAnim.Start and other callers reach this component through
        // Instance.
        gamePlayHandler.Instance = this;
        this.playAreaObj.SetActive(true);
        // Cache the background buttons' positions so buttonBGBtnUp can restore them after tweens
        // move them.
        this.bgTrans = new Vector3[this.bgs.Length];
        for (int i = 0; i < this.bgs.Length; i++)
        {
            this.bgTrans[i] = this.bgs[i].transform.localPosition;
        }

        gamePlayHandler.resultPageDisplayCount = PlayerPrefs.GetInt("resultDisplayCount", 0);
        // Both statics read the same stored key, so the first resetGamePlay after loading finds
        // them equal and goes straight to setPopupOpenFalse instead of checking popups.
        gamePlayHandler.lastTimeUpgadeDisplayLevel = PlayerPrefs.GetInt("resultDisplayCount", 0);
    }

    private void Start()
    {
        // Must be loaded before resetGamePlay, which indexes fidgets with selectedSpinner.
        spinCheck.Instance.selectedSpinner = PlayerPrefs.GetInt(StoreManager.SelectedSpinner, 0);
        this.bonusCoins = 0; 
        spinCheck.Instance.isCam3DEnabled = false;
        this.resetGamePlay();

        if (GirlGameConfigs.mee)
        {
            GirlGameConfigs.mee.showRotationAds(1, AdsPageType.ingame, false);
            NewUI.Instance.ShowHeader();
        }

        this.displayCoins();

        // The stored index is used directly, so it must be a valid index into backGroundImgs or
        // the lookup below throws.
        int bgInt = PlayerPrefs.GetInt(StoreManager.BG_Selected, 0);
        for (int i = 0; i < this.backGroundImgs.Length; i++)
        {
            this.backGroundImgs[i].SetActive(false);
        }
        this.backGroundImgs[bgInt].SetActive(true);
    }

    /// <summary>
    /// Puts the play screen back to its starting state: shows the play buttons, hides the
    /// background choices, zeroes all spin counters on spinCheck, and resets the speed and spin
    /// texts. It then decides between opening a popup or clearing the popup state, and restarts
    /// whichever help hint has not yet been shown.
    /// </summary>
    public void resetGamePlay()
    {
        Debug.Log("---- gameplayHandler resetGameplay");
        spinCheck.Instance.selectSpinner();
        spinCheck.Instance.setFidgetsDefaultAngle();
        spinCheck.Instance.previousRollAngle = spinCheck.Instance.fidgets[spinCheck.Instance.selectedSpinner].transform.eulerAngles.z;
        this.playAreaObj.SetActive(true);
        this.playAreaBtns.SetActive(true);
        this.upgradeSpinnerBtn.SetActive(true);
        this.btn3D.SetActive(true);
        this.btnBG.SetActive(true);
        this.btn3DClose.SetActive(false);
        for (int i = 0; i < this.bgs.Length; i++)
        {
            this.bgs[i].SetActive(false);
        }
        spinCheck.Instance.rollDegree = 0f;
        spinCheck.Instance.previousRollAngle = 0f;
        spinCheck.Instance.leftSpins = 0;
        spinCheck.Instance.rightSpins = 0;
        spinCheck.Instance.offset = 0f;
        spinCheck.Instance.offsetValue = 0f;
        spinCheck.Instance.transform.rotation = Quaternion.Euler(Vector3.zero);
        spinCheck.Instance.spinsCountValue = 0;
        spinCheck.Instance.spinCount = 0;
        // Keeps the stored lifetime spin total at the start of the round in spinCheck.
        spinCheck.Instance.prevTotalSpinsValue = PlayerPrefs.GetInt(StoreManager.Total_Spins, 0);
        Instance.spinsTxt.text = "0";
        Instance.speedTxt.text = "0 MPH";
        // spinCount was just zeroed, so this shows the full spinLimit as the uses left.
        Instance.spinUsesTxt.text = string.Empty + (spinCheck.Instance.spinLimit - spinCheck.Instance.spinCount);
        spinCheck.Instance.pressed = false;
        spinCheck.Instance.startedSpin = false;
        spinCheck.isOpenAnyPopUp = false;

        // Popups are only checked when the result-page count has moved away from the count at
        // which the upgrade page was last shown.
        if (gamePlayHandler.resultPageDisplayCount != gamePlayHandler.lastTimeUpgadeDisplayLevel)
        {
            this.checkToOpenPopups();
        }
        else
        {
            this.setPopupOpenFalse();
        }

        // After 0.2 seconds startSpinning clears spinCheck.shownLevelComplete.
        base.Invoke("startSpinning", 0.2f);

        // An unset key reads as "false". On a first run showHelp1 starts the hand swipe. Once
        // ShowHelp1 is "true", showHelp3's pointer is shown until ShowHelp2 is also "true".
        string showHelp1 = PlayerPrefs.GetString(StoreManager.ShowHelp1, "false");
        string showHelp3 = PlayerPrefs.GetString(StoreManager.ShowHelp2, "false");
        help3DText.gameObject.SetActive(false);
        if (showHelp1 == "false")
        {
            this.showHelp1();
        }
        else if (showHelp3 == "false")
        {
            this.showHelp3();
        }
        else
        {
            this.HandImg.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns coin effects under the canvas, then after one second credits exactly spinsCount coins
    /// and refreshes the counter. The number of coins drawn is capped: 1 spin draws 2 coins, 50
    /// draws 10, 150 draws 20, and 0 draws none.
    /// </summary>
    public IEnumerator  showCoinAnimation(float waitTime, int spinsCount)
    {
        int totalCoinsToCreate = spinsCount;
        if (spinsCount == 0)
        {
            totalCoinsToCreate = 0;
        }
        else if (spinsCount < 70)
        {
            totalCoinsToCreate = Mathf.Clamp(totalCoinsToCreate, 2, 10);
        }
        else
        {
            totalCoinsToCreate = Mathf.Clamp(totalCoinsToCreate, 2, 20);
        }

        for (int i = 0; i < totalCoinsToCreate; i++)
        {
            Instantiate(this.coinEffectObj, this.canvasObj.transform);
        }
        // The coin tweens in coinsAnim run 0.5 to 1 second, so the counter updates about when the
        // last coin arrives.
        yield return new WaitForSeconds(1f);
        StoreManager.AddCoins(spinsCount);
        this.displayCoins();
    }

    private void startSpinning()
    {
        spinCheck.Instance.shownLevelComplete = false;
    }

    public void displayCoins()
    {
        this.coinsTxt.text = string.Empty + StoreManager.GetCoins();
    }

    /// <summary>
    /// Checks each option in priority order, and the first list containing resultPageDisplayCount
    /// decides which popup opens. The order is the rating levels, then share levels, then discount
    /// levels, then counts 2 and 4 for the bonus spinner, and last the upgrade page. The share and
    /// discount choices fall back to the rate popup when their own offer is already used.
    /// </summary>
    public void checkToOpenPopups()
    {
        // Without the config object no popup opens, and setPopupOpenFalse is not called from this
        // path.
        if (GirlGameConfigs.mee == null) {
            return;
        }
        if (GirlGameConfigs.mee.ratingTimeInLevels.Contains(resultPageDisplayCount))
        {
            // GetString with no default returns an empty string for an unset key, so the popup
            // opens until "rated" is stored as "true".
            if (PlayerPrefs.GetString("rated") != "true")
            {
                spinCheck.isOpenAnyPopUp = true;
                RatePopup.Instance.Open(GirlGameConfigs.mee.gameName, GirlGameConfigs.rateMessage);
            }
        }
        else if (GirlGameConfigs.mee.shareInLevels.Contains(resultPageDisplayCount))
        {
            if (!PlayerPrefsX.GetBool("shared", false))
            {
                spinCheck.isOpenAnyPopUp = true;
                SharePopup.Instance.Open(GirlGameConfigs.mee.gameName, GirlGameConfigs.shareMessage);
            }
            else if (PlayerPrefs.GetString("rated") != "true")
            {
                spinCheck.isOpenAnyPopUp = true;
                RatePopup.Instance.Open(GirlGameConfigs.mee.gameName, GirlGameConfigs.rateMessage);
            }
        }
        else if (GirlGameConfigs.mee.discountInLevels.Contains(resultPageDisplayCount))
        {
            if (!isAllSpinnersUnlocked())
            {
                spinCheck.isOpenAnyPopUp = true;
                DiscountPopup.Instance.Open(GirlGameConfigs.mee.gameName, GirlGameConfigs.discountMessage);
            }
            else if (PlayerPrefs.GetString("rated") != "true")
            {
                spinCheck.isOpenAnyPopUp = true;
                RatePopup.Instance.Open(GirlGameConfigs.mee.gameName, GirlGameConfigs.rateMessage);
            }
        }
        else if (resultPageDisplayCount == 2 || resultPageDisplayCount == 4)
        {
            // Spinners 2 and 3 are tracked as "s2" and "s3" string keys. The popup unlocks the
            // first one still locked and stores it as "true" as soon as it opens.
            string spinnerUnlock2 = PlayerPrefs.GetString("s"+2, "false");
            string spinnerUnlock3 = PlayerPrefs.GetString("s"+3, "false");

            if(spinnerUnlock2 == "false" || spinnerUnlock3 == "false")
            {
                spinCheck.isOpenAnyPopUp = true;
                BonusSpinnerPop.Instance.open();
                if (PlayerPrefs.GetString("s"+2, "false") == "false")
                {
                    BonusSpinnerPop.Instance.spinner2.SetActive(true);
                    BonusSpinnerPop.Instance.spinner3.SetActive(false);
                    PlayerPrefs.SetString("s"+2, "true");
                }
                else if (PlayerPrefs.GetString("s"+3, "false") == "false")
                {
                    BonusSpinnerPop.Instance.spinner2.SetActive(false);
                    BonusSpinnerPop.Instance.spinner3.SetActive(true);
                    PlayerPrefs.SetString("s"+3, "true");
                }
            }
        }
        else if (!this.checkToOpenUpgradePop())
        {
            this.setPopupOpenFalse();
        }
    }

    /// <summary>
    /// Opens the upgrade page on every fifth result-page count, once per count. For example, with
    /// count 10 and last level 5, it opens and records 10. A second call at 10 returns false.
    /// </summary>
    public bool checkToOpenUpgradePop()
    {
        if (gamePlayHandler.resultPageDisplayCount > 0 && gamePlayHandler.resultPageDisplayCount % 5 == 0 && gamePlayHandler.resultPageDisplayCount != gamePlayHandler.lastTimeUpgadeDisplayLevel)
        {
            gamePlayHandler.lastTimeUpgadeDisplayLevel = gamePlayHandler.resultPageDisplayCount;
            spinCheck.isOpenAnyPopUp = true;
            upgradePage.Instance.open();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks the keys "s2" through "s" plus spinnerPrices.Length, inclusive, and returns false at
    /// the first one not yet "true". For example, a length of 4 checks s2, s3 and s4.
    /// </summary>
    public bool isAllSpinnersUnlocked(){
        bool isSpinnersUnlocked = true;
        for(int i=2; i <= spinnerPrices.Length; i++)
        {
            string spinnerLocked = PlayerPrefs.GetString("s"+i, "false");
            if(spinnerLocked == "false")
            {
                Debug.Log("unlock flalse at="+i);
                isSpinnersUnlocked = false;
                return isSpinnersUnlocked;
            }
        }
        return isSpinnersUnlocked;
    }

    /// <summary>
    /// Public entry that clears the popup state after a 0.2 second delay.
    /// </summary>
    public void makePopOpenFalse()
    {
        Debug.LogError("----------- makePopOpenFalse");
        base.Invoke("setPopupOpenFalse", 0.2f);
    }

    /// <summary>
    /// Resets spinCheck's offsets and press flags so a new spin starts clean, and clears
    /// isOpenAnyPopUp. Pending bonus coins are animated and then zeroed. The coroutine already
    /// holds the amount, and its spawning runs before its first yield.
    /// </summary>
    private void setPopupOpenFalse()
    {
        Debug.Log("-------SetPopupOpenFalse startedSpin="+spinCheck.Instance.startedSpin);
        spinCheck.Instance.offset = 0f;
        spinCheck.Instance.offsetValue = 0f;
        spinCheck.Instance.startedSpin = false;
        spinCheck.Instance.pressed = false;
        spinCheck.isOpenAnyPopUp = false;
        this.upgradeSpinnerBtn.SetActive(true);
        if (this.bonusCoins > 0)
        {
            StartCoroutine(this.showCoinAnimation(0f, this.bonusCoins));
            this.bonusCoins = 0;
        }
        else
        {
            this.displayCoins();
        }
    }

    /// <summary>
    /// Leaving 3D view marks the ShowHelp2 hint as done and removes any help hand still showing.
    /// </summary>
    public void makeCam3DDisable()
    {
        AudioClipManager.Instance.Play(InGameSounds.RestBtn, 1f);
        this.playAreaBtns.SetActive(true);
        this.btn3DClose.SetActive(false);
        spinCheck.Instance.isCam3DEnabled = false;
        PlayerPrefs.SetString(StoreManager.ShowHelp2, "true");
        this.hideHelp();
    }

    /// <summary>
    /// In 3D view, the first visit starts the showHelp1 swipe chain and shows the 3D help text
    /// until ShowHelp2 is stored as "true".
    /// </summary>
    public void button3DClick()
    {
        this.playAreaBtns.SetActive(false);
        this.btn3DClose.SetActive(true);
        spinCheck.Instance.isCam3DEnabled = true;
        string showHelp2 = PlayerPrefs.GetString(StoreManager.ShowHelp2, "false");
        if (showHelp2 == "false")
        {
            base.Invoke("showHelp1", 0f);
            this.help3DText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The Down handlers set isOpenAnyPopUp while a button is held, and the matching Up handlers
    /// clear it.
    /// </summary>
    public void button3DBtnDown()
    {
        spinCheck.isOpenAnyPopUp = true;
        AudioClipManager.Instance.Play(InGameSounds.RestBtn, 1f);
    }

    public void buttonBGBtnDown()
    {
        spinCheck.isOpenAnyPopUp = true;
        AudioClipManager.Instance.Play(InGameSounds.RestBtn, 1f);
    }

    public void buttonUpgradeBtnDown()
    {
        spinCheck.isOpenAnyPopUp = true;
        AudioClipManager.Instance.Play(InGameSounds.RestBtn, 1f);
    }

    public void button3DBtnUp()
    {
        spinCheck.isOpenAnyPopUp = false;
    }
    /// <summary>
    /// Toggled by buttonBGBtnUp to show or hide the background choices.
    /// </summary>
    bool isOpenBgs = false;

    /// <summary>
    /// When opening, each choice has its running tween stopped and is moved back to the position
    /// cached in Awake, so every opening starts from the same layout.
    /// </summary>
    public void buttonBGBtnUp()
    {
        spinCheck.isOpenAnyPopUp = false;
        this.isOpenBgs = !this.isOpenBgs;
        if (this.isOpenBgs)
        {
            // open bg
            for (int i = 0; i < this.bgs.Length; i++)
            {
                this.bgs[i].SetActive(true);
                iTween.Stop(this.bgs[i]);
                this.bgs[i].transform.localPosition = this.bgTrans[i];
            }
        }
        else
        {
            for (int i = 0; i < this.bgs.Length; i++)
            {
                this.bgs[i].SetActive(false);
            }
        }
        Debug.Log("buttonBGButtonUp");
    }

    public void buttonUpgradeUp()
    {
        spinCheck.isOpenAnyPopUp = false;
        Debug.Log("buttonUpgradeButtonUp");
    }

    /// <summary>
    /// Stores the chosen background and shows only that image. The index must be within
    /// backGroundImgs.
    /// </summary>
    public void BGBtnClick(int index)
    {
        PlayerPrefs.SetInt(StoreManager.BG_Selected, index);
        for (int i = 0; i < this.backGroundImgs.Length; i++)
        {
            this.backGroundImgs[i].SetActive(false);
        }
        this.backGroundImgs[index].SetActive(true);
    }

    /// <summary>
    /// Places the hand at x -150 and loops a slide to it from x 150, giving a right-to-left swipe.
    /// showHelp2 follows after 4.5 seconds.
    /// </summary>
    private void showHelp1()
    {
        this.HandImg.SetActive(true);
        this.HandImg.transform.localPosition = new Vector3(-150f, -400f, 0f);
        this.HandImg.transform.localRotation = Quaternion.Euler(Vector3.zero);
        iTween.MoveFrom(this.HandImg, iTween.Hash(new object[]
        {
            "x",
            150,
            "time",
            1.5f,
            "islocal",
            true,
            "loopType",
            iTween.LoopType.loop
        }));
        base.Invoke("showHelp2", 4.5f);
    }

    /// <summary>
    /// Loops the opposite swipe, from x -150 to 150. On the first run it schedules hideHelp and
    /// marks ShowHelp1 done. If ShowHelp1 was already done and ShowHelp2 is not, it moves on to
    /// showHelp4 after 4 seconds.
    /// </summary>
    private void showHelp2()
    {
        string showHelp1 = PlayerPrefs.GetString(StoreManager.ShowHelp1, "false");
        string showHelp3 = PlayerPrefs.GetString(StoreManager.ShowHelp2, "false");
        this.HandImg.SetActive(true);
        this.HandImg.transform.localPosition = new Vector3(150f, -400f, 0f);
        this.HandImg.transform.localRotation = Quaternion.Euler(Vector3.zero);
        iTween.MoveFrom(this.HandImg, iTween.Hash(new object[]
        {
            "x",
            -150,
            "time",
            1.5f,
            "islocal",
            true,
            "loopType",
            iTween.LoopType.loop
        }));
        if (showHelp1 == "false")
        {
            base.Invoke("hideHelp", 4.5f);
            PlayerPrefs.SetString(StoreManager.ShowHelp1, "true");
        }
        else if (showHelp3 == "false")
        {
            base.Invoke("showHelp4", 4f);
        }
    }

    private void showHelp4()
    {
        // Stopping first keeps the looping swipe from showHelp2 from fighting the new tween. The
        // hint is marked done at once and stays until hideHelp runs.
        iTween.Stop(this.HandImg);
        this.HandImg.SetActive(true);
        this.HandImg.transform.localPosition = new Vector3(285f, 550f, 0f);
        this.HandImg.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -40f));
        iTween.MoveFrom(this.HandImg, iTween.Hash(new object[]
        {
            "x",
            250,
            "y",
            510,
            "time",
            1.5f,
            "islocal",
            true,
            "loopType",
            iTween.LoopType.loop
        }));
        PlayerPrefs.SetString(StoreManager.ShowHelp2, "true");
    }

    private void showHelp3()
    {
        // Points the tilted hand near the upper left with a short looping nudge. No hide is
        // scheduled, so the hand stays until hideHelp runs.
        iTween.Stop(this.HandImg);
        this.HandImg.SetActive(true);
        this.HandImg.transform.localPosition = new Vector3(-260f, 320f, 0f);
        this.HandImg.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 40f));
        iTween.MoveFrom(this.HandImg, iTween.Hash(new object[]
        {
            "x",
            -200,
            "y",
            280,
            "time",
            1.5f,
            "islocal",
            true,
            "loopType",
            iTween.LoopType.loop
        }));
    }

    /// <summary>
    /// Cancels every pending help step so none can reappear later, then stops and hides the hand
    /// and the 3D help text.
    /// </summary>
    public void hideHelp()
    {
        base.CancelInvoke("showHelp3");
        base.CancelInvoke("showHelp2");
        base.CancelInvoke("hideHelp");
        base.CancelInvoke("showHelp4");
        iTween.Stop(this.HandImg);
        this.HandImg.SetActive(false);
        this.help3DText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Assigned in Awake, and used by other scripts to reach this screen.
    /// </summary>
    public static gamePlayHandler Instance = null;

    public Text coinsTxt;

    public Text totalSpinsTxt;

    public Text spinsTxt;

    public Text speedTxt;

    public Text spinUsesTxt;

    public GameObject playAreaObj;

    /// <summary>
    /// Static, so it is shared across scene reloads in the session. It is loaded in Awake from the
    /// "resultDisplayCount" key.
    /// </summary>
    public static int resultPageDisplayCount;

    /// <summary>
    /// Only its length is used here, as the highest spinner number checked in
    /// isAllSpinnersUnlocked.
    /// </summary>
    public int[] spinnerPrices;

    public GameObject upgradeSpinnerBtn;

    public GameObject btn3D;

    public GameObject btnBG;

    public GameObject btn3DClose;

    public GameObject coinImg;

    public GameObject coinEffectObj;

    public GameObject canvasObj;

    public GameObject speedMeterArrowStick;

    public GameObject speedMeterFillerImg;

    /// <summary>
    /// Coins waiting to be paid out by setPopupOpenFalse, and zeroed once the payout starts.
    /// </summary>
    public int bonusCoins;

    public GameObject playAreaBtns;

    public GameObject[] bgs;

    /// <summary>
    /// Holds the local positions of bgs, in the same order, captured in Awake.
    /// </summary>
    private Vector3[] bgTrans;

    public GameObject[] backGroundImgs;

    public GameObject HandImg;

    public Text help3DText;

    public static int popType;

    /// <summary>
    /// The result-page count at which the upgrade page last opened, so the page opens only once per
    /// fifth count.
    /// </summary>
    public static int lastTimeUpgadeDisplayLevel;
}
